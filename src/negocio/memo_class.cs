using System;
using fentera.entity;
using fentera.interfaces;

namespace fentera.negocio
{
    /// <summary>
    /// The QR-code text session (TB_SEG_SESSAO_ALUNO): a page asks for a code and shows it, the
    /// app binds a student's task to it, and the text typed on the page goes into that task.
    /// </summary>
    public class memo_class : servico_base, imemo_class
    {
        /// <summary>
        /// The session @uuidcode, neither cancelled nor left 30 minutes without keepalive.
        /// </summary>
        private const string SQL_ATIVA = " WHERE DS_UUID = @uuidcode AND ID_SITUACAO < 3 AND DH_ULT_ACESSO > now() - interval '30 minutes'";

        public string getUUIDCode(string ip)
        {
            return (string)escalar("INSERT INTO TB_SEG_SESSAO_ALUNO (DS_UUID, DS_IP) VALUES (@DS_UUID, @ip) RETURNING DS_UUID",
                new { DS_UUID = Guid.NewGuid().ToString(), ip });
        }

        /// <summary>
        /// The binding of the code, only for the ip that asked for it (else an empty record).
        /// </summary>
        public tb_seg_sessao_aluno seg_sessao_aluno(string ip, string uuidcode)
        {
            return tb_seg_sessao_aluno.Create(consultar(@"SELECT ID_ALUNO, TP_ORIGEM, ID_ORIGEM, DS_TEXTO, ID_SITUACAO
                  FROM TB_SEG_SESSAO_ALUNO WHERE DS_UUID = @uuidcode AND DS_IP = @ip", new { ip, uuidcode }));
        }

        /// <summary>
        /// The app binds the scanned code to the student's task and its current text.
        /// </summary>
        public void enviaSessaoAluno(string qrcode, long iddevice, long aluno_id, long tp_origem, long origem_id, string texto)
        {
            executar(@"UPDATE TB_SEG_SESSAO_ALUNO SET ID_SITUACAO = 2, ID_DISPOSITIVO = @iddevice, ID_ALUNO = @aluno_id, TP_ORIGEM = @tp_origem,
                       ID_ORIGEM = @origem_id, DS_TEXTO = @texto, DH_ULT_ACESSO = now(), DH_ALT = now()" + SQL_ATIVA,
                new { uuidcode = qrcode, iddevice, aluno_id, tp_origem, origem_id, texto });
        }

        /// <summary>
        /// The text of the device's latest session on the student's task (null when none).
        /// </summary>
        public string buscaTextoAluno(long iddevice, long aluno_id, long tp_origem, long origem_id)
        {
            return (string)escalar(@"SELECT DS_TEXTO FROM TB_SEG_SESSAO_ALUNO WHERE ID_DISPOSITIVO = @iddevice AND ID_ALUNO = @aluno_id
                   AND TP_ORIGEM = @tp_origem AND ID_ORIGEM = @origem_id ORDER BY DH_ALT DESC LIMIT 1",
                new { iddevice, aluno_id, tp_origem, origem_id });
        }

        public void keepalive(string uuidcode)
        {
            executar("UPDATE TB_SEG_SESSAO_ALUNO SET DH_ULT_ACESSO = now()" + SQL_ATIVA, new { uuidcode });
        }

        public void cancelaSessaoAluno(string uuidcode)
        {
            executar("UPDATE TB_SEG_SESSAO_ALUNO SET ID_SITUACAO = 3 WHERE DS_UUID = @uuidcode", new { uuidcode });
        }

        /// <summary>
        /// The text typed on the page, saved into the task bound to the code.
        /// </summary>
        public void salvaTextoAluno(string uuidcode, string texto_ds)
        {
            executar("UPDATE TB_SEG_SESSAO_ALUNO SET DS_TEXTO = @texto_ds, DH_ULT_ACESSO = now(), DH_ALT = now()" + SQL_ATIVA + " AND ID_SITUACAO = 2",
                new { uuidcode, texto_ds });
        }
    }
}
