/*
 * Models an FDBS document as tables, rows and relations under a Manager, and converts it to and
 * from a System.Data DataSet. Convert() builds one DataTable per Table, maps each Column's type
 * name through ConvertType(string) and copies each row's Original values by column name. It adds
 * relations last, because they look up the finished tables and columns by name. Convert(DataSet)
 * walks the same steps in the other direction and uses ConvertType(Type) for the type names, and
 * each relation carries one column per side.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace QuareTix.ElriMex.JSONClasses
{
    /* JSON and FDBS definitions */

    [DataContract]
    public class FDBS
    {
        /// <summary>
        /// Because the class has [DataContract], only the members marked [DataMember] take part in
        /// serialization, and those are this one and Manager.
        /// </summary>
        [DataMember]
        public int Version { get; set; }

        /// <summary>
        /// Builds a new DataSet on each call and only reads the FDBS. Columns are added before rows
        /// so that each row can be filled by column name.
        /// </summary>
        public DataSet Convert()
        {
            DataSet ResultSet = new DataSet();

            foreach (Table Table in Manager.TableList)
            {
                DataTable ResultTable = new DataTable();
                ResultTable.TableName = Table.Name;

                foreach (Column Column in Table.ColumnList)
                {
                    DataColumn ResultColumn = new DataColumn();
                    ResultColumn.ColumnName = Column.Name;
                    ResultColumn.Caption = Column.SourceName;
                    ResultColumn.DataType = ConvertType(Column.DataType);
                    ResultColumn.AllowDBNull = Column.AllowNull;
                    // Size becomes MaxLength only for columns that map to string; for example, a
                    // Double column with Size 8 gets no length limit.
                    if (ResultColumn.DataType == typeof(string)) { ResultColumn.MaxLength = Column.Size; }

                    ResultTable.Columns.Add(ResultColumn);
                }

                foreach (Row Row in Table.RowList)
                {
                    DataRow ResultRow = ResultTable.NewRow();

                    foreach (Column Column in Table.ColumnList)
                    {
                        // A column missing from Original leaves the new row's default in that
                        // cell, and keys in Original that have no matching column are never read.
                        if (Row.Original.ContainsKey(Column.Name))
                        {
                            ResultRow[Column.Name] = Row.Original[Column.Name];
                        }
                    }

                    ResultTable.Rows.Add(ResultRow);
                }

                ResultSet.Tables.Add(ResultTable);
            }

            // Relations run only after every table exists. Each name must match a converted table,
            // and an unknown table name gives a null table, so the Columns lookup throws.
            foreach (Relation DataRelation in Manager.RelationList)
            {
                DataRelation Relation = new DataRelation(
                    DataRelation.Name,
                    ResultSet.Tables[DataRelation.ParentTable].Columns[DataRelation.ParentColumnNames],
                    ResultSet.Tables[DataRelation.ChildTable].Columns[DataRelation.ChildColumnNames]);

                // Adding a relation built with this DataRelation constructor also creates a unique
                // constraint on the parent column and a foreign key on the child column, so
                // duplicate parent values or orphaned child values make the Add fail.
                ResultSet.Relations.Add(Relation);
            }

            return ResultSet;
        }

        /// <summary>
        /// Counterpart of Convert(): tables with their columns, rows into Row.Original, then the
        /// relations. DBNull values are left out of Original, which Convert() reads back as DBNull.
        /// </summary>
        public static FDBS Convert(DataSet DataSet)
        {
            FDBS Result = new FDBS();

            foreach (DataTable DataTable in DataSet.Tables)
            {
                Table Table = new Table() { Name = DataTable.TableName };

                foreach (DataColumn DataColumn in DataTable.Columns)
                {
                    // Caption and MaxLength go to SourceName and Size. A non-string column reports
                    // MaxLength -1, and Convert() ignores that because it sets a length only for
                    // strings.
                    Table.ColumnList.Add(new Column() { Name = DataColumn.ColumnName, SourceName = DataColumn.Caption, DataType = ConvertType(DataColumn.DataType), AllowNull = DataColumn.AllowDBNull, Size = DataColumn.MaxLength });
                }

                foreach (DataRow DataRow in DataTable.Rows)
                {
                    Row Row = new Row();

                    foreach (DataColumn DataColumn in DataTable.Columns)
                    {
                        if (!DataRow.IsNull(DataColumn)) { Row.Original[DataColumn.ColumnName] = DataRow[DataColumn]; }
                    }

                    Table.RowList.Add(Row);
                }

                Result.Manager.TableList.Add(Table);
            }

            foreach (DataRelation DataRelation in DataSet.Relations)
            {
                Result.Manager.RelationList.Add(new Relation()
                {
                    Name = DataRelation.RelationName,
                    ParentTable = DataRelation.ParentTable.TableName,
                    ParentColumnNames = DataRelation.ParentColumns[0].ColumnName,
                    ChildTable = DataRelation.ChildTable.TableName,
                    ChildColumnNames = DataRelation.ChildColumns[0].ColumnName,
                    Nested = DataRelation.Nested
                });
            }

            return Result;
        }

        /// <summary>
        /// Maps FDBS type names to CLR types by exact, case-sensitive match, and both RowSetRef and
        /// ParentRowRef become int. Any other name, null included, is written to the console and
        /// becomes string, so "Boolean" gives a string column.
        /// </summary>
        private Type ConvertType(string StringType)
        {
            switch (StringType)
            {
                case "Double":
                {
                    return typeof(double);
                }
                    
                case "AnsiString":
                {
                    return typeof(string);
                }

                case "Int32":
                {
                    return typeof(int);
                }

                case "RowSetRef":
                {
                    return typeof(int);
                }

                case "ParentRowRef":
                {
                    return typeof(int);
                }

                default:
                {
                    Console.WriteLine("Unknown type: " + StringType);
                    return typeof(string);
                }
            }
        }

        /// <summary>
        /// The other direction of ConvertType(string): double, string and int give their FDBS type
        /// names; other types fall back to AnsiString, as unknown names fall back to string.
        /// </summary>
        private static string ConvertType(Type Type)
        {
            // A round trip through both overloads does not keep every name: RowSetRef and
            // ParentRowRef become int and come back as Int32, and unknown names come back as
            // AnsiString.
            if (Type == typeof(double)) { return "Double"; }
            if (Type == typeof(int)) { return "Int32"; }
            return "AnsiString";
        }

        /// <summary>
        /// Get-only and created with the FDBS, so Manager and its lists are never null on a new
        /// instance, and Convert(DataSet) fills them in place.
        /// </summary>
        [DataMember]
        public Manager Manager { get; } = new Manager();
    }

    /// <summary>
    /// Holds the tables and relations that both conversions use; neither conversion touches
    /// UpdatesRegistry or UpdatesJournal.
    /// </summary>
    public class Manager
    {
        public bool UpdatesRegistry { get; set; }

        public List<Table> TableList { get; } = new List<Table>();
        public List<Relation> RelationList { get; } = new List<Relation>();
        public UpdatesJournal UpdatesJournal { get; } = new UpdatesJournal();
    }

    public class UpdatesJournal
    {
        public int SavePoint { get; set; }
        public List<object> Changes { get; } = new List<object>();
    }

    /// <summary>
    /// Names a parent table and a child table, with one column on each, by name; Convert() resolves
    /// these names against the DataSet it has just built.
    /// </summary>
    public class Relation
    {
        /// <summary>
        /// The @ prefix lets the keyword class serve as a property name, so the property maps to a
        /// member called class.
        /// </summary>
        public string @class { get; set; }

        public string Name { get; set; }
        public string ChildTable { get; set; }
        public string ChildColumnNames { get; set; }
        public bool Nested { get; set; }
        public string ParentTable { get; set; }
        public string ParentColumnNames { get; set; }
    }

    public class Table
    {
        public string @class { get; set; }

        public string Name { get; set; }
        public string SourceName { get; set; }
        public int TabID { get; set; }
        public bool EnforceConstraints { get; set; }
        public int MinimumCapacity { get; set; }
        public bool CheckNotNull { get; set; }

        public List<Column> ColumnList { get; } = new List<Column>();
        public List<object> ConstraintList { get; } = new List<object>();
        public List<object> ViewList { get; } = new List<object>();
        public List<Row> RowList { get; } = new List<Row>();

        /// <summary>
        /// Clears only the rows and keeps the columns, constraints and views, so the table can be
        /// refilled with the same schema.
        /// </summary>
        public void Clear()
        {
            RowList.Clear();
        }

        /// <summary>
        /// Returns a new list of the matching rows. The Row objects are shared with RowList, but
        /// adding to or removing from the result leaves the table unchanged.
        /// </summary>
        public List<Row> Filter(Func<Row, bool> Filter)
        {
            return RowList.Where(Filter).ToList();
        }
    }

    public class Row
    {
        public int RowID { get; set; }
        public string RowPriorState { get; set; }
        /// <summary>
        /// Values keyed by column name: Convert() reads them by Column.Name, and Convert(DataSet)
        /// writes only the non-null cells.
        /// </summary>
        public Dictionary<string, object> Original { get; } = new Dictionary<string, object>();
    }

    public class Column
    {
        public string @class { get; set; }

        public string Name { get; set; }
        public string SourceName { get; set; }
        public int SourceID { get; set; }
        /// <summary>
        /// A type name that ConvertType(string) maps, such as Double, AnsiString or Int32.
        /// </summary>
        public string DataType { get; set; }
        public int Size { get; set; }
        public bool Searchable { get; set; }
        public bool AllowNull { get; set; }
        public bool Base { get; set; }
        public bool OAllowNull { get; set; }
        public bool OInUpdate { get; set; }
        public bool OInWhere { get; set; }
        public string OriginColName { get; set; }
        public int SourceSize { get; set; }
    }
}
