/*
 * Tests that a GeODin model is compared against a database and written by DatabaseWriter, then
 * checks the result by reading the model back or by querying tables directly. The model is either
 * read from a test database or built in memory. Each test builds its own database from the schema
 * script, and the sample script where it needs demo data. It then edits the model, runs
 * CompareDatabase where import statuses matter, and calls UpdateDatabase or UpdateMeasurement
 * inside Run, which collects the writer's error and warning events. DatabaseWriter's events and
 * settings and HelperClass.ObjectTypeTables are static, so tests that change them put them back in
 * finally blocks. Xml and Rows turn a whole model or table into one string so contents compare
 * with a single equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Devart.Data.Universal;
using QuareTix.GeODin;
using QuareTix.GeODin.DatabaseCommunication;
using QuareTix.GeODin.JSONClasses;
using QuareTix.GeODin.StructureClasses;
using Xunit;

namespace QuareTix.Tests
{
    public class WriterTests
    {
        /// <summary>
        /// Schema alone gives empty tables; Sample adds the demo data the assertions count on, such
        /// as project DEMO01 with objects 1 and 2 and their samples and measurements.
        /// </summary>
        const string Schema = "stubs/GeODin/schema.sql", Sample = "stubs/GeODin/sample.sql";

        /// <summary>
        /// xUnit builds a new instance for every test, so each test starts with the host's table
        /// lookup set, whatever an earlier test assigned.
        /// </summary>
        public WriterTests() => HelperClass.ObjectTypeTables = GeODinFunction.ObjectTypeTables;

        /// <summary>Runs a writer call with its events as a caller hears them; fails on a reported error, returns the warnings.</summary>
        internal static List<string> Run(Action write)
        {
            // Errors become "sender: message" so a failing Assert.Empty shows which step reported
            // what.
            var errors = new List<string>();
            var warnings = new List<string>();
            EventHandler<Exception> onError = (s, ex) => errors.Add(s + ": " + HelperClass.WriteErrorToConsole(ex));
            EventHandler<string> onWarning = (s, text) => warnings.Add(text);
            // The events are static, so the handlers are removed in finally; otherwise they would
            // stay attached and collect from later tests too.
            DatabaseWriter.ProcessError += onError;
            DatabaseWriter.ProcessWarning += onWarning;
            try { write(); }
            finally { DatabaseWriter.ProcessError -= onError; DatabaseWriter.ProcessWarning -= onWarning; }
            // Asserted only after write returns; if write throws, the exception itself fails the
            // test.
            Assert.Empty(errors);
            return warnings;
        }

        /// <summary>GeODinML of a model; the writer numbers measurement rows (SMPID, and PARSMPID of sub rows) itself.</summary>
        static string Xml(GeODinDatabase database) => Regex.Replace(HelperClass.SerializeGeODin(database), "\"(PAR)?SMPID\" FieldType=\"System.Int32\">\\d+<", "\"$1SMPID\"><");

        /// <summary>
        /// Opens its own connection from the database's connection string, so it sees what the
        /// writer stored rather than any model in memory.
        /// </summary>
        internal static object Scalar(TestDatabase db, string sql)
        {
            using var connection = new UniConnection(db.DBConnection.ConnectionString);
            connection.Open();
            return new UniCommand(sql, connection).ExecuteScalar();
        }

        /// <summary>
        /// Casts each row, or the chosen column tuple, to text, then sorts and joins them with ";
        /// ". Two tables therefore compare equal whatever their row order. The default "t" is the
        /// whole row as a record, for example "(DEMO01,2,1,0,0.8,fill)". The table text is spliced
        /// into the FROM subquery, so it may carry a WHERE clause, as the measurement tests do. An
        /// empty table gives null.
        /// </summary>
        static object Rows(TestDatabase db, string table, string columns = "t") =>
            Scalar(db, $"SELECT string_agg(({columns})::text, '; ' ORDER BY ({columns})::text) FROM (SELECT * FROM {table}) t");

        /// <summary>
        /// Runs the same round trip once through the XML file format and once through JSON.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void UpdateDatabase_NewProjectFromAFile_IsWrittenIntoAnEmptyDatabaseAndReadsBackTheSame(bool json)
        {
            using var source = new TestDatabase(Schema, Sample);
            using var target = new TestDatabase(Schema);
            // The expected model text is taken from a fresh read before the ground descriptions
            // below are added to the copy that gets written.
            string expected = Xml(source.Read());
            GeODinDatabase file = source.Read();
            GeODinProject demo = file.Projects.Single();
            // the plain layer table of object 1 and a tablized description of object 2 go along
            DatabaseReader.GetGroundDescription(file, demo, demo.Objects[0], HelperClass.ObjectTypeTables("ObjectBoreholeTable"), false, DescriptionType.Table, "BHT_LAYERS");
            // A tablized description with RECID 1, INTV 0 and LDTYPE FIELD on object 2; its title
            // and two layers are checked in LDTITLE and LDDATA at the end.
            var title = new GeODinGroundDescription { DType = DescriptionType.Tablized, RECID = 1, INTV = 0, LDTYPE = "FIELD" };
            demo.Objects[1].GroundDescriptions.Add(title);
            // Depth 9.0 comes back from the table as "9", since numeric values are cast to text.
            foreach (var (depth, petro) in new[] { (0.8, "fill"), (9.0, "gravel") })
            {
                var layer = new GeODinLayerData();
                layer.AddColumn("DEPTHTO", depth);
                layer.AddColumn("PETRO", petro);
                title.AddLayerData(layer);
            }

            // The model goes through a real temporary file and is read back as text, so
            // deserialization sees exactly what a caller's file would hold.
            string path = System.IO.Path.GetTempFileName();
            if (json) HelperClass.SerializeGeODinToJSON(file, path);
            else HelperClass.SerializeGeODin(file, path);
            string text = System.IO.File.ReadAllText(path);
            System.IO.File.Delete(path);
            // The import model takes the target's name and connection; Merge puts the file's
            // projects into it.
            var import = new GeODinDatabase(target.Name) { DBConnection = target.DBConnection };
            import.Merge(json ? HelperClass.DeserializeJSON(text) : HelperClass.DeserializeXML(text));
            // Against the empty target, comparing marks the file's records as new, which
            // UpdateDatabase then inserts.
            DatabaseReader.CompareDatabase(import);
            Run(() => DatabaseWriter.UpdateDatabase(import));

            Assert.Equal(expected, Xml(target.Read()));
            foreach (string table in new[] { "LOCPRMGR", "GEODIN_LOC_LOCREG", "GEODIN_LOC_PRBREG", "GEODIN_LOC_FILREG", "GEODIN_LOC_BHT_LAYERS" })
                Assert.Equal(Rows(source, table), Rows(target, table));
            // SMPID and PARSMPID are left out because the writer numbers measurement rows itself.
            const string mesreg = "invid, inv_type, dat_type, smpname, smpdate, geodinguid";
            Assert.Equal(Rows(source, "GEODIN_MES_MESREG", mesreg), Rows(target, "GEODIN_MES_MESREG", mesreg));
            Assert.Equal("(DEMO01,2,1,0,FIELD)", Rows(target, "GEODIN_LOC_BHT_LDTITLE", "prj_id, locid, recid, intv, ldtype"));
            Assert.Equal("(DEMO01,2,1,0,0.8,fill); (DEMO01,2,2,0,9,gravel)", Rows(target, "GEODIN_LOC_BHT_LDDATA"));
        }

        /// <summary>
        /// DEMO01 is rebuilt by hand: PRJ_ID and PRJ_NAME match the stored values, PRJ_ALIAS
        /// differs. Borehole 1 keeps its stored GUID and name with a different company. Borehole 3
        /// and project NEW001 do not exist yet.
        /// </summary>
        [Fact]
        public void CompareDatabase_MarksEqualFieldsNoActionDifferingModifiedUnknownNew_AndUpdateDatabaseWritesThem()
        {
            using var db = new TestDatabase(Schema, Sample);
            var import = new GeODinDatabase(db.Name) { DBConnection = db.DBConnection };
            GeODinProject demo = new GeODinProject(), added = new GeODinProject("NEW001") { PRJ_NAME = "New project" };
            demo.AddColumn("PRJ_ID", "DEMO01");
            demo.AddColumn("PRJ_NAME", "Demo project");
            demo.AddColumn("PRJ_ALIAS", "Changed alias");
            GeODinObject bh1 = new GeODinObject { LOCTYPE = "ObjectBoreholeTable" }, bh3 = new GeODinObject { LOCTYPE = "ObjectBoreholeTable" };
            foreach (var (o, guid, name, company) in new[] { (bh1, "{b0000000-0000-4000-8000-000000000001}", "Borehole 1", "Drill AG"), (bh3, "{b0000000-0000-4000-8000-000000000003}", "Borehole 3", "Bohr GmbH") })
            {
                o.AddColumn("GEODINGUID", guid);
                o.AddColumn("SHORTNAME", name.Replace("Borehole ", "BH"));
                o.AddColumn("LONGNAME", name);
                o.AddColumn("COMPANY", company);
                demo.AddObject(o);
            }
            import.Projects.AddRange(new[] { demo, added });

            DatabaseReader.CompareDatabase(import);

            // Field statuses follow the order of AddColumn: PRJ_ID and PRJ_NAME are unchanged,
            // PRJ_ALIAS is changed, which marks the whole project changed.
            Assert.Equal(new[] { ImportStatus.Unchanged, ImportStatus.Unchanged, ImportStatus.Changed }, demo.GeneralData.Take(3).Select(f => f.FieldStatus));
            Assert.Equal(ImportStatus.Changed, demo.Status);
            Assert.Equal(ImportStatus.Unchanged, bh1.GeneralData.Single(f => f.FieldName == "LONGNAME").FieldStatus);
            Assert.Equal(ImportStatus.Changed, bh1.GeneralData.Single(f => f.FieldName == "COMPANY").FieldStatus);
            // The new object is numbered after the stored objects 1 and 2, so it gets LOCID 3.
            Assert.Equal((ImportStatus.New, 3), (bh3.Status, bh3.LOCID));
            Assert.Equal(ImportStatus.New, added.Status);

            Run(() => DatabaseWriter.UpdateDatabase(import));

            GeODinDatabase stored = db.Read();
            // NEW001 was given no alias, so the third part stays empty.
            Assert.Equal(new[] { "DEMO01/Demo project/Changed alias", "NEW001/New project/" }, stored.Projects.OrderBy(p => p.PRJ_ID).Select(p => $"{p.PRJ_ID}/{p.PRJ_NAME}/{(p.Contains("PRJ_ALIAS") ? p.PRJ_ALIAS : "")}"));
            // Borehole 2 was not in the import yet is still stored unchanged, with no company, so
            // leaving an object out does not delete it.
            Assert.Equal(new[] { "1 Borehole 1 Drill AG", "2 Borehole 2 ", "3 Borehole 3 Bohr GmbH" },
                stored.Projects.Single(p => p.PRJ_ID == "DEMO01").Objects.Select(o => $"{o.LOCID} {o.LONGNAME} {(o.Contains("COMPANY") ? o.GetValue("COMPANY") : "")}"));
        }

        /// <summary>
        /// The project exists in the database but has no objects, so numbering cannot start from
        /// any stored LOCID.
        /// </summary>
        [Fact]
        public void CompareDatabase_NewObjectsOfAStoredProjectWithoutObjects_AreNumberedFromOne()
        {
            using var db = new TestDatabase(Schema);
            db.Execute("INSERT INTO LOCPRMGR (PRJ_ID, PRJ_NAME) VALUES ('NEW001', 'New project')");
            var import = new GeODinDatabase(db.Name) { DBConnection = db.DBConnection };
            var project = new GeODinProject("NEW001") { PRJ_NAME = "New project" };
            // objects of a file keep the numbers of the database they were read from
            import.Projects.Add(project);
            // The LOCID 7 this object carries is not kept; the assertion below expects 1.
            project.Objects.Add(new GeODinObject { LOCTYPE = "ObjectBoreholeTable", LOCID = 7 });

            DatabaseReader.CompareDatabase(import);

            Assert.Equal((ImportStatus.New, 1), (project.Objects[0].Status, project.Objects[0].LOCID));
        }

        [Fact]
        public void UpdateDatabase_DeletedProject_IsRemoved()
        {
            using var db = new TestDatabase(Schema, Sample);
            // Only the projects are loaded, which is enough to mark the single sample project
            // deleted.
            DatabaseReader.GetProjects(db.Database);
            db.Database.Projects.Single().SetStatus(ImportStatus.Deleted);

            Run(() => DatabaseWriter.UpdateDatabase(db.Database));

            // The sample holds one project, so deleting it leaves LOCPRMGR empty.
            Assert.Equal(0L, Scalar(db, "SELECT count(*) FROM LOCPRMGR"));
        }

        [Fact]
        public void UpdateDatabase_SampleOrMeasurementItsTableRefuses_IsReportedItsRegisterRowRolledBackAndTheRestWritten()
        {
            using var db = new TestDatabase(Schema, Sample);
            GeODinDatabase model = db.Read();
            GeODinObject bh2 = model.Projects[0].Objects[1];
            var sample = new GeODinSample();
            sample.AddColumn("GEODINGUID", "{c0000000-0000-4000-8000-000000000009}");
            // A column the sample table lacks makes its insert fail.
            sample.AddColumn("NOSUCHCOLUMN", "x");
            bh2.AddSample(sample);
            var borehole = new GeODinBorehole();
            // A valid borehole on the same object shows that the other records of the object are
            // still written.
            borehole.AddColumn("BLBEG", 9.0);
            bh2.AddBorehole(borehole);
            // a measurement row its table refuses is reported, and no sub row is written under it
            GeODinMeasurementRow row = new GeODinMeasurementRow(), subRow = new GeODinMeasurementRow();
            // The parent row carries the same unknown column; its sub row under FIELDREP is valid
            // but must not be written once the parent fails.
            row.AddColumn("NOSUCHCOLUMN", "x");
            subRow.AddColumn("SMPNAME", "M9 a");
            var measurement = new GeODinMeasurement { DATTYPE = "FIELDPAR" };
            measurement.GeODinMeasurementTable.Add(row);
            row.SubMeasurements.Add(new GeODinMeasurement { DATTYPE = "FIELDREP" });
            row.SubMeasurements[0].GeODinMeasurementTable.Add(subRow);
            bh2.AddMeasurement(measurement);
            // Errors are expected here, so the handler is attached directly instead of through
            // Run, which would fail on them.
            var errors = new List<object>();
            EventHandler<Exception> onError = (s, ex) => errors.Add(s);
            DatabaseWriter.ProcessError += onError;
            try { DatabaseWriter.UpdateDatabase(model); }
            finally { DatabaseWriter.ProcessError -= onError; }

            // Each failure is reported once, sample first and measurement second, with the sender
            // naming the kind of failure.
            Assert.Equal(new object[] { "SampleImportError", "MeasurementImportError" }, errors);
            // The counts are sample register rows, boreholes of object 2 and measurement
            // registers. The refused sample and measurement add no register row, while the added
            // borehole is written.
            Assert.Equal("3 4 8", $"{Scalar(db, "SELECT count(*) FROM GEODIN_LOC_PRBREG")} {Scalar(db, "SELECT count(*) FROM GEODIN_LOC_BHT_BOREHOLE")} {Scalar(db, "SELECT count(*) FROM GEODIN_MES_MESREG")}");
        }

        [Fact]
        public void UpdateDatabase_RecordsThatCarryTheirIds_AreWritten_CasingsSharingARecidOnAnObjectWithoutScreensRenumbered()
        {
            using var db = new TestDatabase(Schema, Sample);
            GeODinDatabase model = db.Read();
            GeODinObject bh1 = model.Projects[0].Objects[0], bh2 = model.Projects[0].Objects[1];
            // The second casing later takes the first one's RECID, so object 2, which has no
            // screens, ends up with two casings sharing a number.
            GeODinWellCasing casing = new GeODinWellCasing { ELBEG = 0.0 }, shared = new GeODinWellCasing { ELBEG = 1.0 };
            var screen = new GeODinScreen { ELBEG = 3.0, ELEND = 4.0 };
            var visit = new GeODinRecord();
            bh2.AddBorehole(new GeODinBorehole { BLBEG = 9.0 });
            bh2.AddFlushing(new GeODinFlushing { SPBEG = 9.0 });
            bh2.AddBackfill(new GeODinBackfill { VFBEG = 9.0 });
            bh2.SpecialFeatures.Add(new GeODinSpecialFeature { ELCODE = "CAP", RECID = 1 });
            bh2.AddWellCasing(casing);
            bh2.AddWellCasing(shared);
            shared.RECID = casing.RECID;
            bh2.AddAdditionalInformationTable("BHT_VISITS").AddRecord(visit);
            bh1.AddScreen(screen);
            // Every new record is given PRJ_ID and LOCID columns of its own, so the writer sees
            // records that already name their project and object; the screen names object 1 and
            // the rest name object 2.
            foreach (GeODinGeneralObjectClass record in new GeODinGeneralObjectClass[] { bh2.Boreholes[1], bh2.Flushings[0], bh2.Backfills[0], bh2.SpecialFeatures[0], casing, shared, visit, screen })
            {
                record.AddColumn("PRJ_ID", "DEMO01");
                record.AddColumn("LOCID", record == screen ? 1 : 2);
            }
            screen.AddColumn("INVID", "DEMO010001FIL003");

            Run(() => DatabaseWriter.UpdateDatabase(model));

            // RECIDs per table on object 2: the new borehole follows the sample's borehole 1,
            // single new records get 1, and the two casings that shared a RECID come out as 1 and
            // 2.
            Assert.Equal(new[] { "1,2", "1", "1", "1", "1", "1,2" }, new[] { "BOREHOLE", "FLUSHING", "BACKFILL", "SPECIAL", "VISITS", "CASING" }
                .Select(t => Scalar(db, $"SELECT string_agg(recid::text, ',' ORDER BY recid) FROM GEODIN_LOC_BHT_{t} WHERE locid = 2").ToString()));
            // The screen added to object 1 brings the screen table to three rows in all.
            Assert.Equal(3L, Scalar(db, "SELECT count(*) FROM GEODIN_LOC_BHT_SCREEN"));
        }

        /// <summary>
        /// SMPID as the update key with register update goes through UpdateDatabase; GEODINGUID as
        /// the key without register update goes through UpdateMeasurement.
        /// </summary>
        [Theory]
        [InlineData("SMPID", true, false)]
        [InlineData("GEODINGUID", false, true)]
        public void Measurement_ImportedThenUpdated_ByTheUpdateColumn_MesregOnlyWhenAsked(string updateColumn, bool updateMesreg, bool byUpdateMeasurement)
        {
            using var db = new TestDatabase(Schema, Sample);
            // Static writer settings, restored in finally to SMPID and true for the other tests.
            DatabaseWriter.MeasurementUpdateColumn = updateColumn;
            DatabaseWriter.MeasurementUpdateMesreg = updateMesreg;
            try
            {
                GeODinDatabase model = db.Read();
                var row = new GeODinMeasurementRow();
                row.AddColumn("SMPNAME", "M3");
                row.AddColumn("GEODINGUID", "{e0000000-0000-4000-8000-000000000009}");
                row.AddColumn("TEMP", 13.5);
                var measurement = new GeODinMeasurement { DATTYPE = "FIELDPAR" };
                measurement.GeODinMeasurementTable.Add(row);
                model.Projects[0].Objects[1].AddMeasurement(measurement);
                // First write imports the row; the model is then read back so the second write
                // changes stored values rather than new ones.
                Run(() => DatabaseWriter.UpdateDatabase(model));

                model = db.Read();
                measurement = model.Projects[0].Objects[1].Measurements.Single();
                row = measurement.GeODinMeasurementTable.Single();
                Assert.Equal(13.5, row.GetValue("TEMP"));
                row.SetValue("TEMP", 14.0);
                row.SetValue("SMPNAME", "M3 changed");
                if (byUpdateMeasurement)
                {
                    // UpdateMeasurement works on a connection the caller sets up and opens, and
                    // closes afterwards.
                    DatabaseWriter.SetDatabaseConnection(db.DBConnection.ConnectionString);
                    DatabaseWriter.OpenConnection();
                    Run(() => DatabaseWriter.UpdateMeasurement(model, measurement, "DEMO010002LOC000"));
                    DatabaseWriter.CloseConnection();
                }
                else Run(() => DatabaseWriter.UpdateDatabase(model));

                // Both paths write the changed name and temperature to the measurement table.
                Assert.Equal("(LOC,\"M3 changed\",14)", Rows(db, "GEODIN_MES_FIELDPARTAB01 WHERE invid = 'DEMO010002LOC000'", "invtype, smpname, temp"));
                // The register keeps the old sample name unless MeasurementUpdateMesreg is set.
                Assert.Equal(updateMesreg ? "M3 changed" : "M3", Scalar(db, "SELECT smpname FROM GEODIN_MES_MESREG WHERE invid = 'DEMO010002LOC000'"));
                // The register holds the same nine rows either way, so the update did not add a
                // register row for the changed measurement.
                Assert.Equal(9L, Scalar(db, "SELECT count(*) FROM GEODIN_MES_MESREG"));
            }
            finally
            {
                DatabaseWriter.MeasurementUpdateColumn = "SMPID";
                DatabaseWriter.MeasurementUpdateMesreg = true;
            }
        }

        [Fact]
        public void UpdateDatabase_ChangedMeasurementRowsWithNewSubRows_WriteThemUnderTheirOwnSmpid()
        {
            using var db = new TestDatabase(Schema, Sample);
            GeODinDatabase model = db.Read();
            GeODinMeasurementRow p1 = model.Projects[0].Objects[0].Samples[0].Measurements.Single().GeODinMeasurementTable.Single();
            // readings is the sub measurement under the sample's first P1 row; deeper is a new
            // level placed under the first row of readings.
            GeODinMeasurement readings = p1.SubMeasurements.Single(), deeper = new GeODinMeasurement { DATTYPE = "FIELDREP" };
            p1.SetValue("TEMP", 18.9);
            readings.GeODinMeasurementTable[0].SetValue("TEMP", 18.3);
            readings.GeODinMeasurementTable[0].SubMeasurements.Add(deeper);
            foreach (var (measurement, name) in new[] { (readings, "P1-L c"), (deeper, "P1-L a1") })
            {
                var row = new GeODinMeasurementRow();
                row.AddColumn("SMPNAME", name);
                measurement.GeODinMeasurementTable.Add(row);
            }

            Run(() => DatabaseWriter.UpdateDatabase(model));

            // New rows get SMPIDs above the stored ones. "P1-L c" points to the P1 row (SMPID 3)
            // and "P1-L a1" to the first readings row (SMPID 7), so each new sub row hangs under
            // its own parent's number.
            Assert.Equal("(\"P1-L a1\",7); (\"P1-L c\",3)", Rows(db, "GEODIN_MES_MESREG WHERE smpid > 8", "smpname, parsmpid"));
        }

        [Fact]
        public void UpdateMeasurement_ChangedAndNewSubRows_AreWrittenUnderTheirParentRow()
        {
            using var db = new TestDatabase(Schema, Sample);
            GeODinSample[] samples = db.Read().Projects[0].Objects[0].Samples.ToArray();
            GeODinMeasurement p1 = samples[0].Measurements.Single(), p2 = samples[1].Measurements.Single();
            GeODinMeasurement readings = p1.GeODinMeasurementTable.Single().SubMeasurements.Single(), added = new GeODinMeasurement { DATTYPE = "FIELDREP" };
            readings.GeODinMeasurementTable[0].SetValue("TEMP", 19.0);
            foreach (var (measurement, name) in new[] { (readings, "P1-L c"), (added, "P2-L a") })
            {
                var row = new GeODinMeasurementRow();
                row.AddColumn("SMPNAME", name);
                row.AddColumn("TEMP", 18.8);
                measurement.GeODinMeasurementTable.Add(row);
            }
            // The new sub measurement goes under the single row of sample 2's measurement, which
            // had none.
            p2.GeODinMeasurementTable.Single().SubMeasurements.Add(added);
            DatabaseWriter.SetDatabaseConnection(db.DBConnection.ConnectionString);
            DatabaseWriter.OpenConnection();
            try
            {
                // Each call names the INVID of the sample the measurement belongs to.
                Run(() => DatabaseWriter.UpdateMeasurement(db.Database, p1, "DEMO010001PRB001"));
                Run(() => DatabaseWriter.UpdateMeasurement(db.Database, p2, "DEMO010001PRB002"));
            }
            finally { DatabaseWriter.CloseConnection(); }

            // Sorted over both samples: P1-L a carries the changed temperature, P1-L b is
            // untouched, and the two new rows are present under their parents.
            Assert.Equal(new[] { "P1-L a 19", "P1-L b 18.6", "P1-L c 18.8", "P2-L a 18.8" }, db.Read().Projects[0].Objects[0].Samples
                .SelectMany(s => s.Measurements.Single().GeODinMeasurementTable.Single().SubMeasurements.Single().GeODinMeasurementTable)
                .Select(r => $"{r.GetValue("SMPNAME")} {r.GetValue("TEMP")}").OrderBy(r => r));
            // Only the two new sub rows took new SMPIDs, which brings the highest to 10.
            Assert.Equal("10", Scalar(db, "SELECT max(smpid) FROM GEODIN_MES_MESREG").ToString());
        }
    }

    /// <summary>Hands the host's answer through HelperClass.ObjectTypeTables, so it runs apart from the other tests.</summary>
    [Collection(nameof(ObjectTypeAnswers))]
    public class WriterObjectTypeTests
    {
        /// <summary>
        /// The lookup override makes the host return empty table structures for one object type;
        /// every other type keeps the host's answer.
        /// </summary>
        [Fact]
        public void UpdateDatabase_ObjectOfATypeTheHostDoesNotKnow_IsWarnedAboutAndNotWritten()
        {
            using var db = new TestDatabase("stubs/GeODin/schema.sql");
            var project = new GeODinProject("NEW001") { PRJ_NAME = "New project" };
            var unknown = new GeODinObject { LOCTYPE = "ObjectNotInstalled" };
            unknown.AddColumn("GEODINGUID", "{b0000000-0000-4000-8000-000000000009}");
            unknown.AddColumn("LONGNAME", "Unknown");
            project.AddObject(unknown);
            db.Database.Projects.Add(project);

            // The host answers a type it doesn't know with no table structures
            HelperClass.ObjectTypeTables = t => t == "ObjectNotInstalled" ? new ObjectTypeTables() : GeODinFunction.ObjectTypeTables(t);
            // The override is reset in finally, because other tests read the same static lookup.
            List<string> warnings;
            try
            {
                DatabaseReader.CompareDatabase(db.Database);
                warnings = WriterTests.Run(() => DatabaseWriter.UpdateDatabase(db.Database));
            }
            finally { HelperClass.ObjectTypeTables = GeODinFunction.ObjectTypeTables; }

            // The warning names the type that could not be written.
            Assert.Contains(warnings, w => w.Contains("ObjectNotInstalled"));
            // The project row is written, but no location register row is written for the object.
            Assert.Equal("1 0", $"{WriterTests.Scalar(db, "SELECT count(*) FROM LOCPRMGR")} {WriterTests.Scalar(db, "SELECT count(*) FROM GEODIN_LOC_LOCREG")}");
        }
    }
}
