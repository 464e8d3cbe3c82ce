/*
 * Session contract: each login method returns a tb_seg_sessao, which is the type that setsessao
 * and getMenu accept.
 */
using System.Collections.Generic;
using fentera.entity;

namespace fentera.interfaces
{
    public interface iseg_sessao
    {
        void setsessao(tb_seg_sessao _tb_seg_sessao);

        /// <summary>
        /// Callers using this interface may omit cd_acesso and cd_acao, which then become 0.
        /// </summary>
        tb_seg_sessao login(string _userlogin, string _password, string _ip, long _dominio, int cd_acesso = 0, int cd_acao = 0);

        tb_seg_sessao login2(string _idpassaporte, string _ip, int cd_acesso, int cd_acao, string json);

        tb_seg_sessao impersonate(string _userlogin, string _userimp, string _ip);

        List<tb_seg_menu> getMenu(tb_seg_sessao seg_sessao);
    }
}
