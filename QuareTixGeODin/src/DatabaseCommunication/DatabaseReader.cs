/*
 * Loads a GeODin database into the in-memory model of projects, objects, child records, ground
 * descriptions and measurements, and compares model entries that already exist with the stored
 * rows. ReadDatabase and CompareDatabase drive the work in a fixed order: projects first, then
 * objects, which receive their LOCID, and only then the per-object readers. That order matters
 * because GetObjectData selects child rows by PRJ_ID and LOCID, and measurement INVIDs are built
 * from PRJ_ID, LOCID and the sample or screen SERNO. Each reader fills a DataTable through its own
 * connection, then merges rows into matching model entries by a key column or adds new ones,
 * tagging fields NoAction or Modified.
 */
using QuareTix.ElriMex.JSONClasses;
using QuareTix.GeODin.JSONClasses;
using QuareTix.GeODin.StructureClasses;
using QuareTix.Language;
using Devart.Data.Universal;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlTypes;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;

namespace QuareTix.GeODin.DatabaseCommunication
{
    /// <summary>
    /// Static reader whose only state is its three events, so each call depends on its arguments
    /// and on the model objects it changes. Nothing is cached between calls, and every query method
    /// takes its connection string from Database.DBConnection.
    /// </summary>
    public static class DatabaseReader
    {
        #region  EventHandlers

        /// <summary>
        /// Call in case of every process error
        /// </summary>
        public static event EventHandler<Exception> ProcessError;

        /// <summary>
        /// Call on every process information
        /// </summary>
        public static event EventHandler<string> ProcessInformation;

        /// <summary>
        /// Call in case of every process warning
        /// </summary>
        public static event EventHandler<string> ProcessWarning;

        #endregion EventHandlers

        #region  Methods

