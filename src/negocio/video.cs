using System;
using System.Collections.Generic;
using System.Data;
using fentera.entity;
using fentera.interfaces;

namespace fentera.negocio
{
    /// <summary>
    /// Recorded videos: the media lives in the bucket (under video/), released to classes,
    /// published to their students, with the students' views counted.
    /// </summary>
    public class video : servico_base, ivideo
    {
        /// <summary>
        /// listar's orderBy: 1 newest (also any other code), 2 title, 3 most viewed.
        /// </summary>
        private static readonly string[] ORDENS = { "v.CRIADA_AT DESC", "v.DS_TITULO", "COALESCE(w.VIEW_COUNT, 0) DESC" };

        /// <summary>
        /// Stores the recording and its classes (ID_TURMA_LIST, class codes separated by commas, or
        /// ID_TURMA); returns it with its id and date.
        /// </summary>
        public tb_video_recordings add_video(tb_video_recordings _addvideomodel)
        {
            DataRow r = consultar(@"WITH v AS (
                    INSERT INTO TB_VIDEO_RECORDINGS (DS_TITULO, DS_DESCR, ID_NIVEL, DS_VIDEO, ID_USUARIO, ID_PROFESSOR, ID_USU_INCL, ID_USU_ALT)
                    VALUES (@TITLE, @DESCRIPTION, @ACCESS_LEVEL, @MEDIA_NAME, @ID_USER, @ID_TEACHER, @usuario, @usuario)
                    RETURNING ID_VIDEO_RECORDING, CRIADA_AT),
                c AS (INSERT INTO TB_VIDEO_RECORGIND_CLASSES (ID_VIDEO_RECORDING, ACCESS_CLASS)
                    SELECT DISTINCT v.ID_VIDEO_RECORDING, trim(t)::bigint FROM v, unnest(string_to_array(@turmas, ',')) t WHERE trim(t) <> '')
                SELECT ID_VIDEO_RECORDING, CRIADA_AT FROM v",
                new
                {
                    _addvideomodel.TITLE, _addvideomodel.DESCRIPTION, _addvideomodel.ACCESS_LEVEL, _addvideomodel.MEDIA_NAME,
                    _addvideomodel.ID_USER, _addvideomodel.ID_TEACHER, usuario = usuario_sessao,
                    turmas = _addvideomodel.ID_TURMA_LIST ?? Convert.ToString(_addvideomodel.ID_TURMA)
                }).Rows[0];
            _addvideomodel.ID_VIDEO_RECORDING = Convert.ToInt64(r["ID_VIDEO_RECORDING"]);
            _addvideomodel.CREATED_AT = Convert.ToDateTime(r["CRIADA_AT"]);
            return _addvideomodel;
        }

        /// <summary>
        /// A page of videos filtered by the title, the level's name and the teacher (id_professor,
        /// when not 0) of the filter, in the order orderBy names.
        /// </summary>
        public WISELista<Video> listar(Video video, int pageNo, int orderBy)
        {
            string ordem = ORDENS[orderBy >= 1 && orderBy <= ORDENS.Length ? orderBy - 1 : 0];
            return listar_paginado(@"SELECT v.ID_VIDEO_RECORDING, v.DS_TITULO, n.NIVEL, v.CRIADA_AT, COALESCE(w.VIEW_COUNT, 0) AS VIEW_COUNT,
                   COALESCE(w.COMPLETE_VIEW_COUNT, 0) AS COMPLETE_VIEW_COUNT, v.FL_PUBLICADO = 1 AS IS_PUBLISH,
                   ROW_NUMBER() OVER (ORDER BY " + ordem + ", v.ID_VIDEO_RECORDING DESC) AS ROW_NUM, " + encontro.SQL_IS_ADMIN + @"
              FROM TB_VIDEO_RECORDINGS v LEFT JOIN TB_ACCESS_NIVEIS n ON n.CODIGO = v.ID_NIVEL
              LEFT JOIN (SELECT ID_VIDEO_RECORDING, SUM(NR_VIEW) AS VIEW_COUNT, SUM(NR_COMPLETO) AS COMPLETE_VIEW_COUNT
                           FROM TB_VIDEO_VIEW GROUP BY ID_VIDEO_RECORDING) w ON w.ID_VIDEO_RECORDING = v.ID_VIDEO_RECORDING
             WHERE (@titulo IS NULL OR v.DS_TITULO ILIKE '%' || @titulo || '%')
               AND (@nivel IS NULL OR n.NIVEL ILIKE '%' || @nivel || '%')
               AND (@professor = 0 OR v.ID_PROFESSOR = @professor)",
                new { titulo = video.titulo, nivel = video.nivel, professor = video.id_professor, usuario = usuario_sessao },
                new WISEPaginacao { primeiro = (Math.Max(pageNo, 1) - 1) * encontro.PAGINA + 1, quantidade = encontro.PAGINA },
                null, null, null, "ROW_NUM", Video.CreateList);
        }

