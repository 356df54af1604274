// Stand-in for the commercial ADO.NET provider's UniDataReader, handing on to Npgsql.
using Npgsql;

namespace Devart.Data.Universal
{
    public class UniDataReader
    {
        readonly NpgsqlDataReader reader;

        internal UniDataReader(NpgsqlDataReader reader) => this.reader = reader;

        public bool Read() => reader.Read();

        public int GetInt32(int i) => reader.GetInt32(i);

        public string GetString(int i) => reader.GetString(i);

        public object GetValue(int i) => reader.GetValue(i);

        public void Close() => reader.Dispose();
    }
}
