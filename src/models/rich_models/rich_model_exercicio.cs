/*
 * Maps exercise, exercise-option, exercise-type and student-view records to FENTERA tables and
 * views through attributes. It also describes stored procedures of the PCK_POR_MOBILE,
 * PCK_POR_MEMOCLASS and PCK_POR_VIDEO packages as ModelBaseProcedure subclasses whose generic
 * argument is the result type. Table classes derive from ModelBase with themselves as the type
 * argument and tag persisted properties with _Field, keys with _PrimaryKey and join paths with
 * _ForeignTable. Procedure classes hold their inputs as plain properties, and procedures that
 * return rows have a separate _ret class naming the columns. Nothing here runs a query.
 */
using System;
using System.Collections.Generic;
using fentera.entity;
using wisecons.plataforma.comum.models;
using wisecons.plataforma.comum.refleaction;
using fentera.models.comum;

namespace fentera.models.rich_models
{
    /// <summary>
    /// Declares two joins: TB_EXERCICIO to TB_PACOTE_EXERCICIO_ITENS on ID_EXERCICIO, then that
    /// items table to TB_PACOTE_EXERCICIO on ID_PACOTE; the package-table fields below depend on
    /// that path.
    /// </summary>
    [_Table("FENTERA", "TB_EXERCICIO")]
    [_ForeignTable("TB_PACOTE_EXERCICIO_ITENS", "ID_EXERCICIO", "TB_EXERCICIO", "ID_EXERCICIO")]
    [_ForeignTable("TB_PACOTE_EXERCICIO", "ID_PACOTE", "TB_PACOTE_EXERCICIO_ITENS", "ID_PACOTE")]
    public class tb_exercicio : ModelBase<tb_exercicio>
    {
        [_PrimaryKey]
        public long? ID_EXERCICIO { get; set; }

        [_Field]
        public long? ID_TIPO { get; set; }

        [_Field]
        public string DS_TITULO { get; set; }

        [_Field]
        public string DS_TEXTO { get; set; }

        [_Field]
        public string DS_IMAGEM { get; set; }

        [_Field]
        public string DS_AUDIO { get; set; }

        [_Field]
        public string DS_VIDEO { get; set; }

        /// <summary>
        /// ID_NIVEL and ID_PACOTE are tagged with the TB_PACOTE_EXERCICIO table name, so they
        /// belong to the package reached through the joins, not to the exercise row; ID_NIVEL is
        /// also excluded from search with SearchForIt.NONE.
        /// </summary>
        [_SearchForIt(SearchForIt.NONE)]
        [_Field("TB_PACOTE_EXERCICIO")]
        public long? ID_NIVEL { get; set; }

        [_Field("TB_PACOTE_EXERCICIO")]
        public long? ID_PACOTE { get; set; }

    }

    /// <summary>
    /// Has no _PrimaryKey property; ID_EXERCICIO links each option to an exercise and is excluded
    /// from search.
    /// </summary>
    [_Table("FENTERA", "TB_EXERCICIO_OPCAO")]
    public class tb_exercicio_opcao : ModelBase<tb_exercicio_opcao>
    {
        [_SearchForIt(SearchForIt.NONE)]
        [_Field]
        public long? ID_EXERCICIO { get; set; }

        [_Field]
        public long? ID_OPCAO { get; set; }

        [_Field]
        public string DS_TEXTO { get; set; }

        [_Field]
        public string DS_IMAGEM { get; set; }

        [_Field]
        public string DS_TEXTO2 { get; set; }

    }

    /// <summary>
    /// Type lookup without a _PrimaryKey; ID_TIPO matches tb_exercicio.ID_TIPO by name.
    /// </summary>
    [_Table("FENTERA", "TB_TIPO_EXERCICIO")]
    public class tb_tipo_exercicio : ModelBase<tb_tipo_exercicio>
    {
        [_Field]
        public long? ID_TIPO { get; set; }

        [_Field]
        public string DS_TIPO { get; set; }

    }

    /// <summary>
    /// Maps a view, not a table. ACCESS_TURMA and NIVEL are non-nullable long, so they hold 0 when
    /// unset, while ID_ALUNO stays null.
    /// </summary>
    [_Table("FENTERA", "VW_ALUNO")]
    public class vw_aluno : ModelBase<vw_aluno>
    {
        [_SearchForIt(SearchForIt.NONE)]
        [_Field]
        public long? ID_ALUNO { get; set; }

        [_Field]
        public string DS_NOME { get; set; }

        [_Field]
        public long ACCESS_TURMA { get; set; }

        [_Field]
        public string DESCRICAO_TURMA { get; set; }

        [_Field]
        public long NIVEL { get; set; }

        [_Field]
        public string DESCRICAO_NIVEL { get; set; }

    }

    /// <summary>
    /// Result row of EXERCICIO_ALUNO_TOTAL; it has no table attribute, only _Field tags on four int
    /// counts.
    /// </summary>
    public class proc_exercicio_aluno_total_ret
    {
        [_Field]
        public int EX_TOTAL { get; set; }

        [_Field]
        public int EX_FEITO { get; set; }

        [_Field]
        public int CP_TOTAL { get; set; }

        [_Field]
        public int CP_FEITO { get; set; }
    }

    /// <summary>
    /// Inputs are nullable student and class ids, and the generic argument names the row shape the
    /// procedure returns.
    /// </summary>
    [_Procedure("FENTERA", "PCK_POR_MOBILE.EXERCICIO_ALUNO_TOTAL")]
    public class proc_exercicio_aluno_total : ModelBaseProcedure<proc_exercicio_aluno_total_ret>
    {
        public long? ID_ALUNO { get; set; }
        public long? ID_TURMA { get; set; }
    }

