using System.Collections.Generic;
using fentera.entity;
using fentera.interfaces;

namespace fentera.negocio
{
    /// <summary>
    /// Report of the notifications: a summary (id and title) and one row a student with delivery
    /// and reading.
    /// </summary>
    public class notifica_relatorio : servico_base, inotifica_relatorio
    {
        private const string SQL_RESUMO = "SELECT ID_NOTIFICACAO, DS_TITULO_PT FROM TB_NOTIFICACAO ORDER BY ID_NOTIFICACAO DESC";

        /// <summary>
        /// One row a notification and student it was sent to.
        /// </summary>
        internal const string SQL_DETALHE = @"SELECT na.ID_NOTIFICACAO, n.DS_TITULO_PT, na.ID_ALUNO, na.FL_ENVIADO, na.FL_LIDO, a.DS_NOME, na.DH_ALT
              FROM TB_NOTIFICA_ALUNO na JOIN TB_NOTIFICACAO n ON n.ID_NOTIFICACAO = na.ID_NOTIFICACAO
              JOIN TB_ALUNO a ON a.ID_ALUNO = na.ID_ALUNO";

        private const string SQL_DETALHE_ID = SQL_DETALHE + " WHERE na.ID_NOTIFICACAO = @id ORDER BY a.DS_NOME, na.ID_ALUNO";

        /// <summary>
        /// The summary of the newest notification.
        /// </summary>
        public tb_notifica_relatorio tabela()
        {
            return tb_notifica_relatorio.Create(consultar(SQL_RESUMO + " LIMIT 1"));
        }

        public List<tb_notifica_relatorio> listar()
        {
            return tb_notifica_relatorio.CreateList(consultar(SQL_RESUMO));
        }

        /// <summary>
        /// The first student row of notification id.
        /// </summary>
        public tb_notifica_relatorio tabelaDetalhe(long id)
        {
            return tb_notifica_relatorio.Create(consultar(SQL_DETALHE_ID + " LIMIT 1", new { id }));
        }

        public List<tb_notifica_relatorio> listarDetalhe(long id)
        {
            return tb_notifica_relatorio.CreateList(consultar(SQL_DETALHE_ID, new { id }));
        }
    }
}
