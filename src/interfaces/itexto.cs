/*
 * Text contract for tb_mytext records, plus student queries keyed by student and class IDs: text
 * pages, percentage, badge and last-fetched data.
 */
using System.Collections.Generic;
using fentera.entity;

namespace fentera.interfaces
{
    public interface itexto
    {
        void setsessao(tb_seg_sessao _tb_seg_sessao);

        tb_mytext listar(long ID);
        /// <summary>
        /// A call to listar() with no arguments binds to this overload with all three parameters
        /// null.
        /// </summary>
        WISELista<tb_mytext> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_mytext texto = null);

        long salvar(tb_mytext texto);

        WISESelect selectlistNivel();

        tb_mytext alterar_corrigir(long ID);

        List<Texto> listar_my_text(long id_aluno, int page, int id_turma);
        MemoClassPercent memo_class_percent(long id_aluno, int id_turma);
        MemoClassBadge memo_class_badge(long id_aluno, int id_turma);
        int salvar_last_fetched_date(long id_aluno, int id_turma, int tipo);
    }
}