    /// <summary>
    /// Returns int and takes the same inputs as the CRIAR procedure below, minus DS_PACOTE and
    /// ID_NIVEL, plus ID_PACOTE for an existing package.
    /// </summary>
    [_Procedure("FENTERA", "PCK_POR_MOBILE.MEMOCLASS_PACOTE_EXERCICIO_SALVAR")]
    public class proc_memoclass_pacote_exercicio_salvar : ModelBaseProcedure<int>
    {
        public string ID_PASSAPORTE { get; set; }
        public long? ID_PACOTE { get; set; }
        public DateTime? DT_LIBERACAO { get; set; }
        public long? FL_CHECKPOINT { get; set; }
    }

    [_Procedure("FENTERA", "PCK_POR_MOBILE.MEMOCLASS_PACOTE_EXERCICIO_CRIAR")]
    public class proc_memoclass_pacote_exercicio_criar : ModelBaseProcedure<int>
    {
        public string ID_PASSAPORTE { get; set; }
        public string DS_PACOTE { get; set; }
        public long? ID_NIVEL { get; set; }
        public DateTime? DT_LIBERACAO { get; set; }
        public long? FL_CHECKPOINT { get; set; }
    }

    /// <summary>
    /// The two procedures that follow take only ID_PASSAPORTE and return int.
    /// </summary>
    [_Procedure("FENTERA", "PCK_POR_MEMOCLASS.HOMEWORK_LIBERAR_AUTOMATICO")]
    public class proc_homework_liberar_automatico : ModelBaseProcedure<int>
    {
        public string ID_PASSAPORTE { get; set; }
    }

    [_Procedure("FENTERA", "PCK_POR_MEMOCLASS.MEMOCLASS_AJUSTE_AUTOMATICO")]
    public class proc_memoclass_ajuste_automatico : ModelBaseProcedure<int>
    {
        public string ID_PASSAPORTE { get; set; }
    }
    /// <summary>
    /// LIMPAR_TURMAS and LIBERAR_TODOS_EXERCICIOS take a non-nullable ID, so an unset ID holds 0.
    /// </summary>
    [_Procedure("FENTERA", "PCK_POR_MEMOCLASS.LIMPAR_TURMAS")]
    public class proc_memoclass_limpar_turmas : ModelBaseProcedure<int>
    {
        public long ID { get; set; }
    }
    [_Procedure("FENTERA", "PCK_POR_MEMOCLASS.LIBERAR_TODOS_EXERCICIOS")]
    public class proc_memoclass_liberar_todos_exercicios : ModelBaseProcedure<int>
    {
        public long ID { get; set; }
    }

    [_Procedure("FENTERA", "PCK_POR_VIDEO.ADD_VIDEO_FILES")]
    public class proc_addvideofiles : ModelBaseProcedure<int>
    {
        public proc_addvideofiles()
        {
            this.id = 0;
        }
        public int id { get; set; }
        public string TITLE { get; set; }
        public string DESCRIPTION { get; set; }
        /// <summary>
        /// ACCESS_LEVEL and id are int and hold 0 when unset, while the ID_ fields and CREATED_BY
        /// are nullable long and stay null.
        /// </summary>
        public int ACCESS_LEVEL { get; set; }
        public string ACCESS_ClASS { get; set; }
        public string MEDIA_NAME { get; set; }
        public string THUMBNAIL { get; set; }
        public string DURATION { get; set; }
        public long? ID_USER { get; set; }
        public long? ID_TEACHER { get; set; }
        public long? ID_DOMINIO { get; set; }
        public long? CREATED_BY { get; set; }
    }

    /// <summary>
    /// Returns a list of proc_video_recordings_ret rows; all filter and paging values are int, so
    /// unset ones are 0, not null.
    /// </summary>
    [_Procedure("FENTERA", "PCK_POR_VIDEO.RECORDINGS")]
    public class proc_video_recordings : ModelBaseProcedure<List<proc_video_recordings_ret>>
    {
        public string TITULO { get; set; }
        public int ID_NIVEL { get; set; }
        public int ID_TURMA { get; set; }
        public int ID_PROFESSOR { get; set; }
        public int PAGE_SIZE { get; set; }
        public int PAGE_NO { get; set; }
    }

    /// <summary>
    /// CRIADA_AT is a non-nullable DateTime, so an unset value is DateTime.MinValue.
    /// </summary>
    public class proc_video_recordings_ret
    {
        public string TITULO { get; set; }
        public int ID_VIDEO_RECORDING { get; set; }
        public string NIVEL { get; set; }
        public string DESCRICAO { get; set; }
        public DateTime CRIADA_AT { get; set; }
        public int VIEW_COUNT { get; set; }
        public int COMPLETE_VIEW_COUNT { get; set; }
    }

    /// <summary>
    /// Like RECORDINGS, this returns a List of rows.
    /// </summary>
    [_Procedure("FENTERA", "PCK_POR_VIDEO.RECORDING_DETAIL")]
    public class proc_video_recording_detail : ModelBaseProcedure<List<proc_video_recording_detail_ret>>
    {
        /// <summary>
        /// Takes a single int id; the list result means callers must handle zero, one or more rows.
        /// </summary>
        public int ID { get; set; }
    }

    public class proc_video_recording_detail_ret
    {
        public int ID_VIDEO_RECORDING { get; set; }
        public string DS_TITULO { get; set; }
        public string DS_DESCR { get; set; }
        public int ID_NIVEL { get; set; }
        public int ID_TURMA { get; set; }
        public string DS_VIDEO { get; set; }
    }

}
