/*
 * Writes an in-memory GeODin data tree into a GeODin database through one shared static Devart
 * UniConnection. UpdateDatabase opens the connection and walks the projects, then each project's
 * objects. For each object it handles ground descriptions, samples, measurements, boreholes,
 * flushings, backfills, well casings, screens, special features and additional tables, choosing a
 * private Import or Update helper by each item's ImportStatus. Every helper builds parameterized
 * SQL with ? placeholders on the shared connection. Most items that are written are then set to
 * IMPORTED. Failures are caught per item and passed to ProcessError so the walk goes on, and the
 * connection is closed at the end.
 */
using QuareTix.ElriMex.JSONClasses;
using QuareTix.GeODin.JSONClasses;
using QuareTix.GeODin.StructureClasses;
using QuareTix.Language;
using Devart.Data.Universal;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;

namespace QuareTix.GeODin.DatabaseCommunication
{
    /// <summary>
    /// All members are static and share one DatabaseConnection, so only one database can be written
    /// at a time. Every helper below assumes that SetDatabaseConnection and OpenConnection have
    /// already run. UpdateDatabase does both itself, but callers of the public ImportMeasurement or
    /// UpdateMeasurement must do them first.
    /// </summary>
    public static class DatabaseWriter
    {

        /// <summary>
        /// Column that UpdateMeasurementRow uses to find the row to change in a
        /// GEODIN_MES_{DATTYPE}TAB01 table. It goes into the WHERE clause, is left out of the SET
        /// list by a case-insensitive match, and its value is read from the row being updated. With
        /// the default SMPID the statement ends in WHERE SMPID = ?. The name is placed into the SQL
        /// text as it stands, so it must be a column present both in the row and in the table.
        /// </summary>
        public static string MeasurementUpdateColumn { get; set; } = "SMPID";
        /// <summary>
        /// When true, UpdateMeasurementRow first rewrites SMPNAME and SMPDATE of the
        /// GEODIN_MES_MESREG row with the row's SMPID, then updates the data table. When false,
        /// only the data table changes. Both statements run in the same transaction either way.
        /// </summary>
        public static bool MeasurementUpdateMesreg { get; set; } = true;

        /// <summary>
        /// Raised for every failure caught during a run. The sender is a short tag string such as
        /// "ObjectImportError" naming the level that failed, and the argument is the wrapped
        /// exception. Its inner exception often carries the command text from
        /// DBHelper.CommandToString. Because it is raised with ?.Invoke, failures vanish when
        /// nobody has subscribed.
        /// </summary>
        public static event EventHandler<Exception> ProcessError;
        /// <summary>
        /// Raised with a localized, formatted progress message after each successful write. The
        /// sender is null at every call site in this class, and with no subscriber nothing happens.
        /// </summary>
        public static event EventHandler<string> ProcessInformation;
        /// <summary>
        /// Raised when data is skipped or only partly written. One case is an object type with no
        /// installed tables, where the sender is null. The other is a tablized description or layer
        /// with changed or deleted fields that the update does not store, where the sender is that
        /// description or layer.
        /// </summary>
        public static event EventHandler<string> ProcessWarning;
        /// <summary>
        /// Lets a caller check before a run whether anyone listens, since an unhandled ProcessError
        /// otherwise drops failure details without trace.
        /// </summary>
        public static bool IsErrorHandlerRegistered()
        {
            if (ProcessError != null) return true;
            else return false;
        }

        /// <summary>
        /// Same check as IsErrorHandlerRegistered, for the warning event that reports skipped
        /// object types and unwritten tablized fields.
        /// </summary>
        public static bool IsWarningHandlerRegistered()
        {
            if (ProcessWarning != null) return true;
            else return false;
        }

        /// <summary>
        /// Same check for the information event; without a listener the progress messages are built
        /// but never delivered.
        /// </summary>
        public static bool IsInformationHandlerRegistered()
        {
            if (ProcessInformation != null) return true;
            else return false;
        }

        /// <summary>
        /// The one connection every command in this class runs on. It is null until
        /// SetDatabaseConnection is called; OpenConnection and CloseConnection then do nothing.
        /// Helpers that call BeginTransaction or assign it to a command need it set and open.
        /// </summary>
        static UniConnection DatabaseConnection { get; set; }

