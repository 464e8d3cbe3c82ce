using System.Collections.Generic;
using fentera.entity;
using fentera.interfaces;

namespace fentera.negocio
{
    /// <summary>
    /// The per-student rows of every notification, newest notification first.
    /// </summary>
    public class notifica_relatorio_detalhe : servico_base, inotifica_relatorio_detalhe
    {
        private const string SQL_TODOS = notifica_relatorio.SQL_DETALHE + " ORDER BY na.ID_NOTIFICACAO DESC, a.DS_NOME, na.ID_ALUNO";

        /// <summary>
        /// The first row of the report.
        /// </summary>
        public tb_notifica_relatorio tabela()
        {
            return tb_notifica_relatorio.Create(consultar(SQL_TODOS + " LIMIT 1"));
        }

        public List<tb_notifica_relatorio> listar()
        {
            return tb_notifica_relatorio.CreateList(consultar(SQL_TODOS));
        }
    }
}
