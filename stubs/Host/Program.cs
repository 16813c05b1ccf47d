// Пример хоста (stand-in): запуск оболочки - подключение источника данных к БД платформы и открытие модуля.
using System;
using System.Configuration;
using System.Linq;
using System.Windows.Forms;
using ceBasicTypes;
using ceConfigurationWizard.Model;
using ceData.Context;
using ceDataSource.Model;

namespace ceHost
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            var connection = ConfigurationManager.ConnectionStrings["ce"].ConnectionString;
            if (args.Contains("--create-schema"))
            {
                // схема БД платформы строится по модели
                using (var context = new ceDataContext(connection))
                    context.Database.EnsureCreated();
                return;
            }

            Application.EnableVisualStyles();
            var form = new HostForm();
            var dataSource = CreateDataSource(form.Shell);
            try
            {
                dataSource.Connect(connection);
            }
            catch (Exception e)
            {
                form.Shell.WriteToLog("Нет подключения к БД платформы", "DataSource", Common.GetExceptionDescription(e), BaseState.Fail, string.Empty);
            }
            form.Shown += (s, e) => form.OpenModule(typeof(ConfigurationWizard), dataSource);
            Application.Run(form);
        }

        /// <summary>Источник данных с разрешениями и типом пользователя из конфигурации хоста</summary>
        public static DataSource CreateDataSource(IShell shell)
        {
            var dataSource = new DataSource(shell)
            {
                UserType = (UserType)Enum.Parse(typeof(UserType), ConfigurationManager.AppSettings["UserType"])
            };
            foreach (var module in ConfigurationManager.AppSettings["AllowedModules"].Split(',').Select(s => s.Trim()))
                dataSource.AllowedModules.Add(module);
            return dataSource;
        }
    }
}
