/*
 * Manages teacher records and links each teacher to a sign-in user. salvar inserts or updates a
 * record from a form. registrar creates the user once from the teacher's name, e-mail and CPF,
 * stores its id on the teacher, then resets its password through seg_usuario.
 */
using System;
using fentera.entity;
using fentera.interfaces;

namespace fentera.negocio
{
    /// <summary>
    /// Teachers (TB_PROFESSOR); ID_USUARIO the user a teacher signs in with.
    /// </summary>
    public class professor : servico_base, iprofessor
    {
        private const string SQL_PROFESSOR = @"SELECT p.ID_PROFESSOR, p.DS_NOME, p.CD_MATRICULA, p.CD_CPF, p.DS_EMAIL, p.ID_USUARIO,
                   p.FL_ATIVO, p.FL_COORDENADOR, p.ID_SITUACAO, CASE p.ID_SITUACAO WHEN 1 THEN 'Ativo' WHEN 2 THEN 'Inativo' END AS DS_SITUACAO,
                   p.DH_INCL, p.ID_USU_INCL, p.DH_ALT, p.ID_USU_ALT
              FROM TB_PROFESSOR p";

        /// <summary>
        /// Each value is an ORDER BY expression on a column of SQL_PROFESSOR; "DH_INCL DESC" puts
        /// the newest teachers first.
        /// </summary>
        public WISESelect selectlistOrdenacao()
        {
            return new WISESelect(new SelectValue { value = "DS_NOME", text = "Nome" },
                                  new SelectValue { value = "DS_EMAIL", text = "E-mail" },
                                  new SelectValue { value = "DH_INCL DESC", text = "Inclusão" });
        }

        public WISESelect selectlistSituacao()
        {
            return new WISESelect(new SelectValue { value = "1", text = "Ativo" }, new SelectValue { value = "2", text = "Inativo" });
        }

        public tb_professor listar(long ID)
        {
            return tb_professor.Create(consultar(SQL_PROFESSOR + " WHERE p.ID_PROFESSOR = @ID", new { ID }));
        }

        public WISELista<tb_professor> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_professor professor = null)
        {
            return listar_paginado(SQL_PROFESSOR, null, pag, filtro, professor, selectlistOrdenacao(), "DS_NOME, ID_PROFESSOR", tb_professor.CreateList);
        }

        public long salvar(tb_professor professor)
        {
            // Missing FL_ATIVO and ID_SITUACAO become 1, and FL_COORDENADOR is stored as 1 or 0.
            // On insert, the session's user is written as both includer and changer.
            var valores = new
            {
                professor.ID_PROFESSOR, professor.DS_NOME, professor.CD_MATRICULA, professor.CD_CPF, professor.DS_EMAIL, professor.ID_USUARIO,
                FL_ATIVO = professor.FL_ATIVO ?? 1, FL_COORDENADOR = professor.FL_COORDENADOR ? 1 : 0, ID_SITUACAO = professor.ID_SITUACAO ?? 1,
                ID_USU = usuario_sessao
            };
            if (professor.ID_PROFESSOR == null)
                return Convert.ToInt64(escalar(@"INSERT INTO TB_PROFESSOR (DS_NOME, CD_MATRICULA, CD_CPF, DS_EMAIL, ID_USUARIO, FL_ATIVO,
                       FL_COORDENADOR, ID_SITUACAO, ID_USU_INCL, ID_USU_ALT)
                     VALUES (@DS_NOME, @CD_MATRICULA, @CD_CPF, @DS_EMAIL, @ID_USUARIO, @FL_ATIVO, @FL_COORDENADOR, @ID_SITUACAO, @ID_USU, @ID_USU)
                     RETURNING ID_PROFESSOR", valores));
            // The update leaves DH_INCL and ID_USU_INCL as first saved, and the method returns the
            // given id whether or not a row matched.
            executar(@"UPDATE TB_PROFESSOR SET DS_NOME = @DS_NOME, CD_MATRICULA = @CD_MATRICULA, CD_CPF = @CD_CPF, DS_EMAIL = @DS_EMAIL,
                       ID_USUARIO = @ID_USUARIO, FL_ATIVO = @FL_ATIVO, FL_COORDENADOR = @FL_COORDENADOR, ID_SITUACAO = @ID_SITUACAO,
                       ID_USU_ALT = @ID_USU, DH_ALT = now()
                 WHERE ID_PROFESSOR = @ID_PROFESSOR", valores);
            return professor.ID_PROFESSOR.Value;
        }

        /// <summary>
        /// Gives the teacher a user (login the e-mail, in the session's domain or 1) unless the teacher
        /// has one, and mails it a temporary password; returns the user's id.
        /// </summary>
        public long registrar(int ID)
        {
            // The CTE inserts a user only while the teacher's ID_USUARIO is NULL. For a teacher
            // who already has one, u is empty and the UPDATE ... FROM u changes nothing, so
            // calling again never makes a second user. The teacher's e-mail serves as both login
            // and e-mail address, and with no session or no session domain the domain is 1.
            executar(@"WITH u AS (INSERT INTO TB_SEG_USUARIO (ID_DOMINIO, DS_NOME, CD_LOGIN, DS_EMAIL, CD_CPF, ID_USU_ATU)
                        SELECT @ID_DOMINIO, DS_NOME, DS_EMAIL, DS_EMAIL, CD_CPF, @ID_USU FROM TB_PROFESSOR
                         WHERE ID_PROFESSOR = @ID AND ID_USUARIO IS NULL RETURNING ID_USUARIO)
                UPDATE TB_PROFESSOR SET ID_USUARIO = u.ID_USUARIO, ID_USU_ALT = @ID_USU, DH_ALT = now() FROM u WHERE ID_PROFESSOR = @ID",
                new { ID, ID_DOMINIO = sessao == null || sessao.ID_DOMINIO == null ? 1 : sessao.ID_DOMINIO.Value, ID_USU = usuario_sessao });
            // This read comes after the CTE, so it returns either the new user or the one the
            // teacher already had.
            long ID_USUARIO = Convert.ToInt64(escalar("SELECT ID_USUARIO FROM TB_PROFESSOR WHERE ID_PROFESSOR = @ID", new { ID }));
            // The reset runs on every call, including when the teacher already had a user.
            new seg_usuario().resetarsenha(ID_USUARIO);
            return ID_USUARIO;
        }
    }
}
