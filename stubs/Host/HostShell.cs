// Пример хоста (stand-in): оболочка платформы, как её видит модуль - журнал и индикатор ожидания.
using System;
using System.Collections.Generic;
using ceBasicTypes;

namespace ceHost
{
    public class HostShell : IShell
    {
        private readonly List<string> _log = new List<string>();

        /// <summary>Строки журнала</summary>
        public IList<string> Log { get { lock (_log) return _log.ToArray(); } }

        public event Action<string> Logged;
        public event Action<string> WaitChanged;

        public void WriteToLog(string logMess, string objectName, string logData, BaseState state, string userName)
        {
            var line = string.Format("{0:HH:mm:ss} [{1}] {2} ({3}): {4}", DateTime.Now, state, objectName, userName, logMess)
                       + (string.IsNullOrEmpty(logData) ? string.Empty : Environment.NewLine + logData);
            lock (_log) _log.Add(line);
            Console.WriteLine(line);
            Logged?.Invoke(line);
        }

        public void ShowWaitForm() => WaitChanged?.Invoke("Подождите...");
        public void SetWaitFormCaption(string caption) => WaitChanged?.Invoke(caption);
        public void SetWaitFormDescription(string description) => WaitChanged?.Invoke(description);
        public void CloseWaitForm() => WaitChanged?.Invoke(null);
    }
}
