/*
 * Checks ElriMexDataset and FDBS, which model a JSON dump of tables, columns, rows and relations,
 * against ADO.NET DataSets. A dump is read either whole, into a DataSet with its relations, or as
 * a single table. A DataSet converted to FDBS and back must keep its columns, rows and relation.
 */
using System.Data;
using System.Linq;
using QuareTix.ElriMex.JSONClasses;
using Xunit;

namespace QuareTix.Tests
{
    public class ElriMexDatasetTests
    {
        /// <summary>
        /// LAYER.LOCID is typed ParentRowRef and tied to LOC by LOC_LAYER. The second LOC row has
        /// no NAME, so that value must come back null, and NAME's Size is 40.
        /// </summary>
        const string Dump = """
            {"FDBS":{"Version":15,"Manager":{"UpdatesRegistry":true,
             "TableList":[
              {"class":"Table","Name":"LOC","SourceName":"LOC","ColumnList":[
                {"class":"Column","Name":"LOCID","SourceName":"LOCID","DataType":"Int32","AllowNull":false},
                {"class":"Column","Name":"NAME","SourceName":"NAME","DataType":"AnsiString","Size":40,"AllowNull":true}],
               "RowList":[{"RowID":0,"Original":{"LOCID":1,"NAME":"B1"}},{"RowID":1,"Original":{"LOCID":2}}]},
              {"class":"Table","Name":"LAYER","SourceName":"LAYER","ColumnList":[
                {"class":"Column","Name":"LOCID","DataType":"ParentRowRef","AllowNull":false},
                {"class":"Column","Name":"DEPTH","DataType":"Double","AllowNull":true}],
               "RowList":[{"RowID":0,"Original":{"LOCID":1,"DEPTH":2.5}}]}],
             "RelationList":[{"class":"Relation","Name":"LOC_LAYER","ParentTable":"LOC","ParentColumnNames":"LOCID","ChildTable":"LAYER","ChildColumnNames":"LOCID"}],
             "UpdatesJournal":{"Changes":[]}}}}
            """;

        [Fact]
        public void GetTables_Dump_ConvertsToRelatedDataSet()
        {
            // GetTables reads the whole dump, and Convert builds the DataSet, keeping the dump's
            // table order.
            DataSet set = new ElriMexDataset() { Table = Dump }.GetTables().Convert();

            Assert.Equal(new[] { "LOC", "LAYER" }, set.Tables.Cast<DataTable>().Select(t => t.TableName));
            Assert.Equal("B1", set.Tables["LOC"].Rows[0]["NAME"]);
            // The column's Size turns into MaxLength.
            Assert.Equal(40, set.Tables["LOC"].Columns["NAME"].MaxLength);
            Assert.True(set.Tables["LOC"].Rows[1].IsNull("NAME"));
            Assert.Equal(2.5, set.Tables["LAYER"].Rows[0]["DEPTH"]);
            // The relation from RelationList is built, so the LAYER row reaches its LOC parent
            // through LOCID 1.
            Assert.Equal("B1", set.Tables["LAYER"].Rows[0].GetParentRow("LOC_LAYER")["NAME"]);
        }

        /// <summary>
        /// The name match is case-sensitive, so "layer" finds no table; either way GetTable brings
        /// no relations along.
        /// </summary>
        [Theory]
        [InlineData("LAYER", 1)]
        [InlineData("layer", 0)]
        public void GetTable_KeepsOnlyThatTableAndNoRelations(string name, int count)
        {
            FDBS fdbs = new ElriMexDataset() { Table = Dump }.GetTable(name);

            Assert.Equal(count, fdbs.Manager.TableList.Count);
            Assert.Empty(fdbs.Manager.RelationList);
        }

        [Fact]
        public void ConvertDataSet_TwoRelatedTables_RoundTrips()
        {
            DataSet set = new DataSet();
            DataTable loc = set.Tables.Add("LOC");
            loc.Columns.Add("LOCID", typeof(int)).AllowDBNull = false;
            loc.Columns.Add("NAME", typeof(string)).MaxLength = 40;
            loc.Rows.Add(1, "B1");
            // The null lands as DBNull in the row, and the round trip must keep it.
            loc.Rows.Add(2, null);
            DataTable layer = set.Tables.Add("LAYER");
            layer.Columns.Add("LOCID", typeof(int));
            layer.Columns.Add("DEPTH", typeof(double));
            layer.Rows.Add(1, 2.5);
            set.Relations.Add("LOC_LAYER", loc.Columns["LOCID"], layer.Columns["LOCID"]);

            // FDBS.Convert builds the dump model from the DataSet, and Convert turns it into a new
            // DataSet.
            DataSet back = FDBS.Convert(set).Convert();

            foreach (DataTable table in set.Tables)
            {
                DataTable other = back.Tables[table.TableName];
                // Compares name, type, nullability and MaxLength per column, so the -1 of unsized
                // columns and the 40 of NAME must both survive.
                Assert.Equal(table.Columns.Cast<DataColumn>().Select(c => (c.ColumnName, c.DataType, c.AllowDBNull, c.MaxLength)),
                    other.Columns.Cast<DataColumn>().Select(c => (c.ColumnName, c.DataType, c.AllowDBNull, c.MaxLength)));
                Assert.Equal(table.Rows.Cast<DataRow>().Select(r => r.ItemArray), other.Rows.Cast<DataRow>().Select(r => r.ItemArray));
            }
            // There must be exactly one relation, with its name, both tables and their single key
            // columns intact.
            DataRelation relation = Assert.Single(back.Relations.Cast<DataRelation>());
            Assert.Equal(("LOC_LAYER", "LOC", "LOCID", "LAYER", "LOCID"), (relation.RelationName, relation.ParentTable.TableName,
                relation.ParentColumns[0].ColumnName, relation.ChildTable.TableName, relation.ChildColumns[0].ColumnName));
        }
    }
}
