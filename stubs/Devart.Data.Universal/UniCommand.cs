// Stand-in for the commercial ADO.NET provider's UniCommand, handing on to Npgsql.
// Each '?' of the command text outside quoted literals and quoted identifiers becomes the next
// positional parameter ($1, $2, ...), bound to the parameters in the order they were added.
// Strings go as untyped literals, so PostgreSQL takes the type from the column as it does for a
// written literal; DateTime values go with their wall-clock time (Kind dropped), as a timestamp
// without time zone stores them.
using System;
using System.Text;
using Npgsql;
using NpgsqlTypes;

namespace Devart.Data.Universal
{
    public class UniCommand : IDisposable
    {
        public UniCommand()
        {
        }

        public UniCommand(string commandText, UniConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public string CommandText { get; set; }

        public UniConnection Connection { get; set; }

        public UniTransaction Transaction { get; set; }

        public UniParameterCollection Parameters { get; } = new UniParameterCollection();

        public int ExecuteNonQuery()
        {
            using NpgsqlCommand command = ToNpgsql();
            return command.ExecuteNonQuery();
        }

        public object ExecuteScalar()
        {
            using NpgsqlCommand command = ToNpgsql();
            return command.ExecuteScalar();
        }

        public UniDataReader ExecuteReader() => new UniDataReader(ToNpgsql().ExecuteReader());

        public void Dispose()
        {
        }

        internal NpgsqlCommand ToNpgsql()
        {
            var command = new NpgsqlCommand(PositionalText(CommandText), Connection?.Connection, Transaction?.Transaction);
            foreach (UniParameter parameter in Parameters)
            {
                object value = parameter.Value ?? DBNull.Value;
                if (value is DateTime dateTime)
                    value = DateTime.SpecifyKind(dateTime, DateTimeKind.Unspecified);
                var npgsqlParameter = new NpgsqlParameter { Value = value };
                if (value is string)
                    npgsqlParameter.NpgsqlDbType = NpgsqlDbType.Unknown;
                command.Parameters.Add(npgsqlParameter);
            }
            return command;
        }

        internal static string PositionalText(string text)
        {
            var result = new StringBuilder(text.Length + 8);
            char quote = '\0';
            int position = 0;
            foreach (char c in text)
            {
                if (quote != '\0')
                {
                    if (c == quote)
                        quote = '\0';
                }
                else if (c == '\'' || c == '"')
                    quote = c;
                else if (c == '?')
                {
                    result.Append('$').Append(++position);
                    continue;
                }
                result.Append(c);
            }
            return result.ToString();
        }
    }
}