        /// <summary>
        /// Creates a new, not yet opened UniConnection from the given string and stores it as the
        /// shared connection. Any exception from the constructor is passed on unchanged to the
        /// caller.
        /// </summary>
        public static void SetDatabaseConnection(string ConnectionString)
        {
            try
            {
                DatabaseConnection = new UniConnection(ConnectionString);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Opens the shared connection if one was set; the null-conditional call makes this a no-op
        /// when none exists.
        /// </summary>
        public static void OpenConnection()
        {
            try
            {
                DatabaseConnection?.Open();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Closes the shared connection if one was set. UpdateDatabase calls this in its finally
        /// block, so it also runs after failures.
        /// </summary>
        public static void CloseConnection()
        {
            try
            {
                DatabaseConnection?.Close();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Imports one whole GeODinDatabase. The connection string comes from
        /// Database.DBConnection, so it replaces any connection set before this call. Errors are
        /// caught separately for each project, object, item and measurement and passed to
        /// ProcessError, so one failing object does not stop the rest. SMPID is a running counter
        /// passed by reference to every ImportMeasurement call in the run, which keeps new
        /// measurement IDs rising across objects.
        /// </summary>
        public static void UpdateDatabase(GeODinDatabase Database)
        {
            if (Database == null) throw new ArgumentNullException(nameof(Database));

            // Set and opened before the try block, so an error while opening escapes to the caller
            // without reaching the finally that closes.
            SetDatabaseConnection(Database.DBConnection.ConnectionString);
            OpenConnection();

            // Starts at 0. ImportMeasurement lifts it to the stored MAX(SMPID) before numbering,
            // so 0 only stays in effect while the registry table is empty.
            int SMPID = 0;

            try
            {
                foreach (GeODinProject project in Database.Projects)
                {
                    // A failure anywhere inside one project, including in its objects' outer
                    // handling, is reported as ProjectImportError, and the loop moves on to the
                    // next project.
                    try
                    {
                        // The project row is handled before any of its objects. A DELETE only
                        // removes the LOCPRMGR row: the status stays DELETE, and the project's
                        // objects are still walked below.
                        if (project.Status == ImportStatus.NEW)
                        {
                            ImportProject(Database, project);
                            project.SetStatus(ImportStatus.IMPORTED);
                        }
                        else if (project.Status == ImportStatus.UPDATE)
                        {
                            UpdateProject(Database, project);
                            project.SetStatus(ImportStatus.IMPORTED);
                        }
                        else if (project.Status == ImportStatus.DELETE)
                        {
                            DeleteProject(Database, project);
                        }

                        // Objects are walked whatever the project's status, IMPORTED included.
                        // Each child list is visited on every run, and the children's own statuses
                        // decide what gets written.
                        foreach (GeODinObject geodinObject in project.Objects)
                        {
                            try
                            {
                                // Looks up the installed table set for the object's location type.
                                // An empty TableStructures list means none of the type's tables
                                // exist in this database. The whole object, with all its children,
                                // is then skipped with a localized warning naming the LOCTYPE.
                                ObjectTypeTables ObjectType = HelperClass.ObjectTypeTables(geodinObject.LOCTYPE);
                                if (ObjectType.TableStructures.Count == 0)
                                {
                                    ProcessWarning?.Invoke(null, string.Format(CultureInfo.InvariantCulture, Language.Language.GetText("warningObjectTypeNotInstalled"), geodinObject.LOCTYPE));
                                    continue;
                                }

                                // NEW objects are inserted and UPDATE objects changed, and both
                                // are then marked IMPORTED. Any other status falls through, so
                                // only the object's children are looked at.
                                if (geodinObject.Status == ImportStatus.NEW)
                                {
                                    ImportObject(Database, project, geodinObject, ObjectType);
                                    geodinObject.SetStatus(ImportStatus.IMPORTED);
                                }
                                else if (geodinObject.Status == ImportStatus.UPDATE)
                                {
                                    UpdateObject(Database, project, geodinObject, ObjectType);
                                    geodinObject.SetStatus(ImportStatus.IMPORTED);
                                }

                                // A description is handled when it has no general data or is not
                                // yet IMPORTED. One whose GeODinClass is already IMPORTED is
                                // skipped. Each kind (XML, Table, Tablized) goes to its own
                                // writer. The description is marked IMPORTED only after that
                                // writer returns. An exception escapes to the object-level catch,
                                // which also skips the object's samples and all later lists.
                                foreach (GeODinGroundDescription geodinGroundDescription in geodinObject.GroundDescriptions)
                                {
                                    if (geodinGroundDescription.GeneralData.Count <= 0 || geodinGroundDescription.Status != ImportStatus.IMPORTED)
                                    {
                                        if (geodinGroundDescription.GeODinClass != null && geodinGroundDescription.GeODinClass.Status == ImportStatus.IMPORTED)
                                        {
                                            continue;
                                        }
                                        if (geodinGroundDescription.DType == DescriptionType.XML)
                                        {
                                            // XML descriptions get the fixed values RECID 1 and
                                            // GCLASSID 1270 before writing. SetValue is used when
                                            // the column exists and AddColumn with an Int32 column
                                            // otherwise, so the value is present either way.
                                            // ImportXMLGroundDescription then binds the RECID and
                                            // GCLASSID properties.
                                            List<string> Columns = geodinGroundDescription.GetColumns();
                                            if (Columns.Contains("RECID")) geodinGroundDescription.SetValue("RECID", 1);
                                            else geodinGroundDescription.AddColumn("RECID", typeof(Int32), 1);
                                            if (Columns.Contains("GCLASSID")) geodinGroundDescription.SetValue("GCLASSID", 1270);
                                            else geodinGroundDescription.AddColumn("GCLASSID", typeof(Int32), 1270);

                                            // For XML data, the status of the attached GeODinClass
                                            // chooses between insert and update, not the
                                            // description's own status.
                                            if (geodinGroundDescription.GeODinClass.Status == ImportStatus.NEW)
                                            {
                                                ImportXMLGroundDescription(Database, project, geodinObject, geodinGroundDescription, ObjectType);
                                            }
                                            else if (geodinGroundDescription.GeODinClass.Status == ImportStatus.UPDATE)
                                            {
                                                UpdateXMLGroundDescription(Database, project, geodinObject, geodinGroundDescription, ObjectType);
                                            }
                                        }
                                        else if (geodinGroundDescription.DType == DescriptionType.Table)
                                        {
                                            // Table descriptions insert only layers marked NEW,
                                            // into the table named by the description's
                                            // StructureDescriptor. Layers with other statuses are
                                            // not updated here.
                                            foreach (GeODinLayerData geodinLayerData in geodinGroundDescription.LayerData)
                                            {
                                                if (geodinLayerData.Status == ImportStatus.NEW)
                                                {
                                                    ImportTableGroundDescription(Database, project, geodinObject, geodinLayerData, ObjectType, geodinGroundDescription.StructureDescriptor);
                                                }
                                            }
                                        }
                                        else if (geodinGroundDescription.DType == DescriptionType.Tablized)
                                        {
                                            // Tablized descriptions first write the appearance
                                            // record and then each layer. Both go through the
                                            // generic tablized writers with different TabType
                                            // values, and layers add TabOpt.B to pick their table.
                                            if (geodinGroundDescription.Status == ImportStatus.NEW)
                                            {
                                                ImportTablizedGroundDescription(Database, project, geodinObject, geodinGroundDescription, ObjectType, TabType.BOREHOLE_TABLIZED_APPEARANCE);
                                            }
                                            else if (geodinGroundDescription.Status == ImportStatus.UPDATE)
                                            {
                                                UpdateTablizedGroundDescription(Database, project, geodinObject, geodinGroundDescription, ObjectType, TabType.BOREHOLE_TABLIZED_APPEARANCE);
                                                // UpdateTablizedGroundDescription only writes fields
                                                // whose status is NEW, so fields marked UPDATE or
                                                // DELETE are not stored. This check turns that into
                                                // a warning, with the description as sender.
                                                if ((from c in geodinGroundDescription.GeneralData where c.FieldStatus == ImportStatus.UPDATE || c.FieldStatus == ImportStatus.DELETE select c.FieldName).Count() > 0)
                                                {
                                                    ProcessWarning?.Invoke(geodinGroundDescription, Language.Language.GetText("warningChangeGroundDescription"));
                                                }
                                            }

                                            foreach (GeODinLayerData geodinLayerData in geodinGroundDescription.LayerData)
                                            {
                                                if (geodinLayerData.Status == ImportStatus.NEW)
                                                {
                                                    ImportTablizedGroundDescription(Database, project, geodinObject, geodinLayerData, ObjectType, TabType.BOREHOLE_TABLIZED_LAYER, TabOpt.B);
                                                }
                                                else if (geodinLayerData.Status == ImportStatus.UPDATE)
                                                {
                                                    UpdateTablizedGroundDescription(Database, project, geodinObject, geodinLayerData, ObjectType, TabType.BOREHOLE_TABLIZED_LAYER, TabOpt.B);
                                                    // Same warning for a layer: its UPDATE or DELETE
                                                    // fields were not written by the call above, and the
                                                    // layer itself is the sender.
                                                    if ((from c in geodinLayerData.GeneralData where c.FieldStatus == ImportStatus.UPDATE || c.FieldStatus == ImportStatus.DELETE select c.FieldName).Count() > 0)
                                                    {
                                                        ProcessWarning?.Invoke(geodinLayerData, Language.Language.GetText("warningChangeGroundDescription"));
                                                    }
                                                }
                                            }
                                        }
                                        // Reached only when the kind-specific writer returned. The
                                        // description is then passed over on a later run unless
                                        // its data or status is changed again.
                                        geodinGroundDescription.SetStatus(ImportStatus.IMPORTED);
                                    }
                                }

                                // Looked up once per object because every sample's INVID embeds
                                // it.
                                string InvestigationTypeSample = ObjectType.GetInvestigationTypeByTabType(TabType.BOREHOLE_SAMPLE);
                                foreach (GeODinSample geodinSample in geodinObject.Samples)
                                {
                                    // Sample INVID: project ID, LOCID padded to four digits, the
                                    // sample investigation type, then SERNO padded to three
                                    // digits. For example, a six-character PRJ_ID P00001, LOCID
                                    // 12, type SMP and SERNO 5 give P000010012SMP005.
                                    // ImportMeasurement later reads characters 10 to 12 as the
                                    // type, which lines up only when PRJ_ID has six characters and
                                    // LOCID four digits.
                                    string INVID = string.Format("{0}{1:D4}{2}{3:D3}", project.PRJ_ID, geodinObject.LOCID, InvestigationTypeSample, geodinSample.SERNO);
                                    try
                                    {
                                        // A failing sample write goes to the sample catch, which
                                        // also skips that sample's measurements. Each measurement
                                        // has its own catch, so one bad measurement does not stop
                                        // the others of the same sample.
                                        if (geodinSample.Status == ImportStatus.NEW)
                                        {
                                            ImportSample(Database, project, geodinObject, geodinSample, ObjectType);
                                            geodinSample.SetStatus(ImportStatus.IMPORTED);
                                        }
                                        else if (geodinSample.Status == ImportStatus.UPDATE)
                                        {
                                            UpdateSample(Database, project, geodinObject, geodinSample, ObjectType);
                                            geodinSample.SetStatus(ImportStatus.IMPORTED);
                                        }
                                        // Sample measurements go to ImportMeasurement whatever
                                        // their own status, as long as they have rows. The row
                                        // statuses inside decide what is inserted, updated or only
                                        // used as a parent.
                                        foreach (GeODinMeasurement geodinMeasurement in geodinSample.Measurements)
                                        {
                                            if (geodinMeasurement.GeODinMeasurementTable.Count > 0)
                                            {
                                                try
                                                {
                                                    ImportMeasurement(Database, geodinMeasurement, INVID, ref SMPID);
                                                }
                                                catch (Exception Ex)
                                                {
                                                    ProcessError?.Invoke("MeasurementImportError", Ex);
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception Ex)
                                    {
                                        ProcessError?.Invoke("SampleImportError", Ex);
                                    }
                                }
                                // Object-level measurements use the object INVID ending in 000,
                                // the same ID ImportObject writes to LOCREG. Only NEW or UPDATE
                                // measurements with rows are passed on.
                                foreach (GeODinMeasurement geodinMeasurement in geodinObject.Measurements)
                                {
                                    if (geodinMeasurement.GeODinMeasurementTable.Count > 0)
                                    {
                                        try
                                        {
                                            string INVID = string.Format("{0}{1:D4}{2}000", project.PRJ_ID, geodinObject.LOCID, ObjectType.GetInvestigationTypeByTabType(TabType.OBJECT));
                                            if (geodinMeasurement.Status == ImportStatus.NEW || geodinMeasurement.Status == ImportStatus.UPDATE)
                                            {
                                                ImportMeasurement(Database, geodinMeasurement, INVID, ref SMPID);
                                            }
                                        }
                                        catch (Exception Ex)
                                        {
                                            ProcessError?.Invoke("MeasurementImportError", Ex);
                                        }
                                    }
                                }

                                foreach (GeODinBorehole gBorehole in geodinObject.Boreholes)
                                {
                                    try
                                    {
                                        if (gBorehole.Status == ImportStatus.NEW)
                                        {
                                            // Only NEW boreholes are written. If another borehole
                                            // of this object has the same RECID, this one gets the
                                            // current maximum plus one first. For example, RECIDs
                                            // 1, 1, 2 become 3, 1, 2: the first 1 is counted twice
                                            // and moved, and the second 1 is then unique.
                                            if (geodinObject.Boreholes.Count(b => b.RECID == gBorehole.RECID) > 1) gBorehole.RECID = geodinObject.Boreholes.Max(b => b.RECID) + 1;
                                            ImportBorehole(Database, project, geodinObject, gBorehole, ObjectType);
                                            gBorehole.SetStatus(ImportStatus.IMPORTED);
                                        }
                                    }
                                    catch (Exception Ex)
                                    {
                                        ProcessError?.Invoke("BoreholeImportError", Ex);
                                    }
                                }
                                foreach (GeODinFlushing gFlushing in geodinObject.Flushings)
                                {
                                    try
                                    {
                                        if (gFlushing.Status == ImportStatus.NEW)
                                        {
                                            // Same in-memory RECID renumbering as for boreholes,
                                            // within this object's flushings only, before the NEW
                                            // flushing is inserted.
                                            if (geodinObject.Flushings.FindAll(b => b.RECID == gFlushing.RECID).Count > 1) gFlushing.RECID = geodinObject.Flushings.Max(b => b.RECID) + 1;
                                            ImportFlushing(Database, project, geodinObject, gFlushing, ObjectType);
                                            gFlushing.SetStatus(ImportStatus.IMPORTED);
                                        }
                                    }
                                    catch (Exception Ex)
                                    {
                                        ProcessError?.Invoke("FlushingImportError", Ex);
                                    }
                                }
                                foreach (GeODinBackfill gBackfill in geodinObject.Backfills)
                                {
                                    try
                                    {
                                        if (gBackfill.Status == ImportStatus.NEW)
                                        {
                                            // Same RECID rule for backfills. A failing backfill is
                                            // reported on its own, and the loop continues with the
                                            // next one.
                                            if (geodinObject.Backfills.FindAll(b => b.RECID == gBackfill.RECID).Count > 1) gBackfill.RECID = geodinObject.Backfills.Max(b => b.RECID) + 1;
                                            ImportBackfill(Database, project, geodinObject, gBackfill, ObjectType);
                                            gBackfill.SetStatus(ImportStatus.IMPORTED);
                                        }
                                    }
                                    catch (Exception Ex)
                                    {
                                        ProcessError?.Invoke("BackfillImportError", Ex);
                                    }
                                }
                                foreach (GeODinWellCasing gWellcasing in geodinObject.WellCasings)
                                {
                                    try
                                    {
                                        if (gWellcasing.Status == ImportStatus.NEW)
                                        {
                                            // Well casings and screens share one RECID range. A
                                            // casing is renumbered when its RECID appears more
                                            // than once in either list, and it then gets one more
                                            // than the largest RECID over both lists.
                                            // DefaultIfEmpty makes an empty screen list count as 0
                                            // instead of making Max throw. Example: casings 1, 2
                                            // and screens 2, 2; casing 2 sees two screens with
                                            // RECID 2 and becomes max(2, 2) + 1 = 3.
                                            if (geodinObject.WellCasings.FindAll(w => w.RECID == gWellcasing.RECID).Count > 1 || geodinObject.Screens.FindAll(s => s.RECID == gWellcasing.RECID).Count > 1) gWellcasing.RECID = Math.Max(geodinObject.WellCasings.Max(w => w.RECID), geodinObject.Screens.Select(s => s.RECID).DefaultIfEmpty().Max()) + 1;
                                            ImportWellcasing(Database, project, geodinObject, gWellcasing, ObjectType);
                                            gWellcasing.SetStatus(ImportStatus.IMPORTED);
                                        }
                                    }
                                    catch (Exception Ex)
                                    {
                                        ProcessError?.Invoke("WellcasingImportError", Ex);
                                    }
                                }

                                // Needed for each screen's INVID, which is formed like a sample
                                // INVID but with SCID as the last three digits.
                                string InvestigationTypeWellScreen = ObjectType.GetInvestigationTypeByTabType(TabType.BOREHOLE_WELL_SCREEN);
                                foreach (GeODinScreen gScreen in geodinObject.Screens)
                                {
                                    try
                                    {
                                        if (gScreen.Status == ImportStatus.NEW)
                                        {
                                            // Screens apply the same shared RECID rule, then make
                                            // SCID unique among screens alone. ImportScreen uses
                                            // SCID as the FILREG RECID and as the INVID suffix, so
                                            // it must be settled before that call.
                                            if (geodinObject.WellCasings.FindAll(w => w.RECID == gScreen.RECID).Count > 1 || geodinObject.Screens.FindAll(s => s.RECID == gScreen.RECID).Count > 1) gScreen.RECID = Math.Max(geodinObject.WellCasings.Select(w => w.RECID).DefaultIfEmpty().Max(), geodinObject.Screens.Max(s => s.RECID)) + 1;
                                            if (geodinObject.Screens.FindAll(s => s.SCID == gScreen.SCID).Count > 1) gScreen.SCID = geodinObject.Screens.Max(s => s.SCID) + 1;
                                            ImportScreen(Database, project, geodinObject, gScreen, ObjectType);
                                            gScreen.SetStatus(ImportStatus.IMPORTED);
                                        }
                                        // Built after any SCID change, so the measurements attach
                                        // to the INVID that ImportScreen wrote. Screens that are
                                        // not NEW use the SCID they already carry.
                                        string INVID = string.Format("{0}{1:D4}{2}{3:D3}", project.PRJ_ID, geodinObject.LOCID, InvestigationTypeWellScreen, gScreen.SCID);
                                        foreach (QuareTix.GeODin.StructureClasses.GeODinMeasurement screenMeasurement in gScreen.Measurements)
                                        {
                                            if (screenMeasurement.GeODinMeasurementTable.Count > 0)
                                            {
                                                try
                                                {
                                                    if (screenMeasurement.Status == ImportStatus.NEW || screenMeasurement.Status == ImportStatus.UPDATE)
                                                    {
                                                        ImportMeasurement(Database, screenMeasurement, INVID, ref SMPID);
                                                    }
                                                }
                                                catch (Exception Ex)
                                                {
                                                    ProcessError?.Invoke("MeasurementImportError", Ex);
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception Ex)
                                    {
                                        ProcessError?.Invoke("WellScreenImportError", Ex);
                                    }
                                }
                                foreach (GeODinSpecialFeature gSpecialFeature in geodinObject.SpecialFeatures)
                                {
                                    try
                                    {
                                        if (gSpecialFeature.Status == ImportStatus.NEW)
                                        {
                                            // Same in-memory RECID renumbering for special
                                            // features, done just before the NEW feature is
                                            // inserted.
                                            if (geodinObject.SpecialFeatures.FindAll(b => b.RECID == gSpecialFeature.RECID).Count > 1) gSpecialFeature.RECID = geodinObject.SpecialFeatures.Max(b => b.RECID) + 1;
                                            ImportSpecialFeature(Database, project, geodinObject, gSpecialFeature, ObjectType);
                                            gSpecialFeature.SetStatus(ImportStatus.IMPORTED);
                                        }
                                    }
                                    catch (Exception Ex)
                                    {
                                        ProcessError?.Invoke("SpecialFeatureImportError", Ex);
                                    }
                                }

                                // Additional information arrives as several tables, each holding
                                // records. RECID uniqueness is checked only within one table, and
                                // a failing record ends the remaining records of that table.
                                foreach (GeODinAdditionalInformationTable additionalInformationTable in geodinObject.AdditionalInformation)
                                {
                                    try
                                    {
                                        foreach (GeODinRecord record in additionalInformationTable.GeODinRecords)
                                        {
                                            if (record.Status == ImportStatus.NEW)
                                            {
                                                if (additionalInformationTable.GeODinRecords.FindAll(b => b.RECID == record.RECID).Count > 1) record.RECID = additionalInformationTable.GeODinRecords.Max(b => b.RECID) + 1;
                                                ImportAdditionalInformation(Database, project, geodinObject, record, ObjectType, additionalInformationTable.StructureDescriptor);
                                                record.SetStatus(ImportStatus.IMPORTED);
                                            }
                                        }
                                    }
                                    catch (Exception Ex)
                                    {
                                        ProcessError?.Invoke("SpecialFeatureImportError", Ex);
                                    }
                                }
                            }
                            catch (Exception Ex)
                            {
                                ProcessError?.Invoke("ObjectImportError", Ex);
                            }
                        }
                    }
                    catch (Exception Ex)
                    {
                        ProcessError?.Invoke("ProjectImportError", Ex);
                    }
                }
            }
            finally
            {
                // Runs whenever the project loop ends, normally or by an exception, so the shared
                // connection is closed after every run that got this far.
                CloseConnection();
            }
        }

        /// <summary>
        /// Inserts a new project row into LOCPRMGR from the project's own columns, sending nulls as
        /// DBNull. On failure it throws a localized message with name and ID. That exception's
        /// inner one holds the command text from DBHelper.CommandToString and wraps the database
        /// error.
        /// </summary>
        static void ImportProject(GeODinDatabase Database, GeODinProject Project)
        {
            if (Database == null) throw new ArgumentNullException(nameof(Database));
            if (Project == null) throw new ArgumentNullException(nameof(Project));

            using (UniCommand command = new UniCommand())
            {
                command.Connection = DatabaseConnection;
                // Column names and placeholder count come from GetColumns, and the parameters are
                // added below in the same order, so the nth ? gets the nth column's value. For
                // example, columns PRJ_ID and PRJ_NAME give INSERT INTO LOCPRMGR (PRJ_ID,
                // PRJ_NAME) VALUES (?, ?).
                command.CommandText = string.Format(CultureInfo.InvariantCulture, "INSERT INTO LOCPRMGR ({0}) VALUES ({1})", string.Join(", ", Project.GetColumns()), string.Join(", ", Enumerable.Repeat("?", Project.GetColumns().Count)));
                foreach (string col in Project.GetColumns())
                {
                    object value = Project.GetValue(col) ?? DBNull.Value;
                    command.Parameters.Add(col, value);
                }
                try
                {
                    command.ExecuteNonQuery();
                    ProcessInformation?.Invoke(null, string.Format(CultureInfo.InvariantCulture, Language.Language.GetText("statusProjectImported"), Project.PRJ_NAME, Environment.NewLine));
                }
                catch (Exception Ex)
                {
                    throw new Exception(string.Format(CultureInfo.InvariantCulture, Language.Language.GetText("statusProjectUnableImport"), Project.PRJ_NAME, Project.PRJ_ID, Environment.NewLine), new Exception(DBHelper.CommandToString(command), Ex));
                }
            }
        }

        /// <summary>
        /// Changes an existing LOCPRMGR row found by PRJ_ID, writing only the fields whose
        /// FieldStatus is not IMPORTED.
        /// </summary>
        static void UpdateProject(GeODinDatabase Database, GeODinProject Project)
        {
            if (Database == null) throw new ArgumentNullException(nameof(Database));
            if (Project == null) throw new ArgumentNullException(nameof(Project));

            using (UniCommand command = new UniCommand())
            {
                command.Connection = DatabaseConnection;

                // A deferred LINQ query that runs once for the text and again for the parameters.
                // Both see the same field list as long as GeneralData is not changed in between.
                IEnumerable<string> validColumns = from x in Project.GeneralData where x.FieldStatus != ImportStatus.IMPORTED select x.FieldName;
                // Joining names with " = ?, " and appending " = ?" from the format gives one
                // assignment per field. For example, PRJ_NAME and PRJ_DESC give UPDATE LOCPRMGR
                // SET PRJ_NAME = ?, PRJ_DESC = ? WHERE PRJ_ID = ?.
                command.CommandText = string.Format(CultureInfo.InvariantCulture, "UPDATE LOCPRMGR SET {0} = ? WHERE PRJ_ID = ?", string.Join(" = ?, ", validColumns));
                foreach (string col in validColumns)
                {
                    command.Parameters.Add(col, Project.GetValue(col) ?? DBNull.Value);
                }
                // Added last because the WHERE placeholder is the final ? in the text.
                command.Parameters.Add("WHERE_PRJ_ID", Project.PRJ_ID);
                try
                {
                    command.ExecuteNonQuery();
                    ProcessInformation?.Invoke(null, string.Format(CultureInfo.InvariantCulture, Language.Language.GetText("statusProjectUpdated"), Project.PRJ_NAME, Environment.NewLine));
                }
                catch (Exception Ex)
                {
                    throw new Exception(string.Format(CultureInfo.InvariantCulture, Language.Language.GetText("statusProjectUnableUpdate"), Project.PRJ_NAME, Project.PRJ_ID, Environment.NewLine), new Exception(DBHelper.CommandToString(command), Ex));
                }
            }
        }

        /// <summary>
        /// Removes the LOCPRMGR row that matches the project's PRJ_ID. Only this row is deleted
        /// here; the project's objects are still processed by the caller afterwards.
        /// </summary>
        static void DeleteProject(GeODinDatabase Database, GeODinProject Project)
        {
            if (Database == null) throw new ArgumentNullException(nameof(Database));
            if (Project == null) throw new ArgumentNullException(nameof(Project));

            using (UniCommand command = new UniCommand())
            {
                command.Connection = DatabaseConnection;
                command.CommandText = "DELETE FROM LOCPRMGR WHERE PRJ_ID = ?";
                command.Parameters.Add("PRJ_ID", Project.PRJ_ID);
                try
                {
                    command.ExecuteNonQuery();
                    ProcessInformation?.Invoke(null, string.Format(CultureInfo.InvariantCulture, Language.Language.GetText("statusProjectDeleted"), Project.PRJ_NAME, Environment.NewLine));
                }
                catch (Exception Ex)
                {
                    throw new Exception(string.Format(CultureInfo.InvariantCulture, Language.Language.GetText("statusProjectUnableDelete"), Project.PRJ_NAME, Project.PRJ_ID, Environment.NewLine), new Exception(DBHelper.CommandToString(command), Ex));
                }
            }
        }

        /// <summary>
        /// Writes a new object as two rows in one transaction. First comes a registry row in
        /// GEODIN_LOC_LOCREG, then the object's own columns go into the location table named by the
        /// type's OBJECT structure descriptor with TabOpt.B. The commit follows the second insert.
        /// If that insert fails, both are rolled back. A rollback error is only written to the
        /// console, and the original error is thrown wrapped.
        /// </summary>
        static void ImportObject(GeODinDatabase Database, GeODinProject GProject, GeODinObject GObject, ObjectTypeTables ObjectType)
        {
            if (Database == null) throw new ArgumentNullException(nameof(Database));
            if (GProject == null) throw new ArgumentNullException(nameof(GProject));
            if (GObject == null) throw new ArgumentNullException(nameof(GObject));

            string StructureDescriptorObject = ObjectType.GetStructureDescriptorByTabType(TabType.OBJECT, TabOpt.B);
            string InvestigationType = ObjectType.GetInvestigationTypeByTabType(TabType.OBJECT);

            UniTransaction transaction = DatabaseConnection.BeginTransaction();
            try
            {
                using (UniCommand command = new UniCommand())
                {
                    command.Connection = DatabaseConnection;
                    command.Transaction = transaction;

                    //LOCREG
                    command.CommandText = "INSERT INTO GEODIN_LOC_LOCREG (PRJ_ID, LOCID, LOCTYPE, INVID, OPT_PARAM, XCOORD, YCOORD, ZCOORDB, ZCOORDE, SHORTNAME, LONGNAME, EPSG) VALUES (?,?,?,?,?,?,?,?,?,?,?,?)";
                    command.Parameters.Add("PRJ_ID", GProject.PRJ_ID);
                    command.Parameters.Add("LOCID", GObject.LOCID);
                    command.Parameters.Add("LOCTYPE", GObject.LOCTYPE);
                    // The object INVID is project ID, LOCID padded to four digits, the object
                    // investigation type, and 000. UpdateObject and the object-level measurements
                    // rebuild exactly this value.
                    command.Parameters.Add("INVID", string.Format("{0}{1:D4}{2}000", GProject.PRJ_ID, GObject.LOCID, InvestigationType));
                    command.Parameters.Add("OPT_PARAM", Convert.ToInt32(0));
                    // If reading a coordinate, name or EPSG property throws
                    // ColumnNotExistsException because the object lacks that column, the catch
                    // binds DBNull instead. Every one of the twelve placeholders still gets a
                    // value in order.
                    try
                    {
                        command.Parameters.Add("XCOORD", (object)GObject.XCOORD ?? DBNull.Value);
                    }
                    catch (ColumnNotExistsException)
                    {
                        command.Parameters.Add("XCOORD", DBNull.Value);
                    }
                    try
                    {
                        command.Parameters.Add("YCOORD", (object)GObject.YCOORD ?? DBNull.Value);
                    }
                    catch (ColumnNotExistsException)
                    {
                        command.Parameters.Add("YCOORD", DBNull.Value);
                    }
                    try
                    {
                        command.Parameters.Add("ZCOORDB", (object)GObject.ZCOORDB ?? DBNull.Value);
                    }
                    catch (ColumnNotExistsException)
                    {
                        command.Parameters.Add("ZCOORDB", DBNull.Value);
                    }
                    try
                    {
                        command.Parameters.Add("ZCOORDE", (object)GObject.ZCOORDE ?? DBNull.Value);
                    }
                    catch (ColumnNotExistsException)
                    {
                        command.Parameters.Add("ZCOORDE", DBNull.Value);
                    }
                    try
                    {
                        // With no SHORTNAME column the long name is used, and it is also stored
                        // back on the object, so later reads of SHORTNAME return it.
                        command.Parameters.Add("SHORTNAME", GObject.SHORTNAME);
                    }
                    catch (ColumnNotExistsException)
                    {
                        GObject.SHORTNAME = GObject.LONGNAME;
                        command.Parameters.Add("SHORTNAME", GObject.SHORTNAME);
                    }
                    command.Parameters.Add("LONGNAME", GObject.LONGNAME);
                    try
                    {
                        command.Parameters.Add("EPSG", (object)GObject.EPSG ?? DBNull.Value);
                    }
                    catch (ColumnNotExistsException)
                    {
                        command.Parameters.Add("EPSG", DBNull.Value);
                    }

                    try
                    {
                        command.ExecuteNonQuery();
                    }
                    catch (Exception Ex)
                    {
                        throw new Exception(string.Format(CultureInfo.InvariantCulture, Language.Language.GetText("statusLOCREGError"), GObject.LONGNAME), new Exception(DBHelper.CommandToString(command), Ex));
                    }
                    // Cleared so the next statement, reusing the same command and transaction,
                    // starts with no parameters.
                    command.Parameters.Clear();

                    //LOCATION
                    if (!GObject.Contains("RECID")) GObject.AddColumn("RECID", 1);
                    // RECID is added as 1 just above when the object lacks it. The insert then
                    // lists PRJ_ID followed by every object column, with one ? for PRJ_ID written
                    // into the text and one generated per column.
                    command.CommandText = string.Format(CultureInfo.InvariantCulture, "INSERT INTO GEODIN_LOC_{0} (PRJ_ID, {1}) VALUES (?, {2})", StructureDescriptorObject, string.Join(", ", GObject.GetColumns()), string.Join(", ", Enumerable.Repeat("?", GObject.GetColumns().Count)));
                    command.Parameters.Add("PRJ_ID", GProject.PRJ_ID);
                    foreach (string col in GObject.GetColumns())
                    {
                        object value = GObject.GetValue(col) ?? DBNull.Value;
                        command.Parameters.Add(col, value);
                    }

                    try
                    {
                        command.ExecuteNonQuery();
                        // The commit covers both inserts, and the information event fires only
                        // after it succeeds.
                        transaction.Commit();
                        ProcessInformation?.Invoke(null, string.Format(CultureInfo.InvariantCulture, Language.Language.GetText("statusObjectImported"), GObject.LONGNAME));
                    }
                    catch (Exception Ex)
                    {
                        try
                        {
                            transaction.Rollback();
                        }
                        catch (Exception Exc)
                        {
                            Console.WriteLine("Rollback Exception Type: {0}", Exc.GetType());
                            Console.WriteLine("  Message: {0}", Exc.Message);
                        }
                        throw new Exception(string.Format(CultureInfo.InvariantCulture, Language.Language.GetText("statusObjectUnableImport"), GObject.LONGNAME, StructureDescriptorObject), Ex);
                    }
                }
            }
            finally
            {
                // Disposed on every path out of the method, after commit or rollback.
                transaction?.Dispose();
            }
        }

        /// <summary>
        /// Changes an existing object in one transaction. The LOCREG row found by the rebuilt INVID
        /// gets new coordinates, names and EPSG. Then the location row found by GEODINGUID gets
        /// only the fields not yet IMPORTED. For example, if only LONGNAME changed, the second
        /// statement is UPDATE GEODIN_LOC_{descriptor} SET LONGNAME = ? WHERE GEODINGUID = ?.
        /// </summary>
        static void UpdateObject(GeODinDatabase Database, GeODinProject GProject, GeODinObject GObject, ObjectTypeTables ObjectType)
        {
            if (Database == null) throw new ArgumentNullException(nameof(Database));
            if (GProject == null) throw new ArgumentNullException(nameof(GProject));
            if (GObject == null) throw new ArgumentNullException(nameof(GObject));

            string StructureDescriptorObject = ObjectType.GetStructureDescriptorByTabType(TabType.OBJECT, TabOpt.B);
            string InvestigationType = ObjectType.GetInvestigationTypeByTabType(TabType.OBJECT);
            IEnumerable<string> validColumns = from x in GObject.GeneralData where x.FieldStatus != ImportStatus.IMPORTED select x.FieldName;
            string INVID = string.Format("{0}{1:D4}{2}000", GProject.PRJ_ID, GObject.LOCID, InvestigationType);

            UniTransaction transaction = DatabaseConnection.BeginTransaction();
            try
            {
                using (UniCommand command = new UniCommand())
                {
                    command.Connection = DatabaseConnection;
                    command.Transaction = transaction;

                    //LOCREG
                    command.CommandText = "UPDATE GEODIN_LOC_LOCREG SET XCOORD = ?, YCOORD = ?, ZCOORDB = ?, ZCOORDE = ?, SHORTNAME = ?, LONGNAME = ?, EPSG = ? WHERE INVID = ?";
                    try
                    {
                        command.Parameters.Add("XCOORD", GObject.XCOORD);
                    }
                    catch (ColumnNotExistsException)
                    {
                        command.Parameters.Add("XCOORD", DBNull.Value);
                    }
                    try
                    {
                        command.Parameters.Add("YCOORD", GObject.YCOORD);
                    }
                    catch (ColumnNotExistsException)
                    {
                        command.Parameters.Add("YCOORD", DBNull.Value);
                    }
                    try
                    {
                        command.Parameters.Add("ZCOORDB", GObject.ZCOORDB);
                    }
                    catch (ColumnNotExistsException)
                    {
                        command.Parameters.Add("ZCOORDB", DBNull.Value);
                    }
                    try
                    {
                        command.Parameters.Add("ZCOORDE", GObject.ZCOORDE);
                    }
                    catch (ColumnNotExistsException)
                    {
                        command.Parameters.Add("ZCOORDE", DBNull.Value);
                    }
                    try
                    {
                        command.Parameters.Add("SHORTNAME", GObject.SHORTNAME);
                    }
                    catch (ColumnNotExistsException)
                    {
                        GObject.SHORTNAME = GObject.LONGNAME;
                        command.Parameters.Add("SHORTNAME", GObject.SHORTNAME);
                    }
                    command.Parameters.Add("LONGNAME", GObject.LONGNAME);
                    try
                    {
                        command.Parameters.Add("EPSG", (object)GObject.EPSG ?? DBNull.Value);
                    }
                    catch (ColumnNotExistsException)
                    {
                        command.Parameters.Add("EPSG", DBNull.Value);
                    }
                    // Bound last, matching the WHERE placeholder that follows the seven SET
                    // values.
                    command.Parameters.Add("INVID", INVID);
                    try
                    {
                        command.ExecuteNonQuery();
                    }
                    catch (Exception Ex)
                    {
                        throw new Exception(string.Format(CultureInfo.InvariantCulture, Language.Language.GetText("statusLOCREGError"), GObject.LONGNAME), new Exception(DBHelper.CommandToString(command), Ex));
                    }
                    command.Parameters.Clear();

                    //LOCATION
                    command.CommandText = string.Format(CultureInfo.InvariantCulture, "UPDATE GEODIN_LOC_{0} SET {1} = ? WHERE GEODINGUID = ?", StructureDescriptorObject, string.Join(" = ?, ", validColumns));
                    foreach (string col in validColumns)
                    {
                        command.Parameters.Add(col, GObject.GetValue(col) ?? DBNull.Value);
                    }
                    // The object must carry a GEODINGUID value, because it alone selects the
                    // location row to update.
                    command.Parameters.Add("GEODINGUID", GObject.GetValue("GEODINGUID"));

                    try
                    {
                        command.ExecuteNonQuery();
                        transaction.Commit();
                        // A ColumnNotExistsException while building the message gives an empty
                        // name instead. That keeps the exception out of the outer catch, which
                        // would otherwise try to roll back a transaction that has already
                        // committed.
                        try
                        {
                            ProcessInformation?.Invoke(null, string.Format(CultureInfo.InvariantCulture, Language.Language.GetText("statusObjectUpdated"), GObject.LONGNAME));
                        }
                        catch (ColumnNotExistsException)
                        {
                            ProcessInformation?.Invoke(null, string.Format(CultureInfo.InvariantCulture, Language.Language.GetText("statusObjectUpdated"), ""));
                        }
                    }
                    catch (Exception Ex)
                    {
                        try
                        {
                            transaction.Rollback();
                        }
                        catch (Exception Exc)
                        {
                            Console.WriteLine("Rollback Exception Type: {0}", Exc.GetType());
                            Console.WriteLine("  Message: {0}", Exc.Message);
                        }
                        throw new Exception(string.Format(CultureInfo.InvariantCulture, Language.Language.GetText("statusObjectUnableUpdate"), GObject.LONGNAME, StructureDescriptorObject), Ex);
                    }
                }
            }
            finally
            {
                transaction?.Dispose();
            }
        }

        /// <summary>
        /// Inserts one row of PRJ_ID, LOCID, RECID, GCLASSID and the GCLASSDATA text into the layer
        /// table for BOREHOLE_LAYER with options B, H and Z. An empty table name stops with a
        /// localized error before any SQL is sent. The insert runs on the shared connection without
        /// a transaction.
        /// </summary>
        static void ImportXMLGroundDescription(GeODinDatabase Database, GeODinProject GProject, GeODinObject GObject, GeODinGroundDescription GGroundDescription, ObjectTypeTables ObjectType)
        {
            if (Database == null) throw new ArgumentNullException(nameof(Database));
            if (GProject == null) throw new ArgumentNullException(nameof(GProject));
            if (GObject == null) throw new ArgumentNullException(nameof(GObject));
            if (GGroundDescription == null) throw new ArgumentNullException(nameof(GGroundDescription));

            string GroundTable = ObjectType.GetStructureDescriptorByTabType(
                TabType.BOREHOLE_LAYER, 
                TabOpt.B, 
                TabOpt.H, 
                TabOpt.Z);
            if (string.IsNullOrEmpty(GroundTable)) throw new Exception(Language.Language.GetText("errorNoGroundXML"));

            using (UniCommand command = new UniCommand())
            {
                command.Connection = DatabaseConnection;
                try
                {
                    command.CommandText = string.Format(CultureInfo.InvariantCulture, "INSERT INTO GEODIN_LOC_{0} (PRJ_ID, LOCID, RECID, GCLASSID, GCLASSDATA) VALUES (?,?,?,?,?)", GroundTable);
                    command.Parameters.Add("PRJ_ID", GProject.PRJ_ID);
                    command.Parameters.Add("LOCID", GObject.LOCID);
                    command.Parameters.Add("RECID", GGroundDescription.RECID);
                    command.Parameters.Add("GCLASSID", GGroundDescription.GCLASSID);
                    command.Parameters.Add("GCLASSDATA", GGroundDescription.GCLASSDATA);
                    command.ExecuteNonQuery();
                }
                catch (Exception Ex)
                {
                    throw new Exception(Language.Language.GetText("statusGDUnableImport"), Ex);
                }
            }
        }

        /// <summary>
        /// Replaces GCLASSDATA in the same layer table for every row matching the project and
        /// location. RECID is not part of the match, so all rows of that location get the new text.
        /// </summary>
        static void UpdateXMLGroundDescription(GeODinDatabase Database, GeODinProject GProject, GeODinObject GObject, GeODinGroundDescription GGroundDescription, ObjectTypeTables ObjectType)
        {
            if (Database == null) throw new ArgumentNullException(nameof(Database));
            if (GProject == null) throw new ArgumentNullException(nameof(GProject));
            if (GObject == null) throw new ArgumentNullException(nameof(GObject));
            if (GGroundDescription == null) throw new ArgumentNullException(nameof(GGroundDescription));

            string GroundTable = ObjectType.GetStructureDescriptorByTabType(
                TabType.BOREHOLE_LAYER,
                TabOpt.B,
                TabOpt.H,
                TabOpt.Z);

            using (UniCommand command = new UniCommand())
            {
                command.Connection = DatabaseConnection;
                try
                {
                    command.CommandText = string.Format(CultureInfo.InvariantCulture, "UPDATE GEODIN_LOC_{0} SET GCLASSDATA = ? WHERE PRJ_ID = ? AND LOCID = ?", GroundTable);
                    command.Parameters.Add("GCLASSDATA", GGroundDescription.GCLASSDATA);
                    command.Parameters.Add("PRJ_ID", GProject.PRJ_ID);
                    command.Parameters.Add("LOCID", GObject.LOCID);
                    command.ExecuteNonQuery();
                }
                catch (Exception Ex)
                {
                    throw new Exception(Language.Language.GetText("statusGDUnableUpdate"), Ex);
                }
            }
        }

        /// <summary>
        /// Inserts a ground description's own columns, behind PRJ_ID and LOCID, into the table for
        /// BOREHOLE_TABLIZED_APPEARANCE. Any failure is rethrown under the localized
        /// ground-description import message.
        /// </summary>
        static void ImportTitleGroundDescription(GeODinDatabase Database, GeODinProject GProject, GeODinObject GObject, GeODinGroundDescription GDescription, ObjectTypeTables ObjectType)
        {
            if (Database == null) throw new ArgumentNullException(nameof(Database));
            if (GProject == null) throw new ArgumentNullException(nameof(GProject));
            if (GObject == null) throw new ArgumentNullException(nameof(GObject));
            if (GDescription == null) throw new ArgumentNullException(nameof(GDescription));
            if (ObjectType == null) throw new ArgumentNullException(nameof(ObjectType));

            string GroundTable = ObjectType.GetStructureDescriptorByTabTypeAndTabOpts(TabType.BOREHOLE_TABLIZED_APPEARANCE);
            ObjectType.GetStructureDescriptorByTabTypeAndTabOpts(TabType.BOREHOLE_TABLIZED_LAYER, TabOpt.B);

            using (UniCommand command = new UniCommand())
            {
                command.Connection = DatabaseConnection;
                try
                {
                    command.CommandText = string.Format(
                        CultureInfo.InvariantCulture,
                        "INSERT INTO GEODIN_LOC_{0} (PRJ_ID, LOCID, {1}) VALUES (?, ?, {2})",
                        GroundTable,
                        string.Join(", ", GDescription.GetColumns()),
                        string.Join(", ", Enumerable.Repeat("?", GDescription.GetColumns().Count)));
                    command.Parameters.Add("PRJ_ID", GProject.PRJ_ID);
                    command.Parameters.Add("LOCID", GObject.LOCID);
                    foreach (string col in GDescription.GetColumns())
                    {
                        object value = GDescription.GetValue(col) ?? DBNull.Value;
                        command.Parameters.Add(col, value);
                    }
                    command.ExecuteNonQuery();
                }
                catch (Exception Ex)
                {
                    throw new Exception(Language.Language.GetText("statusGDUnableImport"), Ex);
                }
            }
        }

        /// <summary>
        /// Generic writer for tablized ground data, taking either a GeODinLayerData or a
        /// GeODinGroundDescription. It first asks the target table for MAX(RECID) of this project
        /// and location and uses one more. For example, stored RECIDs 1 to 4 give 5. The type check
        /// only chooses the cast, and both branches build the same insert.
        /// </summary>
        static void ImportTablizedGroundDescription<T>(GeODinDatabase Database, GeODinProject GProject, GeODinObject GObject, T GLayerData, ObjectTypeTables ObjectType, TabType TabType, params TabOpt[] TabOpts)
        {
            if (Database == null) throw new ArgumentNullException(nameof(Database));
            if (GProject == null) throw new ArgumentNullException(nameof(GProject));
            if (GObject == null) throw new ArgumentNullException(nameof(GObject));

            string GroundTable = ObjectType.GetStructureDescriptorByTabTypeAndTabOpts(
                TabType,
                TabOpts);

            int RECID = 0;
            using (UniCommand command = new UniCommand())
            {
                command.Connection = DatabaseConnection;
                command.CommandText = string.Format("SELECT MAX(RECID) FROM GEODIN_LOC_{0} WHERE PRJ_ID = ? AND LOCID = ?", GroundTable);
                command.Parameters.Add("PRJ_ID", GProject.PRJ_ID);
                command.Parameters.Add("LOCID", GObject.LOCID);
                object maxRECID = command.ExecuteScalar();
                // MAX over no rows returns NULL, seen here as DBNull, which is the case that gives
                // RECID 1.
                if (maxRECID != DBNull.Value)
                {
                    RECID = (int)maxRECID + 1;
                }
                else RECID = 1;
            }

            // PRJ_ID and LOCID are bound first because they fill the first two placeholders of the
            // text set below; setting CommandText afterwards does not change parameter order.
            using (UniCommand command = new UniCommand())
            {
                command.Connection = DatabaseConnection;
                command.Parameters.Add("PRJ_ID", GProject.PRJ_ID);
                command.Parameters.Add("LOCID", GObject.LOCID);
                if (typeof(T) == typeof(GeODinLayerData))
                {
                    command.CommandText = string.Format(
                        CultureInfo.InvariantCulture,
                        "INSERT INTO GEODIN_LOC_{0} (PRJ_ID, LOCID, {1}) VALUES (?, ?, {2})",
                        GroundTable,
                        string.Join(", ", (GLayerData as GeODinLayerData).GetColumns()),
                        string.Join(", ", Enumerable.Repeat("?", (GLayerData as GeODinLayerData).GetColumns().Count)));
                    (GLayerData as GeODinLayerData).SetValue("RECID", RECID);
                    // The SQL text was built from the column list before SetValue, so RECID must
                    // already be one of the columns. Its value is then overwritten with the
                    // computed number and bound in column order.
                    foreach (string col in (GLayerData as GeODinLayerData).GetColumns())
                    {
                        object value = (GLayerData as GeODinLayerData).GetValue(col) ?? DBNull.Value;
                        command.Parameters.Add(col, value);
                    }
                }
                else if (typeof(T) == typeof(GeODinGroundDescription))
                {
                    command.CommandText = string.Format(
                        CultureInfo.InvariantCulture,
                        "INSERT INTO GEODIN_LOC_{0} (PRJ_ID, LOCID, {1}) VALUES (?, ?, {2})",
                        GroundTable,
                        string.Join(", ", (GLayerData as GeODinGroundDescription).GetColumns()),
                        string.Join(", ", Enumerable.Repeat("?", (GLayerData as GeODinGroundDescription).GetColumns().Count)));
                    (GLayerData as GeODinGroundDescription).SetValue("RECID", RECID);
                    // Same steps for a whole description: the computed RECID replaces the stored
                    // one before the values are bound in GetColumns order.
                    foreach (string col in (GLayerData as GeODinGroundDescription).GetColumns())
                    {
                        object value = (GLayerData as GeODinGroundDescription).GetValue(col) ?? DBNull.Value;
                        command.Parameters.Add(col, value);
                    }
                }
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (Exception Ex)
                {
                    throw new Exception(Language.Language.GetText("statusGDUnableImport"), Ex);
                }
            }
        }

        /// <summary>
        /// Updates one tablized record found by RECID, LOCID and PRJ_ID in the table for the given
        /// TabType and options. Only fields whose status is NEW go into the SET list, and with none
        /// the method returns before any SQL. Parameters follow SET order, then RECID, LOCID and
        /// PRJ_ID to match the WHERE clause, so the record must already carry its RECID.
        /// </summary>
        static void UpdateTablizedGroundDescription<T>(GeODinDatabase Database, GeODinProject GProject, GeODinObject GObject, T GLayerData, ObjectTypeTables ObjectType, TabType TabType, params TabOpt[] TabOpts)
        {
            if (Database == null) throw new ArgumentNullException(nameof(Database));
            if (GProject == null) throw new ArgumentNullException(nameof(GProject));
            if (GObject == null) throw new ArgumentNullException(nameof(GObject));

            string GroundTable = ObjectType.GetStructureDescriptorByTabTypeAndTabOpts(
                TabType,
                TabOpts);

            using (UniCommand command = new UniCommand())
            {
                command.Connection = DatabaseConnection;
                if (typeof(T) == typeof(GeODinLayerData))
                {
                    IEnumerable<string> validColumns = from c in (GLayerData as GeODinLayerData).GeneralData where c.FieldStatus == ImportStatus.NEW select c.FieldName;
                    if (validColumns.Count() == 0) return;
                    command.CommandText = string.Format(CultureInfo.InvariantCulture, "UPDATE GEODIN_LOC_{0} SET {1} = ? WHERE RECID = ? AND LOCID = ? AND PRJ_ID = ?", GroundTable, string.Join(" = ?, ", validColumns));
                    foreach (string col in validColumns)
                    {
                        object value = (GLayerData as GeODinLayerData).GetValue(col) ?? DBNull.Value;
                        command.Parameters.Add(col, value);
                    }
                    command.Parameters.Add("RECID", (GLayerData as GeODinLayerData).GetValue("RECID"));
                }
                else if (typeof(T) == typeof(GeODinGroundDescription))
                {
                    IEnumerable<string> validColumns = from c in (GLayerData as GeODinGroundDescription).GeneralData where c.FieldStatus == ImportStatus.NEW select c.FieldName;
                    if (validColumns.Count() == 0) return;
                    command.CommandText = string.Format(CultureInfo.InvariantCulture, "UPDATE GEODIN_LOC_{0} SET {1} = ? WHERE RECID = ? AND LOCID = ? AND PRJ_ID = ?", GroundTable, string.Join(" = ?, ", validColumns));
                    foreach (string col in validColumns)
                    {
                        object value = (GLayerData as GeODinGroundDescription).GetValue(col) ?? DBNull.Value;
                        command.Parameters.Add(col, value);
                    }
                    command.Parameters.Add("RECID", (GLayerData as GeODinGroundDescription).GetValue("RECID"));
                }
                command.Parameters.Add("LOCID", GObject.LOCID);
                command.Parameters.Add("PRJ_ID", GProject.PRJ_ID);

                try
                {
                    command.ExecuteNonQuery();
                }
                catch (Exception Ex)
                {
                    throw new Exception(Language.Language.GetText("statusGDUnableImport"), Ex);
                }
            }
        }

        /// <summary>
        /// Inserts one layer record with PRJ_ID and LOCID in front of its own columns. The caller
        /// passes the description's StructureDescriptor as GroundTable. Only when that is null or
        /// empty is the table looked up as BOREHOLE_LAYER with TabOpt.B. No transaction is used, so
        /// a failure leaves nothing half-written beyond this single insert.
        /// </summary>
        static void ImportTableGroundDescription(GeODinDatabase Database, GeODinProject GProject, GeODinObject GObject, GeODinLayerData GLayerData, ObjectTypeTables ObjectType, string GroundTable = "")
        {
            if (Database == null) throw new ArgumentNullException(nameof(Database));
            if (GProject == null) throw new ArgumentNullException(nameof(GProject));
            if (GObject == null) throw new ArgumentNullException(nameof(GObject));
            if (GLayerData == null) throw new ArgumentNullException(nameof(GLayerData));

            if(string.IsNullOrEmpty(GroundTable)) GroundTable = ObjectType.GetStructureDescriptorByTabTypeAndTabOpts(
                TabType.BOREHOLE_LAYER,
                TabOpt.B);

            using (UniCommand command = new UniCommand())
            {
                command.Connection = DatabaseConnection;
                command.CommandText = string.Format(CultureInfo.InvariantCulture, "INSERT INTO GEODIN_LOC_{0} (PRJ_ID, LOCID, {1}) VALUES (?, ?, {2})", GroundTable, string.Join(", ", GLayerData.GetColumns()), string.Join(", ", Enumerable.Repeat("?", GLayerData.GetColumns().Count)));
                command.Parameters.Add("PRJ_ID", GProject.PRJ_ID);
                command.Parameters.Add("LOCID", GObject.LOCID);
                foreach (string col in GLayerData.GetColumns())
                {
                    object value = GLayerData.GetValue(col) ?? DBNull.Value;
                    command.Parameters.Add(col, value);
                }
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (Exception Ex)
                {
                    throw new Exception(Language.Language.GetText("statusGDUnableImport"), Ex);
                }
            }
        }

        /// <summary>
        /// Writes a new sample as two rows in one transaction. A registry row in GEODIN_LOC_PRBREG
        /// gets the sample INVID, depth range and name. Then the sample's data row goes into the
        /// BOREHOLE_SAMPLE table. A depth or name property that throws ColumnNotExistsException is
        /// sent as DBNull.
        /// </summary>
        static void ImportSample(GeODinDatabase Database, GeODinProject GProject, GeODinObject GObject, GeODinSample GSample, ObjectTypeTables ObjectType)
        {
            if (Database == null) throw new ArgumentNullException(nameof(Database));
            if (GProject == null) throw new ArgumentNullException(nameof(GProject));
            if (GObject == null) throw new ArgumentNullException(nameof(GObject));
            if (GSample == null) throw new ArgumentNullException(nameof(GSample));

            string InvestigationType = ObjectType.GetInvestigationTypeByTabType(TabType.BOREHOLE_SAMPLE);
            string StructureDescriptorSAMPLE = ObjectType.GetStructureDescriptorByTabType(TabType.BOREHOLE_SAMPLE);
            // Built the same way as in UpdateDatabase, so the registry row and the sample's
            // measurements share one INVID.
            string INVID = string.Format("{0}{1:D4}{2}{3:D3}", GProject.PRJ_ID, GObject.LOCID, InvestigationType, GSample.SERNO);

            UniTransaction transaction = DatabaseConnection.BeginTransaction();
            try
            {
                using (UniCommand command = new UniCommand())
                {
                    command.Connection = DatabaseConnection;
                    command.Transaction = transaction;

                    //PRBREG
                    command.CommandText = "INSERT INTO GEODIN_LOC_PRBREG (PRJ_ID, LOCID, RECID, INVID, INVZBEG, INVZEND, INVNAME) VALUES (?,?,?,?,?,?,?)";
                    command.Parameters.Add("PRJ_ID", GProject.PRJ_ID);
                    command.Parameters.Add("LOCID", GObject.LOCID);
                    command.Parameters.Add("RECID", GSample.RECID);
                    command.Parameters.Add("INVID", INVID);
                    try
                    {
                        command.Parameters.Add("INVZBEG", GSample.INVZBEG);
                    }
                    catch (ColumnNotExistsException)
                    {
                        command.Parameters.Add("INVZBEG", DBNull.Value);
                    }
                    try
                    {
                        command.Parameters.Add("INVZEND", GSample.INVZEND);
                    }
                    catch (ColumnNotExistsException)
                    {
                        command.Parameters.Add("INVZEND", DBNull.Value);
                    }
                    try
                    {
                        command.Parameters.Add("INVNAME", GSample.INVNAME);
                    }
                    catch (ColumnNotExistsException)
                    {
                        command.Parameters.Add("INVNAME", DBNull.Value);
                    }
                    try
                    {
                        command.ExecuteNonQuery();
                    }
                    catch (Exception Ex)
                    {
                        throw new Exception(Language.Language.GetText("statusPRBREGError"), Ex);
                    }
                    command.Parameters.Clear();

                    //TABLE
                    if (GSample.Contains("INVID")) GSample.DeleteColumn("INVID");
                    // INVID, PRJ_ID and LOCID are removed from the sample before GetColumns is
                    // read, so they are not listed twice beside the explicit values in the insert.
                    // The removal changes the sample object itself.
                    if (GSample.Contains("PRJ_ID")) GSample.DeleteColumn("PRJ_ID");
                    if (GSample.Contains("LOCID")) GSample.DeleteColumn("LOCID");

                    command.CommandText = string.Format(CultureInfo.InvariantCulture, "INSERT INTO GEODIN_LOC_{0} (PRJ_ID, LOCID, INVID, {1}) VALUES (?, ?, ?, {2})", StructureDescriptorSAMPLE, string.Join(", ", GSample.GetColumns()), string.Join(", ", Enumerable.Repeat("?", GSample.GetColumns().Count)));
                    command.Parameters.Add("PRJ_ID", GProject.PRJ_ID);
                    command.Parameters.Add("LOCID", GObject.LOCID);
                    command.Parameters.Add("INVID", INVID);
                    foreach (string col in GSample.GetColumns())
                    {
                        object value = GSample.GetValue(col) ?? DBNull.Value;
                        command.Parameters.Add(col, value);
                    }

                    try
                    {
                        command.ExecuteNonQuery();
                        transaction.Commit();
                        // As in UpdateObject, a missing name yields an empty message rather than
                        // reaching the rollback after a successful commit.
                        try
                        {
                            ProcessInformation?.Invoke(null, string.Format(CultureInfo.InvariantCulture, Language.Language.GetText("statusSampleImported"), GSample.INVNAME));
                        }
                        catch (ColumnNotExistsException)
                        {
                            ProcessInformation?.Invoke(null, string.Format(CultureInfo.InvariantCulture, Language.Language.GetText("statusSampleImported"), ""));
                        }
                    }
                    catch (Exception Ex)
                    {
                        try
                        {
                            transaction.Rollback();
                        }
                        catch (Exception Exc)
                        {
                            Console.WriteLine("Rollback Exception Type: {0}", Exc.GetType());
                            Console.WriteLine("  Message: {0}", Exc.Message);
                        }
                        throw new Exception(string.Format(CultureInfo.InvariantCulture, Language.Language.GetText("statusSampleUnableImport"), GSample.INVNAME, StructureDescriptorSAMPLE), Ex);
                    }
                }
            }
            finally
            {
                transaction?.Dispose();
            }
        }

        /// <summary>
        /// Changes a stored sample in one transaction. The PRBREG depth range and name are set by
        /// INVID, then the sample table row with that INVID gets only the fields not yet IMPORTED.
        /// Failures are rolled back and rethrown with the sample name and table descriptor.
        /// </summary>
        static void UpdateSample(GeODinDatabase Database, GeODinProject GProject, GeODinObject GObject, GeODinSample GSample, ObjectTypeTables ObjectType)
        {
            if (Database == null) throw new ArgumentNullException(nameof(Database));
            if (GProject == null) throw new ArgumentNullException(nameof(GProject));
            if (GObject == null) throw new ArgumentNullException(nameof(GObject));
            if (GSample == null) throw new ArgumentNullException(nameof(GSample));

            string InvestigationType = ObjectType.GetInvestigationTypeByTabType(TabType.BOREHOLE_SAMPLE);
            string StructureDescriptorSAMPLE = ObjectType.GetStructureDescriptorByTabType(TabType.BOREHOLE_SAMPLE);
            string INVID = string.Format("{0}{1:D4}{2}{3:D3}", GProject.PRJ_ID, GObject.LOCID, InvestigationType, GSample.SERNO);

            // A deferred query: it runs when the UPDATE text is built, which is after the column
            // deletions below, and again in the parameter loop.
            IEnumerable<string> validColumns = from x in GSample.GeneralData where x.FieldStatus != ImportStatus.IMPORTED select x.FieldName;

            UniTransaction transaction = DatabaseConnection.BeginTransaction();
            try
            {
                using (UniCommand command = new UniCommand())
                {
                    command.Connection = DatabaseConnection;
                    command.Transaction = transaction;

                    //PRBREG
                    command.CommandText = "UPDATE GEODIN_LOC_PRBREG SET INVZBEG = ?, INVZEND = ?, INVNAME = ? WHERE INVID = ?";
                    try
                    {
                        command.Parameters.Add("INVZBEG", GSample.INVZBEG);
                    }
                    catch (ColumnNotExistsException)
                    {
                        command.Parameters.Add("INVZBEG", DBNull.Value);
                    }
                    try
                    {
                        command.Parameters.Add("INVZEND", GSample.INVZEND);
                    }
                    catch (ColumnNotExistsException)
                    {
                        command.Parameters.Add("INVZEND", DBNull.Value);
                    }
                    try
                    {
                        command.Parameters.Add("INVNAME", GSample.INVNAME);
                    }
                    catch (ColumnNotExistsException)
                    {
                        command.Parameters.Add("INVNAME", DBNull.Value);
                    }
                    command.Parameters.Add("INVID", INVID);
                    try
                    {
                        command.ExecuteNonQuery();
                    }
                    catch (Exception Ex)
                    {
                        throw new Exception(Language.Language.GetText("statusPRBREGError"), Ex);
                    }
                    command.Parameters.Clear();

                    //TABLE
                    if (GSample.Contains("INVID")) GSample.DeleteColumn("INVID");
                    if (GSample.Contains("PRJ_ID")) GSample.DeleteColumn("PRJ_ID");
                    // The same three key columns are removed as in ImportSample, before the SET
                    // list is built from the deferred query.
                    if (GSample.Contains("LOCID")) GSample.DeleteColumn("LOCID");

                    command.CommandText = string.Format(CultureInfo.InvariantCulture, "UPDATE GEODIN_LOC_{0} SET {1} = ? WHERE INVID = ?", StructureDescriptorSAMPLE, string.Join(" = ?, ", validColumns));
                    foreach (string col in validColumns)
                    {
                        command.Parameters.Add(col, GSample.GetValue(col) ?? DBNull.Value);
                    }
                    // Bound last to fill the WHERE placeholder after all SET values.
                    command.Parameters.Add("INVID", INVID);

                    try
                    {
                        command.ExecuteNonQuery();
                        transaction.Commit();
                        try
                        {
                            ProcessInformation?.Invoke(null, string.Format(CultureInfo.InvariantCulture, Language.Language.GetText("statusSampleUpdated"), GSample.INVNAME));
                        }
                        catch (ColumnNotExistsException)
                        {
                            ProcessInformation?.Invoke(null, string.Format(CultureInfo.InvariantCulture, Language.Language.GetText("statusSampleUpdated"), ""));
                        }
                    }
                    catch (Exception Ex)
                    {
                        try
                        {
                            transaction.Rollback();
                        }
                        catch (Exception Exc)
                        {
                            Console.WriteLine("Rollback Exception Type: {0}", Exc.GetType());
                            Console.WriteLine("  Message: {0}", Exc.Message);
                        }
                        throw new Exception(string.Format(CultureInfo.InvariantCulture, Language.Language.GetText("statusSampleUnableUpdated"), GSample.INVNAME, StructureDescriptorSAMPLE), Ex);
                    }
                }
            }
            finally
            {
                transaction?.Dispose();
            }
        }

        /// <summary>
        /// Writes the rows of one measurement, and depth first their sub-measurements, all under
        /// the given INVID. NEW rows are inserted with the next counter value. UPDATE rows are
        /// updated and keep their stored SMPID. IMPORTED rows only pass their SMPID down as parent.
        /// An empty or null INVID makes the call a silent no-op.
        /// </summary>
        public static void ImportMeasurement(GeODinDatabase Database, GeODinMeasurement GMeasurement, string INVID, ref int SMPID)
        {
            if (Database == null) throw new ArgumentNullException(nameof(Database));
            if (GMeasurement == null) throw new ArgumentNullException(nameof(GMeasurement));
            if (string.IsNullOrEmpty(INVID)) return;

            try
            {
                // The investigation type is the three characters after the ten-character
                // project-plus-location prefix. An INVID shorter than 13 characters throws
                // ArgumentOutOfRangeException here.
                string INVTYPE = INVID.Substring(10, 3);
                using (UniCommand command = new UniCommand())
                {
                    command.Connection = DatabaseConnection;
                    command.CommandText = "SELECT MAX(SMPID) FROM GEODIN_MES_MESREG";
                    object result = command.ExecuteScalar();
                    // The counter only moves up. A stored maximum of 40 against a counter of 0
                    // gives 40, so the first NEW row gets 41 and a NEW sub-row 42. A stored 38
                    // against a running 42 leaves 42, so numbers already handed out in this run
                    // are not reused.
                    if (result != DBNull.Value) { if ((int)result > SMPID) { SMPID = (int)result; } }
                }
                foreach (GeODinMeasurementRow GRow in GMeasurement.GeODinMeasurementTable)
                {
                    // Advances for every top-level row whatever its status. Only NEW rows take the
                    // new value as their SMPID; the others keep the one they carry.
                    SMPID++;
                    int parentSMPID = SMPID;
                    if (GRow.Status == ImportStatus.NEW)
                    {
                        ImportMeasurementRow(DatabaseConnection, GRow, SMPID, INVID, INVTYPE, GMeasurement.DATTYPE);
                    }
                    else if (GRow.Status == ImportStatus.UPDATE)
                    {
                        // UpdateMeasurementRow reports its own failures through ProcessError and
                        // does not throw, so the loop continues.
                        UpdateMeasurementRow(DatabaseConnection, GRow, GMeasurement.DATTYPE);
                        // UPDATE and IMPORTED rows must already hold an SMPID value, which becomes
                        // the parent ID for their sub-measurements.
                        parentSMPID = (int)GRow.GetValue("SMPID");
                    }
                    else if (GRow.Status == ImportStatus.IMPORTED)
                    {
                        parentSMPID = (int)GRow.GetValue("SMPID");
                    }
                    try
                    {
                        // Sub-rows hang under parentSMPID: the new number for a NEW row, the
                        // stored one otherwise. The shared counter is passed on so that sub-rows
                        // keep the sequence going.
                        ImportSubMeasurement(GRow, ref SMPID, parentSMPID, INVID, INVTYPE);
                    }
                    catch
                    {
                        throw;
                    }
                    finally
                    {
                        // After each row, whether or not its sub-measurements were written, every
                        // sub-measurement field is set to IMPORTED.
                        GRow.SubMeasurements.ForEach(sm => sm.GeODinMeasurementTable.ForEach(r => r.GeneralData.ForEach(f => f.FieldStatus = ImportStatus.IMPORTED)));
                    }
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                // Runs on every exit, also after an exception, and sets every field of every
                // top-level row to IMPORTED.
                GMeasurement.GeODinMeasurementTable.ForEach(r => r.GeneralData.ForEach(f => f.FieldStatus = ImportStatus.IMPORTED));
            }
        }

        /// <summary>
        /// Recursively writes the sub-measurements of one row. NEW rows get PARSMPID set to the
        /// parent's SMPID and the next counter value as their own SMPID. UPDATE rows are updated in
        /// place. Then each row's own sub-measurements follow with that row's SMPID as parent.
        /// ImportMeasurementRow stores the new SMPID on the row before the recursive call reads it,
        /// so a NEW row's children point to the new number.
        /// </summary>
        static void ImportSubMeasurement(GeODinMeasurementRow gRow, ref int SMPID, int PARSMPID, string INVID, string INVTYPE)
        {
            foreach (GeODinMeasurement gMeasurement in gRow.SubMeasurements)
            {
                foreach (GeODinMeasurementRow gmRow in gMeasurement.GeODinMeasurementTable)
                {
                    if (gmRow.Status == ImportStatus.NEW)
                    {
                        if (gmRow.Contains("PARSMPID")) gmRow.SetValue("PARSMPID", PARSMPID);
                        else gmRow.AddColumn("PARSMPID", PARSMPID);

                        // Increased before the insert, so the counter always holds the last number
                        // handed out.
                        SMPID++;
                        ImportMeasurementRow(DatabaseConnection, gmRow, SMPID, INVID, INVTYPE, gMeasurement.DATTYPE);
                    }
                    else if (gmRow.Status == ImportStatus.UPDATE)
                    {
                        UpdateMeasurementRow(DatabaseConnection, gmRow, gMeasurement.DATTYPE);
                    }
                    // Reads SMPID from the row for the next level down. Rows that are neither NEW
                    // nor given one earlier must carry it already, or GetValue fails here.
                    ImportSubMeasurement(gmRow, ref SMPID, (int)gmRow.GetValue("SMPID"), INVID, INVTYPE);
                }
            }
        }

        /// <summary>
        /// Inserts one measurement row as two records in its own transaction: a registry row in
        /// GEODIN_MES_MESREG and the data row in GEODIN_MES_{DATTYPE}TAB01. The given SMPID is
        /// first written into the row, so callers and the sub-measurement recursion read the new
        /// number. Any failure rolls back both and is thrown with the command text as inner
        /// message.
        /// </summary>
        static void ImportMeasurementRow(UniConnection Connection, GeODinMeasurementRow Row, int SMPID, string INVID, string INVTYPE, string DATTYPE)
        {
            UniTransaction transaction = Connection.BeginTransaction();
            try
            {
                using (UniCommand command = new UniCommand())
                {
                    try
                    {
                        command.Connection = Connection;
                        command.Transaction = transaction;

                        //MESREG
                        if (Row.Contains("SMPID")) Row.SetValue("SMPID", SMPID);
                        else Row.AddColumn("SMPID", SMPID);

                        // The four fixed registry columns. SMPNAME, SMPDATE, PARSMPID and
                        // GEODINGUID are appended only when the row has them. Each parameter is
                        // added before its name joins the list, and a ColumnNotExistsException
                        // from GetValue skips both, keeping names and values aligned. For example,
                        // a row with SMPNAME and PARSMPID gives six columns and six ? marks.
                        List<string> MesRegColumns = new List<string> { "SMPID", "INVID", "INV_TYPE", "DAT_TYPE" };
                        command.Parameters.Add("SMPID", Row.GetValue("SMPID"));
                        command.Parameters.Add("INVID", INVID);
                        command.Parameters.Add("INV_TYPE", INVTYPE);
                        command.Parameters.Add("DAT_TYPE", DATTYPE);
                        try
                        {
                            command.Parameters.Add("SMPNAME", Row.GetValue("SMPNAME"));
                            MesRegColumns.Add("SMPNAME");
                        }
                        catch (ColumnNotExistsException) { }
                        try
                        {
                            command.Parameters.Add("SMPDATE", Row.GetValue("SMPDATE"));
                            MesRegColumns.Add("SMPDATE");
                        }
                        catch (ColumnNotExistsException) { }
                        try
                        {
                            command.Parameters.Add("PARSMPID", Row.GetValue("PARSMPID"));
                            MesRegColumns.Add("PARSMPID");
                        }
                        catch (ColumnNotExistsException) { }
                        try
                        {
                            command.Parameters.Add("GEODINGUID", Row.GetValue("GEODINGUID"));
                            MesRegColumns.Add("GEODINGUID");
                        }
                        catch (ColumnNotExistsException) { }
                        command.CommandText = string.Format(CultureInfo.InvariantCulture, "INSERT INTO GEODIN_MES_MESREG ({0}) VALUES ({1})", string.Join(", ", MesRegColumns), string.Join(", ", Enumerable.Repeat("?", MesRegColumns.Count)));

                        command.ExecuteNonQuery();
                        command.Parameters.Clear();

                        //TABLE
                        List<string> TableColumns = Row.GetColumns().Where(c => c != "INVID" && c != "INVTYPE" && c != "SMPID" && c != "PARSMPID").ToList();
                        // The data row gets INVID, INVTYPE and SMPID first, then every other row
                        // column. Those three and PARSMPID are filtered out case-sensitively so
                        // none is named twice, which makes Count + 3 placeholders. For example,
                        // row columns SMPID, SMPNAME and DEPTH give SMPNAME, DEPTH and five ?
                        // marks.
                        command.CommandText = string.Format(CultureInfo.InvariantCulture, "INSERT INTO GEODIN_MES_{0}TAB01 (INVID, INVTYPE, SMPID, {1}) VALUES ({2})", DATTYPE, string.Join(", ", TableColumns), string.Join(", ", Enumerable.Repeat("?", TableColumns.Count + 3)));
                        command.Parameters.Add("INVID", INVID);
                        command.Parameters.Add("INVTYPE", INVTYPE);
                        command.Parameters.Add("SMPID", Row.GetValue("SMPID"));
                        foreach (string col in TableColumns)
                        {
                            object value = Row.GetValue(col) ?? DBNull.Value;
                            command.Parameters.Add(col, value);
                        }

                        command.ExecuteNonQuery();
                        transaction.Commit();
                        ProcessInformation?.Invoke(null, string.Format(CultureInfo.InvariantCulture, Language.Language.GetText("statusMeasurementImported"), INVTYPE, DATTYPE));
                    }
                    catch (Exception Ex)
                    {
                        try
                        {
                            transaction.Rollback();
                        }
                        catch (Exception Exc)
                        {
                            Console.WriteLine("Rollback Exception Type: {0}", Exc.GetType());
                            Console.WriteLine("  Message: {0}", Exc.Message);
                        }
                        throw new Exception(string.Format(CultureInfo.InvariantCulture, Language.Language.GetText("statusMeasurementUnableImport"), INVTYPE, DATTYPE), new Exception(DBHelper.CommandToString(command), Ex));
                    }
                    command.Parameters.Clear();
                }
            }
            finally
            {
                transaction?.Dispose();
            }
        }

        /// <summary>
        /// Marked Obsolete. A variant of UpdateMeasurementRow that always updates the MESREG name
        /// and date and always matches the data table on SMPID, ignoring both configuration
        /// properties. Failures are rolled back and reported through ProcessError instead of being
        /// thrown.
        /// </summary>
        [Obsolete]
        static void _UpdateMeasurementRow(UniConnection Connection, GeODinMeasurementRow Row, string DATTYPE)
        {
            UniTransaction transaction = Connection.BeginTransaction();
            try
            {
                using (UniCommand command = new UniCommand())
                {
                    try
                    {
                        command.Connection = Connection;
                        command.Transaction = transaction;

                        //MESREG
                        command.CommandText = "UPDATE GEODIN_MES_MESREG SET SMPNAME = ?, SMPDATE = ? WHERE SMPID = ?";
                        try
                        {
                            command.Parameters.Add("SMPNAME", Row.GetValue("SMPNAME"));
                        }
                        catch (ColumnNotExistsException)
                        {
                            command.Parameters.Add("SMPNAME", DBNull.Value);
                        }
                        try
                        {
                            command.Parameters.Add("SMPDATE", Row.GetValue("SMPDATE"));
                        }
                        catch (ColumnNotExistsException)
                        {
                            command.Parameters.Add("SMPDATE", DBNull.Value);
                        }
                        command.Parameters.Add("SMPID", Row.GetValue("SMPID"));

                        command.ExecuteNonQuery();
                        command.Parameters.Clear();

                        //TABLE
                        List<string> TableColumns = Row.GetColumns().Where(c => c != "INVID" && c != "INVTYPE" && c != "SMPID" && c != "PARSMPID").ToList();
                        // Every remaining row column becomes a "col = ?" assignment, and SMPID is
                        // bound last for the WHERE clause.
                        command.CommandText = string.Format(CultureInfo.InvariantCulture, "UPDATE GEODIN_MES_{0}TAB01 SET {1} WHERE SMPID = ?", DATTYPE, string.Join(", ", TableColumns.Select(c => string.Format("{0} = ?", c))));
                        foreach (string col in TableColumns)
                        {
                            object value = Row.GetValue(col) ?? DBNull.Value;
                            command.Parameters.Add(col, value);
                        }
                        command.Parameters.Add("SMPID", Row.GetValue("SMPID"));

                        command.ExecuteNonQuery();
                        transaction.Commit();
                    }
                    catch (Exception Ex)
                    {
                        try
                        {
                            transaction.Rollback();
                        }
                        catch (Exception Exc)
                        {
                            Console.WriteLine("Rollback Exception Type: {0}", Exc.GetType());
                            Console.WriteLine("  Message: {0}", Exc.Message);
                        }
                        ProcessError?.Invoke("ImportMeasurement", new Exception(string.Format(CultureInfo.InvariantCulture, Language.Language.GetText("statusMeasurementUnableImport"), DATTYPE), new Exception(DBHelper.CommandToString(command), Ex)));
                    }
                    command.Parameters.Clear();
                }
            }
            finally
            {
                transaction?.Dispose();
            }
        }

        /// <summary>
        /// Public entry for changing an already stored measurement under INVID. Unlike
        /// ImportMeasurement it keeps a local counter that starts from the MAX(SMPID) read here.
        /// Top-level rows are updated only when the measurement itself has status UPDATE. Their
        /// sub-measurements are then inserted when NEW, or handled row by row when UPDATE. All
        /// fields are set to IMPORTED on exit, as in ImportMeasurement.
        /// </summary>
        public static void UpdateMeasurement(GeODinDatabase Database, GeODinMeasurement GMeasurement, string INVID)
        {
            if (Database == null) throw new ArgumentNullException(nameof(Database));
            if (GMeasurement == null) throw new ArgumentNullException(nameof(GMeasurement));
            if (string.IsNullOrEmpty(INVID)) return;

            try
            {
                // Same three-character type slice as in ImportMeasurement, with the same
                // ten-character prefix requirement.
                string INVTYPE = INVID.Substring(10, 3);
                int SMPID = 0;
                using (UniCommand command = new UniCommand("SELECT MAX(SMPID) FROM GEODIN_MES_MESREG", DatabaseConnection))
                {
                    object result = command.ExecuteScalar();
                    // Here the counter is replaced rather than compared, since it is local and
                    // starts at 0 for every call.
                    if (result != DBNull.Value) SMPID = (int)result;
                }
                foreach (GeODinMeasurementRow GRow in GMeasurement.GeODinMeasurementTable)
                {
                    if (GMeasurement.Status == ImportStatus.UPDATE)
                    {
                        UpdateMeasurementRow(DatabaseConnection, GRow, GMeasurement.DATTYPE);
                    }
                    try
                    {
                        foreach (GeODinMeasurement SubMeasurement in GRow.SubMeasurements)
                        {
                            if (SubMeasurement.Status == ImportStatus.NEW)
                            {
                                foreach (GeODinMeasurementRow SubMeasurementRow in SubMeasurement.GeODinMeasurementTable)
                                {
                                    // ++SMPID hands the next number to the new sub-row before the
                                    // call. The parent row must already hold an SMPID for the
                                    // PARSMPID link.
                                    ImportSubMeasurementRow(GRow, SubMeasurementRow, ++SMPID, INVID, INVTYPE, SubMeasurement.DATTYPE);
                                }
                            }
                            else if (SubMeasurement.Status == ImportStatus.UPDATE)
                            {
                                foreach (GeODinMeasurementRow SubMeasurementRow in SubMeasurement.GeODinMeasurementTable)
                                {
                                    // Inside an UPDATE sub-measurement each row decides for
                                    // itself: NEW rows are inserted with a fresh number, and
                                    // UPDATE rows are changed in place.
                                    if (SubMeasurementRow.Status == ImportStatus.NEW) ImportSubMeasurementRow(GRow, SubMeasurementRow, ++SMPID, INVID, INVTYPE, SubMeasurement.DATTYPE);
                                    else if (SubMeasurementRow.Status == ImportStatus.UPDATE) UpdateMeasurementRow(DatabaseConnection, SubMeasurementRow, SubMeasurement.DATTYPE);
                                }
                            }
                        }
                    }
                    catch
                    {
                        throw;
                    }
                    finally
                    {
                        GRow.SubMeasurements.ForEach(sm => sm.GeODinMeasurementTable.ForEach(r => r.GeneralData.ForEach(f => f.FieldStatus = ImportStatus.IMPORTED)));
                    }
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                GMeasurement.GeODinMeasurementTable.ForEach(r => r.GeneralData.ForEach(f => f.FieldStatus = ImportStatus.IMPORTED));
            }
        }

        /// <summary>A new sub row is written under its parent row's SMPID, as ImportSubMeasurement does.</summary>
        static void ImportSubMeasurementRow(GeODinMeasurementRow GRow, GeODinMeasurementRow SubMeasurementRow, int SMPID, string INVID, string INVTYPE, string DATTYPE)
        {
            // The parent row's SMPID is stored as PARSMPID, using SetValue when the column exists
            // and AddColumn otherwise, before the row is inserted like any other.
            if (SubMeasurementRow.Contains("PARSMPID")) SubMeasurementRow.SetValue("PARSMPID", GRow.GetValue("SMPID"));
            else SubMeasurementRow.AddColumn("PARSMPID", GRow.GetValue("SMPID"));
            ImportMeasurementRow(DatabaseConnection, SubMeasurementRow, SMPID, INVID, INVTYPE, DATTYPE);
        }

        /// <summary>
        /// Updates one stored measurement row inside its own transaction. When
        /// MeasurementUpdateMesreg is true, the registry row with this SMPID gets SMPNAME and
        /// SMPDATE, with DBNull for a missing column. Then the data table row matched on
        /// MeasurementUpdateColumn gets every other row column. Errors are rolled back and raised
        /// through ProcessError rather than thrown, so callers go on with the next row.
        /// </summary>
        static void UpdateMeasurementRow(UniConnection Connection, GeODinMeasurementRow Row, string DATTYPE)
        {
            UniTransaction transaction = Connection.BeginTransaction();
            try
            {
                using (UniCommand command = new UniCommand())
                {
                    try
                    {
                        command.Connection = Connection;
                        command.Transaction = transaction;

                        //MESREG
                        if (MeasurementUpdateMesreg)
                        {
                            command.CommandText = "UPDATE GEODIN_MES_MESREG SET SMPNAME = ?, SMPDATE = ? WHERE SMPID = ?";
                            try
                            {
                                command.Parameters.Add("SMPNAME", Row.GetValue("SMPNAME"));
                            }
                            catch (ColumnNotExistsException)
                            {
                                command.Parameters.Add("SMPNAME", DBNull.Value);
                            }
                            try
                            {
                                command.Parameters.Add("SMPDATE", Row.GetValue("SMPDATE"));
                            }
                            catch (ColumnNotExistsException)
                            {
                                command.Parameters.Add("SMPDATE", DBNull.Value);
                            }
                            command.Parameters.Add("SMPID", Row.GetValue("SMPID"));

                            command.ExecuteNonQuery();
                        }
                        // Cleared outside the if, so the data-table statement starts empty whether
                        // or not the registry was updated.
                        command.Parameters.Clear();

                        //TABLE
                        List<string> TableColumns = Row.GetColumns().Where(c =>
                            !c.Equals("INVID", StringComparison.OrdinalIgnoreCase) && 
                            !c.Equals("INVTYPE", StringComparison.OrdinalIgnoreCase) && 
                            !c.Equals("SMPID", StringComparison.OrdinalIgnoreCase) && 
                            !c.Equals("PARSMPID", StringComparison.OrdinalIgnoreCase) && 
                            !c.Equals(MeasurementUpdateColumn, StringComparison.OrdinalIgnoreCase)
                        ).ToList();
                        // Key and link columns, including the configured key, are removed
                        // case-insensitively so the key appears only in WHERE. With the default
                        // key, columns SMPID, SMPNAME and DEPTH give UPDATE
                        // GEODIN_MES_{DATTYPE}TAB01 SET SMPNAME = ?, DEPTH = ? WHERE SMPID = ?.
                        command.CommandText = string.Format(CultureInfo.InvariantCulture, "UPDATE GEODIN_MES_{0}TAB01 SET {1} WHERE {2} = ?", DATTYPE, string.Join(", ", TableColumns.Select(c => string.Format("{0} = ?", c))), MeasurementUpdateColumn);
                        foreach (string col in TableColumns)
                        {
                            object value = Row.GetValue(col) ?? DBNull.Value;
                            command.Parameters.Add(col, value);
                        }
                        // The key value is taken from the row itself and bound last to match the
                        // WHERE placeholder.
                        command.Parameters.Add(MeasurementUpdateColumn, Row.GetValue(MeasurementUpdateColumn));

                        command.ExecuteNonQuery();
                        transaction.Commit();
                    }
                    catch (Exception Ex)
                    {
                        try
                        {
                            transaction.Rollback();
                        }
                        catch (Exception Exc)
                        {
                            Console.WriteLine("Rollback Exception Type: {0}", Exc.GetType());
                            Console.WriteLine("  Message: {0}", Exc.Message);
                        }
                        ProcessError?.Invoke("ImportMeasurement", new Exception(string.Format(CultureInfo.InvariantCulture, Language.Language.GetText("statusMeasurementUnableImport"), DATTYPE), new Exception(DBHelper.CommandToString(command), Ex)));
                    }
                    command.Parameters.Clear();
                }
            }
            finally
            {
                transaction?.Dispose();
            }
        }

        /// <summary>
        /// Inserts one borehole structure record into the BOREHOLE_STRUCTURE table, with PRJ_ID and
        /// LOCID taken from the project and object. Those two columns are first dropped from the
        /// borehole so they are not named twice, and the removal stays on the object. The messages
        /// show BLBEG and BLEND, or 0.0 for either one the record lacks.
        /// </summary>
        static void ImportBorehole(GeODinDatabase Database, GeODinProject GProject, GeODinObject GObject, GeODinBorehole GBorehole, ObjectTypeTables ObjectType)
        {
            if (Database == null) throw new ArgumentNullException(nameof(Database));
            if (GProject == null) throw new ArgumentNullException(nameof(GProject));
            if (GObject == null) throw new ArgumentNullException(nameof(GObject));
            if (GBorehole == null) throw new ArgumentNullException(nameof(GBorehole));
            if (ObjectType == null) throw new ArgumentNullException(nameof(ObjectType));

            string StructureDescriptorBH = ObjectType.GetStructureDescriptorByTabType(TabType.BOREHOLE_STRUCTURE);

            using (UniCommand command = new UniCommand())
            {
                command.Connection = DatabaseConnection;
                if (GBorehole.Contains("PRJ_ID")) GBorehole.DeleteColumn("PRJ_ID");
                if (GBorehole.Contains("LOCID")) GBorehole.DeleteColumn("LOCID");
                command.CommandText = string.Format(CultureInfo.InvariantCulture, "INSERT INTO GEODIN_LOC_{0} (PRJ_ID, LOCID, {1}) VALUES (?, ?, {2})", StructureDescriptorBH, string.Join(", ", GBorehole.GetColumns()), string.Join(", ", Enumerable.Repeat("?", GBorehole.GetColumns().Count)));
                command.Parameters.Add("PRJ_ID", GProject.PRJ_ID);
                command.Parameters.Add("LOCID", GObject.LOCID);

                foreach (string col in GBorehole.GetColumns())
                {
                    object value = GBorehole.GetValue(col) ?? DBNull.Value;
                    command.Parameters.Add(col, value);
                }

                try
                {
                    command.ExecuteNonQuery();
                    ProcessInformation?.Invoke(null, string.Format(CultureInfo.InvariantCulture, Language.Language.GetText("statusBoreholeImported"), GBorehole.Contains("BLBEG") ? GBorehole.BLBEG : 0.0, GBorehole.Contains("BLEND") ? GBorehole.BLEND : 0.0));
                }
                catch (Exception Ex)
                {
                    throw new Exception(string.Format(CultureInfo.InvariantCulture, Language.Language.GetText("statusBoreholeUnableImport"), GBorehole.Contains("BLBEG") ? GBorehole.BLBEG : 0.0, GBorehole.Contains("BLEND") ? GBorehole.BLEND : 0.0, StructureDescriptorBH), Ex);
                }
            }
        }

        /// <summary>
        /// Inserts one flushing record into the BOREHOLE_FLUSH table the same way as a borehole:
        /// drop PRJ_ID and LOCID, then bind them explicitly ahead of the remaining columns. The
        /// messages use SPBEG and SPEND, or 0.0 when missing.
        /// </summary>
        static void ImportFlushing(GeODinDatabase Database, GeODinProject GProject, GeODinObject GObject, GeODinFlushing GFlushing, ObjectTypeTables ObjectType)
        {
            if (Database == null) throw new ArgumentNullException(nameof(Database));
            if (GProject == null) throw new ArgumentNullException(nameof(GProject));
            if (GObject == null) throw new ArgumentNullException(nameof(GObject));
            if (GFlushing == null) throw new ArgumentNullException(nameof(GFlushing));
            if (ObjectType == null) throw new ArgumentNullException(nameof(ObjectType));

            string StructureDescriptorFlushing = ObjectType.GetStructureDescriptorByTabType(TabType.BOREHOLE_FLUSH);

            using (UniCommand command = new UniCommand())
            {
                command.Connection = DatabaseConnection;
                if (GFlushing.Contains("PRJ_ID")) GFlushing.DeleteColumn("PRJ_ID");
                if (GFlushing.Contains("LOCID")) GFlushing.DeleteColumn("LOCID");
                command.CommandText = string.Format(CultureInfo.InvariantCulture, "INSERT INTO GEODIN_LOC_{0} (PRJ_ID, LOCID, {1}) VALUES (?, ?, {2})", StructureDescriptorFlushing, string.Join(", ", GFlushing.GetColumns()), string.Join(", ", Enumerable.Repeat("?", GFlushing.GetColumns().Count)));
                command.Parameters.Add("PRJ_ID", GProject.PRJ_ID);
                command.Parameters.Add("LOCID", GObject.LOCID);
                foreach (string col in GFlushing.GetColumns())
                {
                    object value = GFlushing.GetValue(col) ?? DBNull.Value;
                    command.Parameters.Add(col, value);
                }

                try
                {
                    command.ExecuteNonQuery();
                    ProcessInformation?.Invoke(null, string.Format(CultureInfo.InvariantCulture, Language.Language.GetText("statusFlushingImported"), GFlushing.Contains("SPBEG") ? GFlushing.SPBEG : 0.0, GFlushing.Contains("SPEND") ? GFlushing.SPEND : 0.0));
                }
                catch (Exception Ex)
                {
                    throw new Exception(string.Format(CultureInfo.InvariantCulture, Language.Language.GetText("statusFlushingUnableImport"), GFlushing.Contains("SPBEG") ? GFlushing.SPBEG : 0.0, GFlushing.Contains("SPEND") ? GFlushing.SPEND : 0.0, StructureDescriptorFlushing), Ex);
                }
            }
        }

        /// <summary>
        /// Inserts one backfill record into the BOREHOLE_FILL table with the same drop-and-prefix
        /// pattern. Its messages read VFBEG and VFEND directly, without a Contains check.
        /// </summary>
        static void ImportBackfill(GeODinDatabase Database, GeODinProject GProject, GeODinObject GObject, GeODinBackfill GBackfill, ObjectTypeTables ObjectType)
        {
            if (Database == null) throw new ArgumentNullException(nameof(Database));
            if (GProject == null) throw new ArgumentNullException(nameof(GProject));
            if (GObject == null) throw new ArgumentNullException(nameof(GObject));
            if (GBackfill == null) throw new ArgumentNullException(nameof(GBackfill));
            if (ObjectType == null) throw new ArgumentNullException(nameof(ObjectType));

            string StructureDescriptorBackfill = ObjectType.GetStructureDescriptorByTabType(TabType.BOREHOLE_FILL);

            using (UniCommand command = new UniCommand())
            {
                command.Connection = DatabaseConnection;
                if (GBackfill.Contains("PRJ_ID")) GBackfill.DeleteColumn("PRJ_ID");
                if (GBackfill.Contains("LOCID")) GBackfill.DeleteColumn("LOCID");
                command.CommandText = string.Format(CultureInfo.InvariantCulture, "INSERT INTO GEODIN_LOC_{0} (PRJ_ID, LOCID, {1}) VALUES (?, ?, {2})", StructureDescriptorBackfill, string.Join(", ", GBackfill.GetColumns()), string.Join(", ", Enumerable.Repeat("?", GBackfill.GetColumns().Count)));
                command.Parameters.Add("PRJ_ID", GProject.PRJ_ID);
                command.Parameters.Add("LOCID", GObject.LOCID);
                foreach (string col in GBackfill.GetColumns())
                {
                    object value = GBackfill.GetValue(col) ?? DBNull.Value;
                    command.Parameters.Add(col, value);
                }

                try
                {
                    command.ExecuteNonQuery();
                    ProcessInformation?.Invoke(null, string.Format(CultureInfo.InvariantCulture, Language.Language.GetText("statusBackfillImported"), GBackfill.VFBEG, GBackfill.VFEND));
                }
                catch (Exception Ex)
                {
                    throw new Exception(string.Format(CultureInfo.InvariantCulture, Language.Language.GetText("statusBackfillUnableImport"), GBackfill.VFBEG, GBackfill.VFEND, StructureDescriptorBackfill), Ex);
                }
            }
        }

        /// <summary>
        /// Inserts one special feature record into the BOREHOLE_SPECIAL_FEATURE table, with PRJ_ID
        /// and LOCID bound ahead of its own columns. ELBEG and ELEND appear in the messages.
        /// </summary>
        static void ImportSpecialFeature(GeODinDatabase Database, GeODinProject GProject, GeODinObject GObject, GeODinSpecialFeature GSpecialFeature, ObjectTypeTables ObjectType)
        {
            if (Database == null) throw new ArgumentNullException(nameof(Database));
            if (GProject == null) throw new ArgumentNullException(nameof(GProject));
            if (GObject == null) throw new ArgumentNullException(nameof(GObject));
            if (GSpecialFeature == null) throw new ArgumentNullException(nameof(GSpecialFeature));
            if (ObjectType == null) throw new ArgumentNullException(nameof(ObjectType));

            string StructureDescriptorSpecialFeature = ObjectType.GetStructureDescriptorByTabType(TabType.BOREHOLE_SPECIAL_FEATURE);

            using (UniCommand command = new UniCommand())
            {
                command.Connection = DatabaseConnection;
                if (GSpecialFeature.Contains("PRJ_ID")) GSpecialFeature.DeleteColumn("PRJ_ID");
                if (GSpecialFeature.Contains("LOCID")) GSpecialFeature.DeleteColumn("LOCID");
                command.CommandText = string.Format(CultureInfo.InvariantCulture, "INSERT INTO GEODIN_LOC_{0} (PRJ_ID, LOCID, {1}) VALUES (?, ?, {2})", StructureDescriptorSpecialFeature, string.Join(", ", GSpecialFeature.GetColumns()), string.Join(", ", Enumerable.Repeat("?", GSpecialFeature.GetColumns().Count)));
                command.Parameters.Add("PRJ_ID", GProject.PRJ_ID);
                command.Parameters.Add("LOCID", GObject.LOCID);
                foreach (string col in GSpecialFeature.GetColumns())
                {
                    object value = GSpecialFeature.GetValue(col) ?? DBNull.Value;
                    command.Parameters.Add(col, value);
                }

                try
                {
                    command.ExecuteNonQuery();
                    ProcessInformation?.Invoke(null, string.Format(CultureInfo.InvariantCulture, Language.Language.GetText("statusSpecialFeatureImported"), GSpecialFeature.ELBEG, GSpecialFeature.ELEND));
                }
                catch (Exception Ex)
                {
                    throw new Exception(string.Format(CultureInfo.InvariantCulture, Language.Language.GetText("statusSpecialFeatureUnableImport"), GSpecialFeature.ELBEG, GSpecialFeature.ELEND, StructureDescriptorSpecialFeature), Ex);
                }
            }
        }

        /// <summary>
        /// Inserts one record of an additional information table whose descriptor is passed in,
        /// rather than looked up by TabType. The matching table description among the type's
        /// installed tables supplies a title for the success message: the display name whose
        /// Language equals the current language ID, or else the first one.
        /// </summary>
        static void ImportAdditionalInformation(GeODinDatabase Database, GeODinProject GProject, GeODinObject GObject, GeODinRecord GAdditionalInformation, ObjectTypeTables ObjectType, string StructureDescriptor)
        {
            if (Database == null) throw new ArgumentNullException(nameof(Database));
            if (GProject == null) throw new ArgumentNullException(nameof(GProject));
            if (GObject == null) throw new ArgumentNullException(nameof(GObject));
            if (GAdditionalInformation == null) throw new ArgumentNullException(nameof(GAdditionalInformation));
            if (ObjectType == null) throw new ArgumentNullException(nameof(ObjectType));

            TGClass_TableDescription TableDescription = ObjectType.TableStructures.FirstOrDefault(ts => ts.StructureDescriptor == StructureDescriptor)?.Description;
            TGClass_LocalizeString LocalizedTitle = TableDescription.DisplayName_LocalizeStrings.Find(ls => ls.Language == Language.Language.GetLanguageID());
            string Title = LocalizedTitle != null ? LocalizedTitle.Content : TableDescription.DisplayName_LocalizeStrings.First()?.Content;

            using (UniCommand command = new UniCommand())
            {
                command.Connection = DatabaseConnection;
                if (GAdditionalInformation.Contains("PRJ_ID")) GAdditionalInformation.DeleteColumn("PRJ_ID");
                if (GAdditionalInformation.Contains("LOCID")) GAdditionalInformation.DeleteColumn("LOCID");
                command.CommandText = string.Format(CultureInfo.InvariantCulture, "INSERT INTO GEODIN_LOC_{0} (PRJ_ID, LOCID, {1}) VALUES (?, ?, {2})", StructureDescriptor, string.Join(", ", GAdditionalInformation.GetColumns()), string.Join(", ", Enumerable.Repeat("?", GAdditionalInformation.GetColumns().Count)));
                command.Parameters.Add("PRJ_ID", GProject.PRJ_ID);
                command.Parameters.Add("LOCID", GObject.LOCID);
                foreach (string col in GAdditionalInformation.GetColumns())
                {
                    object value = GAdditionalInformation.GetValue(col) ?? DBNull.Value;
                    command.Parameters.Add(col, value);
                }

                try
                {
                    command.ExecuteNonQuery();
                    ProcessInformation?.Invoke(null, string.Format(CultureInfo.InvariantCulture, Language.Language.GetText("statusAdditionalImported"), Title));
                }
                catch (Exception Ex)
                {
                    throw new Exception(string.Format(CultureInfo.InvariantCulture, Language.Language.GetText("statusAdditionalUnableImport"), "", "", StructureDescriptor), Ex);
                }
            }
        }

        /// <summary>
        /// Inserts one well casing record into the BOREHOLE_STANDPIPE table, with PRJ_ID and LOCID
        /// bound ahead of the remaining columns. ELBEG and ELEND appear in the messages.
        /// </summary>
        static void ImportWellcasing(GeODinDatabase Database, GeODinProject GProject, GeODinObject GObject, GeODinWellCasing GWellcasing, ObjectTypeTables ObjectType)
        {
            if (Database == null) throw new ArgumentNullException(nameof(Database));
            if (GProject == null) throw new ArgumentNullException(nameof(GProject));
            if (GObject == null) throw new ArgumentNullException(nameof(GObject));
            if (GWellcasing == null) throw new ArgumentNullException(nameof(GWellcasing));
            if (ObjectType == null) throw new ArgumentNullException(nameof(ObjectType));

            string StructureDescriptorWellcasing = ObjectType.GetStructureDescriptorByTabType(TabType.BOREHOLE_STANDPIPE);

            using (UniCommand command = new UniCommand())
            {
                command.Connection = DatabaseConnection;
                if (GWellcasing.Contains("PRJ_ID")) GWellcasing.DeleteColumn("PRJ_ID");
                if (GWellcasing.Contains("LOCID")) GWellcasing.DeleteColumn("LOCID");
                command.CommandText = string.Format(CultureInfo.InvariantCulture, "INSERT INTO GEODIN_LOC_{0} (PRJ_ID, LOCID, {1}) VALUES (?, ?, {2})", StructureDescriptorWellcasing, string.Join(", ", GWellcasing.GetColumns()), string.Join(", ", Enumerable.Repeat("?", GWellcasing.GetColumns().Count)));
                command.Parameters.Add("PRJ_ID", GProject.PRJ_ID);
                command.Parameters.Add("LOCID", GObject.LOCID);
                foreach (string col in GWellcasing.GetColumns())
                {
                    object value = GWellcasing.GetValue(col) ?? DBNull.Value;
                    command.Parameters.Add(col, value);
                }

                try
                {
                    command.ExecuteNonQuery();
                    ProcessInformation?.Invoke(null, string.Format(CultureInfo.InvariantCulture, Language.Language.GetText("statusWellcasingImported"), GWellcasing.ELBEG, GWellcasing.ELEND));
                }
                catch (Exception Ex)
                {
                    throw new Exception(string.Format(CultureInfo.InvariantCulture, Language.Language.GetText("statusWellcasingUnableImport"), GWellcasing.ELBEG, GWellcasing.ELEND, StructureDescriptorWellcasing), Ex);
                }
            }
        }

        /// <summary>
        /// Writes a new well screen with three inserts in one transaction. First the screen's
        /// columns and its INVID go into the standpipe table. Next comes a registry row in
        /// GEODIN_LOC_FILREG whose RECID is the SCID. Last, the screen details go into the
        /// BOREHOLE_WELL_SCREEN table with INVID and depth range. The INVID ends in SCID padded to
        /// three digits, so SCID 2 gives a suffix of 002.
        /// </summary>
        static void ImportScreen(GeODinDatabase Database, GeODinProject GProject, GeODinObject GObject, GeODinScreen GScreen, ObjectTypeTables ObjectType)
        {
            if (Database == null) throw new ArgumentNullException(nameof(Database));
            if (GProject == null) throw new ArgumentNullException(nameof(GProject));
            if (GObject == null) throw new ArgumentNullException(nameof(GObject));
            if (GScreen == null) throw new ArgumentNullException(nameof(GScreen));

            string InvestigationType = ObjectType.GetInvestigationTypeByTabType(TabType.BOREHOLE_WELL_SCREEN);
            string StructureDescriptorScreen = ObjectType.GetStructureDescriptorByTabType(TabType.BOREHOLE_WELL_SCREEN);
            string StructureDescriptorWellcasing = ObjectType.GetStructureDescriptorByTabType(TabType.BOREHOLE_STANDPIPE);
            string INVID = string.Format(CultureInfo.InvariantCulture, "{0}{1:D4}{2}{3:D3}", GProject.PRJ_ID, GObject.LOCID, InvestigationType, GScreen.SCID);

            UniTransaction transaction = DatabaseConnection.BeginTransaction();
            try
            {
                using (UniCommand command = new UniCommand())
                {
                    command.Connection = DatabaseConnection;
                    command.Transaction = transaction;

                    //WELLCASING
                    if (GScreen.Contains("PRJ_ID")) GScreen.DeleteColumn("PRJ_ID");
                    // PRJ_ID, LOCID and INVID are dropped from the screen's columns so the
                    // explicit values are the only ones listed in the standpipe insert.
                    if (GScreen.Contains("LOCID")) GScreen.DeleteColumn("LOCID");
                    if (GScreen.Contains("INVID")) GScreen.DeleteColumn("INVID");
                    command.CommandText = string.Format(CultureInfo.InvariantCulture, "INSERT INTO GEODIN_LOC_{0} (PRJ_ID, LOCID, INVID, {1}) VALUES (?, ?, ?, {2})", StructureDescriptorWellcasing, string.Join(", ", GScreen.GetColumns()), string.Join(", ", Enumerable.Repeat("?", GScreen.GetColumns().Count)));
                    command.Parameters.Add("PRJ_ID", GProject.PRJ_ID);
                    command.Parameters.Add("LOCID", GObject.LOCID);
                    command.Parameters.Add("INVID", INVID);

                    foreach (string col in GScreen.GetColumns())
                    {
                        object value = GScreen.GetValue(col) ?? DBNull.Value;
                        command.Parameters.Add(col, value);
                    }

                    command.ExecuteNonQuery();
                    command.Parameters.Clear();

                    //FILREG
                    command.CommandText = "INSERT INTO GEODIN_LOC_FILREG (PRJ_ID, LOCID, RECID, INVID, INVZBEG, INVZEND, INVNAME) VALUES (?, ?, ?, ?, ?, ?, ?)";
                    command.Parameters.Add("PRJ_ID", GProject.PRJ_ID);
                    command.Parameters.Add("LOCID", GObject.LOCID);
                    // FILREG uses SCID as its RECID, so SCIDs must be unique within the object;
                    // UpdateDatabase renumbers duplicates before this call.
                    command.Parameters.Add("RECID", GScreen.SCID);
                    command.Parameters.Add("INVID", INVID);
                    command.Parameters.Add("INVZBEG", GScreen.INVZBEG);
                    command.Parameters.Add("INVZEND", GScreen.INVZEND);
                    try
                    {
                        command.Parameters.Add("INVNAME", (object)GScreen.INVNAME ?? DBNull.Value);
                    }
                    catch (ColumnNotExistsException)
                    {
                        command.Parameters.Add("INVNAME", DBNull.Value);
                    }

                    command.ExecuteNonQuery();
                    command.Parameters.Clear();

                    //PARTAB
                    command.Parameters.Add("PRJ_ID", GProject.PRJ_ID);
                    // The five fixed values are bound before the text is set. Detail columns with
                    // the same names are deleted from the screen details so they appear only once.
                    // The remaining detail values follow in GetDetails order, matching the
                    // generated placeholders.
                    command.Parameters.Add("LOCID", GObject.LOCID);
                    command.Parameters.Add("INVID", INVID);
                    command.Parameters.Add("INVZBEG", GScreen.INVZBEG);
                    command.Parameters.Add("INZEND", GScreen.INVZEND);
                    if (GScreen.GetDetails().Contains("PRJ_ID")) GScreen.DeleteDetail("PRJ_ID");
                    if (GScreen.GetDetails().Contains("LOCID")) GScreen.DeleteDetail("LOCID");
                    if (GScreen.GetDetails().Contains("INVID")) GScreen.DeleteDetail("INVID");
                    if (GScreen.GetDetails().Contains("INVZBEG")) GScreen.DeleteDetail("INVZBEG");
                    if (GScreen.GetDetails().Contains("INVZEND")) GScreen.DeleteDetail("INVZEND");
                    command.CommandText = string.Format(CultureInfo.InvariantCulture, "INSERT INTO GEODIN_LOC_{0} (PRJ_ID, LOCID, INVID, INVZBEG, INVZEND, {1}) VALUES (?, ?, ?, ?, ?, {2})", StructureDescriptorScreen, string.Join(", ", GScreen.GetDetails()), string.Join(", ", Enumerable.Repeat("?", GScreen.GetDetails().Count)));
                    foreach (string col in GScreen.GetDetails())
                    {
                        object value = GScreen.GetDetail(col) ?? DBNull.Value;
                        command.Parameters.Add(col, value);
                    }

                    try
                    {
                        command.ExecuteNonQuery();
                        transaction.Commit();
                        // The success and failure messages reuse the well casing texts with the
                        // screen's ELBEG and ELEND.
                        ProcessInformation?.Invoke(null, string.Format(CultureInfo.InvariantCulture, Language.Language.GetText("statusWellcasingImported"), GScreen.ELBEG, GScreen.ELEND));
                    }
                    catch (Exception Ex)
                    {
                        try
                        {
                            transaction.Rollback();
                        }
                        catch (Exception Exc)
                        {
                            Console.WriteLine("Rollback Exception Type: {0}", Exc.GetType());
                            Console.WriteLine("  Message: {0}", Exc.Message);
                        }
                        throw new Exception(string.Format(CultureInfo.InvariantCulture, Language.Language.GetText("statusWellcasingUnableImport"), GScreen.ELBEG, GScreen.ELEND, StructureDescriptorWellcasing), Ex);
                    }
                }
            }
            finally
            {
                transaction?.Dispose();
            }
        }
    }
}
