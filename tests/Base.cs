/*
 * Shared test support. banco inherits servico_base to reach its static SQL helpers, so tests can
 * insert and read rows with the same connection code the services use. Servidores runs once when
 * the test assembly loads, before any test, and starts the mail and push servers that App.config
 * points to if nothing answers on their ports. Base builds services the way the program does and
 * inserts levels, classes, students and teachers with numbers taken from one counter, so no two
 * rows collide. Tests are not run in parallel because they share one database.
 */
using System;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using Xunit;
using fentera.entity;
using fentera.negocio;

// The tests share one database: they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace fentera.Tests
{
    /// <summary>
    /// SQL for the tests' own rows, through the services' own helpers.
    /// </summary>
    public class banco : servico_base
    {
        public static object valor(string sql, object param = null) { return escalar(sql, param); }
        public static DataTable tabela(string sql, object param = null) { return consultar(sql, param); }
        public static int comando(string sql, object param = null) { return executar(sql, param); }
    }

    /// <summary>
    /// Starts, for the run, the local servers of App.config that are not listening yet: the SMTP
    /// sink and the push stand-in (stubs/push_server.py).
    /// </summary>
    internal static class Servidores
    {
        /// <summary>
        /// A module initializer runs before any other code in this assembly, so services that send
        /// mail or push messages find a listener from the first test.
        /// </summary>
        [ModuleInitializer]
        internal static void iniciar()
        {
            // Runs Python's debugging SMTP server at smtpHost:smtpPort; it prints mail instead of
            // delivering it. {0} and {1} are filled with host and port in the overload below.
            iniciar(ConfigurationManager.AppSettings["smtpHost"], Convert.ToInt32(ConfigurationManager.AppSettings["smtpPort"]),
                "python3", "-m smtpd -n -c DebuggingServer {0}:{1}");
            Uri push = new Uri(ConfigurationManager.AppSettings["pushUrl"]);
            string raiz = AppContext.BaseDirectory;
            // Walks up from the output folder until it finds stubs/push_server.py. If no folder
            // has it, raiz ends as null and the script path becomes the relative
            // "stubs/push_server.py".
            while (raiz != null && !System.IO.File.Exists(System.IO.Path.Combine(raiz, "stubs", "push_server.py")))
                raiz = System.IO.Path.GetDirectoryName(raiz);
            // The path is quoted so spaces survive. The push script takes only the port ({1}).
            iniciar(push.Host, push.Port, "python3", "\"" + System.IO.Path.Combine(raiz ?? "", "stubs", "push_server.py") + "\" {1}");
        }

        private static void iniciar(string host, int porta, string programa, string argumentos)
        {
            // A server that is already listening is reused, and no second process is started.
            if (ouvindo(host, porta))
                return;
            // Output and error are redirected and read asynchronously, so the child's pipes keep
            // draining and it never blocks on a full buffer.
            Process p = Process.Start(new ProcessStartInfo(programa, string.Format(argumentos, host, porta)) { RedirectStandardOutput = true, RedirectStandardError = true });
            p.BeginOutputReadLine();
            p.BeginErrorReadLine();
            // Only processes started here are killed when the test run exits.
            AppDomain.CurrentDomain.ProcessExit += (o, e) => { if (!p.HasExited) p.Kill(); };
            // Waits up to 200 × 100 ms = 20 s for the port to open. After that it returns without
            // error.
            for (int i = 0; i < 200 && !ouvindo(host, porta); i++)
                Thread.Sleep(100);
        }

        private static bool ouvindo(string host, int porta)
        {
            // A completed TCP connect means something is listening; a SocketException means
            // nothing is. Other exceptions are not caught.
            try { using (new TcpClient(host, porta)) return true; }
            catch (SocketException) { return false; }
        }
    }

    /// <summary>
    /// Builds services as Program does, and the rows that many tests need.
    /// </summary>
    public static class Base
    {
        /// <summary>
        /// Seeded from the clock, modulo 10^9, so each run starts from a new number. For example,
        /// ticks ending in …123456789 give 123456789, and the first novo() returns 123456790.
        /// </summary>
        private static long sequencia = DateTime.UtcNow.Ticks % 1000000000;

        /// <summary>
        /// A number no other test row has.
        /// </summary>
        public static long novo() { return Interlocked.Increment(ref sequencia); }

        /// <summary>
        /// The session is set before the service is returned. A null session gives the anonymous
        /// service that CadastroTests uses.
        /// </summary>
        public static T servico<T>(tb_seg_sessao sessao = null) where T : servico_base, new()
        {
            T s = new T();
            s.setsessao(sessao);
            return s;
        }

        /// <summary>
        /// Each call logs in again and returns a new session.
        /// </summary>
        public static tb_seg_sessao admin()
        {
            return new seg_sessao().login("admin", "admin123", "127.0.0.1", 1);
        }

        public static long nivel(string nome = "Nível")
        {
            long codigo = novo();
            // The code is appended to the name, so names stay unique; tests compare with "Nível "
            // + code.
            banco.comando("INSERT INTO TB_ACCESS_NIVEIS (CODIGO, NIVEL) VALUES (@codigo, @nome)", new { codigo, nome = nome + " " + codigo });
            return codigo;
        }

        public static long turma(long nivel, long? professor = null)
        {
            long codigo = novo();
            // The description "Turma " + code and the status ATIVA are what tests check in
            // listings and in the CSV report.
            banco.comando("INSERT INTO TB_ACCESS_TURMAS (CODIGO, DESCRICAO, NIVEL, STATUS, ID_PROFESSOR) VALUES (@codigo, @descricao, @nivel, 'ATIVA', @professor)",
                new { codigo, descricao = "Turma " + codigo, nivel, professor });
            return codigo;
        }

        /// <summary>
        /// A student enrolled in the class, with the school number (CD_MATRICULA) of the result's id.
        /// </summary>
        public static long aluno(long turma, string senha_escola = "escola")
        {
            // The school number is a fresh counter value stored as text. The password is md5 of
            // senha_escola, and register in CadastroTests logs in with the default "escola".
            long cgm = novo();
            long id = Convert.ToInt64(banco.valor(@"INSERT INTO TB_ALUNO (DS_NOME, CD_MATRICULA, SENHA_MD5, DS_EMAIL)
                VALUES (@nome, @cgm, md5(@senha_escola), @email) RETURNING ID_ALUNO",
                new { nome = "Aluno " + cgm, cgm = cgm.ToString(), senha_escola, email = "aluno" + cgm + "@teste.local" }));
            // Enrolls the student in the class; register later reports this class as ACCESS_TURMA.
            banco.comando("INSERT INTO TB_ALUNO_TURMA (ID_ALUNO, ACCESS_TURMA) VALUES (@id, @turma)", new { id, turma });
            return id;
        }

        public static long professor()
        {
            long n = novo();
            // The name starts with "Professor", which meeting tests match with StartsWith.
            return Convert.ToInt64(banco.valor("INSERT INTO TB_PROFESSOR (DS_NOME, DS_EMAIL) VALUES (@nome, @email) RETURNING ID_PROFESSOR",
                new { nome = "Professor " + n, email = "professor" + n + "@teste.local" }));
        }
    }
}
