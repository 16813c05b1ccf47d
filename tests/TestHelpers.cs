/*
 * Shared test helpers. TestView answers the module's dialogs and records what it is shown, and
 * Databases rebuilds and queries the two PostgreSQL databases through Npgsql. Hosted wires a
 * ConfigurationWizard to a HostShell, a DataSource and a TestView the way the host does. Tests set
 * TestView's fields before clicking menu items and then read the shell log, which Hosted.WaitFor
 * polls while the transfer runs on a background thread.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ceConfigurationWizard.Model;
using ceData.Context;
using ceDataSource.Model;
using ceHost;
using Npgsql;
using Xunit;

namespace Tests
{
    /// <summary>Представление, которое отвечает на диалоги модуля и запоминает, что ему показали</summary>
    public class TestView : IConfigurationWizardView
    {
        public SConnectionParametrs Parametrs;
        public readonly List<int> Progress = new List<int>();
        public DataSet Analysis;
        /// <summary>
        /// The default answer to the analysis dialog is null; tests replace it to return an edited
        /// or unchanged copy.
        /// </summary>
        public Func<DataSet, DataSet> EditAnalysis = ds => null;
        /// <summary>
        /// Called after each progress value is recorded, so a test can act in the middle of a run.
        /// </summary>
        public Action<int> OnProgress = progress => { };

        /// <summary>
        /// Every question is answered Yes or true, so confirmations never hold up a run.
        /// </summary>
        public int YesNoCancelDlg(string text, string caption) => (int)DialogResult.Yes;
        public void ShowMessage(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) { }
        public bool ShowDialog(string text, string caption) => true;
        public SConnectionParametrs GetConnectionParametrs() => Parametrs;
        public void SetConnectionParametrs(SConnectionParametrs parametrs) => Parametrs = parametrs;
        public void SetConnectionString(string connectionString) { }
        public DataSet ShowAnalysisResult(DataSet dataSet) { Analysis = dataSet; return EditAnalysis(dataSet); }
        /// <summary>
        /// The list is locked because values arrive from the transfer thread while tests read it;
        /// OnProgress runs afterwards on the calling thread, outside the lock.
        /// </summary>
        public void ProgressStateUpdate(int iProgressState) { lock (Progress) Progress.Add(iProgressState); OnProgress(iProgressState); }
        public void SetSettingsEnable(bool isEnable) { }
    }

    public static class Databases
    {
        public const string Ce = "Host=localhost;Port=5432;Database=ce;Username=wizard;Password=wizard";
        public const string Aiis = "Host=localhost;Port=5432;Database=aiis;Username=wizard;Password=wizard";
        /// <summary>
        /// The stub SQL folder is found four levels above the test output directory.
        /// </summary>
        private static readonly string Stubs = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs");

        public static SConnectionParametrs AiisParametrs(string password) => new SConnectionParametrs
        {
            Server = "localhost", IsDirect = true, Port = 5432, Sid = "aiis", UserId = "wizard", Password = password
        };

        /// <summary>Банк АИИС-1 заново: схема, пример данных и, по желанию, проблемы для анализа</summary>
        public static void ResetAiis(bool withProblems = false)
        {
            // Dropping and recreating the public schema removes every table before the scripts
            // run; schema.sql and data.sql always run, and problems.sql runs only when
            // withProblems is set.
            Execute(Aiis, "drop schema public cascade; create schema public;");
            foreach (var file in new[] { "schema.sql", "data.sql" }.Concat(withProblems ? new[] { "problems.sql" } : new string[0]))
                Execute(Aiis, File.ReadAllText(Path.Combine(Stubs, "aiis", file)));
        }

        /// <summary>БД платформы заново: схема по модели и справочники</summary>
        public static void ResetCe()
        {
            Execute(Ce, "drop schema public cascade; create schema public;");
            // EnsureCreated builds the platform tables from the data context model in the emptied
            // schema, and seed.sql then fills the reference data.
            using (var context = new ceDataContext(Ce))
                context.Database.EnsureCreated();
            Execute(Ce, File.ReadAllText(Path.Combine(Stubs, "ce", "seed.sql")));
        }

        public static void Execute(string connectionString, string sql) => Run(connectionString, sql, c => c.ExecuteNonQuery());

        public static object Scalar(string connectionString, string sql) => Run(connectionString, sql, c => c.ExecuteScalar());

        // соединения помощника не берутся из пула: схемы пересоздаются под работающим модулем
        private static object Run(string connectionString, string sql, Func<NpgsqlCommand, object> execute)
        {
            using (var connection = new NpgsqlConnection(connectionString + ";Pooling=false"))
            using (var command = new NpgsqlCommand(sql, connection))
            {
                connection.Open();
                // The result is returned before the using blocks dispose the command and the
                // connection.
                return execute(command);
            }
        }
    }

    /// <summary>Модуль, подключённый так, как его подключает хост: оболочка, источник данных платформы, представление</summary>
    public class Hosted
    {
        public readonly HostShell Shell = new HostShell();
        public readonly TestView View = new TestView();
        public readonly DataSource DataSource;
        public readonly ConfigurationWizard Module;

        public Hosted(bool connect = true)
        {
            // An administrator with the module permission, so menu items are enabled, unlike the
            // watcher and prohibited cases in HostTests.
            DataSource = new DataSource(Shell) { UserType = ceBasicTypes.UserType.Administrator };
            DataSource.AllowedModules.Add("MODULE_CONFIGURATION_WIZARD");
            if (connect)
                DataSource.Connect(Databases.Ce);
            Module = new ConfigurationWizard(View, Shell) { DataSource = DataSource };
            // Activation runs before Parametrs is set, so any parameters activation writes through
            // SetConnectionParametrs are overwritten by the test ones.
            Module.OnActivateView();
            View.Parametrs = Databases.AiisParametrs("wizard");
        }

        public void Click(ConfigurationWizard.EMenuItems item) =>
            Module.PanelMenuItemClick(Module.PanelMenuItems[(int)item]);

        /// <summary>
        /// Matches a substring of each log line, so callers may pass just the fixed part of a
        /// formatted message.
        /// </summary>
        public bool Logged(string text) => Shell.Log.Any(l => l.Contains(text));

        /// <summary>Ждёт строку журнала (передача идёт в фоновом потоке)</summary>
        public void WaitFor(string text)
        {
            // Polls every 100 ms up to 600 times, about a minute, then asserts so that a missing
            // line fails the test with the text in the message.
            for (var i = 0; i < 600 && !Logged(text); i++)
                System.Threading.Thread.Sleep(100);
            Assert.True(Logged(text), "в журнале нет: " + text);
        }
    }
}
