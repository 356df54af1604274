/*
 * Unit tests for the in-memory model, run without a database. Obj, Sample and Db build small
 * graphs of projects, objects and samples with chosen GUIDs and names. The tests then check
 * merging one database into another by GUID, Clone, the running numbers that the Add and Update
 * methods hand out, merging of measurements by DATTYPE, and the named-column store of
 * GeODinGeneralClass with its field statuses and exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuareTix.GeODin;
using QuareTix.GeODin.StructureClasses;
using Xunit;

namespace QuareTix.Tests
{
    public class ModelTests
    {
        /// <summary>
        /// The expected IDs are fixed strings; even the empty text must give six characters.
        /// </summary>
        [Theory]
        [InlineData("AB", "AAAHBG")]
        [InlineData("Projekt Nord", "AJKJKQ")]
        [InlineData("", "AAAAAA")]
        public void GeneratePRJIDFromString_GivesSixCharacters(string text, string expected)
        {
            Assert.Equal(expected, HelperClass.GeneratePRJIDFromString(text));
        }

        /// <summary>
        /// 1281 is 1024 + 256 + 1, three set bits, matching the three expected options; 0 sets no
        /// bit and gives an empty array.
        /// </summary>
        [Theory]
        [InlineData(1281, new[] { TabOpt.B, TabOpt.H, TabOpt.Z })]
        [InlineData(0, new TabOpt[0])]
        public void GetTableOptions_GivesSetBits(int option, TabOpt[] expected)
        {
            Assert.Equal(expected, HelperClass.GetTableOptions(option));
        }

        /// <summary>
        /// LOCTYPE is set so that Clone_CopiesFieldsOnly can see a field carried over. Samples go
        /// straight into the Samples list, not through AddSample.
        /// </summary>
        static GeODinObject Obj(string guid, string name, params GeODinSample[] samples)
        {
            var o = new GeODinObject() { LOCTYPE = "LOC" };
            o.GEODINGUID = guid;
            o.LONGNAME = name;
            foreach (var s in samples) o.Samples.Add(s);
            return o;
        }

        /// <summary>
        /// Sets RECID directly; the merge test passes 7 and then expects the added sample's SERNO
        /// to be 7.
        /// </summary>
        static GeODinSample Sample(string guid, int recid = 1)
        {
            var s = new GeODinSample() { RECID = recid };
            s.GEODINGUID = guid;
            return s;
        }

        /// <summary>
        /// Each tuple becomes one project, with its objects added through AddObject in the order
        /// given.
        /// </summary>
        static GeODinDatabase Db(params (string id, GeODinObject[] objects)[] projects)
        {
            var db = new GeODinDatabase("db");
            foreach (var (id, objects) in projects)
            {
                var p = new GeODinProject(id);
                foreach (var o in objects) p.AddObject(o);
                db.AddProject(p);
            }
            return db;
        }

        [Fact]
        public void Merge_UpdatesMatchedAndAddsTheRest()
        {
            // The existing object has a null name, one sample and a borehole at BLBEG 0. This
            // gives each merged part both something to match and something new.
            var old = Obj("{G1}", null, Sample("{S1}"));
            old.AddBorehole(new GeODinBorehole() { BLBEG = 0.0 });
            var db = Db(("P00001", new[] { old }));
            // The GUID differs from {G1} only in letter case, yet the assertions below expect old
            // to be updated, so the match must ignore case.
            var update = Obj("{g1}", "B1", Sample("{S1}"), Sample("{S2}"));
            update.Samples[0].AddMeasurement(new GeODinMeasurement() { DATTYPE = "WL" });
            update.Boreholes.Add(new GeODinBorehole() { BLBEG = 0.0 });
            update.Boreholes.Add(new GeODinBorehole() { BLBEG = 2.0 });
            var added = Obj("{G2}", "B2", Sample("{S3}", 7));

            // P00001 already exists and is merged into; P00002 is new and expected to be appended
            // after it.
            db.Merge(Db(("P00001", new[] { update, added }), ("P00002", new[] { Obj("{G3}", "B3") })));

            Assert.Equal(new[] { "P00001", "P00002" }, db.Projects.Select(p => p.PRJ_ID));
            Assert.Equal("B1", old.LONGNAME);
            Assert.Equal(new[] { "{S1}", "{S2}" }, old.Samples.Select(s => s.GEODINGUID));
            Assert.Equal("WL", old.Samples[0].Measurements.Single().DATTYPE);
            // The incoming borehole at BLBEG 0.0 is not duplicated; only the one at 2.0 is added.
            Assert.Equal(new[] { 0.0, 2.0 }, old.Boreholes.Select(b => b.BLBEG));
            // The added object is expected to get LOCID 2 as the second object of P00001, and its
            // sample SERNO 7, the same as its RECID.
            Assert.Equal((2, 7), (added.LOCID, added.Samples[0].SERNO));
            // The very instance passed in ends up in the project, not a copy of it.
            Assert.Same(added, db.Projects[0].Objects[1]);
        }

        /// <summary>
        /// The cases cover an object without GUID in an existing and in a new project, a sample
        /// without GUID, and a null database. The message must name the object, the sample or the
        /// word Database.
        /// </summary>
        [Theory]
        [InlineData("P00001", "object", "B2")]
        [InlineData("P00002", "object", "B2")]
        [InlineData("P00002", "sample", "S9")]
        [InlineData(null, null, "Database")]
        public void Merge_WithoutGUIDOrDatabase_Throws(string project, string without, string message)
        {
            var db = Db(("P00001", new[] { Obj("{G1}", "B1") }));
            var sample = new GeODinSample() { INVNAME = "S9" };
            // For "sample" the object has a GUID but its sample S9 has none; otherwise the object
            // itself lacks a GUID.
            var obj = without == "sample" ? Obj("{G2}", "B2", sample) : new GeODinObject() { LONGNAME = "B2" };

            Exception ex = Assert.ThrowsAny<Exception>(() => db.Merge(project == null ? null : Db((project, new[] { obj }))));

            Assert.Contains(message, ex.Message);
            // A failed merge must leave the target as it was: P00002 is not added even when the
            // error comes from it.
            Assert.Single(db.Projects);
        }

        [Fact]
        public void Clone_CopiesFieldsOnly()
        {
            var project = new GeODinProject("P00001");
            var obj = Obj("{G1}", "B1", Sample("{S1}"));
            project.AddObject(obj);

            // Clone copies field values but not children: the object copy starts with no samples,
            // and the project copy with no objects.
            GeODinObject copy = obj.Clone();
            copy.LONGNAME = "B2";
            GeODinProject projectCopy = project.Clone();

            Assert.Equal(("B1", "B2", "LOC"), (obj.LONGNAME, copy.LONGNAME, copy.LOCTYPE));
            Assert.Empty(copy.Samples);
            Assert.Equal(("P00001", 0), (projectCopy.PRJ_ID, projectCopy.Objects.Count));
        }

        [Fact]
        public void AddAndUpdate_NumberObjectsAndTheirData()
        {
            var project = new GeODinProject("P00001");
            GeODinObject a = new GeODinObject(), b = new GeODinObject();
            project.AddObject(a);
            project.AddObject(b);
            // Forces b onto a's LOCID; after both updates a is expected to keep 1 and b to hold 2,
            // so the duplicate is not kept.
            b.LOCID = 1;
            project.UpdateObject(b);
            project.UpdateObject(a);
            Assert.Equal((1, 2), (a.LOCID, b.LOCID));

            GeODinSample s1 = new GeODinSample(), s2 = new GeODinSample();
            a.AddSample(s1);
            a.AddSample(s2);
            // Same clash for samples: s1 keeps RECID 1 and SERNO 1, while s2 ends with SERNO 2 and
            // a new RECID 3, past the two already handed out.
            s2.SERNO = 1;
            a.UpdateSample(s2);
            a.UpdateSample(s1);
            Assert.Equal((1, 1, 3, 2), (s1.RECID, s1.SERNO, s2.RECID, s2.SERNO));

            GeODinBorehole b1 = new GeODinBorehole(), b2 = new GeODinBorehole();
            a.AddBorehole(b1);
            a.AddBorehole(b2);
            // Updating b1 without any clash still gives it RECID 3, after b2's 2.
            a.UpdateBorehole(b1);
            Assert.Equal((3, 2), (b1.RECID, b2.RECID));

            GeODinScreen sc1 = new GeODinScreen(), sc2 = new GeODinScreen();
            // The casing is added first, so the screens get RECID 2 and 3 while their SERNO counts
            // 1 and 2. Casings and screens are therefore expected to draw RECIDs from one
            // sequence. Updating sc1 then moves it to RECID 4 and SERNO 3.
            a.AddWellCasing(new GeODinWellCasing());
            a.AddScreen(sc1);
            a.AddScreen(sc2);
            Assert.Equal((2, 1, 3, 2), (sc1.RECID, sc1.SERNO, sc2.RECID, sc2.SERNO));
            Assert.NotEqual(sc1.SCID, sc2.SCID);
            a.UpdateScreen(sc1);
            Assert.Equal((4, 3), (sc1.RECID, sc1.SERNO));
        }

        [Fact]
        public void AddPRJ_ID_ProjectWithoutId_TakesIt()
        {
            // A project created without an ID takes the given one, upper-cased: demo01 becomes
            // DEMO01.
            var project = new GeODinProject();
            project.AddPRJ_ID("demo01");
            Assert.Equal("DEMO01", project.PRJ_ID);
        }

        [Fact]
        public void AddSubLayerData_FirstOfItsLayer_CountsFromOneAndKeepsNoInterval()
        {
            // For a TITLE description with a null INTV, the first layer is expected to get
            // LAYERCNTR 1 and keep INTV null.
            var description = new GeODinGroundDescription() { DType = DescriptionType.TITLE, INTV = null };
            var layer = new GeODinLayerData();
            description.AddSubLayerData(layer, 1);
            Assert.Equal((1, (int?)null), (layer.LAYERCNTR, layer.INTV));
        }

        /// <summary>
        /// Each value v gives one row with SMPID v*10 and VALUE v, so 2 gives SMPID 20 and VALUE 2.
        /// </summary>
        static GeODinMeasurement Measurement(string type, params int[] values)
        {
            var m = new GeODinMeasurement() { DATTYPE = type };
            foreach (int v in values)
            {
                var row = new GeODinMeasurementRow();
                row.AddColumn("SMPID", v * 10);
                row.AddColumn("VALUE", v);
                m.GeODinMeasurementTable.Add(row);
            }
            return m;
        }

        [Theory]
        [InlineData("object")]
        [InlineData("sample")]
        [InlineData("screen")]
        public void AddMeasurement_SameDatTypeMergesRows(string owner)
        {
            GeODinObject obj = new GeODinObject();
            GeODinSample sample = new GeODinSample();
            GeODinScreen screen = new GeODinScreen();
            // Runs the same checks for the three owner kinds by picking each owner's
            // AddMeasurement and Measurements list.
            Action<GeODinMeasurement> add = owner == "object" ? obj.AddMeasurement : owner == "sample" ? sample.AddMeasurement : screen.AddMeasurement;
            List<GeODinMeasurement> list = owner == "object" ? obj.Measurements : owner == "sample" ? sample.Measurements : screen.Measurements;

            add(Measurement("WL", 1));
            // This WL repeats row 1 and adds row 2. It is expected to merge into the first WL,
            // with row 1 marked Unchanged and row 2 New, while PH stays a separate entry.
            add(Measurement("WL", 1, 2));
            add(Measurement("PH", 7));

            Assert.Equal(new[] { "WL", "PH" }, list.Select(m => m.DATTYPE));
            Assert.Equal(new[] { ImportStatus.Unchanged, ImportStatus.New }, list[0].GeODinMeasurementTable.Select(r => r.Status));
        }

        [Fact]
        public void GeneralClass_AddSetGet()
        {
            var record = new GeODinGeneralClass();
            record.AddColumn("DEPTH", typeof(double), 1.5, ImportStatus.Unchanged);
            record.AddColumn("NAME", "B1");
            record.AddColumn("NOTE", typeof(string));

            // Names match ignoring case (depth, Depth, name). Setting DEPTH turns its Unchanged
            // status into Changed, while NAME, added as New, stays New after SetValue.
            record.SetValue("depth", 2.5);
            record.SetValue("NAME", "B2");
            // A null name must not throw here and changes no column.
            record.SetValue(null, 1);

            Assert.Equal(new object[] { 2.5, "B2", null }, new[] { "Depth", "name", "NOTE" }.Select(record.GetValue));
            Assert.Equal(new[] { ImportStatus.Changed, ImportStatus.New, ImportStatus.New }, record.GeneralData.Select(f => f.FieldStatus));
            // NAME takes its type from the value "B1"; NOTE, added by type only, reads back null.
            Assert.Equal(new[] { typeof(double), typeof(string), typeof(string) }, record.GeneralData.Select(f => f.FieldType));
        }

        [Theory]
        [InlineData("get null", typeof(ArgumentNullException))]
        [InlineData("get unknown", typeof(ColumnNotExistsException))]
        [InlineData("get from empty", typeof(ColumnNotExistsException))]
        [InlineData("set unknown", typeof(ColumnNotExistsException))]
        [InlineData("add type twice", typeof(ColumnAlreadyExistsException))]
        [InlineData("add value twice", typeof(ColumnAlreadyExistsException))]
        [InlineData("add full twice", typeof(ColumnAlreadyExistsException))]
        [InlineData("add null name", typeof(ArgumentNullException))]
        [InlineData("add null type", typeof(ArgumentNullException))]
        public void GeneralClass_BadColumn_Throws(string what, Type expected)
        {
            var record = new GeODinGeneralClass();
            // Only "get from empty" leaves the record without columns. The other cases add NAME so
            // that "name" can clash with it, ignoring case.
            if (what != "get from empty") record.AddColumn("NAME", "B1");
            Action act = what switch
            {
                "get null" => () => record.GetValue(null),
                "get unknown" or "get from empty" => () => record.GetValue("DEPTH"),
                "set unknown" => () => record.SetValue("DEPTH", 1.0),
                "add type twice" => () => record.AddColumn("name", typeof(string)),
                "add value twice" => () => record.AddColumn("name", "B2"),
                "add full twice" => () => record.AddColumn("name", typeof(string), "B2"),
                "add null name" => () => record.AddColumn(null, "B2"),
                _ => () => record.AddColumn("DEPTH", null, 1.0),
            };
            // Record.Exception gives null when nothing throws; the ?. then makes the test fail on
            // a null type instead of passing.
            Assert.Equal(expected, Record.Exception(act)?.GetType());
        }
    }
}
