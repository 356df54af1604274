using System;
using System.IO;
using Npgsql;
using QuareTix.GeODin;
using QuareTix.GeODin.DatabaseCommunication;
using QuareTix.GeODin.StructureClasses;

namespace QuareTix.Tests
{
    /// <summary>
    /// A fresh, uniquely named PostgreSQL database for one test, on the server that GEODIN_CONNECTION
    /// names (host form, e.g. DriverID=PG;Server=127.0.0.1;Port=5432;Database=geodin;User_Name=geodin;Password=geodin,
    /// parsed with DBConnection.Parse3 as the plug-in does). Given SQL files (paths relative to the
    /// repository root) are run into it; Dispose drops it.
    /// </summary>
    public sealed class TestDatabase : IDisposable
    {
        readonly string server;

        public TestDatabase(params string[] sqlFiles)
        {
            string given = Environment.GetEnvironmentVariable("GEODIN_CONNECTION");
            if (string.IsNullOrEmpty(given))
                throw new InvalidOperationException("GEODIN_CONNECTION is not set: run `bash .ci/postgres` and set it, e.g. "
                    + "GEODIN_CONNECTION='DriverID=PG;Server=127.0.0.1;Port=5432;Database=geodin;User_Name=geodin;Password=geodin'.");
            DBConnection c = DBConnection.Parse3(given);
            server = NpgsqlString(c.DataSource, c.Port, c.UserID, c.Password, c.Database);
            Name = "geodin_test_" + Guid.NewGuid().ToString("N");
            Run(server, "CREATE DATABASE " + Name);
            ConnectionString = $"DriverID=PG;Server={c.DataSource};Port={c.Port ?? 5432};Database={Name};User_Name={c.UserID};Password={c.Password}";
            Database = new GeODinDatabase(Name) { DBConnection = DBConnection.Parse3(ConnectionString) };
            foreach (string file in sqlFiles)
                Execute(File.ReadAllText(Path.Combine(RepositoryRoot, file)));
        }

        /// <summary>The database's name (lower case, no quoting needed).</summary>
        public string Name { get; }

        /// <summary>The connection string to this database in the host's form.</summary>
        public string ConnectionString { get; }

        /// <summary>A GeODinDatabase whose DBConnection points at this database.</summary>
        public GeODinDatabase Database { get; }

        public DBConnection DBConnection => Database.DBConnection;

        /// <summary>The repository's root folder (the one holding GeODin.sln).</summary>
        public static string RepositoryRoot
        {
            get
            {
                var dir = new DirectoryInfo(AppContext.BaseDirectory);
                while (!File.Exists(Path.Combine(dir.FullName, "GeODin.sln")))
                    dir = dir.Parent ?? throw new DirectoryNotFoundException("GeODin.sln not found above " + AppContext.BaseDirectory);
                return dir.FullName;
            }
        }

        /// <summary>Every project and object with every data kind of the tables page, as the export reads them.</summary>
        public GeODinDatabase Read(bool includeNull = false)
        {
            var database = new GeODinDatabase(Name) { DBConnection = DBConnection };
            DatabaseReader.GetProjects(database, includeNull);
            foreach (GeODinProject project in database.Projects)
            {
                DatabaseReader.GetObjects(database, project, includeNull);
                foreach (GeODinObject geodinObject in project.Objects)
                    DatabaseReader.ReadObject(database, project, geodinObject, includeNull, TabType.Samples, TabType.Boreholes, TabType.Backfills, TabType.Flushings,
                        TabType.WellCasings, TabType.GroundDescription, TabType.SpecialFeatures, TabType.AdditionalInformations, TabType.ObjectMeasurements);
            }
            return database;
        }

        /// <summary>Runs SQL in this database; values go as positional parameters $1, $2, ...</summary>
        public void Execute(string sql, params object[] values)
        {
            var c = DBConnection;
            Run(NpgsqlString(c.DataSource, c.Port, c.UserID, c.Password, Name), sql, values);
        }

        public void Dispose() => Run(server, $"DROP DATABASE IF EXISTS {Name} WITH (FORCE)");

        static string NpgsqlString(string host, int? port, string user, string password, string database) =>
            new NpgsqlConnectionStringBuilder { Host = host, Port = port ?? 5432, Username = user, Password = password, Database = database, Pooling = false }.ConnectionString;

        static void Run(string connectionString, string sql, params object[] values)
        {
            using var connection = new NpgsqlConnection(connectionString);
            connection.Open();
            using var command = new NpgsqlCommand(sql, connection);
            foreach (object value in values)
                command.Parameters.Add(new NpgsqlParameter { Value = value ?? DBNull.Value });
            command.ExecuteNonQuery();
        }
    }
}
