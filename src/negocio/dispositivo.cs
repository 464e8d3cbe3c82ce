/*
 * Records the app's devices and looks them up. Reads share one base query, SQL_DISPOSITIVO, which
 * the single-device and paged listings both build on. Writes go through SQL_GRAVAR, an upsert
 * keyed on DEV_UUID in which a null parameter keeps the stored column. salvar uses that upsert
 * only for devices without an ID and otherwise does a plain UPDATE. fcm_salvar always upserts by
 * uuid, so a device that registers its token again updates its own row rather than adding one.
 */
using System;
using System.Collections.Generic;
using fentera.entity;
using fentera.interfaces;

namespace fentera.negocio
{
    /// <summary>
    /// The app's devices (TB_DISPOSITIVO), known by DEV_UUID; pushes go to their DS_FCM_TOKEN.
    /// </summary>
    public class dispositivo : servico_base, idispositivo
    {
        /// <summary>
        /// The date is returned twice: DT_ULT_LOGIN as display text and DH_ULT_LOGIN as the raw
        /// timestamp, which the "Último login" ordering sorts on. A situation other than 1 or 2
        /// gives a null DS_SITUACAO.
        /// </summary>
        private const string SQL_DISPOSITIVO = @"SELECT d.ID_DISPOSITIVO, d.DEV_UUID, d.DEV_SERIAL, d.DEV_MANUFACTURER, d.DEV_MODEL,
                   d.DEV_VERSION, d.DEV_PLATFORM, d.DS_ULT_LOGIN, to_char(d.DT_ULT_LOGIN, 'DD/MM/YYYY HH24:MI:SS') AS DT_ULT_LOGIN,
                   d.DT_ULT_LOGIN AS DH_ULT_LOGIN, d.CD_ULT_PASSPORT, d.DS_FCM_TOKEN, d.ID_ALUNO, d.ID_SITUACAO,
                   CASE d.ID_SITUACAO WHEN 1 THEN 'Ativo' WHEN 2 THEN 'Bloqueado' END AS DS_SITUACAO
              FROM TB_DISPOSITIVO d";

        /// <summary>
        /// Creates the device of DEV_UUID or updates it with the values given (the others kept).
        /// </summary>
        private const string SQL_GRAVAR = @"INSERT INTO TB_DISPOSITIVO AS d (DEV_UUID, DEV_SERIAL, DEV_MANUFACTURER, DEV_MODEL, DEV_VERSION,
                   DEV_PLATFORM, DS_FCM_TOKEN, ID_ALUNO, ID_SITUACAO)
                 VALUES (@DEV_UUID, @DEV_SERIAL, @DEV_MANUFACTURER, @DEV_MODEL, @DEV_VERSION, @DEV_PLATFORM, @DS_FCM_TOKEN, @ID_ALUNO,
                   COALESCE(@ID_SITUACAO, 1))
                 ON CONFLICT (DEV_UUID) DO UPDATE SET DEV_SERIAL = COALESCE(@DEV_SERIAL, d.DEV_SERIAL),
                   DEV_MANUFACTURER = COALESCE(@DEV_MANUFACTURER, d.DEV_MANUFACTURER), DEV_MODEL = COALESCE(@DEV_MODEL, d.DEV_MODEL),
                   DEV_VERSION = COALESCE(@DEV_VERSION, d.DEV_VERSION), DEV_PLATFORM = COALESCE(@DEV_PLATFORM, d.DEV_PLATFORM),
                   DS_FCM_TOKEN = COALESCE(@DS_FCM_TOKEN, d.DS_FCM_TOKEN), ID_ALUNO = COALESCE(@ID_ALUNO, d.ID_ALUNO),
                   ID_SITUACAO = COALESCE(@ID_SITUACAO, d.ID_SITUACAO), DH_ALT = now()
                 RETURNING ID_DISPOSITIVO";

        public List<SelectValue> selectlistSituacao()
        {
            // The values match the ID_SITUACAO codes that SQL_DISPOSITIVO turns into text.
            return new List<SelectValue> { new SelectValue { value = "1", text = "Ativo" }, new SelectValue { value = "2", text = "Bloqueado" } };
        }

