/*
 * Declares the student service contract: a session setter, option lists for forms, single and
 * paged lookups, saving, login, two registration variants, class listing and a language update.
 */
using System;
using System.Collections.Generic;
using wisecons.plataforma.comum.models;
using fentera.entity;

namespace fentera.interfaces
{
    public interface ialuno
    {
        void setsessao(tb_seg_sessao _tb_seg_sessao);

        //Pegar listas
        WISESelect selectlistSituacao();
        WISESelect selectlistTipoMatricula();
        WISESelect selectlistCurso();
        WISESelect selectlistTurma();
        /// <summary>
        /// Unlike the other list builders here, this one takes an argument, an int level id.
        /// </summary>
        WISESelect turmaListNivalwise(int nivelId);
        WISESelect selectlistAccess(string tipo);
        WISESelect selectlistOrdenacao();

        // Pegar informações do aluno
        tb_aluno listar(long ID);
        //Pegar uma lista de alunos
        WISELista<tb_aluno> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_aluno aluno = null);
        List<string> getUpdates(long ID_ALUNO);

        // Atualizar O register
        long salvar(tb_aluno aluno);
        tb_aluno login(long ID_USUARIO, long ID_DISPOSITIVO, DateTime DT_REF);
        /// <summary>
        /// register_aluno and register take the same inputs, except that register also receives
        /// LINGUA.
        /// </summary>
        tb_aluno register_aluno(int GCM, string GCM_SENHA, string EMAIL, string DS_SENHA, long ID_DISPOSITIVO);
        tb_aluno register(int GCM, string GCM_SENHA, string EMAIL, string DS_SENHA, long ID_DISPOSITIVO, string LINGUA);
        List<tb_turma> listarTurmas(long ID_ALUNO);

        int update_lingua(long id_aluno, string lingua);
    }
}