        public tb_video_recordings detail(int id)
        {
            return tb_video_recordings.Create(consultar(@"SELECT v.ID_VIDEO_RECORDING, v.DS_TITULO, v.DS_DESCR, v.ID_NIVEL, v.DS_VIDEO,
                   (SELECT string_agg(c.ACCESS_CLASS::text, ',' ORDER BY c.ACCESS_CLASS) FROM TB_VIDEO_RECORGIND_CLASSES c
                     WHERE c.ID_VIDEO_RECORDING = v.ID_VIDEO_RECORDING) AS ID_TURMA
              FROM TB_VIDEO_RECORDINGS v WHERE v.ID_VIDEO_RECORDING = @id", new { id }));
        }

        /// <summary>
        /// Deletes the recording; returns its media name (null when there was none), for the caller
        /// to remove from storage.
        /// </summary>
        public string delete(long id)
        {
            return (string)escalar("DELETE FROM TB_VIDEO_RECORDINGS WHERE ID_VIDEO_RECORDING = @id RETURNING DS_VIDEO", new { id });
        }

        /// <summary>
        /// A page of the published videos of the student's classes whose title holds searchText,
        /// newest first, with signed links.
        /// </summary>
        public List<VideoAluno> listar_video_aluno(long alunoId, string searchText, int page)
        {
            return VideoAluno.CreateAlunoVideos(consultar(@"SELECT v.ID_VIDEO_RECORDING, v.DS_TITULO, v.DS_VIDEO, v.DS_THUMBNAIL, v.DURACAO,
                   v.DS_DESCR, to_char(v.CRIADA_AT, 'DD/MM/YYYY') AS CRIADA_AT, COUNT(*) OVER () AS TOTAL_VIDEOS
              FROM TB_VIDEO_RECORDINGS v
             WHERE v.FL_PUBLICADO = 1
               AND v.ID_VIDEO_RECORDING IN (SELECT c.ID_VIDEO_RECORDING FROM TB_VIDEO_RECORGIND_CLASSES c
                     JOIN TB_ALUNO_TURMA at ON at.ACCESS_TURMA = c.ACCESS_CLASS AND at.FL_ATIVO = 1 WHERE at.ID_ALUNO = @alunoId)
               AND (@searchText IS NULL OR v.DS_TITULO ILIKE '%' || @searchText || '%')
             ORDER BY v.CRIADA_AT DESC, v.ID_VIDEO_RECORDING DESC LIMIT @PAGINA OFFSET @inicio",
                new { alunoId, searchText, encontro.PAGINA, inicio = (Math.Max(page, 1) - 1) * encontro.PAGINA }));
        }

        public int publish_unpublish(long video_id, long updated_by, bool is_publish)
        {
            return executar(@"UPDATE TB_VIDEO_RECORDINGS SET FL_PUBLICADO = @publicado, ID_USU_ALT = @updated_by, DH_ALT = now()
                 WHERE ID_VIDEO_RECORDING = @video_id", new { video_id, updated_by, publicado = is_publish ? 1 : 0 });
        }

        /// <summary>
        /// Counts one view of the video by the student, and a complete viewing when it was one.
        /// </summary>
        public int update_view_count(long id_video, bool is_complete_viewed, long id_aluno)
        {
            return executar(@"INSERT INTO TB_VIDEO_VIEW (ID_VIDEO_RECORDING, ID_ALUNO, NR_VIEW, NR_COMPLETO) VALUES (@id_video, @id_aluno, 1, @completo)
                ON CONFLICT (ID_VIDEO_RECORDING, ID_ALUNO) DO UPDATE SET NR_VIEW = TB_VIDEO_VIEW.NR_VIEW + 1,
                       NR_COMPLETO = TB_VIDEO_VIEW.NR_COMPLETO + EXCLUDED.NR_COMPLETO, DH_ULT_VIEW = now()",
                new { id_video, id_aluno, completo = is_complete_viewed ? 1 : 0 });
        }
    }
}
