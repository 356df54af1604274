/*
 * Integration tests that read one seeded database through DatabaseReader in the plug-in's order.
 * GetProjects fills a GeODinDatabase, GetObjects fills a project's objects, and ReadObject loads
 * the chosen tables of one object. SampleDatabase creates the database once for the class and
 * points HelperClass.ObjectTypeTables at GeODinFunction's answers, which the reader uses to learn
 * each object type's tables. S and Row flatten fields into one space-separated invariant string,
 * so whole rows compare as text. Tests that change data or the object-type answers build their own
 * database; the latter run in a non-parallel collection and put the answers back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using QuareTix.GeODin;
using QuareTix.GeODin.DatabaseCommunication;
using QuareTix.GeODin.JSONClasses;
using QuareTix.GeODin.StructureClasses;
using Xunit;

namespace QuareTix.Tests
{
    /// <summary>One database made from stubs/GeODin (schema.sql + sample.sql), shared by tests that only read.</summary>
    public sealed class SampleDatabase : IDisposable
    {
        /// <summary>
        /// Shared through IClassFixture by every ReaderTests test, all of which only read it.
        /// </summary>
        public TestDatabase Db { get; } = new TestDatabase("stubs/GeODin/schema.sql", "stubs/GeODin/sample.sql");

        /// <summary>
        /// Sets a static that ReaderObjectTypeTests replaces and later restores to this same
        /// function.
        /// </summary>
        public SampleDatabase() => HelperClass.ObjectTypeTables = GeODinFunction.ObjectTypeTables;

        public void Dispose() => Db.Dispose();
    }

    /// <summary>Reads the sample data as the plug-in's pages do: GetProjects, GetObjects, ReadObject per chosen table.</summary>
    public class ReaderTests : IClassFixture<SampleDatabase>
    {
        readonly TestDatabase db;

        public ReaderTests(SampleDatabase sample) => db = sample.Db;

        /// <summary>
        /// Each test starts from a new, empty model over the shared connection, so data read in one
        /// test does not show up in another.
        /// </summary>
        GeODinDatabase NewDatabase() => new GeODinDatabase(db.Name) { DBConnection = db.DBConnection };

        /// <summary>
        /// Keeps the required order: projects, then the objects of the single project, then the
        /// chosen tables. false is the includeNull flag, as TestDatabase.Read passes it.
        /// </summary>
        GeODinObject ReadObject(string shortName, params TabType[] tables)
        {
            GeODinDatabase database = NewDatabase();
            DatabaseReader.GetProjects(database);
            GeODinProject project = database.Projects.Single();
            DatabaseReader.GetObjects(database, project);
            GeODinObject gObject = project.Objects.Single(o => o.SHORTNAME == shortName);
            DatabaseReader.ReadObject(database, project, gObject, false, tables);
            return gObject;
        }

        /// <summary>
        /// The invariant culture keeps decimals as in 500100.5 under any current culture; a null
        /// value becomes an empty string.
        /// </summary>
        static string S(params object[] values) => string.Join(" ", values.Select(v => Convert.ToString(v, CultureInfo.InvariantCulture)));

        static string Row(GeODinGeneralClass row, params string[] fields) => S(fields.Select(row.GetValue).ToArray());

        static string Row(GeODinMeasurementRow row, params string[] fields) => S(fields.Select(row.GetValue).ToArray());

        [Fact]
        public void GetProjects_ReadsTheProjectRowWithoutNullColumns()
        {
            GeODinDatabase database = NewDatabase();
            DatabaseReader.GetProjects(database);

            GeODinProject project = Assert.Single(database.Projects);
            // Read with the default flag, null columns are left out entirely, so the project has
            // no PRJ_PATH column.
            Assert.Equal("DEMO01 Demo project Sample data P 0 geodin", Row(project, "PRJ_ID", "PRJ_NAME", "PRJ_ALIAS", "PRJ_TYPE", "PRJ_OPT", "PRJ_USER"));
            Assert.Equal(new DateTime(2024, 3, 1, 9, 0, 0), project.GetValue("PRJ_DATE"));
            Assert.False(project.Contains("PRJ_PATH"));
        }

        [Theory]
        [InlineData(null, null, "1 BH1 Borehole 1 500100.5 5700200.25 101.3|2 BH2 Borehole 2 500350 5700410.75 99.8")]
        [InlineData("ObjectBoreholeTable", null, "1 BH1 Borehole 1 500100.5 5700200.25 101.3|2 BH2 Borehole 2 500350 5700410.75 99.8")]
        [InlineData("OtherTable", null, "")]
        [InlineData(null, "{b0000000-0000-4000-8000-000000000002}", "2 BH2 Borehole 2 500350 5700410.75 99.8")]
        public void GetObjects_ReadsGeneralDataByProjectLoctypeOrGuid(string loctype, string guid, string expected)
        {
            GeODinDatabase database = NewDatabase();
            DatabaseReader.GetProjects(database);
            GeODinProject project = database.Projects.Single();

            // loctype and guid narrow the read. The borehole type gives both objects, an unknown
            // type gives none, and the GUID gives only BH2; null means no filter.
            DatabaseReader.GetObjects(database, project, false, loctype, guid);

            Assert.Equal(expected, string.Join("|", project.Objects.Select(o => Row(o, "LOCID", "SHORTNAME", "LONGNAME", "XCOORD", "YCOORD", "ZCOORDB"))));
            Assert.All(project.Objects, o => Assert.Equal("ObjectBoreholeTable 1.0", o.LOCTYPE + " " + o.LOCTYPEVERSION));
        }

        [Theory]
        [InlineData(TabType.Boreholes, "RECID BLBEG BLEND BLWIDE BLTOOL", "1 0 6 324 auger|2 6 15 219 rotary")]
        [InlineData(TabType.Flushings, "RECID SPBEG SPEND SPTYP", "1 6 10 water|2 10 15 bentonite")]
        [InlineData(TabType.Backfills, "RECID VFCODE VFBEG VFEND VFTYP", "1 CL 0 4 clay seal|2 GR 4 15 filter gravel")]
        [InlineData(TabType.SpecialFeatures, "RECID ELCODE ELBEG ELEND ELWIDE ELTYP", "1 CAP 0 0.5 200 protective cap|2 CEN 7 7.2 160 centralizer")]
        public void ReadObject_ReadsTheWellTables(TabType table, string fields, string expected)
        {
            // Only one of the four well tables is read. So the sum over all four lists equals that
            // table's 2 rows, and the other lists stay empty.
            GeODinObject gObject = ReadObject("BH1", table);

            var rows = new Dictionary<TabType, IEnumerable<GeODinGeneralClass>>
            {
                [TabType.Boreholes] = gObject.Boreholes, [TabType.Flushings] = gObject.Flushings,
                [TabType.Backfills] = gObject.Backfills, [TabType.SpecialFeatures] = gObject.SpecialFeatures
            };
            Assert.Equal(expected, string.Join("|", rows[table].Select(r => Row(r, fields.Split(' ')))));
            Assert.Equal(2, rows.Values.Sum(r => r.Count()));
        }

        [Fact]
        public void ReadObject_Samples_ReadsRowsAndSerialNumbersFromTheInvid()
        {
            GeODinObject gObject = ReadObject("BH1", TabType.Samples);

            // SERNO is written before the row, and both samples show it equal to their RECID, 1
            // and 2.
            Assert.Equal(new[] { "1 1 P1 0.5 1 disturbed {c0000000-0000-4000-8000-000000000001}", "2 2 P2 4 4.5 core {c0000000-0000-4000-8000-000000000002}" },
                gObject.Samples.Select(s => S(s.SERNO, "") + Row(s, "RECID", "INVNAME", "INVZBEG", "INVZEND", "SMPKIND", "GEODINGUID")));
            Assert.Equal("topsoil sample", gObject.Samples[0].GetValue("REMARK"));
            // The second sample has no REMARK column, because its null columns are dropped.
            Assert.False(gObject.Samples[1].Contains("REMARK"));
            // No measurements here, because ObjectMeasurements was not requested.
            Assert.Empty(gObject.Samples[0].Measurements);
        }

        [Fact]
        public void ReadObject_WellCasings_SplitsCasingsAndScreensWithTheirDetails()
        {
            GeODinObject gObject = ReadObject("BH1", TabType.WellCasings);

            // The one well-casing read is split. AR and SU elements stay casings and carry no
            // sample columns such as INVZBEG.
            Assert.Equal(new[] { "1 AR 0 5 125 6.5 casing PVC", "2 SU 14 15 125 6.5 sump PVC" },
                gObject.WellCasings.Select(c => Row(c, "RECID", "ELCODE", "ELBEG", "ELEND", "ELWIDE", "ELTHICKN", "ELTYP", "ELMAT")));
            Assert.All(gObject.WellCasings, c => Assert.False(c.Contains("INVZBEG")));
            // FR elements become screens with SERNO, SCID and details such as INVNAME and
            // SLOTWIDTH. Their RECIDs 3 and 4 follow the casings' 1 and 2.
            Assert.Equal(new[] { "1 1 F1 102.1 0.5 3 FR 5 9", "2 2 F2 102.15 1 4 FR 10 14" },
                gObject.Screens.Select(s => S(s.SERNO, s.SCID, s.GetDetail("INVNAME"), s.GetDetail("INVMBEG"), s.GetDetail("SLOTWIDTH"), "") + Row(s, "RECID", "ELCODE", "INVZBEG", "INVZEND")));
        }

        [Fact]
        public void ReadObject_GroundDescription_UnpacksTheClassDataLayersAndSamples()
        {
            // The description is stored as XML of class 1270 and unpacked into UGL_ objects: one
            // borehole with three layers (bottom, text, symbol) and two sample INVIDs.
            GeODinObject gObject = ReadObject("BH1", TabType.GroundDescription);

            GeODinGroundDescription description = Assert.Single(gObject.GroundDescriptions);
            Assert.Equal(DescriptionType.XML, description.DType);
            Assert.Equal(1270, description.GCLASSID);
            UGL_Borehole borehole = Assert.Single(description.GeODinClass.UGL_ObjectGroundDescription.UGL_Boreholes.UGL_Borehole);
            Assert.Equal("DIN4022", borehole.DescriptionTypeMacro);
            Assert.Equal(new[] { "1.2 topsoil, humic Mu", "6 sand, medium, gravelly mS,g", "15 clay, silty T,u" },
                borehole.UGL_LayerData.UGL_Layers.UGL_Layer.Select(l => S(l.Bottom, l.Description, l.UnitSymbol)));
            Assert.Equal(new[] { "DEMO010001PRB001", "DEMO010001PRB002" }, borehole.UGL_SampleData.UGL_Samples.UGL_Sample.Select(s => s.INVID));
        }

        [Fact]
        public void ReadObject_AdditionalInformations_ReadsTheOneToNTable()
        {
            // One 1:n table, BHT_VISITS, is read into records; date columns come back as DateTime
            // values.
            GeODinObject gObject = ReadObject("BH1", TabType.AdditionalInformations);

            GeODinAdditionalInformationTable table = Assert.Single(gObject.AdditionalInformation);
            Assert.Equal("BHT_VISITS", table.StructureDescriptor);
            Assert.Equal(new[] { "1 A. Meyer well head intact", "2 B. Schulz cap replaced" }, table.GeODinRecords.Select(r => Row(r, "RECID", "VISITOR", "REMARK")));
            Assert.Equal(new DateTime(2024, 6, 10, 14, 30, 0), table.GeODinRecords[1].GetValue("VISITDATE"));
        }

        [Fact]
        public void ReadObject_Measurements_OfTheObjectItsSamplesAndScreens()
        {
            // Samples and well casings are read together with ObjectMeasurements, so rows can
            // attach to their owners. The M rows stay on the object, the P rows go to the samples,
            // and the F1 rows go to the first screen, leaving the second screen empty.
            GeODinObject gObject = ReadObject("BH1", TabType.Samples, TabType.WellCasings, TabType.ObjectMeasurements);

            static string Rows(List<GeODinMeasurement> measurements) => string.Join("|", measurements.SelectMany(m =>
                m.GeODinMeasurementTable.Select(r => m.DATTYPE + " " + Row(r, "SMPID", "SMPNAME", "TEMP", "PH", "COND"))));
            Assert.Equal("FIELDPAR 1 M1 11.2 7.1 650|FIELDPAR 2 M2 12.4 7.05 640", Rows(gObject.Measurements));
            Assert.Equal(new[] { "FIELDPAR 3 P1-L 18.5 6.8 410", "FIELDPAR 4 P2-L 18.7 7.3 380" }, gObject.Samples.Select(s => Rows(s.Measurements)));
            Assert.Equal(new[] { "FIELDPAR 5 F1-1 10.8 7.2 700|FIELDPAR 6 F1-2 11.9 7.15 690", "" }, gObject.Screens.Select(s => Rows(s.Measurements)));
        }

        [Fact]
        public void GetAdditionalGroundDescription_ReadsTheTableItIsGiven()
        {
            // Reading with no tables still gives an object with its LOCTYPE. Its table list and
            // the table name BHT_LDDATA then drive the call on a separate model, which adds one
            // description.
            GeODinObject gObject = ReadObject("BH1");
            GeODinDatabase database = NewDatabase();
            DatabaseReader.GetProjects(database);

            DatabaseReader.GetAdditionalGroundDescription(database, database.Projects[0], gObject, HelperClass.ObjectTypeTables(gObject.LOCTYPE), "BHT_LDDATA");

            Assert.Equal("1.2 topsoil 0", Row(Assert.Single(gObject.GroundDescriptions).LayerData[0], "DEPTHTO", "PETRO", "INTV"));
        }

        [Fact]
        public void ReadObject_ObjectAndScreenMeasurementsOfATypeWhoseParentIsItself_AreRead()
        {
            // Uses its own database because it inserts a DATRELAT row naming FIELDPAR as its own
            // parent. Object and screen measurements must still be read, in object-then-screen
            // order.
            using var own = new TestDatabase("stubs/GeODin/schema.sql", "stubs/GeODin/sample.sql");
            own.Execute("INSERT INTO GEODIN_SYS_DATRELAT (RELAT_NAME, DAT_TYPE) VALUES ('FIELDPAR', 'FIELDPAR')");
            DatabaseReader.GetProjects(own.Database);
            GeODinProject project = own.Database.Projects.Single();
            DatabaseReader.GetObjects(own.Database, project);

            DatabaseReader.ReadObject(own.Database, project, project.Objects[0], false, TabType.WellCasings, TabType.ObjectMeasurements);

            Assert.Equal(new[] { "M1", "M2", "F1-1", "F1-2" }, project.Objects[0].Measurements.Concat(project.Objects[0].Screens[0].Measurements)
                .SelectMany(m => m.GeODinMeasurementTable).Select(r => r.GetValue("SMPNAME")));
        }

        [Fact]
        public void ReadDatabase_ReadsProjectsObjectsAndTheirTables()
        {
            GeODinDatabase database = NewDatabase();

            // Reads projects, objects and the three named tables in one call. BH1 gets 2 samples
            // and 2 boreholes, BH2 one of each.
            DatabaseReader.ReadDatabase(database, null, false, TabType.General, TabType.Samples, TabType.Boreholes);

            GeODinProject project = Assert.Single(database.Projects);
            Assert.Equal(new[] { "BH1 2 2", "BH2 1 1" }, project.Objects.Select(o => $"{o.SHORTNAME} {o.Samples.Count} {o.Boreholes.Count}"));
            Assert.Equal("P1 2 2.5", Row(project.Objects[1].Samples[0], "INVNAME", "INVZBEG", "INVZEND"));
        }
    }

    /// <summary>
    /// DisableParallelization keeps this collection from running alongside other tests, which read
    /// HelperClass.ObjectTypeTables while it is swapped.
    /// </summary>
    [CollectionDefinition(nameof(ObjectTypeAnswers), DisableParallelization = true)]
    public class ObjectTypeAnswers { }

    /// <summary>Changes the host's object type answers (HelperClass.ObjectTypeTables), so runs alone.</summary>
    [Collection(nameof(ObjectTypeAnswers))]
    public class ReaderObjectTypeTests
    {
        [Fact]
        public void GetObjects_ObjectTypeTheHostDoesNotKnow_RaisesProcessErrorAndLoadsTheOthersWithTheirOwnLocid()
        {
            using var db = new TestDatabase("stubs/GeODin/schema.sql", "stubs/GeODin/sample.sql");
            // A gauge type (known, sorted first, LOCID 3) and a spring type the host doesn't know (LOCID 4)
            db.Execute(@"INSERT INTO GEODIN_SYS_LOCTYPES (GEN_DESC, GEN_NAME, GEN_VERS) VALUES ('GaugeTable', 'Gauge', '1.0'), ('SpringTable', 'Spring', '1.0');
                INSERT INTO GEODIN_LOC_LOCREG (PRJ_ID, LOCID, LOCTYPE) VALUES ('DEMO01', 3, 'GaugeTable'), ('DEMO01', 4, 'SpringTable');
                CREATE TABLE GEODIN_LOC_GAU_GENERAL (PRJ_ID varchar(6), LOCID integer, RECID integer, GEODINGUID varchar(38), SHORTNAME varchar(20));
                INSERT INTO GEODIN_LOC_GAU_GENERAL VALUES ('DEMO01', 3, 1, '{b0000000-0000-4000-8000-000000000003}', 'G3')");
            // Answers the gauge type with one table, GAU_GENERAL, matching the
            // GEODIN_LOC_GAU_GENERAL table created above.
            var gauge = JsonConvert.DeserializeObject<ObjectTypeTables>(
                @"{""TGClass_TableStructures"": [{""StructureDescriptor"": ""GAU_GENERAL"", ""Description"": {""Tab_Type"": 1, ""Tab_Opt"": 1}}]}");
            var errors = new List<Exception>();
            EventHandler<Exception> onError = (s, ex) => errors.Add(ex);
            // The host answers a type it doesn't know with no table structures
            HelperClass.ObjectTypeTables = t => t == "GaugeTable" ? gauge : t == "SpringTable" ? new ObjectTypeTables() : GeODinFunction.ObjectTypeTables(t);
            // ProcessError is static, so the handler is removed in finally; otherwise it would
            // keep collecting errors from later tests.
            DatabaseReader.ProcessError += onError;
            try
            {
                DatabaseReader.GetProjects(db.Database);
                GeODinProject project = db.Database.Projects.Single();
                DatabaseReader.GetObjects(db.Database, project);

                // Exactly one error, naming SpringTable. Loading still goes on: the spring object
                // with LOCID 4 is left out, and the others keep their database LOCIDs rather than
                // being renumbered.
                Assert.Contains("SpringTable", Assert.Single(errors).Message);
                Assert.Equal(new[] { "G3 3", "BH1 1", "BH2 2" }, project.Objects.Select(o => $"{o.SHORTNAME} {o.LOCID}"));
            }
            finally
            {
                DatabaseReader.ProcessError -= onError;
                // Puts back the function that SampleDatabase installs.
                HelperClass.ObjectTypeTables = GeODinFunction.ObjectTypeTables;
            }
        }
    }
}
