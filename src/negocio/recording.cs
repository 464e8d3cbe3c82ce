/*
 * Reads and saves the recording tasks of a level. The single read, the review read and the
 * paginated list all use SQL_RECORDING and differ only in @SO_ABERTAS, which controls whether
 * QTD_MSG counts every message or only unanswered ones. salvar inserts when the id is null and
 * updates otherwise. selectlistNivel feeds the level choice. Each call goes through the
 * servico_base helpers, which open their own connection.
 */
using System;
using fentera.entity;
using fentera.interfaces;

namespace fentera.negocio
{
    /// <summary>
    /// Recording tasks of a level (TB_MEMO_RECORDING): intro, audio and video for the student to
    /// answer with an audio.
    /// </summary>
    public class recording : servico_base, irecording
    {
        /// <summary>
        /// QTD_MSG counts the recording's messages, or with @SO_ABERTAS 1 only the students' messages
        /// still waiting for a teacher's reply.
        /// </summary>
        private const string SQL_RECORDING = @"SELECT r.ID_MEMO_RECORDING, r.ID_NIVEL, n.NIVEL AS DS_NIVEL, r.DS_TITULO, r.DS_INTRO,
                   r.DS_AUDIO, r.DS_VIDEO, r.ID_SITUACAO, r.DT_INCL,
                   (SELECT COUNT(*) FROM TB_MEMO_MESSENGER m WHERE m.TP_ORIGEM = 2 AND m.ID_ORIGEM = r.ID_MEMO_RECORDING
                       AND (@SO_ABERTAS = 0 OR " + mensagem.SQL_SEM_RESPOSTA + @")) AS QTD_MSG
              FROM TB_MEMO_RECORDING r LEFT JOIN TB_ACCESS_NIVEIS n ON n.CODIGO = r.ID_NIVEL";

        /// <summary>
        /// Each value becomes the ORDER BY text in listar_paginado, but only when filtro.ordenacao
        /// equals it exactly. "DT_INCL DESC" therefore lists the newest first, and any other
        /// request falls back to DS_TITULO.
        /// </summary>
        private static WISESelect selectlistOrdenacao()
        {
            return new WISESelect(new SelectValue { value = "DS_TITULO", text = "Título" },
                                  new SelectValue { value = "DS_NIVEL", text = "Nível" },
                                  new SelectValue { value = "DT_INCL DESC", text = "Inclusão" });
        }

        public tb_recording listar(long ID)
        {
            // SO_ABERTAS 0 makes the @SO_ABERTAS = 0 branch true, so QTD_MSG counts all the
            // recording's messages.
            return tb_recording.Create(consultar(SQL_RECORDING + " WHERE r.ID_MEMO_RECORDING = @ID", new { ID, SO_ABERTAS = 0 }));
        }

        public WISELista<tb_recording> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_recording texto = null)
        {
            // The template's non-null fields that name a query column filter the rows. A
            // texto.DS_TITULO of "casa" adds q."DS_TITULO"::text ILIKE '%casa%'.
            return listar_paginado(SQL_RECORDING, new { SO_ABERTAS = 0 }, pag, filtro, texto, selectlistOrdenacao(), "DS_TITULO", tb_recording.CreateList);
        }

        public long salvar(tb_recording recording)
        {
            // A null ID_SITUACAO is stored as 1. ID_USU is the session user and is null without a
            // session.
            var valores = new
            {
                recording.ID_MEMO_RECORDING, recording.ID_NIVEL, recording.DS_TITULO, recording.DS_INTRO, recording.DS_AUDIO,
                recording.DS_VIDEO, ID_SITUACAO = recording.ID_SITUACAO ?? 1, ID_USU = usuario_sessao
            };
            // A null id inserts a new row, writes the same user to both ID_USU_INCL and
            // ID_USU_ALT, and returns the new id.
            if (recording.ID_MEMO_RECORDING == null)
                return Convert.ToInt64(escalar(@"INSERT INTO TB_MEMO_RECORDING (ID_NIVEL, DS_TITULO, DS_INTRO, DS_AUDIO, DS_VIDEO,
                       ID_SITUACAO, ID_USU_INCL, ID_USU_ALT)
                     VALUES (@ID_NIVEL, @DS_TITULO, @DS_INTRO, @DS_AUDIO, @DS_VIDEO, @ID_SITUACAO, @ID_USU, @ID_USU)
                     RETURNING ID_MEMO_RECORDING", valores));
            // The update also stamps DH_ALT. The count of rows it changed is not read.
            executar(@"UPDATE TB_MEMO_RECORDING SET ID_NIVEL = @ID_NIVEL, DS_TITULO = @DS_TITULO, DS_INTRO = @DS_INTRO,
                       DS_AUDIO = @DS_AUDIO, DS_VIDEO = @DS_VIDEO, ID_SITUACAO = @ID_SITUACAO, ID_USU_ALT = @ID_USU, DH_ALT = now()
                 WHERE ID_MEMO_RECORDING = @ID_MEMO_RECORDING", valores);
            // Returns the id that was passed in.
            return recording.ID_MEMO_RECORDING.Value;
        }

        public WISESelect selectlistNivel()
        {
            // Lists only levels with FL_ACTIVE = 1, ordered by name, using CODIGO as the value and
            // NIVEL as the text.
            return SelectValue.CreateList(consultar("SELECT CODIGO, NIVEL FROM TB_ACCESS_NIVEIS WHERE FL_ATIVO = 1 ORDER BY NIVEL"), "CODIGO", "NIVEL");
        }

        /// <summary>
        /// The recording for review: QTD_MSG counts the students' messages waiting for a reply.
        /// </summary>
        public tb_recording alterar_corrigir(long ID)
        {
            return tb_recording.Create(consultar(SQL_RECORDING + " WHERE r.ID_MEMO_RECORDING = @ID", new { ID, SO_ABERTAS = 1 }));
        }
    }
}
