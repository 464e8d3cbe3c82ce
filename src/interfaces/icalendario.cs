/*
 * Declares the calendar service: option lists, lookup by id or by page, per-student listings by
 * reference date or by month and year, saving, and month views of meetings and classes for one
 * student.
 */
using System;
using System.Collections.Generic;
using wisecons.plataforma.comum.models;
using fentera.entity;

namespace fentera.interfaces
{
    public interface icalendario
    {
        void setsessao(tb_seg_sessao _tb_seg_sessao);

        WISESelect selectlistOrdenacao();
        WISESelect selectlistSituacao();
        WISESelect selectlistTipo();

        //Pegar informações do calendario
        tb_calendario listar(long ID);
        //Pegar uma lista de calendarios
        WISELista<tb_calendario> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_calendario calendario = null);
        List<tb_calendario> listar(long ID_ALUNO, DateTime DT_REF);
        /// <summary>
        /// These overloads take month and year as long, while listar_encontro and listar_aula below
        /// take them as int.
        /// </summary>
        List<tb_calendario> listar(long ID_ALUNO, long MES, long Ano);
        List<tb_calendario> listarFromSQL(long ID_ALUNO, long MES, long Ano);

        //Salva alterações em calendario
        long salvar(tb_calendario calendario);

        List<CalendarEncontroAluno> listar_encontro(long ID_ALUNO, int MES, int Ano);
        List<CalendarAluno> listar_aula(long ID_ALUNO, int MES, int ANO);
    }
}
