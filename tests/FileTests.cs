/*
 * Round-trips the sample database through GeODinML and JSON and compares flattened field lists
 * before and after. Fields walks the model by reflection, turning each general data field into a
 * path=type:value string and each ground description into its XML. The comparison therefore
 * catches lost values, changed types and reordered items. A second test checks that a null field
 * and a compressed byte-array field survive two save and load cycles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using QuareTix.GeODin;
using QuareTix.GeODin.DatabaseCommunication;
using QuareTix.GeODin.StructureClasses;
using Xunit;

namespace QuareTix.Tests
{
    /// <summary>GeODinML and JSON files of the sample database, saved and loaded as the export page and an import do.</summary>
    public class FileTests : IClassFixture<SampleDatabase>
    {
        readonly TestDatabase db;

        /// <summary>
        /// SampleDatabase is a class fixture, so every test here shares one test database, built
        /// once.
        /// </summary>
        public FileTests(SampleDatabase sample) => db = sample.Db;

        /// <summary>
        /// Every field of the model with its path, value type and value (a database NULL as null), and each UGL
        /// description as XML, whose general columns the files leave out.
        /// </summary>
        static List<string> Fields(GeODinDatabase database)
        {
            var fields = new List<string>();
            void Walk(object item, string path)
            {
                switch (item)
                {
                    case GeODinGeneralDataField field:
                        // DBNull and null both print with an empty type and value, as in the
                        // PRJ_PATH entry ".Projects[0].GeneralData[7].PRJ_PATH=:".
                        object value = field.FieldValue == DBNull.Value ? null : field.FieldValue;
                        fields.Add($"{path}.{field.FieldName}={value?.GetType().Name}:{Convert.ToString(value, CultureInfo.InvariantCulture)}");
                        return;
                    case GeODinGroundDescription description:
                        fields.Add(path + GroundLayerXML.SerializeObject(description.GeODinClass));
                        return;
                    // Each item carries its index in the path, so a change of order shows as a
                    // difference.
                    case IList list:
                        for (int i = 0; i < list.Count; i++) Walk(list[i], $"{path}[{i}]");
                        return;
                }
                // Objects from the library's own namespaces are searched only through their
                // list-typed properties, arrays left out; any other item ends the walk.
                if (item?.GetType().Namespace?.StartsWith("QuareTix", StringComparison.Ordinal) == true)
                    foreach (var property in item.GetType().GetProperties().Where(p => typeof(IList).IsAssignableFrom(p.PropertyType) && !p.PropertyType.IsArray))
                        Walk(property.GetValue(item), path + "." + property.Name);
            }
            Walk(database, "");
            return fields;
        }

        [Fact]
        public void SampleDatabase_SavedAsGeODinMLAndJSON_LoadsWithTheSameValuesAndTypes()
        {
            GeODinDatabase database = db.Read(true);
            List<string> expected = Fields(database);
            // The invariant culture prints the DateTime month first, and the type name shows that
            // the value stayed a DateTime.
            Assert.Contains(".Projects[0].GeneralData[6].PRJ_DATE=DateTime:03/01/2024 09:00:00", expected);
            Assert.Contains(".Projects[0].GeneralData[7].PRJ_PATH=:", expected);
            Assert.Contains(expected, f => f.EndsWith(".XCOORD=Double:500100.5", StringComparison.Ordinal));
            Assert.Contains(expected, f => f.EndsWith(".LOCID=Int32:2", StringComparison.Ordinal));
            Assert.Contains(expected, f => f.EndsWith(".COND=Double:690", StringComparison.Ordinal));
            Assert.Contains(expected, f => f.Contains("GroundDescriptions[0]<?xml", StringComparison.Ordinal));

            // A fresh temp name per run; the finally removes the file even when an assertion
            // fails.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".geodinml");
            try
            {
                HelperClass.SerializeGeODin(database, file);
                Assert.Equal(expected, Fields(HelperClass.DeserializeXML(File.ReadAllText(file))));
                // The overload without a path returns the GeODinML text, which must load the same
                // as the file.
                Assert.Equal(expected, Fields(HelperClass.DeserializeXML(HelperClass.SerializeGeODin(database))));
                // The JSON output overwrites the same file.
                HelperClass.SerializeGeODinToJSON(database, file);
                Assert.Equal(expected, Fields(HelperClass.DeserializeJSON(File.ReadAllText(file))));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void NullAndBinaryFields_SavedAndLoadedTwice_KeepNameAndValue(bool json)
        {
            var project = new GeODinProject("P00001");
            // The cast picks the object overload, giving a field whose value is null.
            project.AddColumn("REMARK", (object)null);
            project.AddColumn("DATA", typeof(byte[]), GroundLayerXML.Compress("Kies ≥ 2 mm", "DATA"));
            var database = new GeODinDatabase("db");
            database.AddProject(project);

            // Two cycles, so a value that only survives the first save still fails the test.
            for (int i = 0; i < 2; i++)
                database = json ? HelperClass.DeserializeJSON(JsonConvert.SerializeObject(database)) : HelperClass.DeserializeXML(HelperClass.SerializeGeODin(database));

            project = database.Projects.Single();
            Assert.Null(project.GetValue("remark"));
            // GetValue finds DATA by its lower-case name, and GetDataString unpacks what Compress
            // packed, non-ASCII characters included.
            Assert.Equal("Kies ≥ 2 mm", GroundLayerXML.GetDataString((byte[])project.GetValue("data")));
        }
    }
}
