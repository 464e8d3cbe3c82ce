/*
 * Keeps notifications and their per-student delivery rows, and turns those rows into device
 * pushes. A notification is first saved, then scheduled with enviar or enviar_porturma, which
 * write one TB_NOTIFICA_ALUNO row per student with FL_ENVIADO 0. Later, enviar_nadata flips the
 * due rows of active notifications to sent and pushes each one through the configured push
 * service. The app reads delivered rows through SQL_ENTREGUE, which listar, listar_notificacao and
 * notificacao_acao share, and marks them read with lida. Any later change to a notification or to
 * its delivery row moves its stamp past the app's reference time, so the app lists it again.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using fentera.entity;
using fentera.interfaces;

namespace fentera.negocio
{
    /// <summary>
    /// Notifications to students: scheduled per student (TB_NOTIFICA_ALUNO), delivered when due
    /// with a push to the student's devices, read in the app.
    /// </summary>
    public class notificacao : servico_base, inotificacao
    {
        /// <summary>
        /// Rows per page of listar_notificacao; page 3 skips (3 - 1) * 20 = 40 rows.
        /// </summary>
        private const int TAMANHO_PAGINA = 20;

        /// <summary>
        /// DS_SITUACAO is NULL for any ID_SITUACAO other than 1 or 2; callers append their own
        /// FL_LIDO column and FROM clause.
        /// </summary>
        private const string SQL_NOTIFICACAO = @"SELECT n.ID_NOTIFICACAO, n.ID_SITUACAO, n.DS_TITULO_PT, n.DS_TEXTO_PT, n.DS_TITULO_EN,
                   n.DS_TEXTO_EN, n.CD_NIVEL, n.FL_BOASVINDAS, n.DH_ALT, n.ID_USU_ALT,
                   CASE n.ID_SITUACAO WHEN 1 THEN 'Ativo' WHEN 2 THEN 'Inativo' END AS DS_SITUACAO";

        /// <summary>
        /// The notifications delivered to @ID_ALUNO that changed (or reached the student) after @DH_REF.
        /// </summary>
        internal const string SQL_ENTREGUE = @" FROM TB_NOTIFICA_ALUNO na JOIN TB_NOTIFICACAO n ON n.ID_NOTIFICACAO = na.ID_NOTIFICACAO
             WHERE na.ID_ALUNO = @ID_ALUNO AND na.FL_ENVIADO = 1 AND GREATEST(n.DH_ALT, na.DH_ALT) > @DH_REF";

        /// <summary>
        /// One delivery row at @DH_ENVIO for each student of {0}; sending again reschedules it.
        /// </summary>
        private const string SQL_ENVIAR = @"INSERT INTO TB_NOTIFICA_ALUNO (ID_NOTIFICACAO, ID_ALUNO, DH_ENVIO)
            SELECT DISTINCT @ID_NOTIFICACAO, x.ID_ALUNO, @DH_ENVIO FROM {0}
            ON CONFLICT (ID_NOTIFICACAO, ID_ALUNO) DO UPDATE SET DH_ENVIO = EXCLUDED.DH_ENVIO, FL_ENVIADO = 0, DH_ALT = now()";

        /// <summary>
        /// A single client shared by every push this process makes, reused across requests.
        /// </summary>
        private static readonly HttpClient cliente = new HttpClient();

        public WISESelect selectlistSituacao()
        {
            return new WISESelect(new SelectValue { value = "1", text = "Ativo" }, new SelectValue { value = "2", text = "Inativo" });
        }

        /// <summary>
        /// Each value is an ORDER BY expression on a column of SQL_NOTIFICACAO; the text is what
        /// the page shows.
        /// </summary>
        public WISESelect selectlistOrdenacao()
        {
            return new WISESelect(new SelectValue { value = "DH_ALT DESC", text = "Alteração" },
                                  new SelectValue { value = "DS_TITULO_PT", text = "Título" });
        }

        public tb_notificacao listar(long ID)
        {
            // NULL AS FL_LIDO gives the admin reads the same columns as the per-student listing,
            // which fills FL_LIDO.
            return tb_notificacao.Create(consultar(SQL_NOTIFICACAO + ", NULL AS FL_LIDO FROM TB_NOTIFICACAO n WHERE n.ID_NOTIFICACAO = @ID", new { ID }));
        }

        public WISELista<tb_notificacao> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_notificacao notificacao = null)
        {
            return listar_paginado(SQL_NOTIFICACAO + ", NULL AS FL_LIDO FROM TB_NOTIFICACAO n", null, pag, filtro, notificacao,
                selectlistOrdenacao(), "DH_ALT DESC", tb_notificacao.CreateList);
        }

        /// <summary>
        /// The student's delivered notifications changed since DH_REF, FL_LIDO "S" once read.
        /// </summary>
        public List<tb_notificacao> listar(long ID_ALUNO, DateTime DH_REF)
        {
            // Newest scheduled delivery comes first; rows not yet delivered are left out by the
            // FL_ENVIADO = 1 test in SQL_ENTREGUE.
            return tb_notificacao.CreateList(consultar(SQL_NOTIFICACAO + ", CASE na.FL_LIDO WHEN 1 THEN 'S' ELSE 'N' END AS FL_LIDO"
                + SQL_ENTREGUE + " ORDER BY na.DH_ENVIO DESC", new { ID_ALUNO, DH_REF }));
        }

        public long salvar(tb_notificacao notificacao)
        {
            // FL_BOASVINDAS is stored as "S" or "N". A missing ID_SITUACAO becomes 1 (Ativo), the
            // only situation that enviar_nadata delivers.
            var valores = new
            {
                notificacao.ID_NOTIFICACAO, notificacao.DS_TITULO_PT, notificacao.DS_TEXTO_PT, notificacao.DS_TITULO_EN,
                notificacao.DS_TEXTO_EN, notificacao.CD_NIVEL, FL_BOASVINDAS = notificacao.FL_BOASVINDAS ? "S" : "N",
                ID_SITUACAO = notificacao.ID_SITUACAO ?? 1, ID_USU_ALT = usuario_sessao
            };
            if (notificacao.ID_NOTIFICACAO == null)
                return Convert.ToInt64(escalar(@"INSERT INTO TB_NOTIFICACAO (DS_TITULO_PT, DS_TEXTO_PT, DS_TITULO_EN, DS_TEXTO_EN, CD_NIVEL,
                       FL_BOASVINDAS, ID_SITUACAO, ID_USU_ALT)
                     VALUES (@DS_TITULO_PT, @DS_TEXTO_PT, @DS_TITULO_EN, @DS_TEXTO_EN, @CD_NIVEL, @FL_BOASVINDAS, @ID_SITUACAO, @ID_USU_ALT)
                     RETURNING ID_NOTIFICACAO", valores));
            // The update restamps DH_ALT, which brings the notification back into the app's lists
            // of deliveries changed since its reference time.
            executar(@"UPDATE TB_NOTIFICACAO SET DS_TITULO_PT = @DS_TITULO_PT, DS_TEXTO_PT = @DS_TEXTO_PT, DS_TITULO_EN = @DS_TITULO_EN,
                       DS_TEXTO_EN = @DS_TEXTO_EN, CD_NIVEL = @CD_NIVEL, FL_BOASVINDAS = @FL_BOASVINDAS, ID_SITUACAO = @ID_SITUACAO,
                       ID_USU_ALT = @ID_USU_ALT, DH_ALT = now()
                 WHERE ID_NOTIFICACAO = @ID_NOTIFICACAO", valores);
            return notificacao.ID_NOTIFICACAO.Value;
        }

        /// <summary>
        /// Marks the delivered notification read by the student; returns the rows marked.
        /// </summary>
        public long lida(long ID_ALUNO, long ID_NOTIFICACAO)
        {
            // COALESCE keeps the first reading time when the student opens the notification again.
            // A row not yet delivered is not touched, so the result for it is 0.
            return executar(@"UPDATE TB_NOTIFICA_ALUNO SET FL_LIDO = 1, DH_LIDO = COALESCE(DH_LIDO, now()), DH_ALT = now()
                 WHERE ID_ALUNO = @ID_ALUNO AND ID_NOTIFICACAO = @ID_NOTIFICACAO AND FL_ENVIADO = 1", new { ID_ALUNO, ID_NOTIFICACAO });
        }

        /// <summary>
        /// Schedules the notification for the students of the comma list at DH_ENVIO; returns the
        /// rows scheduled.
        /// </summary>
        public long enviar(long ID_NOTIFICACAO, string IDS_ALUNO, DateTime DH_ENVIO)
        {
            // The {0} in SQL_ENVIAR is filled with the source of student ids; an id with no
            // TB_ALUNO row produces no delivery row.
            return executar(string.Format(SQL_ENVIAR, "TB_ALUNO x WHERE x.ID_ALUNO = ANY(@ids)"),
                new { ID_NOTIFICACAO, DH_ENVIO, ids = ids(IDS_ALUNO) });
        }

        public long enviar_porturma(long ID_NOTIFICACAO, string IDS_TURMA, DateTime DH_ENVIO)
        {
            // Only students active in a listed class are scheduled. A student in two listed
            // classes gets one row thanks to DISTINCT, which PostgreSQL needs because one INSERT
            // ... ON CONFLICT cannot update the same row twice.
            return executar(string.Format(SQL_ENVIAR, "TB_ALUNO_TURMA x WHERE x.FL_ATIVO = 1 AND x.ACCESS_TURMA = ANY(@ids)"),
                new { ID_NOTIFICACAO, DH_ENVIO, ids = ids(IDS_TURMA) });
        }

        private static long[] ids(string lista)
        {
            // Splits the comma list, dropping blanks and spaces: " 3, ,7" gives [3, 7]. A null or
            // empty list gives an empty array, so nothing is scheduled, and a non-numeric entry
            // makes long.Parse throw FormatException.
            return (lista ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Select(long.Parse).ToArray();
        }

        /// <summary>
        /// Delivers the active notifications due by now and not yet sent: marks them sent and
        /// pushes each to its student. Returns how many were delivered.
        /// </summary>
        public long enviar_nadata()
        {
            // A single UPDATE ... RETURNING both marks the due rows sent and returns them, so a
            // later run cannot pick the same rows again; a failed push does not reset FL_ENVIADO.
            DataRowCollection entregues = consultar(@"UPDATE TB_NOTIFICA_ALUNO na SET FL_ENVIADO = 1, DH_ALT = now() FROM TB_NOTIFICACAO n
                 WHERE n.ID_NOTIFICACAO = na.ID_NOTIFICACAO AND n.ID_SITUACAO = 1 AND na.FL_ENVIADO = 0 AND na.DH_ENVIO <= now()
                 RETURNING na.ID_ALUNO, n.DS_TITULO_PT, n.DS_TEXTO_PT").Rows;
            // Each delivered row makes its own token query and its own push request.
            foreach (DataRow dr in entregues)
                push(Convert.ToInt64(dr["ID_ALUNO"]), dr["DS_TITULO_PT"] as string, dr["DS_TEXTO_PT"] as string);
            // This counts the rows marked sent, not the pushes the service accepted.
            return entregues.Count;
        }

        public bool sendNotification(long ID_ALUNO, string DS_MENSAGEM)
        {
            // With a null title, NullValueHandling.Ignore drops the title field, so only the body
            // is sent.
            return push(ID_ALUNO, null, DS_MENSAGEM);
        }

        /// <summary>
        /// Pushes to the student's device tokens in one request (FCM legacy HTTP API); true when
        /// the service accepted at least one, false with no device or no answer.
        /// </summary>
        private static bool push(long ID_ALUNO, string titulo, string texto)
        {
            // Tokens are de-duplicated, and rows with a NULL token are skipped too, since NULL <>
            // '' is not true in SQL.
            string[] tokens = consultar("SELECT DISTINCT DS_FCM_TOKEN FROM TB_DISPOSITIVO WHERE ID_ALUNO = @ID_ALUNO AND DS_FCM_TOKEN <> ''",
                new { ID_ALUNO }).Rows.Cast<DataRow>().Select(r => (string)r[0]).ToArray();
            if (tokens.Length == 0)
                return false;
            string corpo = JsonConvert.SerializeObject(new { registration_ids = tokens, notification = new { title = titulo, body = texto } },
                new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
            HttpRequestMessage pedido = new HttpRequestMessage(HttpMethod.Post, ConfigurationManager.AppSettings["pushUrl"])
            {
                Content = new StringContent(corpo, Encoding.UTF8, "application/json")
            };
            // TryAddWithoutValidation lets the "key=" value through without the header parser
            // checking its format.
            pedido.Headers.TryAddWithoutValidation("Authorization", "key=" + ConfigurationManager.AppSettings["pushServerKey"]);
            try
            {
                // Send blocks until the answer arrives. Success needs a 2xx status and a JSON
                // "success" count above 0; a missing "success" gives null, which compares as
                // false.
                using (HttpResponseMessage resposta = cliente.Send(pedido))
                    return resposta.IsSuccessStatusCode && (int?)JObject.Parse(resposta.Content.ReadAsStringAsync().Result)["success"] > 0;
            }
            catch (HttpRequestException)
            {
                // Only HttpRequestException is turned into false; other exceptions reach the
                // caller.
                return false;
            }
        }

        /// <summary>
        /// The app's page (TAMANHO_PAGINA a page, from 1) of the student's delivered notifications
        /// changed since dt_ref, newest first, each with its actions.
        /// </summary>
        public List<Notificacao> listar_notificacao(long id_aluno, DateTime dt_ref, int page)
        {
            // COUNT(*) OVER () gives every row the total of matching notifications before LIMIT,
            // and the column named DH_ALT carries the send time. The actions come as one XML text:
            // an ACOES element holding one ACAO per action, ordered by position then id. Because
            // xmlforest leaves out null values, the COALESCE calls keep DS_TEXTO_EN and DS_ICON
            // present. The id tie-break keeps the page order fixed when send times are equal.
            return Notificacao.CreateList(consultar(@"SELECT n.ID_NOTIFICACAO, to_char(na.DH_ENVIO, 'DD/MM/YYYY HH24:MI:SS') AS DH_ALT,
                   n.DS_TITULO_PT, n.DS_TEXTO_PT, n.DS_TITULO_EN, n.DS_TEXTO_EN, n.CD_NIVEL, n.ID_SITUACAO,
                   CASE na.FL_LIDO WHEN 1 THEN 'S' ELSE 'N' END AS FL_LIDO, COUNT(*) OVER () AS TOTAL_NOTIFICACAO,
                   (SELECT xmlelement(name ""ACOES"", xmlagg(xmlelement(name ""ACAO"", xmlforest(a.ID_ACAO AS ""ID_ACAO"",
                           a.ID_NOTIFICACAO AS ""ID_NOTIFICACAO"", a.DS_TEXTO_PT AS ""DS_TEXTO_PT"", COALESCE(a.DS_TEXTO_EN, '') AS ""DS_TEXTO_EN"",
                           COALESCE(a.DS_ICON, '') AS ""DS_ICON"", a.ID_TIPO AS ""ID_TIPO"", a.ID_POSICAO AS ""ID_POSICAO"",
                           a.CD_NIVEL AS ""CD_NIVEL"", a.CD_PRX_NIVEL AS ""CD_PRX_NIVEL"")) ORDER BY a.ID_POSICAO, a.ID_ACAO))::text
                      FROM TB_NOTIFICACAO_ACAO a WHERE a.ID_NOTIFICACAO = n.ID_NOTIFICACAO) AS ACAO"
                + SQL_ENTREGUE + " ORDER BY na.DH_ENVIO DESC, n.ID_NOTIFICACAO DESC LIMIT @TAMANHO_PAGINA OFFSET @pular",
                new { ID_ALUNO = id_aluno, DH_REF = dt_ref, TAMANHO_PAGINA, pular = (Math.Max(page, 1) - 1) * TAMANHO_PAGINA }));
        }
    }
}
