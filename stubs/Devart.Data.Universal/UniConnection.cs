// Stand-in for the commercial ADO.NET provider's UniConnection, handing on to Npgsql.
// It serves only the connection string that DBConnection.ConnectionString builds for
// Provider=PostgreSQL ("Provider=PostgreSQL;Data Source=..;Port=..;User ID=..;Password=..;Database=..");
// other providers (Oracle, MS Access, SQL Server) are refused with a NotSupportedException.
// PostgreSQL folds unquoted identifiers to lower case; the host's databases store them in upper case,
// and the code reads and compares them so. Hence identifiers handed back (result column names,
// GetSchema("Columns") TABLE_NAME and COLUMN_NAME) are given in upper case.
using System;
using System.Data;
using System.Data.Common;
using Npgsql;

namespace Devart.Data.Universal
{
    public class UniConnection : IDisposable
    {
        internal NpgsqlConnection Connection { get; }

        public UniConnection(string connectionString)
        {
            var given = new DbConnectionStringBuilder { ConnectionString = connectionString };
            string provider = given.TryGetValue("Provider", out object p) ? Convert.ToString(p) : null;
            if (!string.Equals(provider, "PostgreSQL", StringComparison.OrdinalIgnoreCase))
                throw new NotSupportedException($"The stand-in for Devart.Data.Universal serves only Provider=PostgreSQL, not '{provider}'.");
            var npgsql = new NpgsqlConnectionStringBuilder();
            foreach (var (key, npgsqlKey) in new[] { ("Data Source", "Host"), ("Port", "Port"), ("User ID", "Username"), ("Password", "Password"), ("Database", "Database") })
                if (given.TryGetValue(key, out object value) && !string.IsNullOrEmpty(Convert.ToString(value)))
                    npgsql[npgsqlKey] = value;
            Connection = new NpgsqlConnection(npgsql.ConnectionString);
        }

        public void Open() => Connection.Open();

        public void Close() => Connection.Close();

        public void Dispose() => Connection.Dispose();

        public UniTransaction BeginTransaction() => new UniTransaction(Connection.BeginTransaction());

        public DataTable GetSchema(string collectionName)
        {
            DataTable table = UpperCaseNames(Connection.GetSchema(collectionName));
            foreach (DataRow row in table.Rows)
                foreach (string column in new[] { "TABLE_NAME", "COLUMN_NAME" })
                    if (table.Columns.Contains(column) && row[column] is string name)
                        row[column] = name.ToUpperInvariant();
            return table;
        }

        internal static DataTable UpperCaseNames(DataTable table)
        {
            foreach (DataColumn column in table.Columns)
                column.ColumnName = column.ColumnName.ToUpperInvariant();
            return table;
        }
    }
}
