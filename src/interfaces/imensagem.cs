/*
 * Declares a teacher's pending message list and two pending counts, one for mytext and one for
 * recording items.
 */
using System.Collections.Generic;
using wisecons.plataforma.comum.models;
using fentera.entity;

namespace fentera.interfaces
{
    public interface imensagem
    {
        void setsessao(tb_seg_sessao _tb_seg_sessao);

        List<tb_mensagens_professor> obtem_lista_mensagens_pendentes(long id_profesor);

        long obtem_qtd_pendentes_mytext(long id_professor);

        long obtem_qtd_pendentes_recording(long id_professor);
    }
}
