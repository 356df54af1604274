/*
 * Checks that DBConnection's three parsers turn the host's connection texts into provider
 * connection strings. Parse takes a FIREDACConnection= or ADOConnection= form, with or without a
 * GeoDB: prefix. Parse2 takes a Connection= form, and Parse3 a bare DriverID key list. The case
 * table fixes the output for PostgreSQL, SQL Server, MS Access and Oracle, and a driver none of
 * them knows must throw NotImplementedException.
 */
using System;
using QuareTix.GeODin.StructureClasses;
using Xunit;

namespace QuareTix.Tests
{
    public class ConnectionStringTests
    {
        [Fact]
        public void Parse3_HostPostgreSQLString_GivesProviderConnectionString()
        {
            // DriverID=PG gives Provider PostgreSQL; Server becomes Data Source and User_Name
            // becomes User ID. The output keys follow a fixed order (Data Source, Port, User ID,
            // Password, Database), not the order they were given in.
            var conn = DBConnection.Parse3("DriverID=PG;Server=127.0.0.1;Port=5432;Database=geodin;User_Name=geodin;Password=secret");

            Assert.Equal("PostgreSQL", conn.Provider);
            Assert.Equal("Provider=PostgreSQL;Data Source=127.0.0.1;Port=5432;User ID=geodin;Password=secret;Database=geodin", conn.ConnectionString);
        }

        /// <summary>
        /// Picks the parser by name so one case table runs through all three; any name other than
        /// Parse or Parse2 goes to Parse3.
        /// </summary>
        static DBConnection Parse(string method, string text) =>
            method == "Parse" ? DBConnection.Parse(text) : method == "Parse2" ? DBConnection.Parse2(text) : DBConnection.Parse3(text);

        /// <summary>
        /// OSAuthent=Yes gives Integrated Security=sspi and drops user and password. Oracle
        /// user/password@service gives Server, User and Password with Direct=False, while Parse2's
        /// host:port/SID gives Direct=True with Port and SID. "as sysdba" becomes Connect
        /// Mode=sysdba. A password holding '=' keeps every '=', and a trailing ';' is dropped.
        /// </summary>
        [Theory]
        [InlineData("Parse", "GeoDB:FIREDACConnection=DriverID=PG;Database=geodin;User_Name=geo;Password=pw;Server=dbhost;Port=5433",
            "Provider=PostgreSQL;Data Source=dbhost;Port=5433;User ID=geo;Password=pw;Database=geodin")]
        [InlineData("Parse", "FIREDACConnection=DriverID=MSSQL;Database=geodin;Server=sql1;OSAuthent=Yes",
            "Provider=SQL Server;Data Source=sql1;Database=geodin;Integrated Security=sspi")]
        [InlineData("Parse", "GeoDB:ADOConnection=Provider=Microsoft.Jet.OLEDB.4.0;Data Source=C:\\db\\geodin.mdb",
            "Provider=MS Access;Data Source=C:\\db\\geodin.mdb;User ID=;Password=")]
        [InlineData("Parse", "FIREDACConnection=DriverID=ORA;Database=SYS/pw@ORCL as sysdba",
            "Provider=Oracle;Server=ORCL;Port=;User=SYS;Password=pw;Direct=False;Connect Mode=sysdba;Unicode=true")]
        [InlineData("Parse2", "Connection=DriverID=MSSQL;Database=geodin;Server=sql1;User_Name=sa;Password=pw",
            "Provider=SQL Server;Data Source=sql1;User ID=sa;Password=pw;Database=geodin")]
        [InlineData("Parse2", "Connection=DriverID=MSACC;Database=C:\\db\\geodin.mdb;User_Name=admin",
            "Provider=MS Access;Data Source=C:\\db\\geodin.mdb;User ID=admin;Password=")]
        [InlineData("Parse2", "Connection=DriverID=ORA;Database=ROCK:1521/GIS;User_Name=SDE;Password=sde",
            "Provider=Oracle;Data Source=ROCK;Port=1521;User=SDE;Password=sde;Direct=True;SID=GIS;Unicode=true")]
        [InlineData("Parse3", "DriverID=MSSQL;Server=sql1;Database=geodin;OSAuthent=Yes",
            "Provider=SQL Server;Data Source=sql1;Database=geodin;Integrated Security=sspi")]
        [InlineData("Parse3", "DriverID=ORA;Database=(DESCRIPTION=(HOST=ora1)(SID=GIS));User_Name=SDE;Password=sde",
            "Provider=Oracle;Data Source=(DESCRIPTION=(HOST=ora1)(SID=GIS));Port=;User=SDE;Password=sde;Direct=False;Unicode=true")]
        [InlineData("Parse3", "DriverID=ORA;Database=SDE/sde@ROCK",
            "Provider=Oracle;Server=ROCK;Port=;User=SDE;Password=sde;Direct=False;Unicode=true")]
        [InlineData("Parse", "FIREDACConnection=DriverID=PG;Database=geodin;User_Name=geo;Password=p=w;Server=dbhost;Port=5433;",
            "Provider=PostgreSQL;Data Source=dbhost;Port=5433;User ID=geo;Password=p=w;Database=geodin")]
        [InlineData("Parse2", "Connection=DriverID=MSSQL;Database=geodin;Server=sql1;User_Name=sa;Password==pw=;",
            "Provider=SQL Server;Data Source=sql1;User ID=sa;Password==pw=;Database=geodin")]
        public void Parse_HostForms_GiveConnectionString(string method, string text, string expected)
        {
            Assert.Equal(expected, Parse(method, text).ConnectionString);
        }

        /// <summary>
        /// MySQL under a DriverID and SQLOLEDB under ADO are drivers that none of the parsers maps.
        /// </summary>
        [Theory]
        [InlineData("Parse", "FIREDACConnection=DriverID=MySQL;Database=geodin")]
        [InlineData("Parse", "ADOConnection=Provider=SQLOLEDB;Data Source=sql1")]
        [InlineData("Parse2", "Connection=DriverID=MySQL;Database=geodin")]
        [InlineData("Parse3", "DriverID=MySQL;Database=geodin")]
        public void Parse_UnknownDriver_Throws(string method, string text)
        {
            Assert.Throws<NotImplementedException>(() => Parse(method, text));
        }
    }
}
