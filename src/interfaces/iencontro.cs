/*
 * Declares meeting services: paged listing, deletion, student-side listing and invitation replies,
 * option lists for recurrence, timezone and teachers, saving, details and invitee responses.
 */
using System.Collections.Generic;
using wisecons.plataforma.comum.models;
using fentera.entity;

namespace fentera.interfaces
{
    public interface iencontro
    {
        void setsessao(tb_seg_sessao _tb_seg_sessao);

        /// <summary>
        /// Paging here is a page number plus a filter object, not the WISEPaginacao argument used
        /// by ialuno and icalendario.
        /// </summary>
        WISELista<Encontro> listar(Encontro encontro, int page_no);
        int delete_encontro(long id);
        List<EncontroAluno> listar_encontro_aluno(long id_aluno, int id_turma, string search_text, int page);
        int respond_encontro_invitar(long id_encontro, RespondInvitar model);
        WISESelect selectlist_recurrence();
        WISESelect selectlist_timezone();
        long salvar(ZoomEncontro model);
        EncontroDetalhe encotro_detalhe(long id_encontro);
        WISESelect selectlist_professor();
        Professor professor_detalhe(long id_usuario);
        List<EncontroInvitarRespond> listar_aluno(long id_encontro);
    }
}
