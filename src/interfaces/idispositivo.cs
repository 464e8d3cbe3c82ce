using System.Collections.Generic;
using wisecons.plataforma.comum.models;
using fentera.entity;

namespace fentera.interfaces
{
    /// <summary>
    /// Devices. selectlistSituacao returns List&lt;SelectValue&gt;, not WISESelect.
    /// </summary>
    public interface idispositivo
    {
        void setsessao(tb_seg_sessao _tb_seg_sessao);

        //Pegar listas
        List<SelectValue> selectlistSituacao();
        WISESelect selectlistOrdenacao();

        // Pegar informações da dispositivo
        tb_dispositivo listar(long ID);
        //Pegar uma lista de dispositivo
        WISELista<tb_dispositivo> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_dispositivo dispositivo = null);

        // Atualizar O register
        long salvar(tb_dispositivo dispositivo);
        /// <summary>
        /// Saves the FCM push details of a device.
        /// </summary>
        long fcm_salvar(DeviceDetails dispositivo);
    }
}
