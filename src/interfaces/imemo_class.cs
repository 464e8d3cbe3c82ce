/*
 * Declares session handling around a uuid code: obtaining a code and a session from an IP, sending
 * and fetching student text, keeping a session alive, cancelling it and saving text.
 */
using wisecons.plataforma.comum.models;
using fentera.entity;

namespace fentera.interfaces
{
    public interface imemo_class
    {
        void setsessao(tb_seg_sessao _tb_seg_sessao);

        string getUUIDCode(string ip);

        tb_seg_sessao_aluno seg_sessao_aluno(string ip, string uuidcode);

        void enviaSessaoAluno(string qrcode, long iddevice, long aluno_id, long tp_origem, long origem_id, string texto);

        string buscaTextoAluno(long iddevice, long aluno_id, long tp_origem, long origem_id);

        void keepalive(string uuidcode);

        void cancelaSessaoAluno(string uuidcode);

        void salvaTextoAluno(string uuidcode, string texto_ds);
    }
}
