/*
 * Runs DatabaseReader.GetProjects against a PostgreSQL test table and checks that a given PRJ_ID
 * limits the read to that one project.
 */
using System.Linq;
using QuareTix.GeODin.DatabaseCommunication;
using Xunit;

namespace QuareTix.Tests
{
    public class DatabaseReaderTests
    {
        [Fact]
        public void GetProjects_ByPrjId_ReadsThatProjectsRowFromPostgreSQL()
        {
            using var db = new TestDatabase();
            db.Execute("CREATE TABLE LOCPRMGR (PRJ_ID VARCHAR(6) PRIMARY KEY, PRJ_NAME VARCHAR(80))");
            // Two rows, so a reader that ignored the PRJ_ID would fail the Single below.
            db.Execute("INSERT INTO LOCPRMGR (PRJ_ID, PRJ_NAME) VALUES ($1, $2), ($3, $4)", "PRJ001", "Nordhang", "PRJ002", "Talaue");

            DatabaseReader.GetProjects(db.Database, false, "PRJ002");

            var project = Assert.Single(db.Database.Projects);
            Assert.Equal("PRJ002", project.PRJ_ID);
            Assert.Equal("Talaue", project.PRJ_NAME);
            // GeneralData holds one field per LOCPRMGR column, in the table's column order.
            Assert.Equal(new[] { "PRJ_ID", "PRJ_NAME" }, project.GeneralData.Select(f => f.FieldName));
        }
    }
}
