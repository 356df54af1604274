using QuareTix.GeODin.StructureClasses;
using Xunit;

namespace QuareTix.Tests
{
    public class ConnectionStringTests
    {
        [Fact]
        public void Parse3_HostPostgreSQLString_GivesProviderConnectionString()
        {
            var conn = DBConnection.Parse3("DriverID=PG;Server=127.0.0.1;Port=5432;Database=geodin;User_Name=geodin;Password=secret");

            Assert.Equal("PostgreSQL", conn.Provider);
            Assert.Equal("Provider=PostgreSQL;Data Source=127.0.0.1;Port=5432;User ID=geodin;Password=secret;Database=geodin", conn.ConnectionString);
        }
    }
}
