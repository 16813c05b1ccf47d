// Заглушка платформы (stand-in): узел источника данных, держит подключение к БД платформы (PostgreSQL "ce").
using System;
using System.Collections.Generic;
using System.Data;
using ceBasicTypes;
using ceData.Context;
using Microsoft.EntityFrameworkCore;

namespace ceDataSource.Model
{
    public class DataSource
    {
        private readonly IShell _shell;
        private string _connectionString;
        private ceDataContext _dataContext;

        public DataSource(IShell shell) { _shell = shell; }

        /// <summary>Модули, разрешённые пользователю (из конфигурации хоста)</summary>
        public HashSet<string> AllowedModules { get; } = new HashSet<string>();

        /// <summary>Тип пользователя (из конфигурации хоста)</summary>
        public UserType UserType { get; set; }

        public void Connect(string connectionString)
        {
            _connectionString = connectionString;
            _dataContext = new ceDataContext(connectionString);
            _dataContext.Database.OpenConnection();
        }

        public ConnectionState GetConnectionState() =>
            _dataContext == null ? ConnectionState.Closed : ConnectionState.Open;

        public object GetDataContext() => _dataContext;

        public object CreateDataContext(bool useTransactionScope) => new ceDataContext(_connectionString);

        public void DisposeDataContext(object dataContext) => ((IDisposable)dataContext).Dispose();

        public string GetConnectionUserName() =>
            new Npgsql.NpgsqlConnectionStringBuilder(_connectionString).Username;

        public bool PermissionToRunModule(string moduleSymbol) => AllowedModules.Contains(moduleSymbol);

        public UserType GetUserType() => UserType;

        public void RefreshMeteringUnits() { }

        public void WriteToLog(string logMess, string objectName, string logData, BaseState state, string userName) =>
            _shell.WriteToLog(logMess, objectName, logData, state, userName);
    }
}
