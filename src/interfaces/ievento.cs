/*
 * Declares event services: option lists, lookups by id, by user and date or by page, enrolled
 * students, a student's enrolments, saving, enrolment, cancellation and a DataTable listing.
 */
using System;
using System.Collections.Generic;
using wisecons.plataforma.comum.models;
using fentera.entity;

namespace fentera.interfaces
{
    public interface ievento
    {
        void setsessao(tb_seg_sessao _tb_seg_sessao);

        //Pegar listas
        WISESelect selectlistSituacao();
        WISESelect selectlistOrdenacao();

        // Pegar informações do evento
        tb_evento listar(long ID);
        List<tb_evento> listar(long ID_USUARIO, DateTime DT_REF);
        //Pegar uma lista de eventos
        WISELista<tb_evento> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_evento evento = null);
        WISELista<tb_evento_aluno> listarAlunos(long ID_EVENTO);

        List<tb_evento_aluno> listarEventosInscritos(long ID_ALUNO, DateTime DH_REF);

        //Salva alterações em evento
        long salvar(tb_evento evento);
        long inscrever(long ID_EVENTO, long ID_ALUNO);
        long cancelar(long ID_EVENTO, long ID_ALUNO);

        /// <summary>
        /// Takes the student id as int, unlike the long ids used elsewhere in this interface.
        /// </summary>
        System.Data.DataTable listar_events(int ID_ALUNO, DateTime dataRef2);
    }
}
