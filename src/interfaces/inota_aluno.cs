/*
 * Declares grade listings for a student: by reference date, by page, and a full list.
 */
using System;
using System.Collections.Generic;
using wisecons.plataforma.comum.models;
using fentera.entity;

namespace fentera.interfaces
{
    public interface inota_aluno
    {
        void setsessao(tb_seg_sessao _tb_seg_sessao);

        /// <summary>
        /// Takes an int student id, while the other two methods take long.
        /// </summary>
        WISELista<cdb_boletim> listar(int ID_ALUNO, DateTime dataRef);

        List<AlunoNota> listar_aluno_nota(long ID_ALUNO, int PAGE);

        List<cdb_boletim> listar_nota(long ID_ALUNO);
    }
}