        public WISESelect selectlistOrdenacao()
        {
            // Each value is an ORDER BY fragment naming a column of SQL_DISPOSITIVO. NULLS LAST
            // puts devices that never logged in after the others.
            return new WISESelect(new SelectValue { value = "DH_ULT_LOGIN DESC NULLS LAST", text = "Último login" },
                                  new SelectValue { value = "DEV_MODEL", text = "Modelo" },
                                  new SelectValue { value = "DEV_UUID", text = "UUID" });
        }

        public tb_dispositivo listar(long ID)
        {
            return tb_dispositivo.Create(consultar(SQL_DISPOSITIVO + " WHERE d.ID_DISPOSITIVO = @ID", new { ID }));
        }

        public WISELista<tb_dispositivo> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_dispositivo dispositivo = null)
        {
            // The same base query as listar(ID), so each row of the page has the same columns,
            // DS_SITUACAO included.
            return listar_paginado(SQL_DISPOSITIVO, null, pag, filtro, dispositivo, selectlistOrdenacao(), "DEV_UUID", tb_dispositivo.CreateList);
        }

        /// <summary>
        /// A new device (no ID_DISPOSITIVO) whose DEV_UUID is known updates that device.
        /// </summary>
        public long salvar(tb_dispositivo dispositivo)
        {
            // ID_ALUNO is always null here. Through SQL_GRAVAR's COALESCE, that keeps the existing
            // student of a known DEV_UUID, and a new device gets no student.
            var valores = new
            {
                dispositivo.ID_DISPOSITIVO, dispositivo.DEV_UUID, dispositivo.DEV_SERIAL, dispositivo.DEV_MANUFACTURER, dispositivo.DEV_MODEL,
                dispositivo.DEV_VERSION, dispositivo.DEV_PLATFORM, dispositivo.DS_FCM_TOKEN, ID_ALUNO = (long?)null, dispositivo.ID_SITUACAO
            };
            // With no ID the upsert decides by DEV_UUID. For example, an unsaved device whose uuid
            // already exists gets that row's ID_DISPOSITIVO back, with only its non-null fields
            // applied.
            if (dispositivo.ID_DISPOSITIVO == null)
                return Convert.ToInt64(escalar(SQL_GRAVAR, valores));
            // Unlike the upsert, this overwrites every listed column even with null. The exception
            // is ID_SITUACAO, which is kept when none is given. The student is never touched.
            executar(@"UPDATE TB_DISPOSITIVO SET DEV_UUID = @DEV_UUID, DEV_SERIAL = @DEV_SERIAL, DEV_MANUFACTURER = @DEV_MANUFACTURER,
                       DEV_MODEL = @DEV_MODEL, DEV_VERSION = @DEV_VERSION, DEV_PLATFORM = @DEV_PLATFORM, DS_FCM_TOKEN = @DS_FCM_TOKEN,
                       ID_SITUACAO = COALESCE(@ID_SITUACAO, ID_SITUACAO), DH_ALT = now()
                 WHERE ID_DISPOSITIVO = @ID_DISPOSITIVO", valores);
            return dispositivo.ID_DISPOSITIVO.Value;
        }

        /// <summary>
        /// The device of the uuid, created or updated with its details, FCM token and student (0 none).
        /// </summary>
        public long fcm_salvar(DeviceDetails dispositivo)
        {
            // An id_aluno of 0 becomes null, so re-registering without a student keeps the stored
            // one. A null situation leaves an existing device's state as it is, and a new device
            // gets 1.
            return Convert.ToInt64(escalar(SQL_GRAVAR, new
            {
                DEV_UUID = dispositivo.uuid, DEV_SERIAL = dispositivo.serial, DEV_MANUFACTURER = dispositivo.manufacturer,
                DEV_MODEL = dispositivo.devmodel, DEV_VERSION = dispositivo.version, DEV_PLATFORM = dispositivo.platform,
                DS_FCM_TOKEN = dispositivo.fcm_token, ID_ALUNO = dispositivo.id_aluno == 0 ? null : (long?)dispositivo.id_aluno,
                ID_SITUACAO = (long?)null
            }));
        }
    }
}
