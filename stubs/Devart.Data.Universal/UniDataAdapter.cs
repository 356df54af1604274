// Stand-in for the commercial ADO.NET provider's UniDataAdapter, handing on to Npgsql.
// Column names of the filled table come in upper case, as the host's databases store them
// (PostgreSQL returns unquoted identifiers in lower case).
using System;
using System.Data;
using Npgsql;

namespace Devart.Data.Universal
{
    public class UniDataAdapter : IDisposable
    {
        public UniDataAdapter(UniCommand selectCommand) => SelectCommand = selectCommand;

        public UniDataAdapter(string selectCommandText, UniConnection connection) : this(new UniCommand(selectCommandText, connection))
        {
        }

        public UniCommand SelectCommand { get; set; }

        public int Fill(DataTable dataTable)
        {
            using NpgsqlCommand command = SelectCommand.ToNpgsql();
            using var adapter = new NpgsqlDataAdapter(command);
            int rows = adapter.Fill(dataTable);
            UniConnection.UpperCaseNames(dataTable);
            return rows;
        }

        public void Dispose()
        {
        }
    }
}
