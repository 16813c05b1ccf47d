// Заглушка (stand-in) Devart UniDAC: классы Uni* передают работу Npgsql (сервер АИИС-1 заменён БД PostgreSQL "aiis").
// Параметры строки подключения модуля data source/port/sid/user/password становятся host/port/database/username/password.
using System;
using System.Collections.Generic;
using System.Data;
using Npgsql;

namespace Devart.Data.Universal
{
    public enum UniDbType { VarChar, Decimal }

    public class UniConnection
    {
        private NpgsqlConnection _connection;
        private string _connectionString;

        public UniConnection(string connectionString) { ConnectionString = connectionString; }

        public string ConnectionString
        {
            get => _connectionString;
            set
            {
                _connectionString = value;
                _connection?.Dispose();
                _connection = new NpgsqlConnection(ToNpgsql(value));
            }
        }

        internal NpgsqlConnection Connection => _connection;

        public ConnectionState State => _connection.State;

        public void Open() => _connection.Open();

        public void Close() => _connection.Close();

        public UniCommand CreateCommand() => new UniCommand { Connection = this };

        private static string ToNpgsql(string connectionString)
        {
            var source = new System.Data.Common.DbConnectionStringBuilder { ConnectionString = connectionString };
            var target = new NpgsqlConnectionStringBuilder();
            foreach (var pair in new Dictionary<string, string> { { "data source", "Host" }, { "port", "Port" }, { "sid", "Database" }, { "user", "Username" }, { "password", "Password" } })
                if (source.TryGetValue(pair.Key, out var value))
                    target[pair.Value] = value;
            return target.ConnectionString;
        }
    }

    public class UniCommand
    {
        internal readonly NpgsqlCommand Command = new NpgsqlCommand();

        public UniCommand() { Parameters = new UniParameterCollection(Command.Parameters); }

        public UniConnection Connection
        {
            get => _connection;
            set { _connection = value; Command.Connection = value?.Connection; }
        }
        private UniConnection _connection;

        public string CommandText { get => Command.CommandText; set => Command.CommandText = value; }

        public UniParameterCollection Parameters { get; }

        /// <summary>
        /// Prepare does nothing in this stub, unlike the ADO.NET command Prepare that UniCommand
        /// follows, which creates a prepared version of the command on the server.
        /// </summary>
        public void Prepare() { }

        public UniDataReader ExecuteReader() => new UniDataReader(Command.ExecuteReader());

        public int ExecuteNonQuery() => Command.ExecuteNonQuery();

        public void Dispose() => Command.Dispose();
    }

    public class UniParameter
    {
        private readonly NpgsqlParameter _parameter;
        internal UniParameter(NpgsqlParameter parameter) { _parameter = parameter; }
        public object Value { get => _parameter.Value; set => _parameter.Value = value; }
    }

    public class UniParameterCollection
    {
        private readonly NpgsqlParameterCollection _parameters;
        internal UniParameterCollection(NpgsqlParameterCollection parameters) { _parameters = parameters; }

        public void Clear() => _parameters.Clear();

        public UniParameter AddWithValue(string name, object value) => new UniParameter(_parameters.AddWithValue(name, value));

        // объявленный тип не мешает привязать значение другого типа: тип выводится из значения
        public UniParameter Add(string name, UniDbType type) => new UniParameter(_parameters.Add(new NpgsqlParameter { ParameterName = name }));

        public UniParameter this[string name] => new UniParameter(_parameters[name]);
    }

    public class UniDataReader
    {
        private readonly NpgsqlDataReader _reader;
        internal UniDataReader(NpgsqlDataReader reader) { _reader = reader; }

        public bool Read() => _reader.Read();
        public object GetValue(string name) => _reader.GetValue(_reader.GetOrdinal(name));
        public void Close() => _reader.Close();
    }

    public class UniDataAdapter
    {
        public UniCommand SelectCommand { get; set; }

        public int Fill(DataSet dataSet, string tableName)
        {
            using (var adapter = new NpgsqlDataAdapter(SelectCommand.Command))
                return adapter.Fill(dataSet, tableName);
        }
    }
}
