using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Mono.Data.Sqlite;

namespace ToolControlDatabase
{
    /// <summary>
    /// Connections, commands and parameters for the database engine the host runs on.
    /// </summary>
    public static class DalFactory
    {
        public enum SQLEngineType
        {
            MSSQL,
            SQLite,
            MYSQL
        }

        /// <summary>
        /// The engine every connection, parameter and engine-specific query is made for; the host sets it.
        /// </summary>
        public static SQLEngineType SQLEngine { get; set; } = SQLEngineType.MSSQL;

        public static DbConnection GetDbConnection(DbConnectionStringBuilder connectionString)
        {
            switch (SQLEngine)
            {
                case SQLEngineType.MSSQL:
                    return new SqlConnection(connectionString.ConnectionString);
                case SQLEngineType.SQLite:
                    return new SqliteConnection(connectionString.ConnectionString);
                default:
                    throw new NotSupportedException(SQLEngine.ToString());
            }
        }

        public static DbCommand GetDbCommand(string commandText, DbConnection connection)
        {
            DbCommand command = connection.CreateCommand();
            command.CommandText = commandText;
            return command;
        }

        /// <summary>
        /// A parameter holding the value, DBNull for null. SQLite keeps times as text
        /// "yyyy-MM-dd HH:mm:ss", so a time is bound in that form there.
        /// </summary>
        public static DbParameter GetDbParameter(string name, SqlDbType type, object value)
        {
            object dbValue = value ?? DBNull.Value;
            switch (SQLEngine)
            {
                case SQLEngineType.SQLite:
                    if (dbValue is DateTime time)
                        return new SqliteParameter(name, DbType.String) { Value = time.ToString("yyyy-MM-dd HH:mm:ss") };
                    return new SqliteParameter(name, dbValue);
                default:
                    return new SqlParameter(name, type) { Value = dbValue };
            }
        }

        /// <summary>
        /// The engine's SQL that joins two string expressions.
        /// </summary>
        public static string CONCAT(string first, string second)
        {
            return SQLEngine == SQLEngineType.SQLite ? $"{first} || {second}" : $"CONCAT({first}, {second})";
        }
    }
}