        /// <summary>
        /// Compare database tables to current database
        /// </summary>
        /// <param name="Database"></param>
        public static void CompareDatabase(GeODinDatabase Database)
        {
            // This check sits outside any try block, so a null database reaches the caller as a
            // plain ArgumentNullException rather than a wrapped exception.
            if (Database is null)
            {
                throw new ArgumentNullException(nameof(Database));
            }

            // Each pass reloads one project by its own PRJ_ID. When that id is set and already in
            // the list, GetProjects takes its update branch and adds nothing, so the foreach over
            // Database.Projects is not disturbed by that call.
            foreach (GeODinProject gProject in Database.Projects)
            {
                // Reloads only this project's row with IncludeNull false; fields the project
                // already has are compared through CheckField, so a stored value that differs sets
                // the field to Modified.
                GetProjects(Database, false, gProject.PRJ_ID);

                // A project marked New has nothing stored to compare against, so it only gets its
                // UGL ground descriptions updated in the else branch below.
                if (gProject.Status != ImportStatus.ImportStatusNew)
                {
                    // Reloads the project's objects so existing ones are matched by GEODINGUID and
                    // compared, and objects still marked New are given LOCID numbers above the
                    // highest stored LOCID.
                    GetObjects(Database, gProject, false);

                    // dbProject is gProject itself, or another entry in the list that has the same
                    // PRJ_ID.
                    var dbProject = Database.Projects.Find(p => p.PRJ_ID == gProject.PRJ_ID);

                    foreach (GeODinObject gObject in gProject.Objects)
                    {
                        if (gObject.Status != ImportStatus.ImportStatusNew)
                        {
                            // Looks the object up by GEODINGUID in dbProject; a null result means
                            // no object with that id is in the project, and the object is skipped
                            // entirely.
                            var dbObject = dbProject.GetObject(gObject.GEODINGUID);

                            if (dbObject is object)
                            {
                                // Resolves the object's table layout from its LOCTYPE; each child
                                // reader below asks this layout for the table of its tab and
                                // returns without querying when none is configured.
                                ObjectTypeTables objectType = HelperClass.ObjectTypeTables(gObject.LOCTYPE);

                                // Child tables are re-read only when the model already holds rows
                                // of that kind, so an object with no samples in the model gets no
                                // sample rows from the database here.
                                if (gObject.Samples.Count > 0)
                                {
                                    // No GEODINGUID is passed, so every sample row of the object
                                    // is read; stored samples missing from the model are added and
                                    // matching ones are compared.
                                    GetSamples(Database, gProject, gObject, objectType);
                                }

                                if (gObject.Flushings.Count > 0)
                                {
                                    // Flushings are merged by their SPBEG value; rows without a
                                    // match in the model become new flushings.
                                    GetFlushings(Database, gProject, gObject, objectType);
                                }

                                if (gObject.Boreholes.Count > 0)
                                {
                                    // Boreholes are merged by BLBEG; differing values leave the
                                    // model value and status as they were.
                                    GetBoreholes(Database, gProject, gObject, objectType);
                                }

                                if (gObject.Backfills.Count > 0)
                                {
                                    // Backfills are merged by VFBEG in the same way as boreholes
                                    // and flushings.
                                    GetBackfills(Database, gProject, gObject, objectType);
                                }

                                if (gObject.GroundDescriptions.Count > 0)
                                {
                                    // Uses the default General description type and lets
                                    // GetGroundDescription pick the table from the object type.
                                    GetGroundDescription(Database, gProject, gObject, objectType);
                                }

                                // Well casings and screens come from one shared table, so either
                                // kind being present in the model triggers the shared reader.
                                if (gObject.Screens.Count > 0 || gObject.WellCasings.Count > 0)
                                {
                                    GetWellCasingsScreens(Database, gProject, gObject, objectType);
                                }

                                // GetObjectMeasurements reads every top-level data type of the
                                // object's investigation type, and it is called once for each
                                // measurement whose status is not New.
                                foreach (GeODinMeasurement measurement in gObject.Measurements)
                                {
                                    if (measurement.Status != ImportStatus.ImportStatusNew)
                                    {
                                        GetObjectMeasurements(Database, gProject, gObject, objectType);
                                    }
                                }

                                // Screen and sample measurement INVIDs are built from the SERNO
                                // that the readers above parse from INVID, so these loops come
                                // after GetWellCasingsScreens and GetSamples.
                                foreach (GeODinScreen screen in gObject.Screens)
                                {
                                    if (screen.Status != ImportStatus.ImportStatusNew)
                                    {
                                        if (screen.Measurements.Count > 0)
                                        {
                                            // No data type list is passed, so
                                            // GetScreenMeasurements falls back to every data type
                                            // registered for the screen investigation type and
                                            // attaches sub types under their parent rows.
                                            GetScreenMeasurements(Database, gProject, gObject, screen, objectType);
                                        }
                                    }
                                }

                                foreach (GeODinSample sample in gObject.Samples)
                                {
                                    if (sample.Status != ImportStatus.ImportStatusNew)
                                    {
                                        if (sample.Measurements.Count > 0)
                                        {
                                            // As for screens, the empty params list makes the
                                            // reader load all sample data types, with sub data
                                            // types hung under the parent rows they point to.
                                            GetSampleMeasurements(Database, gProject, gObject, sample, objectType);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Update UGL ground descriptions
                    foreach (GeODinObject gObject in gProject.Objects)
                    {
                        // For a new project there is nothing to compare, so each object only
                        // refreshes its UGL ground description against the project id and its
                        // object type tables.
                        ObjectTypeTables objectType = HelperClass.ObjectTypeTables(gObject.LOCTYPE);
                        gObject.UpdateUGLGroundDescription(gProject.PRJ_ID, objectType);
                    }
                }
                // Runs for every project, new or not, after its objects, samples and ground
                // descriptions have been updated.
                gProject.CheckGroundDescriptionSamples();
            }
        }

        /// <summary>
        /// Read list of projects from Database
        /// </summary>
        /// <param name="Database"></param>
        /// <param name="IncludeNull">Include null values</param>
        /// <param name="ImportStatus"></param>
        public static void ReadDatabase(GeODinDatabase Database, ImportStatus[] ImportStatus, bool IncludeNull = false, params TabType[] TabTypes)
        {
            // Thrown directly; a null database therefore never reaches GetSchema, which would
            // return null and make the table check below fail.
            if (Database is null)
            {
                throw new ArgumentNullException(nameof(Database));
            }
            // Collects the distinct TABLE_NAME values of the Columns schema collection and tests,
            // with the case-sensitive List.Contains, whether the project table LOCPRMGR exists.
            if ((from r in GetSchema(Database).AsEnumerable()
                 select r.Field<string>("TABLE_NAME")).Distinct().ToList().Contains("LOCPRMGR"))
            {
                // No PRJ_ID is passed, so every project row is read and merged into
                // Database.Projects.
                GetProjects(Database, IncludeNull);
            }
            else
            {
                // Without that table the model receives one project constructed from the string
                // "000000", so the loop below still has a project whose objects can be read.
                Database.Projects.Add(new GeODinProject("000000"));
            }

            // The method's parameter named ImportStatus is an array and hides the enum of the same
            // name, so the enum values in this loop are reached as StructureClasses.ImportStatus.
            foreach (var project in Database.Projects)
            {
                if (project.Status != StructureClasses.ImportStatus.ImportStatusNew)
                {
                    // Checked before this project's objects are reloaded, whereas CompareDatabase
                    // runs the same check after its reads.
                    project.CheckGroundDescriptionSamples();
                    // Objects are loaded from the database only when the General tab is requested;
                    // without it, ReadObject runs only on objects already in the model.
                    if (TabTypes.Contains(TabType.General))
                    {
                        GetObjects(Database, project, IncludeNull);
                    }
                    foreach (var gObject in project.Objects)
                    {
                        // Objects marked New or MissingInProject are skipped, so their tabs are
                        // not read from the database.
                        if (gObject.Status != StructureClasses.ImportStatus.ImportStatusNew && gObject.Status != StructureClasses.ImportStatus.ImportStatusMissingInProject)
                        {
                            // Passes the same IncludeNull and tab list on, so the caller's tab
                            // selection applies to every object.
                            ReadObject(Database, project, gObject, IncludeNull, TabTypes);
                        }
                    }

                    // Skips the UGL update below, which is reached only by projects marked New.
                    continue;
                }
                // Update UGL ground descriptions
                foreach (GeODinObject gObject in project.Objects)
                {
                    ObjectTypeTables objectType = HelperClass.ObjectTypeTables(gObject.LOCTYPE);
                    // Refreshes each object's UGL ground description against the project id, as
                    // CompareDatabase does for new projects.
                    gObject.UpdateUGLGroundDescription(project.PRJ_ID, objectType);
                }
            }
        }

        /// <summary>
        /// Read informations of GeODinObject
        /// </summary>
        /// <param name="Database"></param>
        /// <param name="gProject"></param>
        /// <param name="gObject"></param>
        /// <param name="IncludeNull">Include null values</param>
        /// <param name="TabTypes"></param>
        public static void ReadObject(GeODinDatabase Database, GeODinProject gProject, GeODinObject gObject, bool IncludeNull = false, params TabType[] TabTypes)
        {
            // Each requested tab triggers one reader and the flags are independent, so any subset
            // may be passed. Order matters for measurements only: the screen and sample lists must
            // be read first, because the INVID of each measurement is built from the screen or
            // sample SERNO.
            ObjectTypeTables objType = HelperClass.ObjectTypeTables(gObject.LOCTYPE);

            if (TabTypes.Contains(TabType.Samples))
            {
                // Progress is reported through ProcessInformation with a null sender and a
                // localized text; it is raised only before the samples are read.
                ProcessInformation?.Invoke(null, Language.Language.GetText("statusSamplesRead"));
                GetSamples(Database, gProject, gObject, objType, IncludeNull);
            }
            if (TabTypes.Contains(TabType.Boreholes))
            {
                // Borehole rows are merged into gObject.Boreholes by BLBEG.
                GetBoreholes(Database, gProject, gObject, objType, IncludeNull);
            }
            if (TabTypes.Contains(TabType.Flushings))
            {
                // Flushing rows are merged into gObject.Flushings by SPBEG.
                GetFlushings(Database, gProject, gObject, objType, IncludeNull);
            }
            if (TabTypes.Contains(TabType.Backfills))
            {
                // Backfill rows are merged into gObject.Backfills by VFBEG.
                GetBackfills(Database, gProject, gObject, objType, IncludeNull);
            }
            if (TabTypes.Contains(TabType.WellCasings))
            {
                // One reader fills both gObject.WellCasings and gObject.Screens, including screen
                // detail data.
                GetWellCasingsScreens(Database, gProject, gObject, objType, IncludeNull);
            }
            if (TabTypes.Contains(TabType.SpecialFeatures))
            {
                // Special feature rows are merged into gObject.SpecialFeatures by ELBEG.
                GetSpecialFeatures(Database, gProject, gObject, objType, IncludeNull);
            }
            if (TabTypes.Contains(TabType.GroundDescription))
            {
                // Description type is left at General, so the reader chooses the table and layout
                // from the object type.
                GetGroundDescription(Database, gProject, gObject, objType, IncludeNull);
            }
            if (TabTypes.Contains(TabType.AdditionalInformations))
            {
                // No TableName is passed, so every additional-information structure of the object
                // type is read.
                GetAdditionalInformations(Database, gProject, gObject, objType, IncludeNull);
            }
            if (TabTypes.Contains(TabType.ObjectMeasurements))
            {
                // Passes null as DatType, so all top-level data types of the object's
                // investigation type are read.
                GetObjectMeasurements(Database, gProject, gObject, objType, null, IncludeNull);
            }
            // Screen measurements need both the well-casing tab, which fills gObject.Screens, and
            // the measurement tab; the empty tuple array makes the reader fetch every screen data
            // type.
            if (TabTypes.Contains(TabType.WellCasings) && TabTypes.Contains(TabType.ObjectMeasurements))
            {
                foreach (GeODinScreen screen in gObject.Screens)
                {
                    GetScreenMeasurements(Database, gProject, gObject, screen, objType, IncludeNull, new Tuple<string, string>[] { });
                }
            }

            // Sample measurements need both the samples tab, which sets each sample's SERNO, and
            // the measurement tab; again an empty array selects all data types.
            if (TabTypes.Contains(TabType.Samples) && TabTypes.Contains(TabType.ObjectMeasurements))
            {
                foreach (GeODinSample sample in gObject.Samples)
                {
                    GetSampleMeasurements(Database, gProject, gObject, sample, objType, IncludeNull, new Tuple<string, string>[] { });
                }
            }
        }

        /// <summary>
        /// Get table schema from Database
        /// </summary>
        /// <param name="Database"></param>
        /// <returns></returns>
        private static DataTable GetSchema(GeODinDatabase Database)
        {
            // Returns null for a null database; the callers here test for a null database before
            // they call this.
            if (Database is null)
            {
                return null;
            }

            DataTable result;
            // The using block disposes the connection even if GetSchema throws; the explicit Close
            // only runs on success.
            using (UniConnection dbConnection = new UniConnection(Database.DBConnection.ConnectionString))
            {
                dbConnection.Open();
                // The Columns collection has one row per column of every table, so table names
                // repeat; callers apply Distinct before testing for a table.
                result = dbConnection.GetSchema("Columns");
                dbConnection.Close();
            }

            return result;
        }

        /// <summary>
        /// Read project table
        /// </summary>
        /// <param name="Database"></param>
        /// <param name="PRJ_ID">Request specific project id</param>
        public static void GetProjects(GeODinDatabase Database, bool IncludeNull = false, string PRJ_ID = null)
        {
            // Two wrappers: a failure while querying becomes an errorLoadProjects exception, which
            // the outer catch wraps again as errorConnection, so the original error sits two
            // InnerException steps down. A failure to open the connection is wrapped only once.
            try
            {
                // A null database returns without reading anything, while GetObjects throws for
                // the same input.
                if (Database is null)
                {
                    return;
                }

                // Not held in a using block; the finally further down closes it whether the query
                // succeeds or fails.
                UniConnection dbConnection = new UniConnection(Database.DBConnection.ConnectionString);
                dbConnection.Open();
                try
                {
                    try
                    {
                        string sql = "SELECT * FROM LOCPRMGR";
                        // With a PRJ_ID the query becomes a single-project lookup through a
                        // positional ? placeholder, which is bound in the same order below.
                        if (PRJ_ID is object)
                        {
                            sql += " WHERE PRJ_ID = ?";
                        }
                        using UniCommand dbCommand = new UniCommand(sql, dbConnection);
                        if (PRJ_ID is object)
                        {
                            dbCommand.Parameters.Add(new UniParameter("PRJ_ID", PRJ_ID));
                        }
                        // Fill uses the already open connection and, by the ADO.NET rule that an
                        // adapter restores the state it found, leaves it open for the finally to
                        // close.
                        UniDataAdapter uniDataAdapter = new UniDataAdapter(dbCommand);
                        DataTable dataTable = new DataTable();
                        try
                        {
                            uniDataAdapter.Fill(dataTable);
                            foreach (DataRow row in dataTable.Rows)
                            {
                                // A project that is not yet in the model is added with all of its
                                // columns marked NoAction. An existing project gets only its
                                // missing columns added, and columns it already has are compared
                                // with the stored values (CheckField).
                                if (Database.Projects.FindIndex(p => p.PRJ_ID == row["PRJ_ID"].ToString()) == -1)
                                {
                                    var gProject = new GeODinProject();
                                    foreach (DataColumn dc in dataTable.Columns)
                                    {
                                        // A column is copied when IncludeNull is set or the value
                                        // is neither null nor DBNull; with IncludeNull false a new
                                        // project has no field for its empty columns.
                                        if (IncludeNull || (!(row[dc.ColumnName] is null) && row[dc.ColumnName] != DBNull.Value))
                                        {
                                            // Values keep the column's .NET type and are marked
                                            // NoAction, because they match what is stored.
                                            gProject.AddColumn(dc.ColumnName, dc.DataType, row[dc.ColumnName], ImportStatus.ImportStatusNoAction);
                                        }
                                    }
                                    Database.Projects.Add(gProject);
                                }
                                else
                                {
                                    // Takes the first project with this PRJ_ID; further entries
                                    // with the same id are left untouched.
                                    var gProject = Database.Projects.First(x => x.PRJ_ID == row["PRJ_ID"].ToString());
                                    foreach (DataColumn dc in dataTable.Columns)
                                    {
                                        if (IncludeNull || (!(row[dc.ColumnName] is null) && row[dc.ColumnName] != DBNull.Value))
                                        {
                                            // A column already on the project is compared instead
                                            // of added, so reloading does not give the project the
                                            // same field twice.
                                            if (!gProject.Contains(dc.ColumnName))
                                            {
                                                gProject.AddColumn(dc.ColumnName, dc.DataType, row[dc.ColumnName], ImportStatus.ImportStatusNoAction);
                                            }
                                            else
                                            {
                                                // The field lookup ignores case; CheckField fills a
                                                // field that was null or marks it Modified when it
                                                // differs from the row.
                                                CheckField(gProject.GeneralData.First(x => x.FieldName.Equals(dc.ColumnName, StringComparison.OrdinalIgnoreCase)), row, dc.ColumnName);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        finally
                        {
                            // Adapter and table are disposed even when Fill throws; the connection
                            // is closed by the outer finally.
                            uniDataAdapter.Dispose();
                            dataTable.Dispose();
                        }
                    }
                    catch (Exception ex)
                    {
                        // The localized message comes from the Language resources and the original
                        // exception is kept as InnerException.
                        throw new Exception(Language.Language.GetText("errorLoadProjects"), ex);
                    }
                }
                finally
                {
                    dbConnection.Close();
                }
            }
            catch (Exception ex)
            {
                // Also catches connection failures and the rethrown errorLoadProjects exception,
                // so every failure leaves this method as errorConnection.
                throw new Exception(Language.Language.GetText("errorConnection"), ex);
            }
        }

        /// <summary>
        /// Read object table of GeODin database
        /// </summary>
        /// <param name="Database"></param>
        /// <param name="Project"></param>
        public static void GetObjects(GeODinDatabase Database, GeODinProject Project, bool IncludeNull = false, string LOCTYPE = null, string GEODINGUID = null)
        {
            // Tracks the highest LOCID seen in the database so new objects are numbered after it;
            // with no stored objects it stays 0 and the first new object gets 1.
            int currentLocID = 0;
            try
            {
                // The argument checks sit inside the try, so a null argument reaches the caller
                // wrapped in an errorConnection exception.
                if (Database is null)
                {
                    throw new ArgumentNullException(nameof(Database));
                }
                if (Project is null)
                {
                    throw new ArgumentNullException(nameof(Project));
                }

                using DataTable dataTable = new DataTable();
                {
                    // Opened once and shared by both query passes; the finally at the end of the
                    // try closes it.
                    UniConnection dbConnection = new UniConnection(Database.DBConnection.ConnectionString);
                    dbConnection.Open();
                    try
                    {
                        try
                        {
                            // First pass: the distinct object types used in this project, each
                            // joined to its GEN_VERS in the system type table; a type missing from
                            // that table drops out of the inner join.
                            string sql = "SELECT DISTINCT GEODIN_LOC_LOCREG.LOCTYPE, GEODIN_SYS_LOCTYPES.GEN_VERS FROM GEODIN_LOC_LOCREG INNER JOIN GEODIN_SYS_LOCTYPES ON GEODIN_LOC_LOCREG.LOCTYPE = GEODIN_SYS_LOCTYPES.GEN_DESC WHERE GEODIN_LOC_LOCREG.PRJ_ID = ? ORDER BY GEODIN_LOC_LOCREG.LOCTYPE";
                            // A non-empty LOCTYPE narrows the pass to one type by adding a second
                            // placeholder, whose parameter is added after PRJ_ID below to keep the
                            // order.
                            if (!string.IsNullOrEmpty(LOCTYPE))
                            {
                                sql = "SELECT DISTINCT GEODIN_LOC_LOCREG.LOCTYPE, GEODIN_SYS_LOCTYPES.GEN_VERS FROM GEODIN_LOC_LOCREG INNER JOIN GEODIN_SYS_LOCTYPES ON GEODIN_LOC_LOCREG.LOCTYPE = GEODIN_SYS_LOCTYPES.GEN_DESC WHERE GEODIN_LOC_LOCREG.PRJ_ID = ? AND GEODIN_LOC_LOCREG.LOCTYPE = ?";
                            }
                            using UniCommand dbCommand = new UniCommand(sql, dbConnection);
                            dbCommand.Parameters.Add(new UniParameter("PRJ_ID", Project.PRJ_ID));
                            if (!string.IsNullOrEmpty(LOCTYPE))
                            {
                                dbCommand.Parameters.Add(new UniParameter("LOCTYPE", LOCTYPE));
                            }

                            UniDataAdapter uniDataAdapter = new UniDataAdapter(dbCommand);
                            try
                            {
                                // Fills the type list; the same adapter is reused for the per-type
                                // queries below.
                                uniDataAdapter.Fill(dataTable);
                                // Nothing stored and no object waiting for a number means there is
                                // nothing left to do.
                                if (dataTable.Rows.Count == 0 && Project.Objects.TrueForAll(o => o.Status != ImportStatus.ImportStatusNew))
                                {
                                    return;
                                }

                                foreach (DataRow locTypeRow in dataTable.Rows)
                                {
                                    // HelperClass resolves the type's tab layout; an empty
                                    // TableStructures list means the type is unknown to it.
                                    ObjectTypeTables objectType = HelperClass.ObjectTypeTables(locTypeRow["LOCTYPE"].ToString());
                                    if (objectType.TableStructures.Count == 0)
                                    {
                                        // Reported through ProcessError with the string
                                        // "GetObjects" as sender, then the type is skipped instead
                                        // of aborting the whole read.
                                        ProcessError?.Invoke("GetObjects", new Exception(string.Format(Language.Language.GetText("errorObjectTypeNotFound"), locTypeRow["LOCTYPE"])));
                                        continue;
                                    }

                                    // Looks up the type's General tab with the option set {
                                    // TabOpt.None }; its rows become the objects of the project.
                                    string structureDescriptor = objectType.GetStructureDescriptorByTabType(TabType.General, new TabOpt[] { TabOpt.None });
                                    if (string.IsNullOrEmpty(structureDescriptor))
                                    {
                                        ProcessError?.Invoke("GetObjects", new Exception(string.Format(Language.Language.GetText("errorGeneralTable"), locTypeRow["LOCTYPE"])));
                                        continue;
                                    }

                                    // The descriptor is spliced into the table name with invariant
                                    // formatting while the project id stays a parameter; ordering
                                    // by LOCID delivers rows in stored order.
                                    string objectSql = string.Format(CultureInfo.InvariantCulture, "SELECT * FROM GEODIN_LOC_{0} WHERE PRJ_ID = ? ORDER BY PRJ_ID, LOCID", structureDescriptor);
                                    // The command from the first pass is reused, so its parameters
                                    // are cleared before the per-type query gets its own.
                                    dbCommand.Parameters.Clear();
                                    dbCommand.Parameters.Add(new UniParameter("PRJ_ID", Project.PRJ_ID));
                                    if (!string.IsNullOrEmpty(GEODINGUID))
                                    {
                                        // With a GEODINGUID the query selects by that id alone,
                                        // regardless of project; the check further down rejects a
                                        // row that belongs to another project.
                                        objectSql = string.Format(CultureInfo.InvariantCulture, "SELECT * FROM GEODIN_LOC_{0} WHERE GEODINGUID = ? ORDER BY PRJ_ID, LOCID", structureDescriptor);
                                        dbCommand.Parameters.Clear();
                                        dbCommand.Parameters.Add(new UniParameter("GEODINGUID", GEODINGUID));
                                    }
                                    // Changing CommandText and reassigning SelectCommand makes the
                                    // next Fill run the per-type query on the still open
                                    // connection.
                                    dbCommand.CommandText = objectSql;
                                    uniDataAdapter.SelectCommand = dbCommand;
                                    using DataTable tableData = new DataTable();
                                    // A fresh table per type keeps the column sets of different
                                    // object types apart.
                                    uniDataAdapter.Fill(tableData);
                                    // A type with no rows in its general table adds no objects and
                                    // is skipped.
                                    if (tableData.Rows.Count == 0)
                                    {
                                        continue;
                                    }

                                    foreach (DataRow dr in tableData.Rows)
                                    {
                                        // Objects are matched by GEODINGUID; the cast to string
                                        // throws if the column holds DBNull, and that error is
                                        // wrapped as errorLoadObjectData.
                                        var gObject = Project.GetObject((string)dr["GEODINGUID"]);
                                        if (gObject is null)
                                        {
                                            // A new object takes its type and type version from
                                            // the first pass, so later readers can resolve its
                                            // tables from LOCTYPE.
                                            gObject = new GeODinObject()
                                            {
                                                LOCTYPE = HelperClass.NullToString(locTypeRow["LOCTYPE"]),
                                                LOCTYPEVERSION = HelperClass.NullToString(locTypeRow["GEN_VERS"])
                                            };
                                            // The new object is appended to the project before its
                                            // fields are filled from the row.
                                            Project.Objects.Add(gObject);
                                        }

                                        // Equals on the boxed row value compares it with the
                                        // project id; any other project id means the GEODINGUID
                                        // occurs in another project, and the read stops with a
                                        // DataException.
                                        if (!string.IsNullOrEmpty(GEODINGUID) && !dr["PRJ_ID"].Equals(Project.PRJ_ID))
                                        {
                                            throw new DataException(string.Format(Language.Language.GetText("errorGEODINGUIDNotUnique"), GEODINGUID));
                                        }

                                        foreach (DataColumn dc in tableData.Columns)
                                        {
                                            // PRJ_ID and RECID are not copied into the object's
                                            // fields.
                                            if (!dc.ColumnName.Equals("PRJ_ID", StringComparison.InvariantCultureIgnoreCase) &&
                                                !dc.ColumnName.Equals("RECID", StringComparison.InvariantCultureIgnoreCase))
                                            {
                                                // LOCID is also kept as a field below; here it feeds
                                                // currentLocID and the LOCID property.
                                                if (dc.ColumnName.Equals("LOCID", StringComparison.InvariantCultureIgnoreCase))
                                                {
                                                    // Keeps the maximum: rows with LOCID 3, 12 and 7
                                                    // leave currentLocID at 12.
                                                    currentLocID = Math.Max(currentLocID, Convert.ToInt32(dr["LOCID"]));
                                                    gObject.UpdateUGLGroundDescription(Convert.ToInt32(dr["LOCID"]));
                                                    // Assigned after UpdateUGLGroundDescription, so that
                                                    // call runs while LOCID still holds the object's
                                                    // previous value.
                                                    gObject.LOCID = Convert.ToInt32(dr["LOCID"]);
                                                }

                                                // An existing field is compared through CheckField
                                                // and never added a second time; continue skips the
                                                // add branch.
                                                if (gObject.Contains(dc.ColumnName))
                                                {
                                                    GeODinGeneralDataField field = gObject.GeneralData.Find(f => f.FieldName.Equals(dc.ColumnName, StringComparison.OrdinalIgnoreCase));
                                                    CheckField(field, dr, dc.ColumnName);
                                                    if (dc.ColumnName == "RECID" && field.FieldStatus == ImportStatus.ImportStatusModified)
                                                    {
                                                        field.FieldStatus = ImportStatus.ImportStatusNoAction;
                                                    }
                                                    continue;
                                                }
                                                // New fields are added only for non-null values
                                                // unless IncludeNull asks for empty columns too.
                                                if (IncludeNull || (!(dr[dc.ColumnName] is null) && dr[dc.ColumnName] != DBNull.Value))
                                                {
                                                    // Short columns are stored as int, with the value
                                                    // converted by Convert.ToInt32 and the field type
                                                    // set to int.
                                                    if (dc.DataType == typeof(short))
                                                    {
                                                        gObject.AddColumn(dc.ColumnName, typeof(int), Convert.ToInt32(dr[dc.ColumnName]), ImportStatus.ImportStatusNoAction);
                                                    }
                                                    else
                                                    {
                                                        gObject.AddColumn(dc.ColumnName, dc.DataType, dr[dc.ColumnName], ImportStatus.ImportStatusNoAction);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch
                            {
                                // Rethrows unchanged; the finally disposes the adapter either way
                                // and the outer catch adds the localized message.
                                throw;
                            }
                            finally
                            {
                                uniDataAdapter.Dispose();
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any read failure, including the DataException for a GEODINGUID found
                            // in another project, becomes errorLoadObjectData.
                            throw new Exception(Language.Language.GetText("errorLoadObjectData"), ex);
                        }
                    }
                    finally
                    {
                        dbConnection.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Wraps once more as errorConnection, so a read error arrives two InnerException
                // levels deep.
                throw new Exception(Language.Language.GetText("errorConnection"), ex);
            }
            
            // Update all LOCID
            try
            {
                // This runs after the database pass, so numbers only start above the largest LOCID
                // found in the database. Example: with a highest stored LOCID of 12 and two new
                // objects, they get 13 and 14. If the first query returned no rows, the early
                // return skips this step only when no object is new.
                foreach (GeODinObject gObject in Project.Objects)
                {
                    // UpdateUGLGroundDescription receives the new number before LOCID is set, the
                    // same order used for stored objects above.
                    if (gObject.Status == ImportStatus.ImportStatusNew)
                    {
                        currentLocID++;
                        gObject.UpdateUGLGroundDescription(currentLocID);
                        gObject.LOCID = currentLocID;
                    }
                }
            }
            catch (Exception ex)
            {
                // A numbering failure is wrapped with fixed English text rather than a localized
                // message.
                throw new Exception("Unable to update LOCID in function GetObjects", ex);
            }
        }

        /// <summary>
        /// Read sample table of GeODin database and store data in gObject
        /// </summary>
        /// <param name="Database"></param>
        /// <param name="GProject"></param>
        /// <param name="GObject"></param>
        /// <param name="ObjectType"></param>
        public static void GetSamples(GeODinDatabase Database, GeODinProject GProject, GeODinObject GObject, ObjectTypeTables ObjectType, bool IncludeNull = false, string GEODINGUID = null)
        {
            // The null checks sit inside the try, so a null argument is reported as an
            // errorLoadSamples exception with the ArgumentNullException inside.
            try
            {
                if (Database is null)
                {
                    throw new ArgumentNullException(nameof(Database));
                }
                if (GObject is null)
                {
                    throw new ArgumentNullException(nameof(GObject));
                }
                if (ObjectType is null)
                {
                    throw new ArgumentNullException(nameof(ObjectType));
                }
                using DataTable dataTable = new DataTable();
                // Object types without a samples tab return here, which also skips the renumbering
                // pass below.
                string sampleTable = ObjectType.GetStructureDescriptorByTabType(TabType.Samples);
                if (string.IsNullOrEmpty(sampleTable))
                {
                    return;
                }
                // Fetch object data from database
                GetObjectData(Database, GProject, GObject, dataTable, sampleTable, GEODINGUID);

                // Returning here also skips the RECID and SERNO pass. Past this point at least one
                // sample is in GObject.Samples, because every row either matches or adds one, so
                // the Max calls below have input.
                if (dataTable.Rows.Count == 0)
                {
                    return;
                }

                foreach (DataRow row in dataTable.Rows)
                {
                    // Samples match on GEODINGUID; the string cast throws on a DBNull id, and a
                    // row with no match becomes a new sample.
                    var gSample = GObject.GetSample((string)row["GEODINGUID"]);
                    if (gSample is null)
                    {
                        gSample = new GeODinSample();
                        GObject.Samples.Add(gSample);
                    }
                    foreach (DataColumn dc in dataTable.Columns)
                    {
                        // PRJ_ID and LOCID identify the object and are not copied into samples.
                        if (!dc.ColumnName.Equals("PRJ_ID", StringComparison.InvariantCultureIgnoreCase) &&
                            !dc.ColumnName.Equals("LOCID", StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (dc.ColumnName.Equals("INVID", StringComparison.InvariantCultureIgnoreCase))
                            {
                                // INVID is not stored as a field; three characters at offset 13
                                // are parsed into SERNO. If INVID is built as in
                                // GetSampleMeasurements with a six-character project id and
                                // three-character investigation type, offset 13 is where the
                                // three-digit serial starts. A shorter INVID or non-digit text
                                // throws and ends the read as errorLoadSamples.
                                var invid = row[dc].ToString();
                                gSample.SERNO = int.Parse(invid.Substring(13, 3));
                                continue;
                            }

                            // Existing fields are compared through CheckField; new fields are
                            // added further down.
                            if (gSample.Contains(dc.ColumnName))
                            {
                                GeODinGeneralDataField field = gSample.GeneralData.Find(f => f.FieldName.Equals(dc.ColumnName, StringComparison.OrdinalIgnoreCase));
                                CheckField(field, row, dc.ColumnName);
                                // A differing RECID is set back to NoAction, so the record number
                                // alone never marks a sample as Modified.
                                if (dc.ColumnName == "RECID" && field.FieldStatus == ImportStatus.ImportStatusModified)
                                {
                                    field.FieldStatus = ImportStatus.ImportStatusNoAction;
                                }
                                continue;
                            }
                            if (IncludeNull || (!(row[dc] is null) && row[dc] != DBNull.Value))
                            {
                                // Copied with the column's own type; samples get no short-to-int
                                // widening, unlike objects and boreholes.
                                gSample.AddColumn(dc.ColumnName, dc.DataType, row[dc.ColumnName], ImportStatus.ImportStatusNoAction);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure in the read, including the argument checks, becomes
                // errorLoadSamples.
                throw new Exception(Language.Language.GetText("errorLoadSamples"), ex);
            }

            // Update all RECID
            try
            {
                // Renumbering starts from the highest RECID and SERNO across all samples. Example:
                // RECIDs 1, 2 and 2 where the last sample is New give recid 2, and that sample
                // becomes 3; a New sample with a unique RECID keeps it.
                int recid = GObject.Samples.Max(s => s.RECID);
                int serno = GObject.Samples.Max(s => s.SERNO);
                foreach (GeODinSample gSample in GObject.Samples)
                {
                    if (gSample.Status == ImportStatus.ImportStatusNew)
                    {
                        // FindAll counts the sample itself, so more than one hit means another
                        // sample shares the number; it sees the values already renumbered for
                        // earlier samples.
                        if (GObject.Samples.FindAll(s => s.RECID == gSample.RECID).Count > 1)
                        {
                            recid++;
                            // Each renumbering raises recid, so a second New sample sharing a
                            // number in the example above would get 4.
                            gSample.RECID = recid;
                        }
                        if (gSample.Status == ImportStatus.ImportStatusNew)
                        {
                            if (GObject.Samples.FindAll(s => s.SERNO == gSample.SERNO).Count > 1)
                            {
                                serno++;
                                // SERNO is renumbered the same way; the new serial changes the
                                // INVID that sample measurements are looked up by.
                                gSample.SERNO = serno;
                            }
                        }
                    }
                }
                // With the samples numbered, the object's UGL ground description is updated
                // against the project id and the object type tables.
                GObject.UpdateUGLGroundDescription(GProject.PRJ_ID, ObjectType);
            }
            catch (Exception ex)
            {
                // The numbering pass has its own fixed-text wrapper, separate from
                // errorLoadSamples.
                throw new Exception("Unable to update RECID in function GetSamples", ex);
            }
        }

        /// <summary>
        /// Read borehole table of GeODin database and store data in gObject
        /// </summary>
        /// <param name="Database"></param>
        /// <param name="GProject"></param>
        /// <param name="GObject"></param>
        /// <param name="ObjectType"></param>
        public static void GetBoreholes(GeODinDatabase Database, GeODinProject GProject, GeODinObject GObject, ObjectTypeTables ObjectType, bool IncludeNull = false)
        {
            // Unlike GetSamples there is no GEODINGUID filter and no renumbering pass; rows merge
            // into GObject.Boreholes by their BLBEG value.
            try
            {
                if (Database is null)
                {
                    throw new ArgumentNullException(nameof(Database));
                }
                if (GObject is null)
                {
                    throw new ArgumentNullException(nameof(GObject));
                }
                if (ObjectType is null)
                {
                    throw new ArgumentNullException(nameof(ObjectType));
                }
                using DataTable dataTable = new DataTable();
                // Object types without a borehole tab return before any query.
                string boreholeTable = ObjectType.GetStructureDescriptorByTabType(TabType.Boreholes);
                if (string.IsNullOrEmpty(boreholeTable))
                {
                    return;
                }
                // Fetch object data from database
                GetObjectData(Database, GProject, GObject, dataTable, boreholeTable);
                foreach (DataRow dataRow in dataTable.Rows)
                {
                    // Equals on the boxed row value is type-sensitive: a match needs the model's
                    // BLBEG to hold a value of the same type and value as the column, otherwise
                    // the row is added as a new borehole.
                    GeODinBorehole gBorehole = GObject.Boreholes.Find(b => dataRow["BLBEG"].Equals(b.BLBEG));
                    if (gBorehole is null)
                    {
                        gBorehole = new GeODinBorehole();
                        GObject.Boreholes.Add(gBorehole);
                    }
                    foreach (DataColumn dataColumn in dataTable.Columns)
                    {
                        if (!dataColumn.ColumnName.Equals("PRJ_ID", StringComparison.InvariantCultureIgnoreCase) &&
                            !dataColumn.ColumnName.Equals("LOCID", StringComparison.InvariantCultureIgnoreCase) &&
                            !dataColumn.ColumnName.Equals("INVID", StringComparison.InvariantCultureIgnoreCase))
                        {
                            // With IncludeNull false a null column leaves any existing field
                            // untouched and adds no field.
                            if (IncludeNull || (!(dataRow[dataColumn.ColumnName] is null) && dataRow[dataColumn.ColumnName] != DBNull.Value))
                            {
                                if (gBorehole.Contains(dataColumn.ColumnName))
                                {
                                    // exists
                                    var field = gBorehole.GeneralData.Find(f => f.FieldName.Equals(dataColumn.ColumnName, StringComparison.OrdinalIgnoreCase));
                                    // RECID always takes the database value, converted to int, and
                                    // is treated as unchanged.
                                    if (dataColumn.ColumnName == "RECID")
                                    {
                                        field.FieldValue = Convert.ToInt32(dataRow[dataColumn.ColumnName]);
                                        field.FieldStatus = ImportStatus.ImportStatusNoAction;
                                    }
                                    else if (field.FieldValue is null)
                                    {
                                        // A field without a value takes the row value and is
                                        // marked Modified; an equal field becomes NoAction; a
                                        // differing field keeps both its value and its current
                                        // status.
                                        field.FieldValue = dataRow[dataColumn.ColumnName];
                                        field.FieldStatus = ImportStatus.ImportStatusModified;
                                    }
                                    else if (field.FieldValue.Equals(dataRow[dataColumn.ColumnName]))
                                    {
                                        field.FieldStatus = ImportStatus.ImportStatusNoAction;
                                    }
                                }
                                else
                                {
                                    // does not exist
                                    if (dataColumn.DataType == typeof(short))
                                    {
                                        // Short columns are widened to int in both value and
                                        // declared type.
                                        gBorehole.AddColumn(dataColumn.ColumnName, typeof(int), Convert.ToInt32(dataRow[dataColumn.ColumnName]), ImportStatus.ImportStatusNoAction);
                                    }
                                    else
                                    {
                                        gBorehole.AddColumn(dataColumn.ColumnName, dataColumn.DataType, dataRow[dataColumn.ColumnName], ImportStatus.ImportStatusNoAction);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure, including argument checks, is wrapped with fixed English text.
                throw new Exception("Cannot load boreholes", ex);
            }
        }

        /// <summary>
        /// Read flushing table of GeODin database and store data in gObject
        /// </summary>
        /// <param name="Database"></param>
        /// <param name="GProject"></param>
        /// <param name="GObject"></param>
        /// <param name="ObjectType"></param>
        public static void GetFlushings(GeODinDatabase Database, GeODinProject GProject, GeODinObject GObject, ObjectTypeTables ObjectType, bool IncludeNull = false)
        {
            // Same merge as GetBoreholes, keyed on SPBEG: RECID always taken, empty fields filled
            // and marked Modified, equal fields set to NoAction.
            try
            {
                if (Database is null)
                {
                    throw new ArgumentNullException(nameof(Database));
                }
                if (GObject is null)
                {
                    throw new ArgumentNullException(nameof(GObject));
                }
                if (ObjectType is null)
                {
                    throw new ArgumentNullException(nameof(ObjectType));
                }
                using DataTable dataTable = new DataTable();
                // Object types without a flushing tab return before any query.
                string flushingTable = ObjectType.GetStructureDescriptorByTabType(TabType.Flushings);
                if (string.IsNullOrEmpty(flushingTable))
                {
                    return;
                }
                // Fetch object data from database
                GetObjectData(Database, GProject, GObject, dataTable, flushingTable);
                foreach (DataRow dataRow in dataTable.Rows)
                {
                    // Flushings match by SPBEG with the same type-sensitive boxed Equals as
                    // boreholes.
                    GeODinFlushing gFlushing = GObject.Flushings.Find(b => dataRow["SPBEG"].Equals(b.SPBEG));
                    if (gFlushing is null)
                    {
                        gFlushing = new GeODinFlushing();
                        GObject.Flushings.Add(gFlushing);
                    }
                    foreach (DataColumn dataColumn in dataTable.Columns)
                    {
                        if (!dataColumn.ColumnName.Equals("PRJ_ID", StringComparison.InvariantCultureIgnoreCase) &&
                            !dataColumn.ColumnName.Equals("LOCID", StringComparison.InvariantCultureIgnoreCase) &&
                            !dataColumn.ColumnName.Equals("INVID", StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (IncludeNull || (!(dataRow[dataColumn.ColumnName] is null) && dataRow[dataColumn.ColumnName] != DBNull.Value))
                            {
                                if (gFlushing.Contains(dataColumn.ColumnName))
                                {
                                    // exists
                                    var field = gFlushing.GeneralData.Find(f => f.FieldName.Equals(dataColumn.ColumnName, StringComparison.OrdinalIgnoreCase));
                                    if (dataColumn.ColumnName == "RECID")
                                    {
                                        // RECID is overwritten with the stored value as int and
                                        // marked NoAction.
                                        field.FieldValue = Convert.ToInt32(dataRow[dataColumn.ColumnName]);
                                        field.FieldStatus = ImportStatus.ImportStatusNoAction;
                                    }
                                    else if (field.FieldValue is null)
                                    {
                                        field.FieldValue = dataRow[dataColumn.ColumnName];
                                        field.FieldStatus = ImportStatus.ImportStatusModified;
                                    }
                                    else if (field.FieldValue.Equals(dataRow[dataColumn.ColumnName]))
                                    {
                                        field.FieldStatus = ImportStatus.ImportStatusNoAction;
                                    }
                                }
                                else
                                {
                                    // does not exist
                                    if (dataColumn.DataType == typeof(short))
                                    {
                                        // Short columns are stored as int.
                                        gFlushing.AddColumn(dataColumn.ColumnName, typeof(int), Convert.ToInt32(dataRow[dataColumn.ColumnName]), ImportStatus.ImportStatusNoAction);
                                    }
                                    else
                                    {
                                        gFlushing.AddColumn(dataColumn.ColumnName, dataColumn.DataType, dataRow[dataColumn.ColumnName], ImportStatus.ImportStatusNoAction);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Cannot load flushings", ex);
            }
        }

        /// <summary>
        /// Reads the additional-information tables of the object type, all of them or only the one
        /// named by TableName, into tables keyed by StructureDescriptor whose records are matched
        /// by GEODINGUID.
        /// </summary>
        public static void GetAdditionalInformations(GeODinDatabase Database, GeODinProject GProject, GeODinObject GObject, ObjectTypeTables ObjectType, bool IncludeNull = false, string TableName = "")
        {
            try
            {
                // Checks sit inside the try, so they surface wrapped in the fixed "Cannot load
                // additional informations" exception.
                if (Database is null)
                {
                    throw new ArgumentNullException(nameof(Database));
                }
                if (GObject is null)
                {
                    throw new ArgumentNullException(nameof(GObject));
                }
                if (ObjectType is null)
                {
                    throw new ArgumentNullException(nameof(ObjectType));
                }

                // Get additional information structure
                List<TGClass_TableStructure> tableStructures = ObjectType.GetStructureByTabTypeList(TabType.AdditionalInformations);
                // An object type with no additional-information tab has nothing to read.
                if (tableStructures.Count == 0)
                {
                    return;
                }

                // Each structure is read with its own query and merged into its own table.
                foreach (TGClass_TableStructure tableStructure in tableStructures)
                {
                    // With a TableName, structures other than that one are passed over by the
                    // continue below; the matching one is read with the same steps as the
                    // unfiltered path.
                    if (!string.IsNullOrEmpty(TableName))
                    {
                        if (TableName == tableStructure.StructureDescriptor)
                        {
                            // Reuses the object's table with the same StructureDescriptor so a
                            // reload updates records in place; otherwise a fresh table is built.
                            GeODinAdditionalInformationTable informationTable = GObject.AdditionalInformation.Find(a => a.StructureDescriptor == tableStructure.StructureDescriptor) ?? new GeODinAdditionalInformationTable
                            {
                                StructureDescriptor = tableStructure.StructureDescriptor
                            };

                            // Fetch object data from database
                            using (DataTable dataTable = new DataTable())
                            {
                                // Rows are selected by the object's PRJ_ID and LOCID through
                                // GetObjectData.
                                GetObjectData(Database, GProject, GObject, dataTable, tableStructure.StructureDescriptor);
                                foreach (DataRow dataRow in dataTable.Rows)
                                {
                                    // A record matches when it has a GEODINGUID field equal to the
                                    // row's; Contains runs first, so records without that field
                                    // are passed over instead of looked up.
                                    GeODinRecord gRecord = informationTable.GeODinRecords.Find(gr => gr.Contains("GEODINGUID") && gr.GetValue("GEODINGUID").Equals(dataRow["GEODINGUID"]));
                                    if (gRecord is null)
                                    {
                                        gRecord = new GeODinRecord();
                                        // New records are added through AddRecord, empty; their
                                        // fields come from the loop below.
                                        informationTable.AddRecord(gRecord);
                                    }
                                    foreach (DataColumn dataColumn in dataTable.Columns)
                                    {
                                        if (!dataColumn.ColumnName.Equals("PRJ_ID", StringComparison.InvariantCultureIgnoreCase) &&
                                            !dataColumn.ColumnName.Equals("LOCID", StringComparison.InvariantCultureIgnoreCase) &&
                                            !dataColumn.ColumnName.Equals("INVID", StringComparison.InvariantCultureIgnoreCase))
                                        {
                                            if (IncludeNull || (!(dataRow[dataColumn.ColumnName] is null) && dataRow[dataColumn.ColumnName] != DBNull.Value))
                                            {
                                                if (gRecord.Contains(dataColumn.ColumnName))
                                                {
                                                    var field = gRecord.GeneralData.Find(f => f.FieldName.Equals(dataColumn.ColumnName, StringComparison.OrdinalIgnoreCase));
                                                    // The RECID test here ignores case, while the other
                                                    // readers compare the column name exactly.
                                                    if (dataColumn.ColumnName.Equals("RECID", StringComparison.OrdinalIgnoreCase))
                                                    {
                                                        // RECID takes the stored value as int and is marked
                                                        // NoAction.
                                                        field.FieldValue = Convert.ToInt32(dataRow[dataColumn.ColumnName]);
                                                        field.FieldStatus = ImportStatus.ImportStatusNoAction;
                                                    }
                                                    else if (field.FieldValue is null)
                                                    {
                                                        field.FieldValue = dataRow[dataColumn.ColumnName];
                                                        field.FieldStatus = ImportStatus.ImportStatusModified;
                                                    }
                                                    else if (field.FieldValue.Equals(dataRow[dataColumn.ColumnName]))
                                                    {
                                                        field.FieldStatus = ImportStatus.ImportStatusNoAction;
                                                    }
                                                }
                                                else
                                                {
                                                    if (dataColumn.DataType == typeof(short))
                                                    {
                                                        gRecord.AddColumn(dataColumn.ColumnName, typeof(int), Convert.ToInt32(dataRow[dataColumn.ColumnName]), ImportStatus.ImportStatusNoAction);
                                                    }
                                                    else
                                                    {
                                                        // Non-short columns keep their own type.
                                                        gRecord.AddColumn(dataColumn.ColumnName, dataColumn.DataType, dataRow[dataColumn.ColumnName], ImportStatus.ImportStatusNoAction);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // Only a table that ended up with records is handed to the object; an
                            // empty result leaves the object as it was.
                            if (informationTable.GeODinRecords.Count > 0)
                            {
                                GObject.AddAdditionalInformationTable(informationTable);
                            }
                        }
                        // Ends this structure's pass in filtered mode, whether or not it matched
                        // TableName.
                        continue;
                    }

                    // Unfiltered path: the same lookup and merge as the TableName branch, run for
                    // every structure.
                    GeODinAdditionalInformationTable infoTable = GObject.AdditionalInformation.Find(a => a.StructureDescriptor == tableStructure.StructureDescriptor) ?? new GeODinAdditionalInformationTable
                    {
                        StructureDescriptor = tableStructure.StructureDescriptor
                    };

                    using (DataTable dataTable = new DataTable())
                    {
                        GetObjectData(Database, GProject, GObject, dataTable, tableStructure.StructureDescriptor);
                        foreach (DataRow dataRow in dataTable.Rows)
                        {
                            // Records match on GEODINGUID exactly as in the filtered branch.
                            GeODinRecord gRecord = infoTable.GeODinRecords.Find(gr => gr.Contains("GEODINGUID") && gr.GetValue("GEODINGUID").Equals(dataRow["GEODINGUID"]));
                            if (gRecord is null)
                            {
                                gRecord = new GeODinRecord();
                                infoTable.AddRecord(gRecord);
                            }
                            foreach (DataColumn dataColumn in dataTable.Columns)
                            {
                                if (!dataColumn.ColumnName.Equals("PRJ_ID", StringComparison.InvariantCultureIgnoreCase) &&
                                    !dataColumn.ColumnName.Equals("LOCID", StringComparison.InvariantCultureIgnoreCase) &&
                                    !dataColumn.ColumnName.Equals("INVID", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    if (IncludeNull || (!(dataRow[dataColumn.ColumnName] is null) && dataRow[dataColumn.ColumnName] != DBNull.Value))
                                    {
                                        if (gRecord.Contains(dataColumn.ColumnName))
                                        {
                                            var field = gRecord.GeneralData.Find(f => f.FieldName.Equals(dataColumn.ColumnName, StringComparison.OrdinalIgnoreCase));
                                            if (dataColumn.ColumnName.Equals("RECID", StringComparison.OrdinalIgnoreCase))
                                            {
                                                field.FieldValue = Convert.ToInt32(dataRow[dataColumn.ColumnName]);
                                                field.FieldStatus = ImportStatus.ImportStatusNoAction;
                                            }
                                            else if (field.FieldValue is null)
                                            {
                                                field.FieldValue = dataRow[dataColumn.ColumnName];
                                                field.FieldStatus = ImportStatus.ImportStatusModified;
                                            }
                                            else if (field.FieldValue.Equals(dataRow[dataColumn.ColumnName]))
                                            {
                                                field.FieldStatus = ImportStatus.ImportStatusNoAction;
                                            }
                                        }
                                        else
                                        {
                                            if (dataColumn.DataType == typeof(short))
                                            {
                                                gRecord.AddColumn(dataColumn.ColumnName, typeof(int), Convert.ToInt32(dataRow[dataColumn.ColumnName]), ImportStatus.ImportStatusNoAction);
                                            }
                                            else
                                            {
                                                gRecord.AddColumn(dataColumn.ColumnName, dataColumn.DataType, dataRow[dataColumn.ColumnName], ImportStatus.ImportStatusNoAction);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Tables without records are not attached to the object.
                    if (infoTable.GeODinRecords.Count > 0)
                    {
                        GObject.AddAdditionalInformationTable(infoTable);
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure in either path becomes this fixed-text exception.
                throw new Exception("Cannot load additional informations", ex);
            }
        }

        /// <summary>
        /// Read backfill table of GeODin database and store data in gObject
        /// </summary>
        /// <param name="Database"></param>
        /// <param name="GProject"></param>
        /// <param name="GObject"></param>
        /// <param name="ObjectType"></param>
        public static void GetBackfills(GeODinDatabase Database, GeODinProject GProject, GeODinObject GObject, ObjectTypeTables ObjectType, bool IncludeNull = false)
        {
            try
            {
                if (Database is null)
                {
                    throw new ArgumentNullException(nameof(Database));
                }
                if (GObject is null)
                {
                    throw new ArgumentNullException(nameof(GObject));
                }
                if (ObjectType is null)
                {
                    throw new ArgumentNullException(nameof(ObjectType));
                }
                using DataTable dataTable = new DataTable();
                // Object types without a backfill tab return before any query.
                string backfillTable = ObjectType.GetStructureDescriptorByTabType(TabType.Backfills);
                if (string.IsNullOrEmpty(backfillTable))
                {
                    return;
                }
                // Fetch object data from database
                GetObjectData(Database, GProject, GObject, dataTable, backfillTable);
                foreach (DataRow dataRow in dataTable.Rows)
                {
                    // Backfills match by VFBEG with type-sensitive boxed Equals.
                    GeODinBackfill gBackfill = GObject.Backfills.Find(b => dataRow["VFBEG"].Equals(b.VFBEG));
                    if (gBackfill is null)
                    {
                        gBackfill = new GeODinBackfill();
                        GObject.Backfills.Add(gBackfill);
                    }
                    foreach (DataColumn dataColumn in dataTable.Columns)
                    {
                        if (!dataColumn.ColumnName.Equals("PRJ_ID", StringComparison.InvariantCultureIgnoreCase) &&
                            !dataColumn.ColumnName.Equals("LOCID", StringComparison.InvariantCultureIgnoreCase) &&
                            !dataColumn.ColumnName.Equals("INVID", StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (IncludeNull || (!(dataRow[dataColumn.ColumnName] is null) && dataRow[dataColumn.ColumnName] != DBNull.Value))
                            {
                                if (gBackfill.Contains(dataColumn.ColumnName))
                                {
                                    // exists
                                    var field = gBackfill.GeneralData.Find(f => f.FieldName.Equals(dataColumn.ColumnName, StringComparison.OrdinalIgnoreCase));
                                    if (dataColumn.ColumnName == "RECID")
                                    {
                                        // RECID is overwritten as int and marked NoAction.
                                        field.FieldValue = Convert.ToInt32(dataRow[dataColumn.ColumnName]);
                                        field.FieldStatus = ImportStatus.ImportStatusNoAction;
                                    }
                                    else if (field.FieldValue is null)
                                    {
                                        field.FieldValue = dataRow[dataColumn.ColumnName];
                                        field.FieldStatus = ImportStatus.ImportStatusModified;
                                    }
                                    else if (field.FieldValue.Equals(dataRow[dataColumn.ColumnName]))
                                    {
                                        field.FieldStatus = ImportStatus.ImportStatusNoAction;
                                    }
                                }
                                else
                                {
                                    // does not exist
                                    if (dataColumn.DataType == typeof(short))
                                    {
                                        // Short columns are widened to int.
                                        gBackfill.AddColumn(dataColumn.ColumnName, typeof(int), Convert.ToInt32(dataRow[dataColumn.ColumnName]), ImportStatus.ImportStatusNoAction);
                                    }
                                    else
                                    {
                                        gBackfill.AddColumn(dataColumn.ColumnName, dataColumn.DataType, dataRow[dataColumn.ColumnName], ImportStatus.ImportStatusNoAction);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure, including argument checks, is wrapped with fixed English text.
                throw new Exception("Cannot load backfills", ex);
            }
        }

        /// <summary>
        /// Read screen table of GeODin database and store data in gObject
        /// </summary>
        /// <param name="Database"></param>
        /// <param name="GProject"></param>
        /// <param name="GObject"></param>
        /// <param name="ObjectType"></param>
        public static void GetWellCasingsScreens(GeODinDatabase Database, GeODinProject GProject, GeODinObject GObject, ObjectTypeTables ObjectType, bool IncludeNull = false, string GEODINGUID = null)
        {
            try
            {
                if (Database is null)
                {
                    throw new ArgumentNullException(nameof(Database));
                }
                if (GObject is null)
                {
                    throw new ArgumentNullException(nameof(GObject));
                }
                if (ObjectType is null)
                {
                    throw new ArgumentNullException(nameof(ObjectType));
                }
                // Both the casing table and the screen detail table must be configured; either
                // missing returns before any query.
                string wellCasingScreenTable = ObjectType.GetStructureDescriptorByTabType(TabType.WellCasings);
                string wellCasingScreenDetailTable = ObjectType.GetStructureDescriptorByTabType(TabType.Screens);
                if (string.IsNullOrEmpty(wellCasingScreenTable))
                {
                    return;
                }

                if (string.IsNullOrEmpty(wellCasingScreenDetailTable))
                {
                    return;
                }

                // Two tables, both disposed when the reads are done or fail.
                using (DataTable wellCasingScreenData = new DataTable())
                {
                    using (DataTable wellCasingScreenDetail = new DataTable())
                    {
                        // The casing table is read by PRJ_ID and LOCID only; the GEODINGUID
                        // argument narrows just the detail table.
                        GetObjectData(Database, GProject, GObject, wellCasingScreenData, wellCasingScreenTable);
                        GetObjectData(Database, GProject, GObject, wellCasingScreenDetail, wellCasingScreenDetailTable, GEODINGUID);

                        foreach (DataRow dataRow in wellCasingScreenData.Rows)
                        {
                            // WELL
                            if (dataRow["INVID"].Equals(DBNull.Value))
                            {
                                // Casings match on both ELBEG and ELEND, using type-sensitive
                                // boxed Equals.
                                GeODinWellCasing gWellCasing = GObject.WellCasings.Find(w => dataRow["ELBEG"].Equals(w.ELBEG) && dataRow["ELEND"].Equals(w.ELEND));
                                if (gWellCasing is null)
                                {
                                    // An unmatched casing row becomes a new casing appended to
                                    // GObject.WellCasings.
                                    gWellCasing = new GeODinWellCasing();
                                    GObject.WellCasings.Add(gWellCasing);
                                }
                                foreach (DataColumn dataColumn in wellCasingScreenData.Columns)
                                {
                                    if (!dataColumn.ColumnName.Equals("PRJ_ID", StringComparison.InvariantCultureIgnoreCase) &&
                                        !dataColumn.ColumnName.Equals("LOCID", StringComparison.InvariantCultureIgnoreCase) &&
                                        !dataColumn.ColumnName.Equals("INVID", StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        if (IncludeNull || (!(dataRow[dataColumn.ColumnName] is null) && dataRow[dataColumn.ColumnName] != DBNull.Value))
                                        {
                                            if (gWellCasing.Contains(dataColumn.ColumnName))
                                            {
                                                // exists
                                                var field = gWellCasing.GeneralData.Find(f => f.FieldName.Equals(dataColumn.ColumnName, StringComparison.OrdinalIgnoreCase));
                                                if (dataColumn.ColumnName == "RECID")
                                                {
                                                    // RECID is overwritten as int and marked NoAction.
                                                    field.FieldValue = Convert.ToInt32(dataRow[dataColumn.ColumnName]);
                                                    field.FieldStatus = ImportStatus.ImportStatusNoAction;
                                                }
                                                else if (field.FieldValue is null)
                                                {
                                                    field.FieldValue = dataRow[dataColumn.ColumnName];
                                                    field.FieldStatus = ImportStatus.ImportStatusModified;
                                                }
                                                else if (field.FieldValue.Equals(dataRow[dataColumn.ColumnName]))
                                                {
                                                    field.FieldStatus = ImportStatus.ImportStatusNoAction;
                                                }
                                            }
                                            else
                                            {
                                                // does not exist
                                                if (dataColumn.DataType == typeof(short))
                                                {
                                                    gWellCasing.AddColumn(dataColumn.ColumnName, typeof(int), Convert.ToInt32(dataRow[dataColumn.ColumnName]), ImportStatus.ImportStatusNoAction);
                                                }
                                                else
                                                {
                                                    gWellCasing.AddColumn(dataColumn.ColumnName, dataColumn.DataType, dataRow[dataColumn.ColumnName], ImportStatus.ImportStatusNoAction);
                                                }
                                            }
                                        }
                                    }
                                }
                                // Casing rows stop here; the code below handles screens only.
                                continue;
                            }
                            // Screen
                            GeODinScreen gScreen = GObject.Screens.Find(w => dataRow["ELBEG"].Equals(w.ELBEG));
                            if (gScreen is null)
                            {
                                gScreen = new GeODinScreen();
                                GObject.Screens.Add(gScreen);
                            }
                            // Screen data
                            foreach (DataColumn dataColumn in wellCasingScreenData.Columns)
                            {
                                if (!dataColumn.ColumnName.Equals("PRJ_ID", StringComparison.InvariantCultureIgnoreCase) &&
                                    !dataColumn.ColumnName.Equals("LOCID", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    // For screens INVID is not excluded as it is for casings; it
                                    // is consumed to set SERNO and not stored as a field.
                                    if (dataColumn.ColumnName.Equals("INVID", StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        string invid = dataRow[dataColumn].ToString();
                                        // Three characters at offset 13 become the screen SERNO,
                                        // as for samples; screen measurement INVIDs are later
                                        // built from it, and a short or non-numeric INVID throws.
                                        gScreen.SERNO = int.Parse(invid.Substring(13, 3));
                                    }
                                    else if (IncludeNull || (!(dataRow[dataColumn.ColumnName] is null) && dataRow[dataColumn.ColumnName] != DBNull.Value))
                                    {
                                        // Screen fields follow the same null, equal and RECID
                                        // rules as casing fields.
                                        if (gScreen.Contains(dataColumn.ColumnName))
                                        {
                                            // exists
                                            GeODinGeneralDataField field = gScreen.GeneralData.Find(f => f.FieldName.Equals(dataColumn.ColumnName, StringComparison.OrdinalIgnoreCase));
                                            if (dataColumn.ColumnName == "RECID")
                                            {
                                                field.FieldValue = Convert.ToInt32(dataRow[dataColumn.ColumnName]);
                                                field.FieldStatus = ImportStatus.ImportStatusNoAction;
                                            }
                                            else if (field.FieldValue is null)
                                            {
                                                field.FieldValue = dataRow[dataColumn.ColumnName];
                                                field.FieldStatus = ImportStatus.ImportStatusModified;
                                            }
                                            else if (field.FieldValue.Equals(dataRow[dataColumn.ColumnName]))
                                            {
                                                field.FieldStatus = ImportStatus.ImportStatusNoAction;
                                            }
                                        }
                                        else
                                        {
                                            // does not exist
                                            if (dataColumn.DataType == typeof(short))
                                            {
                                                gScreen.AddColumn(dataColumn.ColumnName, typeof(int), Convert.ToInt32(dataRow[dataColumn.ColumnName]), ImportStatus.ImportStatusNoAction);
                                            }
                                            else
                                            {
                                                gScreen.AddColumn(dataColumn.ColumnName, dataColumn.DataType, dataRow[dataColumn.ColumnName], ImportStatus.ImportStatusNoAction);
                                            }
                                        }
                                    }
                                }
                            }
                            // Screen details
                            foreach (var detailRow in wellCasingScreenDetail.Select($"INVID = '{dataRow["INVID"]}'"))
                            {

                                // Each detail row selected for this screen's INVID is merged into
                                // the screen's DetailData; INVZBEG and INVZEND are skipped along
                                // with the key columns.
                                foreach (DataColumn detailColumn in wellCasingScreenDetail.Columns)
                                {
                                    if (!detailColumn.ColumnName.Equals("PRJ_ID", StringComparison.InvariantCultureIgnoreCase) &&
                                        !detailColumn.ColumnName.Equals("LOCID", StringComparison.InvariantCultureIgnoreCase) &&
                                        !detailColumn.ColumnName.Equals("INVID", StringComparison.InvariantCultureIgnoreCase) &&
                                        !detailColumn.ColumnName.Equals("INVZBEG", StringComparison.InvariantCultureIgnoreCase) &&
                                        !detailColumn.ColumnName.Equals("INVZEND", StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        // Null detail values are skipped unless IncludeNull is
                                        // set.
                                        if (IncludeNull || (!(detailRow[detailColumn.ColumnName] is null) && detailRow[detailColumn.ColumnName] != DBNull.Value))
                                        {
                                            //exists
                                            if (detailColumn.ColumnName == "RECID")
                                            {
                                                // The detail row's RECID becomes the screen's SCID
                                                // rather than a detail field.
                                                gScreen.SCID = Convert.ToInt32(detailRow[detailColumn.ColumnName]);
                                            }
                                            else if (gScreen.GetDetails().Contains(detailColumn.ColumnName))
                                            {
                                                var detail = gScreen.DetailData.Find(d => d.FieldName.Equals(detailColumn.ColumnName, StringComparison.OrdinalIgnoreCase));
                                                // Empty details are filled and marked Modified,
                                                // equal ones become NoAction, and differing ones
                                                // keep their value and status.
                                                if (detail.FieldValue is null)
                                                {
                                                    detail.FieldValue = detailRow[detailColumn.ColumnName];
                                                    detail.FieldStatus = ImportStatus.ImportStatusModified;
                                                }
                                                else if (detail.FieldValue.Equals(detailRow[detailColumn.ColumnName]))
                                                {
                                                    detail.FieldStatus = ImportStatus.ImportStatusNoAction;
                                                }
                                            }
                                            else
                                            {
                                                // does not exist
                                                if (detailColumn.DataType == typeof(short))
                                                {
                                                    // Short detail columns are widened to int.
                                                    gScreen.AddDetail(detailColumn.ColumnName, typeof(int), Convert.ToInt32(detailRow[detailColumn.ColumnName]), ImportStatus.ImportStatusNoAction);
                                                }
                                                else
                                                {
                                                    gScreen.AddDetail(detailColumn.ColumnName, detailColumn.DataType, detailRow[detailColumn.ColumnName], ImportStatus.ImportStatusNoAction);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure in casings, screens or details becomes this fixed-text exception.
                throw new Exception("Cannot load wells or screens", ex);
            }
        }

        /// <summary>
        /// Read special feature table of GeODin database and store data in gObject
        /// </summary>
        /// <param name="Database"></param>
        /// <param name="GProject"></param>
        /// <param name="GObject"></param>
        /// <param name="ObjectType"></param>
        private static void GetSpecialFeatures(GeODinDatabase Database, GeODinProject GProject, GeODinObject GObject, ObjectTypeTables ObjectType, bool IncludeNull = false)
        {
            try
            {
                if (Database is null)
                {
                    throw new ArgumentNullException(nameof(Database));
                }
                if (GObject is null)
                {
                    throw new ArgumentNullException(nameof(GObject));
                }
                if (ObjectType is null)
                {
                    throw new ArgumentNullException(nameof(ObjectType));
                }
                using DataTable dataTable = new DataTable();
                // Object types without a special-feature tab return before any query.
                string specialFeatureTable = ObjectType.GetStructureDescriptorByTabType(TabType.SpecialFeatures);
                if (string.IsNullOrEmpty(specialFeatureTable))
                {
                    return;
                }
                // Fetch object data from database
                GetObjectData(Database, GProject, GObject, dataTable, specialFeatureTable);
                foreach (DataRow dataRow in dataTable.Rows)
                {
                    // Special features match by ELBEG with type-sensitive boxed Equals.
                    GeODinSpecialFeature gSpecial = GObject.SpecialFeatures.Find(b => dataRow["ELBEG"].Equals(b.ELBEG));
                    if (gSpecial is null)
                    {
                        gSpecial = new GeODinSpecialFeature();
                        GObject.SpecialFeatures.Add(gSpecial);
                    }
                    foreach (DataColumn dataColumn in dataTable.Columns)
                    {
                        if (!dataColumn.ColumnName.Equals("PRJ_ID", StringComparison.InvariantCultureIgnoreCase) &&
                            !dataColumn.ColumnName.Equals("LOCID", StringComparison.InvariantCultureIgnoreCase) &&
                            !dataColumn.ColumnName.Equals("INVID", StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (IncludeNull || (!(dataRow[dataColumn.ColumnName] is null) && dataRow[dataColumn.ColumnName] != DBNull.Value))
                            {
                                if (gSpecial.Contains(dataColumn.ColumnName))
                                {
                                    // exists
                                    var field = gSpecial.GeneralData.Find(f => f.FieldName.Equals(dataColumn.ColumnName, StringComparison.OrdinalIgnoreCase));
                                    if (dataColumn.ColumnName == "RECID")
                                    {
                                        // RECID is overwritten as int and marked NoAction.
                                        field.FieldValue = Convert.ToInt32(dataRow[dataColumn.ColumnName]);
                                        field.FieldStatus = ImportStatus.ImportStatusNoAction;
                                    }
                                    else if (field.FieldValue is null)
                                    {
                                        field.FieldValue = dataRow[dataColumn.ColumnName];
                                        field.FieldStatus = ImportStatus.ImportStatusModified;
                                    }
                                    else if (field.FieldValue.Equals(dataRow[dataColumn.ColumnName]))
                                    {
                                        field.FieldStatus = ImportStatus.ImportStatusNoAction;
                                    }
                                }
                                else
                                {
                                    // does not exist
                                    if (dataColumn.DataType == typeof(short))
                                    {
                                        // Short columns are widened to int.
                                        gSpecial.AddColumn(dataColumn.ColumnName, typeof(int), Convert.ToInt32(dataRow[dataColumn.ColumnName]), ImportStatus.ImportStatusNoAction);
                                    }
                                    else
                                    {
                                        gSpecial.AddColumn(dataColumn.ColumnName, dataColumn.DataType, dataRow[dataColumn.ColumnName], ImportStatus.ImportStatusNoAction);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Cannot load backfills", ex);
            }
        }

        /// <summary>
        /// Read gelinks of GeODin database and store them in gObject
        /// </summary>
        /// <param name="Database"></param>
        /// <param name="GProject"></param>
        /// <param name="GObject"></param>
        /// <param name="ObjectType"></param>
        public static void GetGroundDescription(GeODinDatabase Database, GeODinProject GProject, GeODinObject GObject, ObjectTypeTables ObjectType, bool IncludeNull = false, DescriptionType DescriptionType = DescriptionType.General, string DataTab = "")
        {
            // These checks run before any try, so null arguments throw ArgumentNullException
            // directly.
            if (Database is null)
            {
                throw new ArgumentNullException(nameof(Database));
            }

            // GProject is checked as well, because GetObjectData needs its PRJ_ID.
            if (GProject is null)
            {
                throw new ArgumentNullException(nameof(GProject));
            }

            if (GObject is null)
            {
                throw new ArgumentNullException(nameof(GObject));
            }

            if (ObjectType is null)
            {
                throw new ArgumentNullException(nameof(ObjectType));
            }

            // Set only for the Additional layout, where a holder table defines the descriptions by
            // INTV and a data table supplies their layers.
            string titleTab = string.Empty;
            try
            {
                // An explicit DataTab keeps the DescriptionType passed in. Otherwise the lookup
                // tries the ground-description tab with TabOpt.None and TabOpt.UGLStructure,
                // keeping the argument (General by default), then with TabOpt.None alone,
                // switching to Manual, then holder and data tabs, switching to Additional.
                if (string.IsNullOrEmpty(DataTab))
                {
                    DataTab = ObjectType.GetStructureDescriptorByTabTypeAndTabOpts(TabType.GroundDescription, new TabOpt[] { TabOpt.None, TabOpt.UGLStructure });
                    if (string.IsNullOrEmpty(DataTab))
                    {
                        DataTab = ObjectType.GetStructureDescriptorByTabTypeAndTabOpts(TabType.GroundDescription, new TabOpt[] { TabOpt.None });
                        DescriptionType = DescriptionType.Manual;
                        if (string.IsNullOrEmpty(DataTab))
                        {
                            titleTab = ObjectType.GetStructureDescriptorByTabType(TabType.GroundDescriptionHolder);
                            DataTab = ObjectType.GetStructureDescriptorByTabTypeAndTabOpts(TabType.GroundDescriptionData, new TabOpt[] { TabOpt.None });
                            DescriptionType = DescriptionType.Additional;
                            // Without a holder tab there is nothing to read and the method
                            // returns.
                            if (string.IsNullOrEmpty(titleTab))
                            {
                                return;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The object's LONGNAME forms the outer message, with the lookup failure nested
                // one level down.
                throw new Exception($"Object: {GObject.LONGNAME}", new Exception("Cannot load ground description tables", ex));
            }
            using DataTable dataTable = new DataTable();
            // Reads the chosen data table for this object by PRJ_ID and LOCID.
            try
            {
                // fetch ground description from database
                GetObjectData(Database, GProject, GObject, dataTable, DataTab);
            }
            catch (Exception ex)
            {
                throw new Exception($"Cannot read data from table", ex);
            }

            // General layout: each row holds a serialized GeODinClass in GCLASSDATA, which is
            // merged into the first description already on the object or becomes a new
            // description.
            if (DescriptionType == DescriptionType.General)
            {
                foreach (DataRow dataRow in dataTable.Rows)
                {
                    // GCLASSDATA is cast to a byte array and deserialized by GroundLayerXML; the
                    // class starts as NoAction and becomes Modified once a model sample is merged
                    // into it.
                    GeODinClass gClass = GroundLayerXML.DeserializeObject<GeODinClass>((byte[])dataRow["GCLASSDATA"]);
                    gClass.Status = ImportStatus.ImportStatusNoAction;
                    // Merge case: the model already has a description and the stored class has
                    // boreholes. The model's boreholes are folded into the stored class, which
                    // then replaces the model's class, so stored content absent from the model is
                    // kept.
                    if (GObject.GroundDescriptions.Count > 0 && gClass.UGL_ObjectGroundDescription.UGL_Boreholes.UGL_Borehole.Count > 0)
                    {
                        foreach (GeODinGeneralDataField generalData in GObject.GroundDescriptions[0].GeneralData)
                        {
                            generalData.FieldStatus = ImportStatus.ImportStatusNoAction;
                        }
                        foreach (UGL_Borehole xmlBorehole in GObject.GroundDescriptions[0].GeODinClass.UGL_ObjectGroundDescription.UGL_Boreholes.UGL_Borehole)
                        {
                            // Boreholes pair up by DescriptionTypeMacro; an unmatched model
                            // borehole is appended to the stored class as a whole.
                            var xmlExisting = gClass.UGL_ObjectGroundDescription.UGL_Boreholes.UGL_Borehole.Find(b => b.DescriptionTypeMacro == xmlBorehole.DescriptionTypeMacro);
                            if (xmlExisting is object)
                            {
                                foreach (UGL_Sample xmlSample in xmlBorehole.UGL_SampleData.UGL_Samples.UGL_Sample)
                                {
                                    // Samples pair up by INVID: a model sample replaces the stored
                                    // one at the same index or is appended. Example: stored
                                    // samples A and B plus model samples B and C give A, the
                                    // model's B, then C.
                                    int index = xmlExisting.UGL_SampleData.UGL_Samples.UGL_Sample.FindIndex(s => s.INVID == xmlSample.INVID);
                                    if (index == -1)
                                    {
                                        xmlExisting.UGL_SampleData.UGL_Samples.UGL_Sample.Add(xmlSample);
                                    }
                                    else
                                    {
                                        xmlExisting.UGL_SampleData.UGL_Samples.UGL_Sample[index] = xmlSample;
                                    }
                                    // Set for every merged sample, replaced or appended, so any
                                    // model sample under a matched borehole marks the class
                                    // Modified.
                                    gClass.Status = ImportStatus.ImportStatusModified;
                                }
                            }
                            else
                            {
                                gClass.UGL_ObjectGroundDescription.UGL_Boreholes.UGL_Borehole.Add(xmlBorehole);
                            }
                        }
                        // Only the first description's class is replaced; other descriptions in
                        // the list are not touched.
                        GObject.GroundDescriptions[0].GeODinClass = gClass;
                    }
                    else
                    {
                        // No stored boreholes but a model description exists: its general data is
                        // marked Modified and the row is not merged.
                        if (GObject.GroundDescriptions.Count > 0)
                        {
                            foreach (GeODinGeneralDataField generalData in GObject.GroundDescriptions[0].GeneralData)
                            {
                                generalData.FieldStatus = ImportStatus.ImportStatusModified;
                            }
                            continue;
                        }
                        // First description for the object: fields are copied from the row, with
                        // GCLASSDATA held as the deserialized class rather than as a field.
                        var gGround = new GeODinGroundDescription()
                        {
                            DType = DescriptionType.General
                        };
                        foreach (DataColumn dataColumn in dataTable.Columns)
                        {
                            if (!dataColumn.ColumnName.Equals("PRJ_ID", StringComparison.InvariantCultureIgnoreCase) &&
                                        !dataColumn.ColumnName.Equals("LOCID", StringComparison.InvariantCultureIgnoreCase))
                            {
                                if (dataColumn.ColumnName == "GCLASSDATA")
                                {
                                    gGround.GeODinClass = gClass;
                                }
                                else
                                {
                                    // Every other column is added, null values included,
                                    // regardless of IncludeNull.
                                    gGround.AddColumn(dataColumn.ColumnName, dataColumn.DataType, dataRow[dataColumn.ColumnName], ImportStatus.ImportStatusNoAction);
                                }
                            }
                        }
                        // Once this description is attached the list is no longer empty, so later
                        // rows of the same table take the merge or Modified path instead of adding
                        // another.
                        GObject.AddGroundDescription(gGround);
                    }
                }
            }
            else if (DescriptionType == DescriptionType.Manual)
            {
                try
                {
                    // Manual layout builds one description per call, tagged with its table, and
                    // groups the rows into layers.
                    var gGround = new GeODinGroundDescription() { DType = DescriptionType, StructureDescriptor = DataTab };
                    foreach (DataRow dataRow in dataTable.Rows)
                    {
                        // Stays null when the table has none of the depth columns, so each such
                        // row becomes its own layer.
                        GeODinLayerData gLayer = null;
                        try
                        {
                            // check if layer exists
                            if(dataTable.Columns.Contains("DEPTHFROM") && dataTable.Columns.Contains("DEPTHTO"))
                            {
                                // Layers are keyed by the depth columns the table has: DEPTHFROM
                                // and DEPTHTO together, else DEPTH, else DEPTHTO alone; values
                                // compare with type-sensitive boxed Equals.
                                gLayer = gGround.LayerData.Find(s => dataRow["DEPTHFROM"].Equals(s.GetValue("DEPTHFROM")) &&
                                                                                    dataRow["DEPTHTO"].Equals(s.GetValue("DEPTHTO")));
                            }
                            else if (dataTable.Columns.Contains("DEPTH"))
                            {
                                gLayer = gGround.LayerData.Find(s => dataRow["DEPTH"].Equals(s.GetValue("DEPTH")));
                            }
                            else if (dataTable.Columns.Contains("DEPTHTO"))
                            {
                                gLayer = gGround.LayerData.Find(s => dataRow["DEPTHTO"].Equals(s.GetValue("DEPTHTO")));
                            }
                        }
                        catch (Exception ex)
                        {
                            // The failing row's values, joined with semicolons, identify it in the
                            // message.
                            throw new Exception($"Error looking for existing layer ({string.Join("; ", dataRow.ItemArray)})", ex);
                        }
                        if (gLayer is null)
                        {
                            gLayer = new GeODinLayerData();
                            // New layers are appended in row order.
                            gGround.LayerData.Add(gLayer);
                        }
                        foreach (DataColumn dataColumn in dataTable.Columns)
                        {
                            if (!dataColumn.ColumnName.Equals("PRJ_ID", StringComparison.InvariantCultureIgnoreCase) &&
                                !dataColumn.ColumnName.Equals("LOCID", StringComparison.InvariantCultureIgnoreCase) &&
                                !dataColumn.ColumnName.Equals("INVID", StringComparison.InvariantCultureIgnoreCase))
                            {
                                // With IncludeNull off, empty columns neither create nor change
                                // layer fields.
                                if (IncludeNull || (!(dataRow[dataColumn.ColumnName] is null) && dataRow[dataColumn.ColumnName] != DBNull.Value))
                                {
                                    if (gLayer.Contains(dataColumn.ColumnName))
                                    {
                                        // exists
                                        var field = gLayer.GeneralData.Find(f => f.FieldName.Equals(dataColumn.ColumnName, StringComparison.OrdinalIgnoreCase));
                                        // RECID takes the row value as stored, without the int
                                        // conversion the child readers apply, and is marked
                                        // NoAction.
                                        if (dataColumn.ColumnName == "RECID")
                                        {
                                            field.FieldValue = dataRow[dataColumn.ColumnName];
                                            field.FieldStatus = ImportStatus.ImportStatusNoAction;
                                        }
                                        else if (field.FieldValue is null)
                                        {
                                            field.FieldValue = dataRow[dataColumn.ColumnName];
                                            field.FieldStatus = ImportStatus.ImportStatusModified;
                                        }
                                        else if (field.FieldValue.Equals(dataRow[dataColumn.ColumnName]))
                                        {
                                            field.FieldStatus = ImportStatus.ImportStatusNoAction;
                                        }
                                    }
                                    else
                                    {
                                        // does not exist
                                        gLayer.AddColumn(dataColumn.ColumnName, dataColumn.DataType, dataRow[dataColumn.ColumnName], ImportStatus.ImportStatusNoAction);
                                    }
                                }
                            }
                        }
                    }
                    // The description is attached only when at least one row produced a layer, and
                    // it goes straight into GroundDescriptions rather than through
                    // AddGroundDescription.
                    if (gGround.LayerData.Count > 0)
                    {
                        GObject.GroundDescriptions.Add(gGround);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure while building layers is wrapped as "Error parsing data".
                    throw new Exception("Error parsing data", ex);
                }
            }
            // additional extra tables
            else if (DescriptionType == DescriptionType.Additional)
            {
                try
                {
                    // Holder rows define the descriptions by INTV and are read before the layer
                    // rows, so those rows can find their description.
                    using var dataTableTitle = new DataTable();
                    GetObjectData(Database, GProject, GObject, dataTableTitle, titleTab);
                    foreach (DataRow dataRow in dataTableTitle.Rows)
                    {
                        // INTV matching uses type-sensitive boxed Equals against the model value.
                        GeODinGroundDescription gGround = GObject.GroundDescriptions.Find(g => dataRow["INTV"].Equals(g.INTV));
                        if (gGround is null)
                        {
                            // A holder row with an unseen INTV starts a new description of the
                            // chosen type, appended directly to GroundDescriptions.
                            gGround = new GeODinGroundDescription()
                            {
                                DType = DescriptionType
                            };
                            GObject.GroundDescriptions.Add(gGround);
                        }
                        foreach (DataColumn dataColumn in dataTableTitle.Columns)
                        {
                            if (!dataColumn.ColumnName.Equals("PRJ_ID", StringComparison.InvariantCultureIgnoreCase) &&
                                !dataColumn.ColumnName.Equals("LOCID", StringComparison.InvariantCultureIgnoreCase) &&
                                !dataColumn.ColumnName.Equals("INVID", StringComparison.InvariantCultureIgnoreCase))
                            {
                                if (IncludeNull || (!(dataRow[dataColumn.ColumnName] is null) && dataRow[dataColumn.ColumnName] != DBNull.Value))
                                {
                                    if (gGround.Contains(dataColumn.ColumnName))
                                    {
                                        // exists
                                        var field = gGround.GeneralData.Find(f => f.FieldName.Equals(dataColumn.ColumnName, StringComparison.OrdinalIgnoreCase));
                                        if (dataColumn.ColumnName == "RECID")
                                        {
                                            // RECID is taken as stored and treated as unchanged.
                                            field.FieldValue = dataRow[dataColumn.ColumnName];
                                            field.FieldStatus = ImportStatus.ImportStatusNoAction;
                                        }
                                        else if (field.FieldValue is null)
                                        {
                                            field.FieldValue = dataRow[dataColumn.ColumnName];
                                            field.FieldStatus = ImportStatus.ImportStatusModified;
                                        }
                                        else if (field.FieldValue.Equals(dataRow[dataColumn.ColumnName]))
                                        {
                                            field.FieldStatus = ImportStatus.ImportStatusNoAction;
                                        }
                                    }
                                    else
                                    {
                                        // does not exist
                                        gGround.AddColumn(dataColumn.ColumnName, dataColumn.DataType, dataRow[dataColumn.ColumnName], ImportStatus.ImportStatusNoAction);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Holder-table failures are wrapped as title errors, separately from the layer
                    // pass below.
                    throw new Exception("Error getting title data", ex);
                }

                // ground description tab
                try
                {
                    // Layer rows: each row attaches to the description with the same INTV.
                    foreach (DataRow dataRow in dataTable.Rows)
                    {
                        GeODinGroundDescription gGround = GObject.GroundDescriptions.Find(g => dataRow["INTV"].Equals(g.INTV));
                        // Rows whose INTV found no description in the holder pass are ignored.
                        if (gGround is object)
                        {
                            // Layers within a description match by DEPTHTO; Contains rules out
                            // layers lacking that field before GetValue is called.
                            GeODinLayerData gLayer = gGround.LayerData.Find(l => l.Contains("DEPTHTO") && dataRow["DEPTHTO"].Equals(l.GetValue("DEPTHTO")));
                            if (gLayer is null)
                            {
                                gLayer = new GeODinLayerData();
                                gGround.LayerData.Add(gLayer);
                            }
                            foreach (DataColumn dataColumn in dataTable.Columns)
                            {
                                if (!dataColumn.ColumnName.Equals("PRJ_ID", StringComparison.InvariantCultureIgnoreCase) &&
                                !dataColumn.ColumnName.Equals("LOCID", StringComparison.InvariantCultureIgnoreCase) &&
                                !dataColumn.ColumnName.Equals("INVID", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    if (IncludeNull || (!(dataRow[dataColumn.ColumnName] is null) && dataRow[dataColumn.ColumnName] != DBNull.Value))
                                    {
                                        if (gLayer.Contains(dataColumn.ColumnName))
                                        {
                                            // exists
                                            var field = gLayer.GeneralData.Find(f => f.FieldName.Equals(dataColumn.ColumnName, StringComparison.OrdinalIgnoreCase));
                                            if (dataColumn.ColumnName == "RECID")
                                            {
                                                field.FieldValue = dataRow[dataColumn.ColumnName];
                                                field.FieldStatus = ImportStatus.ImportStatusNoAction;
                                            }
                                            else if (field.FieldValue is null)
                                            {
                                                field.FieldValue = dataRow[dataColumn.ColumnName];
                                                field.FieldStatus = ImportStatus.ImportStatusModified;
                                            }
                                            else if (field.FieldValue.Equals(dataRow[dataColumn.ColumnName]))
                                            {
                                                field.FieldStatus = ImportStatus.ImportStatusNoAction;
                                            }
                                            else
                                            {
                                                // Here a differing value is marked Modified while
                                                // the model value is kept, unlike the Manual branch,
                                                // which leaves the status alone.
                                                field.FieldStatus = ImportStatus.ImportStatusModified;
                                            }
                                        }
                                        else
                                        {
                                            // does not exist
                                            gLayer.AddColumn(dataColumn.ColumnName, dataColumn.DataType, dataRow[dataColumn.ColumnName], ImportStatus.ImportStatusNoAction);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Adds the line of the top stack frame to the message; GetFileLineNumber gives
                    // 0 when no debug symbols are available.
                    int line = new StackTrace(ex, true).GetFrame(0).GetFileLineNumber();
                    throw new Exception($"Error parsing data (Line: {line})", ex);
                }
            }
        }

        /// <summary>
        /// Read ground descriptions of GeODin database and store them in gObject
        /// </summary>
        /// <param name="Database"></param>
        /// <param name="GProject"></param>
        /// <param name="GObject"></param>
        /// <param name="ObjectType"></param>
        /// <param name="IncludeNull"></param>
        /// <param name="StructureDescriptor"></param>
        public static void GetAdditionalGroundDescription(GeODinDatabase Database, GeODinProject GProject, GeODinObject GObject, ObjectTypeTables ObjectType, string StructureDescriptor, bool IncludeNull = false)
        {
            if (Database is null)
            {
                throw new ArgumentNullException(nameof(Database));
            }

            if (GProject is null)
            {
                throw new ArgumentNullException(nameof(GProject));
            }

            if (GObject is null)
            {
                throw new ArgumentNullException(nameof(GObject));
            }

            if (ObjectType is null)
            {
                throw new ArgumentNullException(nameof(ObjectType));
            }

            // The layout starts as Manual and switches to Additional only when no data tab is
            // found, so an explicit StructureDescriptor is always read as Manual.
            string dataTab;
            string titleTab = string.Empty;
            DescriptionType descriptionType = DescriptionType.Manual;
            try
            {
                // An explicit StructureDescriptor is used as given; otherwise the
                // ground-description tab is looked up with TabOpt.None alone.
                dataTab = string.IsNullOrEmpty(StructureDescriptor) ? ObjectType.GetStructureDescriptorByTabTypeAndTabOpts(TabType.GroundDescription, new TabOpt[] { TabOpt.None }) : StructureDescriptor;
                if (dataTab is null)
                {
                    // Falls back to the holder and data tabs of the Additional layout.
                    titleTab = ObjectType.GetStructureDescriptorByTabType(TabType.GroundDescriptionHolder);
                    dataTab = ObjectType.GetStructureDescriptorByTabTypeAndTabOpts(TabType.GroundDescriptionData, new TabOpt[] { TabOpt.None });
                    descriptionType = DescriptionType.Additional;
                    if (titleTab is null)
                    {
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // The object's LONGNAME forms the outer message, as in GetGroundDescription.
                throw new Exception($"Object: {GObject.LONGNAME}", new Exception("Cannot load ground description tables", ex));
            }
            // Filled once from the data tab; the holder table, when needed, gets its own table
            // below.
            using var dataTable = new DataTable();
            try
            {
                // fetch ground description from database
                GetObjectData(Database, GProject, GObject, dataTable, dataTab);
            }
            catch (Exception ex)
            {
                // Read failures keep the original error as InnerException.
                throw new Exception($"Cannot read data from table", ex);
            }

            if (descriptionType == DescriptionType.General)
            {
                foreach (DataRow dataRow in dataTable.Rows)
                {
                    GeODinClass gClass = GroundLayerXML.DeserializeObject<GeODinClass>((byte[])dataRow["GCLASSDATA"]);
                    gClass.Status = ImportStatus.ImportStatusNoAction;
                    if (GObject.GroundDescriptions.Count > 0 && gClass.UGL_ObjectGroundDescription.UGL_Boreholes.UGL_Borehole.Count > 0)
                    {
                        foreach (GeODinGeneralDataField generalData in GObject.GroundDescriptions[0].GeneralData)
                        {
                            generalData.FieldStatus = ImportStatus.ImportStatusNoAction;
                        }
                        foreach (UGL_Borehole xmlBorehole in GObject.GroundDescriptions[0].GeODinClass.UGL_ObjectGroundDescription.UGL_Boreholes.UGL_Borehole)
                        {
                            var xmlExisting = gClass.UGL_ObjectGroundDescription.UGL_Boreholes.UGL_Borehole.Find(b => b.DescriptionTypeMacro == xmlBorehole.DescriptionTypeMacro);
                            if (xmlExisting is object)
                            {
                                foreach (UGL_Sample xmlSample in xmlBorehole.UGL_SampleData.UGL_Samples.UGL_Sample)
                                {
                                    if (xmlExisting.UGL_SampleData.UGL_Samples.UGL_Sample.FindIndex(s => s.INVID == xmlSample.INVID) == -1)
                                    {
                                        xmlExisting.UGL_SampleData.UGL_Samples.UGL_Sample.Add(xmlSample);
                                        gClass.Status = ImportStatus.ImportStatusModified;
                                    }
                                }
                            }
                            else
                            {
                                gClass.UGL_ObjectGroundDescription.UGL_Boreholes.UGL_Borehole.Add(xmlBorehole);
                            }
                        }
                        GObject.GroundDescriptions[0].GeODinClass = gClass;
                    }
                    else
                    {
                        if (GObject.GroundDescriptions.Count > 0)
                        {
                            foreach (GeODinGeneralDataField generalData in GObject.GroundDescriptions[0].GeneralData)
                            {
                                generalData.FieldStatus = ImportStatus.ImportStatusModified;
                            }

                            continue;
                        }
                        var gGround = new GeODinGroundDescription() { DType = DescriptionType.General };
                        foreach (DataColumn dataColumn in dataTable.Columns)
                        {
                            if (!dataColumn.ColumnName.Equals("PRJ_ID", StringComparison.InvariantCultureIgnoreCase) &&
                                !dataColumn.ColumnName.Equals("LOCID", StringComparison.InvariantCultureIgnoreCase))
                            {
                                if (dataColumn.ColumnName == "GCLASSDATA")
                                {
                                    gGround.GeODinClass = gClass;
                                }
                                else
                                {
                                    gGround.AddColumn(dataColumn.ColumnName, dataColumn.DataType, dataRow[dataColumn.ColumnName], ImportStatus.ImportStatusNoAction);
                                }
                            }
                        }
                        GObject.AddGroundDescription(gGround);
                    }
                }
            }
            else if (descriptionType == DescriptionType.Manual)
            {
                try
                {
                    // The description is attached to the object before any row is read, so it is
                    // added even when the table has no rows.
                    var gGround = new GeODinGroundDescription() { DType = descriptionType };
                    GObject.GroundDescriptions.Add(gGround);
                    foreach (DataRow dataRow in dataTable.Rows)
                    {
                        GeODinLayerData gLayer = null;
                        // The two tests are joined with |, which evaluates both; each tests its
                        // column with Contains first, so a table lacking DEPTH or DEPTHTO gives
                        // false instead of an error.
                        try
                        {
                            // check if layer exists
                            gLayer = gGround.LayerData.Find(s => (dataTable.Columns.Contains("DEPTH") && dataRow["DEPTH"].Equals(s.GetValue("DEPTH"))) | (dataTable.Columns.Contains("DEPTHTO") && dataRow["DEPTHTO"].Equals(s.GetValue("DEPTHTO"))));
                        }
                        catch (Exception ex)
                        {
                            throw new Exception($"Error looking for existing layer ({string.Join("; ", dataRow.ItemArray)})", ex);
                        }
                        if (gLayer is null)
                        {
                            gLayer = new GeODinLayerData();
                            // An unmatched row becomes a new layer appended in row order.
                            gGround.LayerData.Add(gLayer);
                        }
                        foreach (DataColumn dataColumn in dataTable.Columns)
                        {
                            if (!dataColumn.ColumnName.Equals("PRJ_ID", StringComparison.InvariantCultureIgnoreCase) &&
                                !dataColumn.ColumnName.Equals("LOCID", StringComparison.InvariantCultureIgnoreCase) &&
                                !dataColumn.ColumnName.Equals("INVID", StringComparison.InvariantCultureIgnoreCase))
                            {
                                if (IncludeNull || (!(dataRow[dataColumn.ColumnName] is null) && dataRow[dataColumn.ColumnName] != DBNull.Value))
                                {
                                    if (gLayer.Contains(dataColumn.ColumnName))
                                    {
                                        // exists
                                        var field = gLayer.GeneralData.Find(f => f.FieldName.Equals(dataColumn.ColumnName, StringComparison.OrdinalIgnoreCase));
                                        // RECID is taken as stored and marked NoAction.
                                        if (dataColumn.ColumnName == "RECID")
                                        {
                                            field.FieldValue = dataRow[dataColumn.ColumnName];
                                            field.FieldStatus = ImportStatus.ImportStatusNoAction;
                                        }
                                        else if (field.FieldValue is null)
                                        {
                                            field.FieldValue = dataRow[dataColumn.ColumnName];
                                            field.FieldStatus = ImportStatus.ImportStatusModified;
                                        }
                                        else if (field.FieldValue.Equals(dataRow[dataColumn.ColumnName]))
                                        {
                                            field.FieldStatus = ImportStatus.ImportStatusNoAction;
                                        }
                                    }
                                    else
                                    {
                                        // does not exist
                                        gLayer.AddColumn(dataColumn.ColumnName, dataColumn.DataType, dataRow[dataColumn.ColumnName], ImportStatus.ImportStatusNoAction);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure while building layers is wrapped as "Error parsing data".
                    throw new Exception("Error parsing data", ex);
                }
            }
            // additional extra tables
            else if (descriptionType == DescriptionType.Additional)
            {
                try
                {
                    using var dataTableTitle = new DataTable();
                    // Holder rows create or update descriptions by INTV before any layer row is
                    // attached.
                    GetObjectData(Database, GProject, GObject, dataTableTitle, titleTab);
                    foreach (DataRow dataRow in dataTableTitle.Rows)
                    {
                        GeODinGroundDescription gGround = GObject.GroundDescriptions.Find(g => dataRow["INTV"].Equals(g.INTV));
                        if (gGround is null)
                        {
                            // New descriptions get the Additional type and go straight into
                            // GroundDescriptions.
                            gGround = new GeODinGroundDescription() { DType = descriptionType };
                            GObject.GroundDescriptions.Add(gGround);
                        }
                        foreach (DataColumn dataColumn in dataTableTitle.Columns)
                        {
                            if (!dataColumn.ColumnName.Equals("PRJ_ID", StringComparison.InvariantCultureIgnoreCase) &&
                                !dataColumn.ColumnName.Equals("LOCID", StringComparison.InvariantCultureIgnoreCase) &&
                                !dataColumn.ColumnName.Equals("INVID", StringComparison.InvariantCultureIgnoreCase))
                            {
                                if (IncludeNull || (!(dataRow[dataColumn.ColumnName] is null) && dataRow[dataColumn.ColumnName] != DBNull.Value))
                                {
                                    if (gGround.Contains(dataColumn.ColumnName))
                                    {
                                        // exists
                                        var field = gGround.GeneralData.Find(f => f.FieldName.Equals(dataColumn.ColumnName, StringComparison.OrdinalIgnoreCase));
                                        if (dataColumn.ColumnName == "RECID")
                                        {
                                            field.FieldValue = dataRow[dataColumn.ColumnName];
                                            field.FieldStatus = ImportStatus.ImportStatusNoAction;
                                        }
                                        else if (field.FieldValue is null)
                                        {
                                            field.FieldValue = dataRow[dataColumn.ColumnName];
                                            field.FieldStatus = ImportStatus.ImportStatusModified;
                                        }
                                        else if (field.FieldValue.Equals(dataRow[dataColumn.ColumnName]))
                                        {
                                            field.FieldStatus = ImportStatus.ImportStatusNoAction;
                                        }
                                    }
                                    else
                                    {
                                        // does not exist
                                        gGround.AddColumn(dataColumn.ColumnName, dataColumn.DataType, dataRow[dataColumn.ColumnName], ImportStatus.ImportStatusNoAction);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Holder failures are wrapped apart from the layer pass.
                    throw new Exception("Error getting title data", ex);
                }

                // ground description tab
                try
                {
                    foreach (DataRow dataRow in dataTable.Rows)
                    {
                        // A layer row joins the description with the same INTV; rows without one
                        // are skipped.
                        GeODinGroundDescription gGround = GObject.GroundDescriptions.Find(g => dataRow["INTV"].Equals(g.INTV));
                        if (gGround is object)
                        {
                            // Layers match by DEPTHTO, guarded by Contains.
                            GeODinLayerData gLayer = gGround.LayerData.Find(l => l.Contains("DEPTHTO") && dataRow["DEPTHTO"].Equals(l.GetValue("DEPTHTO")));
                            if (gLayer is null)
                            {
                                gLayer = new GeODinLayerData();
                                gGround.LayerData.Add(gLayer);
                            }
                            foreach (DataColumn dataColumn in dataTable.Columns)
                            {
                                if (!dataColumn.ColumnName.Equals("PRJ_ID", StringComparison.InvariantCultureIgnoreCase) &&
                                !dataColumn.ColumnName.Equals("LOCID", StringComparison.InvariantCultureIgnoreCase) &&
                                !dataColumn.ColumnName.Equals("INVID", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    if (IncludeNull || (!(dataRow[dataColumn.ColumnName] is null) && dataRow[dataColumn.ColumnName] != DBNull.Value))
                                    {
                                        if (gLayer.Contains(dataColumn.ColumnName))
                                        {
                                            // exists
                                            var field = gLayer.GeneralData.Find(f => f.FieldName.Equals(dataColumn.ColumnName, StringComparison.OrdinalIgnoreCase));
                                            if (dataColumn.ColumnName == "RECID")
                                            {
                                                field.FieldValue = dataRow[dataColumn.ColumnName];
                                                field.FieldStatus = ImportStatus.ImportStatusNoAction;
                                            }
                                            else if (field.FieldValue is null)
                                            {
                                                field.FieldValue = dataRow[dataColumn.ColumnName];
                                                field.FieldStatus = ImportStatus.ImportStatusModified;
                                            }
                                            else if (field.FieldValue.Equals(dataRow[dataColumn.ColumnName]))
                                            {
                                                field.FieldStatus = ImportStatus.ImportStatusNoAction;
                                            }
                                            else
                                            {
                                                // A differing value is marked Modified while the
                                                // model value is kept.
                                                field.FieldStatus = ImportStatus.ImportStatusModified;
                                            }
                                        }
                                        else
                                        {
                                            // does not exist
                                            gLayer.AddColumn(dataColumn.ColumnName, dataColumn.DataType, dataRow[dataColumn.ColumnName], ImportStatus.ImportStatusNoAction);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The top stack frame's line number, 0 without debug symbols, is added to the
                    // message.
                    int line = new StackTrace(ex, true).GetFrame(0).GetFileLineNumber();
                    throw new Exception($"Error parsing data (Line: {line})", ex);
                }
            }
        }

        /// <summary>
        /// Read measurements of GeODin database and store them in gObject
        /// </summary>
        /// <param name="Database"></param>
        /// <param name="GProject"></param>
        /// <param name="GObject"></param>
        /// <param name="ObjectType"></param>
        /// <param name="DatType"></param>
        public static void GetObjectMeasurements(GeODinDatabase Database, GeODinProject GProject, GeODinObject GObject, ObjectTypeTables ObjectType, string DatType = null, bool IncludeNull = false)
        {
            // Argument checks sit inside the try and reach the caller wrapped in an
            // errorLoadObjectMeasurements exception.
            try
            {
                if (Database is null)
                {
                    throw new ArgumentNullException(nameof(Database));
                }
                if (GProject is null)
                {
                    throw new ArgumentNullException(nameof(GProject));
                }
                if (GObject is null)
                {
                    throw new ArgumentNullException(nameof(GObject));
                }
                if (ObjectType is null)
                {
                    throw new ArgumentNullException(nameof(ObjectType));
                }
                try
                {
                    // Get Measurement type
                    string investigationType = ObjectType.GetInvestigationTypeByTabType(TabType.General);
                    // The General tab's investigation type goes into every INVID built here; an
                    // object type without one has no object measurements.
                    if (investigationType is null)
                    {
                        return;
                    }

                    // Without a DatType, all top-level data types are read: those with no related
                    // type or related to themselves.
                    if (string.IsNullOrEmpty(DatType))
                    {
                        // Get all datatypes
                        foreach (string datatype in (from d in GetDataTypes(Database, investigationType)
                                                     where string.IsNullOrEmpty(d.Item2) || d.Item1.Equals(d.Item2)
                                                     select d.Item1).ToList())
                        {
                            // The INVID is the project id, the LOCID padded to four digits, the
                            // investigation type and serial 000. Example: project "000000" and
                            // LOCID 7 give "0000000007", then the type, then "000".
                            GeODinMeasurement measurement = GetMeasurement(
                            Database,
                            datatype,
                            $"{GProject.PRJ_ID}{GObject.LOCID:D4}{investigationType}{0:D3}");
                            // Empty measurements are dropped, so the object lists only data types
                            // that have rows.
                            if (measurement.GeODinMeasurementTable.Count > 0)
                            {
                                GObject.AddMeasurement(measurement);
                            }
                        }
                    }
                    else
                    {
                        // A given DatType is read as is, whether or not it is a sub data type.
                        GeODinMeasurement measurement = GetMeasurement(
                        Database,
                        DatType,
                        $"{GProject.PRJ_ID}{GObject.LOCID:D4}{investigationType}{0:D3}");
                        if (measurement.GeODinMeasurementTable.Count > 0)
                        {
                            GObject.AddMeasurement(measurement);
                        }
                    }
                }
                catch
                {
                    // Rethrows so the outer catch adds the localized message.
                    throw;
                }
            }
            catch (Exception ex)
            {
                // All failures, including argument checks, leave as errorLoadObjectMeasurements.
                throw new Exception(Language.Language.GetText("errorLoadObjectMeasurements"), ex);
            }
        }

        /// <summary>
        /// Get submeasurement for GeODinWeight
        /// </summary>
        /// <param name="Database"></param>
        /// <param name="ObjectType"></param>
        /// <param name="ParentDatType"></param>
        /// <param name="ChildDatType"></param>
        public static void GetSubMeasurement(GeODinDatabase Database, GeODinMeasurementRow MeasurementRow, ObjectTypeTables ObjectType, string ParentDatType, string ChildDatType, bool IncludeNull = false)
        {
            // Reads the ChildDatType rows whose PARSMPID equals the parent row's SMPID and appends
            // them to that row as one sub measurement.
            try
            {
                if (Database is null)
                {
                    throw new ArgumentNullException(nameof(Database));
                }
                // MeasurementRow must carry an SMPID value, which the query below uses.
                if (MeasurementRow is null)
                {
                    throw new ArgumentNullException(nameof(MeasurementRow));
                }
                if (ObjectType is null)
                {
                    throw new ArgumentNullException(nameof(ObjectType));
                }
                try
                {
                    // Get Measurement type
                    string investigationType = ObjectType.GetInvestigationTypeByTabType(TabType.General);
                    // The investigation type is only tested for presence; the query itself is
                    // keyed on SMPID.
                    if (investigationType is null)
                    {
                        return;
                    }

                    // SMPID is unboxed with (int), so it must be stored as Int32; another numeric
                    // type fails the cast.
                    GeODinMeasurement measurement = GetMeasurement(
                    Database,
                    ChildDatType,
                    (int)MeasurementRow.GetValue("SMPID"));
                    if (measurement.GeODinMeasurementTable.Count > 0)
                    {
                        // Each call appends a new sub measurement, so two calls for the same child
                        // type add it twice.
                        MeasurementRow.SubMeasurements.Add(measurement);
                    }
                }
                catch
                {
                    throw;
                }
            }
            catch (Exception ex)
            {
                // Failures leave with the same localized message as object measurements.
                throw new Exception(Language.Language.GetText("errorLoadObjectMeasurements"), ex);
            }
        }

        /// <summary>
        /// Read screen measurements of GeODin database and store them in gScreen
        /// </summary>
        /// <param name="Database"></param>
        /// <param name="GProject"></param>
        /// <param name="GObject"></param>
        /// <param name="GScreen"></param>
        /// <param name="ObjectType"></param>
        public static void GetScreenMeasurements(GeODinDatabase Database, GeODinProject GProject, GeODinObject GObject, GeODinScreen GScreen, ObjectTypeTables ObjectType, bool IncludeNull = false, params Tuple<string, string>[] DataTypes)
        {
            // Argument failures surface wrapped in errorLoadScreenMeasurements.
            try
            {
                if (Database is null)
                {
                    throw new ArgumentNullException(nameof(Database));
                }
                if (GProject is null)
                {
                    throw new ArgumentNullException(nameof(GProject));
                }
                if (GObject is null)
                {
                    throw new ArgumentNullException(nameof(GObject));
                }
                if (GScreen is null)
                {
                    throw new ArgumentNullException(nameof(GScreen));
                }
                if (ObjectType is null)
                {
                    throw new ArgumentNullException(nameof(ObjectType));
                }
                try
                {
                    // Get Screen investigation type
                    string investigationType = ObjectType.GetInvestigationTypeByTabType(TabType.Screens);

                    // Uses the Screens tab's investigation type; without one there is nothing to
                    // read.
                    if (investigationType is null)
                    {
                        return;
                    }
                    // Caller-supplied (data type, related type) pairs restrict the read; an empty
                    // list loads every pair for the investigation type.
                    var dataTypes = DataTypes.ToList();
                    if (dataTypes.Count == 0)
                    {
                        // get all available datatypes
                        dataTypes = GetDataTypes(Database, investigationType);
                    }
                    // Top-level data types are those without a parent or whose parent is itself. Sub
                    // types are fetched below under their parent and attached by PARSMPID.
                    foreach (string datatype in (from d in dataTypes
                                                 where string.IsNullOrEmpty(d.Item2) || d.Item1.Equals(d.Item2)
                                                 select d.Item1).ToList())
                    {
                        // The INVID ends in the screen SERNO padded to three digits; a SERNO of 2
                        // gives "002".
                        GeODinMeasurement measurement = GetMeasurement(
                            Database,
                            datatype,
                            $"{GProject.PRJ_ID}{GObject.LOCID:D4}{investigationType}{GScreen.SERNO:D3}",
                            IncludeNull);
                        // Types without rows are skipped along with their sub types.
                        if (measurement.GeODinMeasurementTable.Count == 0)
                        {
                            continue;
                        }
                        // Attached before its sub types are read; sub rows are then added to rows
                        // of this same object, so they appear on the screen without a second add.
                        GScreen.AddMeasurement(measurement);
                        // get all submeasurements
                        foreach (string subDatatype in (from d in dataTypes
                                                        where d.Item2 == datatype && !d.Item1.Equals(d.Item2)
                                                        select d.Item1).ToList())
                        {
                            // Sub types are read with IsSubDataType set, so each row also carries
                            // PARSMPID from the registry.
                            GeODinMeasurement subMeasurement = GetMeasurement(
                                Database,
                                subDatatype,
                                $"{GProject.PRJ_ID}{GObject.LOCID:D4}{investigationType}{GScreen.SERNO:D3}",
                                IncludeNull,
                                true);
                            foreach (GeODinMeasurementRow subRow in subMeasurement.GeODinMeasurementTable)
                            {
                                // Each sub row joins the parent row whose SMPID equals its
                                // PARSMPID, compared with type-sensitive boxed Equals; rows
                                // without a parent are dropped.
                                GeODinMeasurementRow parentRow = measurement.GeODinMeasurementTable.Find(r => r.GetValue("SMPID").Equals(subRow.GetValue("PARSMPID")));
                                if (parentRow is object)
                                {
                                    // Sub rows of one type are grouped into a single measurement
                                    // per parent row, created when its first row arrives.
                                    var existingSubMeasurement = parentRow.SubMeasurements.Find(sm => sm.DATTYPE == subMeasurement.DATTYPE);
                                    if (existingSubMeasurement is null)
                                    {
                                        existingSubMeasurement = new GeODinMeasurement()
                                        {
                                            DATTYPE = subMeasurement.DATTYPE
                                        };
                                        existingSubMeasurement.GeODinMeasurementTable.Add(subRow);
                                        parentRow.SubMeasurements.Add(existingSubMeasurement);
                                    }
                                    else
                                    {
                                        existingSubMeasurement.GeODinMeasurementTable.Add(subRow);
                                    }
                                }
                            }
                        }
                    }
                }
                catch
                {
                    throw;
                }
            }
            catch (Exception ex)
            {
                // All failures leave as errorLoadScreenMeasurements.
                throw new Exception(Language.Language.GetText("errorLoadScreenMeasurements"), ex);
            }
        }

        /// <summary>
        /// Same flow as GetScreenMeasurements for one sample: the Samples tab's investigation type
        /// and the sample SERNO form the INVID, top-level types attach to the sample and sub types
        /// to their parent rows.
        /// </summary>
        public static void GetSampleMeasurements(GeODinDatabase Database, GeODinProject GProject, GeODinObject GObject, GeODinSample GSample, ObjectTypeTables ObjectType, bool IncludeNull = false, params Tuple<string, string>[] DataTypes)
        {
            try
            {
                if (Database is null)
                {
                    throw new ArgumentNullException(nameof(Database));
                }
                if (GProject is null)
                {
                    throw new ArgumentNullException(nameof(GProject));
                }
                if (GObject is null)
                {
                    throw new ArgumentNullException(nameof(GObject));
                }
                if (GSample is null)
                {
                    throw new ArgumentNullException(nameof(GSample));
                }
                if (ObjectType is null)
                {
                    throw new ArgumentNullException(nameof(ObjectType));
                }
                try
                {
                    // Get sample investigation type
                    string investigationType = ObjectType.GetInvestigationTypeByTabType(TabType.Samples);
                    // Without a sample investigation type there is nothing to read.
                    if (investigationType is null)
                    {
                        return;
                    }

                    // An empty DataTypes list means every type registered for the investigation
                    // type.
                    var dataTypes = DataTypes.ToList();
                    if (dataTypes.Count == 0)
                    {
                        dataTypes = GetDataTypes(Database, investigationType);
                    }
                    foreach (string datatype in (from d in dataTypes
                                                 where string.IsNullOrEmpty(d.Item2) || d.Item1.Equals(d.Item2)
                                                 select d.Item1).ToList())
                    {
                        // A sample with SERNO 15 yields the serial "015" at the end of the INVID.
                        GeODinMeasurement measurement = GetMeasurement(
                            Database,
                            datatype,
                            $"{GProject.PRJ_ID}{GObject.LOCID:D4}{investigationType}{GSample.SERNO:D3}",
                            IncludeNull);
                        if (measurement.GeODinMeasurementTable.Count == 0)
                        {
                            continue;
                        }
                        // Attached first, so sub rows added below show up on the sample's
                        // measurement.
                        GSample.AddMeasurement(measurement);
                        // get all submeasurements
                        foreach (string subDatatype in (from d in dataTypes
                                                        where d.Item2 == datatype && !d.Item1.Equals(d.Item2)
                                                        select d.Item1).ToList())
                        {
                            GeODinMeasurement subMeasurement = GetMeasurement(
                                Database,
                                subDatatype,
                                $"{GProject.PRJ_ID}{GObject.LOCID:D4}{investigationType}{GSample.SERNO:D3}",
                                IncludeNull,
                                true);
                            foreach (GeODinMeasurementRow subRow in subMeasurement.GeODinMeasurementTable)
                            {
                                // Sub rows link to parent rows by PARSMPID, as for screens;
                                // unmatched sub rows are dropped.
                                GeODinMeasurementRow parentRow = measurement.GeODinMeasurementTable.Find(r => r.GetValue("SMPID").Equals(subRow.GetValue("PARSMPID")));
                                if (parentRow is object)
                                {
                                    var existingSubMeasurement = parentRow.SubMeasurements.Find(sm => sm.DATTYPE == subMeasurement.DATTYPE);
                                    if (existingSubMeasurement is null)
                                    {
                                        existingSubMeasurement = new GeODinMeasurement()
                                        {
                                            DATTYPE = subMeasurement.DATTYPE
                                        };
                                        existingSubMeasurement.GeODinMeasurementTable.Add(subRow);
                                        parentRow.SubMeasurements.Add(existingSubMeasurement);
                                    }
                                    else
                                    {
                                        existingSubMeasurement.GeODinMeasurementTable.Add(subRow);
                                    }
                                }
                            }
                        }
                    }
                }
                catch
                {
                    throw;
                }
            }
            catch (Exception ex)
            {
                // All failures leave as errorLoadSampleMeasurements.
                throw new Exception(Language.Language.GetText("errorLoadSampleMeasurements"), ex);
            }
        }

        /// <summary>
        /// Read measurement of GeODin database and store them in a list
        /// </summary>
        /// <param name="Database"></param>
        /// <param name="DATTYPE"></param>
        /// <param name="INVID"></param>
        public static GeODinMeasurement GetMeasurement(GeODinDatabase Database, string DATTYPE, string INVID, bool IncludeNull = false, bool IsSubDataType = false)
        {
            // Always returns a measurement tagged with DATTYPE; its table is empty when no rows
            // match, which callers test before keeping it.
            GeODinMeasurement result = new GeODinMeasurement()
            {
                DATTYPE = DATTYPE
            };
            DataTable dataTable = new DataTable();
            // {0} is replaced by DATTYPE to name the data type's TAB01 table; the join keeps only
            // rows registered under the same INVID and SMPID.
            string sql = "SELECT GEODIN_MES_{0}TAB01.* FROM GEODIN_MES_MESREG INNER JOIN GEODIN_MES_{0}TAB01 ON GEODIN_MES_MESREG.INVID = GEODIN_MES_{0}TAB01.INVID AND GEODIN_MES_MESREG.SMPID = GEODIN_MES_{0}TAB01.SMPID WHERE GEODIN_MES_MESREG.INVID = ?";
            if (IsSubDataType)
                {
                // Sub data types also select PARSMPID so callers can link rows to their parents.
                sql = "SELECT GEODIN_MES_MESREG.PARSMPID, GEODIN_MES_{0}TAB01.* FROM GEODIN_MES_MESREG INNER JOIN GEODIN_MES_{0}TAB01 ON GEODIN_MES_MESREG.INVID = GEODIN_MES_{0}TAB01.INVID AND GEODIN_MES_MESREG.SMPID = GEODIN_MES_{0}TAB01.SMPID WHERE GEODIN_MES_MESREG.INVID = ?";
            }
            try
            {
                // Each call opens its own connection, so reading many data types opens one
                // connection per type.
                using (UniConnection dbConnection = new UniConnection(Database.DBConnection.ConnectionString))
                {
                    dbConnection.Open();
                    try
                    {
                        using UniCommand dbCommand = new UniCommand(string.Format(sql, DATTYPE), dbConnection);
                        dbCommand.Parameters.Add("INVID", INVID);

                        using UniDataAdapter uniDataAdapter = new UniDataAdapter(dbCommand);
                        // Measurement data
                        uniDataAdapter.Fill(dataTable);

                        // One GeODinMeasurementRow per database row, in query order.
                        foreach (DataRow dataRow in dataTable.Rows)
                        {
                            GeODinMeasurementRow measurementRow = new GeODinMeasurementRow();
                            foreach (DataColumn dc in dataTable.Columns)
                            {
                                // INVID and INVTYPE are left out of each row; the caller already
                                // holds the INVID it passed in.
                                if (dc.ColumnName != "INVID" && dc.ColumnName != "INVTYPE")
                                {
                                    if (IncludeNull || (!(dataRow[dc.ColumnName] is null) && dataRow[dc.ColumnName] != DBNull.Value))
                                    {
                                        measurementRow.AddColumn(dc.ColumnName, dc.DataType, dataRow[dc.ColumnName], ImportStatus.ImportStatusNoAction);
                                    }
                                }
                            }
                            // Added even when every column was null and skipped, which leaves an
                            // empty row.
                            result.GeODinMeasurementTable.Add(measurementRow);
                        }
                    }
                    finally
                    {
                        dbConnection.Close();
                    }
                }
            }
            catch
            {
                // Rethrown unchanged; this method adds no message of its own.
                throw;
            }
            finally
            {
                // Disposed on success and failure alike; the values have already been handed to
                // the measurement rows.
                dataTable.Dispose();
            }
            return result;
        }

        /// <summary>
        /// Read measurement of GeODin database and store them in a list
        /// </summary>
        /// <param name="Database"></param>
        /// <param name="DATTYPE"></param>
        /// <param name="PARSMPID"></param>
        public static GeODinMeasurement GetMeasurement(GeODinDatabase Database, string DATTYPE, int PARSMPID, bool IncludeNull = false)
        {
            // Same column handling as the INVID overload but filtered on the registry's PARSMPID,
            // so it returns the children of one parent row; GetSubMeasurement uses it.
            GeODinMeasurement result = new GeODinMeasurement()
            {
                DATTYPE = DATTYPE
            };
            DataTable dataTable = new DataTable();
            string sql = "SELECT GEODIN_MES_{0}TAB01.* FROM GEODIN_MES_MESREG INNER JOIN GEODIN_MES_{0}TAB01 ON GEODIN_MES_MESREG.INVID = GEODIN_MES_{0}TAB01.INVID AND GEODIN_MES_MESREG.SMPID = GEODIN_MES_{0}TAB01.SMPID WHERE GEODIN_MES_MESREG.PARSMPID = ?";
            try
            {
                using (UniConnection dbConnection = new UniConnection(Database.DBConnection.ConnectionString))
                {
                    dbConnection.Open();
                    try
                    {
                        using UniCommand dbCommand = new UniCommand(string.Format(sql, DATTYPE), dbConnection);
                        // PARSMPID is bound as an int parameter.
                        dbCommand.Parameters.Add("PARSMPID", PARSMPID);

                        using UniDataAdapter uniDataAdapter = new UniDataAdapter(dbCommand);
                        // Measurement data
                        uniDataAdapter.Fill(dataTable);

                        foreach (DataRow dataRow in dataTable.Rows)
                        {
                            GeODinMeasurementRow measurementRow = new GeODinMeasurementRow();
                            foreach (DataColumn dc in dataTable.Columns)
                            {
                                if (dc.ColumnName != "INVID" && dc.ColumnName != "INVTYPE")
                                {
                                    if (IncludeNull || (!(dataRow[dc.ColumnName] is null) && dataRow[dc.ColumnName] != DBNull.Value))
                                    {
                                        measurementRow.AddColumn(dc.ColumnName, dc.DataType, dataRow[dc.ColumnName], ImportStatus.ImportStatusNoAction);
                                    }
                                }
                            }
                            result.GeODinMeasurementTable.Add(measurementRow);
                        }
                    }
                    finally
                    {
                        dbConnection.Close();
                    }
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                dataTable.Dispose();
            }
            return result;
        }
        
        [Obsolete]
        private static List<string> GetObjectTable(GeODinDatabase Database, string LOCTYPE, TabType TABTYPE, List<TabOpt> TABOPT)
        {
            // Thrown before the try, so it is not wrapped.
            if (Database is null)
            {
                throw new ArgumentNullException(nameof(Database));
            }
            var result = new List<string>();
            // Lists the table descriptors registered for a location type and tab type together
            // with their TAB_OPT value.
            string sql = "SELECT GEODIN_SYS_LOCTABTY.TAB_DESC, GEODIN_SYS_LOCTABTY.TAB_OPT FROM GEODIN_SYS_LOCTABS INNER JOIN GEODIN_SYS_LOCTABTY ON GEODIN_SYS_LOCTABS.TAB_DESC = GEODIN_SYS_LOCTABTY.TAB_DESC WHERE GEODIN_SYS_LOCTABS.GEN_DESC = ? AND GEODIN_SYS_LOCTABTY.TAB_TYPE = ?";
            try
            {
                UniConnection dbConnection = new UniConnection(Database.DBConnection.ConnectionString);
                dbConnection.Open();
                try
                {
                    try
                    {
                        using UniCommand dbCommand = new UniCommand(sql, dbConnection);
                        dbCommand.Parameters.Add(new UniParameter("GEN_DESC", LOCTYPE));
                        // TAB_TYPE is passed as the enum's integer value.
                        dbCommand.Parameters.Add(new UniParameter("TAB_TYPE", (int)TABTYPE));

                        // The reader is closed in its finally and the connection in the outer one.
                        UniDataReader dataReader = dbCommand.ExecuteReader();
                        try
                        {
                            while (dataReader.Read())
                            {
                                // A table qualifies only when its decoded options contain every
                                // requested option; an empty TABOPT list accepts every table.
                                bool tabOpts = true;
                                // HelperClass.GetTableOptions turns the stored TAB_OPT integer
                                // into a list of options.
                                List<TabOpt> opts = HelperClass.GetTableOptions(dataReader.GetInt32(1));
                                foreach (TabOpt tabOpt in TABOPT)
                                {
                                    if (!opts.Contains(tabOpt))
                                    {
                                        tabOpts = false;
                                        break;
                                    }
                                }
                                if (tabOpts)
                                {
                                    // Qualifying descriptors are collected in query order;
                                    // duplicates from the join are kept.
                                    result.Add(dataReader.GetString(0));
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            throw new Exception("Error: Read data", ex);
                        }
                        finally
                        {
                            dataReader.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Read failures are wrapped twice with the same text, then once more as a
                        // connection error.
                        throw new Exception("Error: Read data", ex);
                    }
                }
                finally
                {
                    dbConnection.Close();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Can not connect to database.", ex);
            }
            return result;
        }

        [Obsolete]
        private static List<string> GetObjectTable(GeODinDatabase Database, string LOCTYPE, TabType TAB_TYPE)
        {
            // Same query without option filtering; every TAB_DESC row is returned.
            var result = new List<string>();
            string sql = "SELECT GEODIN_SYS_LOCTABTY.TAB_DESC FROM GEODIN_SYS_LOCTABS INNER JOIN GEODIN_SYS_LOCTABTY ON GEODIN_SYS_LOCTABS.TAB_DESC = GEODIN_SYS_LOCTABTY.TAB_DESC WHERE GEODIN_SYS_LOCTABS.GEN_DESC = ? AND GEODIN_SYS_LOCTABTY.TAB_TYPE = ?";
            try
            {
                UniConnection dbConnection = new UniConnection(Database.DBConnection.ConnectionString);
                dbConnection.Open();
                try
                {
                    try
                    {
                        using UniCommand dbCommand = new UniCommand(sql, dbConnection);
                        dbCommand.Parameters.Add(new UniParameter("GEN_DESC", LOCTYPE));
                        dbCommand.Parameters.Add(new UniParameter("TAB_TYPE", (int)TAB_TYPE));

                        UniDataReader dataReader = dbCommand.ExecuteReader();
                        try
                        {
                            while (dataReader.Read())
                            {
                                result.Add(dataReader.GetString(0));
                            }
                        }
                        catch (Exception ex)
                        {
                            throw new Exception("Error: Read data", ex);
                        }
                        finally
                        {
                            dataReader.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Error: Read data", ex);
                    }
                }
                finally
                {
                    dbConnection.Close();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Can not connect to database.", ex);
            }
            return result;
        }

        /// <summary>
        /// Gets data from database
        /// </summary>
        /// <param name="OData"></param>
        /// <param name="GObject"></param>
        /// <param name="TableName"></param>
        private static void GetObjectData(GeODinDatabase Database, GeODinProject GProject, GeODinObject GObject, DataTable OData, string TableName, string GEODINGUID = null)
        {
            // Fills the caller's DataTable, which the caller owns and disposes; Fill appends rows
            // to any already in it.
            try
            {
                UniConnection dbConnection = new UniConnection(Database.DBConnection.ConnectionString);
                // Opened per call; the finally closes it even when Fill throws.
                dbConnection.Open();
                try
                {
                    try
                    {
                        using UniCommand dbCommand = new UniCommand();
                        dbCommand.Connection = dbConnection;
                        // Object data
                        // check if query is made with GEODINGUID
                        if (string.IsNullOrEmpty(GEODINGUID))
                        {
                            // TableName is formatted into GEODIN_LOC_{0}; rows are selected by
                            // project id and the object's LOCID, so GObject.LOCID must already be
                            // set, as GetObjects does.
                            dbCommand.CommandText = string.Format(CultureInfo.InvariantCulture, "SELECT * FROM GEODIN_LOC_{0} WHERE PRJ_ID = ? AND LOCID = ?", TableName);
                            dbCommand.Parameters.Add(new UniParameter("PRJ_ID", GProject.PRJ_ID));
                            dbCommand.Parameters.Add(new UniParameter("LOCID", GObject.LOCID));
                        }
                        else
                        {
                            // A GEODINGUID selects by that column alone, ignoring project and
                            // object.
                            dbCommand.CommandText = string.Format(CultureInfo.InvariantCulture, "SELECT * FROM GEODIN_LOC_{0} WHERE GEODINGUID = ?", TableName);
                            dbCommand.Parameters.Add(new UniParameter("GEODINGUID", GEODINGUID));
                        }

                        UniDataAdapter uniDataAdapter = new UniDataAdapter(dbCommand);
                        uniDataAdapter.Fill(OData);
                        uniDataAdapter.Dispose();
                    }
                    catch (Exception ex)
                    {
                        // Query errors are wrapped twice: "Can not read" inside "Can not connect".
                        throw new Exception("Can not read data from database.", ex);
                    }
                }
                finally
                {
                    dbConnection.Close();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Can not connect to database.", ex);
            }
        }

        /// <summary>
        /// Returns (data type, related data type) pairs for an investigation type, ordered by data
        /// type; the second item is null when no relation row exists.
        /// </summary>
        private static List<Tuple<string, string>> GetDataTypes(GeODinDatabase Database, string INVTYPE)
        {
            var result = new List<Tuple<string, string>>();
            // A null database yields an empty list, so callers loop over no data types.
            if (Database is null)
            {
                return result;
            }
            // Opened before the try, so an Open failure propagates unwrapped.
            UniConnection dbConnection = new UniConnection(Database.DBConnection.ConnectionString);
            dbConnection.Open();
            try
            {
                string sql = "SELECT GEODIN_SYS_INVTABS.DAT_TYPE, GEODIN_SYS_DATRELAT.DAT_TYPE, GEODIN_SYS_DATTYPES.DAT_OPT FROM(GEODIN_SYS_INVTABS LEFT JOIN GEODIN_SYS_DATRELAT ON GEODIN_SYS_INVTABS.DAT_TYPE = GEODIN_SYS_DATRELAT.RELAT_NAME) LEFT JOIN GEODIN_SYS_DATTYPES ON GEODIN_SYS_INVTABS.DAT_TYPE = GEODIN_SYS_DATTYPES.DAT_TYPE WHERE INV_TYPE=? ORDER BY GEODIN_SYS_INVTABS.DAT_TYPE";
                // GetSchema opens a second connection while this one is open. Without
                // GEODIN_SYS_DATRELAT the query selects null as the second column, so every type
                // counts as top-level for the callers.
                if (!(from r in GetSchema(Database).AsEnumerable()
                      select r.Field<string>("TABLE_NAME")).Distinct().ToList().Contains("GEODIN_SYS_DATRELAT"))
                    {
                    sql = "SELECT GEODIN_SYS_INVTABS.DAT_TYPE, null, GEODIN_SYS_DATTYPES.DAT_OPT FROM GEODIN_SYS_INVTABS LEFT JOIN GEODIN_SYS_DATTYPES ON GEODIN_SYS_INVTABS.DAT_TYPE = GEODIN_SYS_DATTYPES.DAT_TYPE WHERE INV_TYPE=? ORDER BY GEODIN_SYS_INVTABS.DAT_TYPE";
                }
                using UniCommand dbCommand = new UniCommand(sql, dbConnection);
                dbCommand.Parameters.Add("INV_TYPE", INVTYPE);
                UniDataReader dataReader = dbCommand.ExecuteReader();
                try
                {
                    while (dataReader.Read())
                    {
                        // GetValue is tested for DBNull before GetString, which would throw on a
                        // null column.
                        result.Add(new Tuple<string, string>(dataReader.GetString(0), dataReader.GetValue(1) == DBNull.Value ? null : dataReader.GetString(1)));
                    }
                }
                finally
                {
                    dataReader.Close();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Can not read data types from database.", ex);
            }
            finally
            {
                dbConnection.Close();
            }
            return result;
        }

        public static ObservableCollection<TGClass_DataTypeField> GetDataType(GeODinDatabase Database, string DATTYPE)
        {
            // A null database yields an empty collection.
            var result = new ObservableCollection<TGClass_DataTypeField>();
            if (Database is null)
            {
                return result;
            }
            UniConnection dbConnection = new UniConnection(Database.DBConnection.ConnectionString);
            dbConnection.Open();
            try
            {
                DataTable dataTable = new DataTable();
                UniDataAdapter dataAdapter = new UniDataAdapter("SELECT * FROM GEODIN_SYS_MESSTRS", dbConnection);
                dataAdapter.Fill(dataTable);
                // The whole system table is loaded, then filtered in memory by a LIKE prefix on
                // TAB_DESC; DATTYPE "AB" keeps rows whose TAB_DESC starts with "AB".
                DataRow[] rows = dataTable.Select($"TAB_DESC like '{DATTYPE}%'");
                foreach (DataRow row in rows)
                {
                    // Text columns map DBNull to empty strings; the four integer columns are
                    // unboxed with (int), so they must hold non-null Int32 values.
                    result.Add(new TGClass_DataTypeField()
                    {
                        FIELD_NAME = row["FIELD_NAME"].Equals(DBNull.Value) ? string.Empty : (string)row["FIELD_NAME"],
                        FIELD_TYPE = row["FIELD_TYPE"].Equals(DBNull.Value) ? string.Empty : (string)row["FIELD_TYPE"],
                        FIELD_LEN = (int)row["FIELD_LEN"],
                        FIELD_DEC = (int)row["FIELD_DEC"],
                        FIELD_CNT = (int)row["FIELD_CNT"],
                        FIELD_OPT = (int)row["FIELD_OPT"],
                        FIELD_LONG = row["FIELD_LONG"].Equals(DBNull.Value) ? string.Empty : (string)row["FIELD_LONG"],
                        FIELD_DIC = row["FIELD_DIC"].Equals(DBNull.Value) ? string.Empty : (string)row["FIELD_DIC"],
                        FIELD_GRP = row["FIELD_GRP"].Equals(DBNull.Value) ? string.Empty : (string)row["FIELD_GRP"],
                        FIELD_UNIT = row["FIELD_UNIT"].Equals(DBNull.Value) ? string.Empty : (string)row["FIELD_UNIT"],
                        FIELD_FMT = row["FIELD_FMT"].Equals(DBNull.Value) ? string.Empty : (string)row["FIELD_FMT"],
                        FIELD_DEF = row["FIELD_DEF"].Equals(DBNull.Value) ? string.Empty : (string)row["FIELD_DEF"]
                    });
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Can not read data types from database.", ex);
            }
            finally
            {
                dbConnection.Close();
            }
            return result;
        }

        public static string GetInvTypeByName(GeODinDatabase Database, string INVNAME)
        {
            // Stays empty when the database is null or no investigation type has that name.
            string result = string.Empty;
            if (Database is null)
            {
                return result;
            }
            UniConnection dbConnection = new UniConnection(Database.DBConnection.ConnectionString);
            dbConnection.Open();
            try
            {
                string sql = "SELECT GEODIN_SYS_INVTYPES.INV_TYPE FROM GEODIN_SYS_INVTYPES WHERE GEODIN_SYS_INVTYPES.INV_NAME = ?;";
                using UniCommand dbCommand = new UniCommand(sql, dbConnection);
                dbCommand.Parameters.Add(new UniParameter("INV_NAME", INVNAME));
                UniDataReader dataReader = dbCommand.ExecuteReader();
                try
                {
                    // Reads every matching row and keeps the last one's INV_TYPE.
                    while (dataReader.Read())
                    {
                        result = dataReader.GetString(0);
                    }
                }
                finally
                {
                    dataReader.Close();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Can not read data types from database.", ex);
            }
            finally
            {
                dbConnection.Close();
            }
            return result;
        }

        public static List<string> GetDataTypeByInvType(GeODinDatabase Database, string InvType)
        {
            // Empty when the database is null or the investigation type has no tables.
            List<string> result = new List<string>();
            if (Database is null)
            {
                return result;
            }
            UniConnection dbConnection = new UniConnection(Database.DBConnection.ConnectionString);
            dbConnection.Open();
            try
            {
                // Returns the bare DAT_TYPE names, without the relation information GetDataTypes
                // adds.
                string sql = "SELECT DAT_TYPE FROM GEODIN_SYS_INVTABS WHERE GEODIN_SYS_INVTABS.INV_TYPE = ?;";
                using UniCommand dbCommand = new UniCommand(sql, dbConnection);
                dbCommand.Parameters.Add(new UniParameter("INV_TYPE", InvType));
                UniDataReader dataReader = dbCommand.ExecuteReader();
                try
                {
                    while (dataReader.Read())
                    {
                        result.Add(dataReader.GetString(0));
                    }
                }
                finally
                {
                    dataReader.Close();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Can not read data types from database.", ex);
            }
            finally
            {
                dbConnection.Close();
            }
            return result;
        }

        #region  Helper functions

        /// <summary>
        /// Compares one model field with one row column and sets its status; the model value
        /// changes only when it was null.
        /// </summary>
        private static void CheckField(GeODinGeneralDataField Field, DataRow Row, string ColumnName)
        {
            // check variable
            if (Field.FieldValue is null && !Row[ColumnName].Equals(DBNull.Value))
            {
                // Model null and row 5: the field takes 5 and is marked Modified.
                Field.FieldValue = Row[ColumnName];
                Field.FieldStatus = ImportStatus.ImportStatusModified;
            }
            else if ((Field.FieldValue is null && Row[ColumnName].Equals(DBNull.Value)) || Field.FieldValue.Equals(Row[ColumnName]))
            {
                // Both empty, or model 5 and row 5, give NoAction. Equals runs on the boxed model
                // value, so 5 as int against 5 as short counts as different.
                Field.FieldStatus = ImportStatus.ImportStatusNoAction;
            }
            else
            {
                // Model 5 and row 7, or model 5 and row DBNull, are marked Modified while the
                // model keeps 5.
                Field.FieldStatus = ImportStatus.ImportStatusModified;
            }
        }

        #endregion

        #endregion  Methods
    }
}
