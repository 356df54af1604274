/*
 * Supplies localized message templates and a language enum for the culture of the calling thread.
 * Both public methods apply the same test: the exact culture name "de-DE" gives German, and
 * anything else gives English. This keeps the returned text and the language flag in step.
 * Templates are composite format strings with numbered placeholders that callers fill with
 * string.Format, as GeODinDatabase does with the invariant culture. The tables are built once,
 * when the type is first used, and are only read afterwards.
 */
using System.Collections.Generic;
using System.Threading;

namespace QuareTix.Language
{
    /// <summary>
    /// Static with no state but the readonly table, so no instance or setup is needed before
    /// calling either method.
    /// </summary>
    public static class Language
    {
        /// <summary>
        /// Returns the template for key, in German for culture de-DE and in English otherwise. The
        /// key must exist in the chosen table: the dictionary indexer throws KeyNotFoundException
        /// for a missing key and ArgumentNullException for a null one. Lookup is case-sensitive, so
        /// "DoubleProjectIDError" fails where "doubleProjectIDError" succeeds.
        /// </summary>
        public static string GetText(string key)
        {
            string Result;
            // Read on every call from the calling thread, with no caching, so a change to that
            // thread's culture affects the very next message. ToString on a CultureInfo gives its
            // name, such as "de-DE" or "en-US".
            string myculture = Thread.CurrentThread.CurrentCulture.ToString();
            // Exact match only: "de-AT", "de-CH" and the neutral "de" all fall through to the
            // English table.
            if (myculture == "de-DE")
            {
                // myculture is "de-DE" here, so this indexes the German table; for example, the
                // key "doubleProjectIDError" yields the German template that AddProject formats
                // with the duplicate project ID.
                Result = LanguageDictionary[myculture][key];
            }
            else
            {
                // The English table is the fallback for every other culture, for example "fr-FR"
                // or "en-GB", so any key used by callers must exist in it.
                Result = LanguageDictionary["en-US"][key];
            }

            // The result is an unformatted template, and placeholders such as {0} remain until the
            // caller passes it to string.Format. Some status templates begin with a placeholder,
            // as in "{1}Project", so the argument at that index is placed directly in front of the
            // text.
            return Result;
        }
        /// <summary>
        /// Gibt die Sprache der aktuellen Kultur als Enum zurück.
        /// </summary>
        public static GeODin.JSONClasses.Language GetLanguageID()
        {
            GeODin.JSONClasses.Language Result;
            // Same exact-name test as GetText, so whenever GetText returns German text this
            // returns German, and otherwise English.
            if (Thread.CurrentThread.CurrentCulture.ToString() == "de-DE")
            {
                // German is returned only when the thread's culture name is exactly "de-DE"; a
                // thread set to CultureInfo("de-DE") gets German here and German templates from
                // GetText.
                Result = GeODin.JSONClasses.Language.German;
            }
            else
            {
                // Every culture other than exact de-DE maps to English, including other German
                // ones such as "de-AT", which mirrors the fallback table chosen in GetText.
                Result = GeODin.JSONClasses.Language.English;
            }

            return Result;
        }
        /// <summary>
        /// The outer key is the culture name and the inner key is the message id; both compare
        /// ordinal and case-sensitive with the default string comparer. The collection initializer
        /// calls Add, so a duplicate key in either table throws ArgumentException during type
        /// initialization, which surfaces as TypeInitializationException on the first use of any
        /// member. A key added to one culture table must also be added to the other. Both versions
        /// of a message get the same arguments, so each placeholder index must be below the
        /// argument count, or string.Format throws FormatException.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, string>> LanguageDictionary = new Dictionary<string, Dictionary<string, string>>
        {
            { "de-DE", new Dictionary<string, string>
                {
                    {"statusProjectImported", "{1}Projekt \"{0}\" importiert." },
                    {"statusProjectUnableImport", "{2}Projekt \"{0}\" ({1}) konnte nicht importiert werden." },
                    {"statusProjectUpdated", "{1}Projekt \"{0}\" aktualisiert." },
                    {"statusProjectUnableUpdate", "{2}Projekt\"{0}\" ({1}) konnte nicht aktualisiert werden." },
                    {"statusProjectDeleted", "{1}Projekt \"{0}\" gelöscht." },
                    {"statusProjectUnableDelete","{2}Projekt \"{0}\" ({1}) konnte nicht gelöscht werden." },
                    {"doubleProjectIDError", "Die Datenbank enthält bereits ein Projekt mit der ID \"{0}\"." },
                    {"statusLOCREGError", "Fehler beim Schreiben in GEODIN_LOC_LOCREG" },
                    {"statusObjectImported", "Objekt \"{0}\" importiert." },
                    {"statusObjectUnableImport", "Objekt \"{0}\" konnte nicht in \"GEODIN_LOC_{1}\" importiert werden." },
                    {"statusObjectUpdated", "Objekt \"{0}\" aktualisiert." },
                    {"statusObjectNoUpdate", "Das Objekt \"{0}\" wurde verändert. Es werden keine Objektänderungen an der Datenbank vorgenommen."},
                    {"statusObjectUnableUpdate", "Objekt \"{0}\" konnte nicht aktualisiert werden." },
                    {"statusObjectDeleted", "Objekt \"{0}\" gelöscht." },
                    {"statusObjectUnableDelete", "Objekt \"{0}\" konnte nicht gelöscht werden." },
                    {"statusGDUnableImport", "Schichtbeschreibung konnte nicht importiert werden." },
                    {"statusGDUnableUpdate", "Schichtbeschreibung konnte nicht aktualisiert werden." },
                    {"statusPRBREGError", "Fehler beim Schreiben in GEODIN_LOC_PRBREG" },
                    {"statusSampleImported", "Probe \"{0}\" importiert." },
                    {"statusSampleUnableImport", "Probe \"{0}\" konnte nicht in \"GEODIN_LOC_{1}\" importiert werden." },
                    {"statusSamplesRead", "Probe werden gelesen." },
                    {"statusSampleUpdated", "Probe \"{0}\" aktualisiert."},
                    {"statusSampleUnableUpdated", "Probe \"{0}\" konnte nicht in \"GEODIN_LOC_{1}\" aktualisiert werden."},
                    {"statusBoreholeImported", "Bohrloch von Tiefe {0} bis {1} wurde importiert." },
                    {"statusBoreholeUnableImport", "Bohrloch von Tiefe {0} bis {1} konnte nicht in {2} importiert werden." },
                    {"statusFlushingImported", "Spülung von Tiefe {0} bis {1} wurde importiert." },
                    {"statusFlushingUnableImport", "Spülung von Tiefe {0} bis {1} konnte nicht in {2} importiert werden." },
                    {"statusBackfillImported", "Verfüllung von Tiefe {0} bis {1} wurde importiert." },
                    {"statusBackfillUnableImport", "Verfüllung von Tiefe {0} bis {1} konnte nicht in {2} importiert werden." },
                    {"statusSpecialFeatureImported", "Sondereinbau von Tiefe {0} bis {1} wurde importiert." },
                    {"statusSpecialFeatureUnableImport", "Sondereinbau von Tiefe {0} bis {1} konnte nicht in {2} importiert werden." },
                    {"statusAdditionalImported", "{0} wurde importiert." },
                    {"statusAdditionalUnableImport", "{0} konnte nicht importiert werden." },
                    {"statusWellcasingImported", "Brunnenausbau von Tiefe {0} bis {1} wurde importiert." },
                    {"statusWellcasingUnableImport", "Brunnenausbau von Tiefe {0} bis {1} wurde konnte nicht in {2} importiert werden." },
                    {"statusMeasurementImported", "Messwert für den Datentyp {1} in Untersuchungstyp {0} importiert." },
                    {"statusMeasurementUnableImported", "Messwert für den Datentyp {1} in Untersuchungstyp {0} konnte nicht importiert werden." },
                    {"statusMeasurementUnableImport", "Messwert für {0} konnte nicht importiert werden." },
                    {"keyNotFound", "Schlüssel {0} nicht gefunden im Wörterbuch {1}" },
                    {"valueNotFound", "Wert {0} nicht gefunden im Wörterbuch {1}" },
                    {"errorLoadProjects", "Projekte konnten nicht geladen werden" },
                    {"errorConnection", "Verbindungsfehler" },
                    {"errorLoadObjectData", "Objektdaten konnten nicht gelesen werden" },
                    {"errorLoadSamples", "Proben konnten nicht gelesen werden" },
                    {"errorLoadObjectMeasurements", "Objektmesswerte konnten nicht geladen werden" },
                    {"errorLoadScreenMeasurements", "Filtermesswerte konnten nicht geladen werden" },
                    {"errorLoadSampleMeasurements", "Probenmesswerte konnten nicht geladen werden" },
                    {"errorNoColumnName", "Ungültiger Spaltenname" },
                    {"errorUnknownColumn", "Unbekannter Spaltenname: {0}" },
                    {"errorDuplicateColumn", "Spalte mit Name \"{0}\" existiert bereits" },
                    {"errorEmptyColumnType", "Der Spaltentyp der \"{0}\" Spalte ist null." },
                    { "errorGEODINGUIDNotUnique", "Die GEODINGUID {0} kommt in mehreren Projekten vor."},
                    { "errorGEODINGUIDDoesNotExist", "Das Element {0} enthält keine GUID."},
                    {"errorGeneralTable", "Keine passende Stammdatentabelle für die Objektart {0} gefunden." },
                    {"errorNoGroundXML", "Die angegebene Objektart enthält keine Schichtbeschreibungen im XML-Format. Bitte prüfen Sie die Importdatei." },
                    {"errorObjectTypeNotFound", "Keine installierte Objektart für den Typ \"{0}\" gefunden." },
                    {"warningChangeGroundDescription", "Warnung: In der Datenbank existieren bereits Schichtdaten. Die bestehenden Daten werden weder geändert noch gelöscht." },
                    {"warningObjectTypeNotInstalled", "Warnung: Die Objektart {0} ist nicht installiert." }
                }
            },
            { "en-US", new Dictionary<string, string>
                {
                    {"statusProjectImported", "{1}Project \"{0}\" imported." },
                    {"statusProjectUnableImport", "{2}Unable to import project \"{0}\" ({1})." },
                    {"statusProjectUpdated", "{1}Project \"{0}\" updated." },
                    {"statusProjectUnableUpdate", "{2}Unable to update project \"{0}\" ({1})." },
                    {"statusProjectDeleted", "{1}Project \"{0}\" deleted." },
                    {"statusProjectUnableDelete","{2}Unable to delete project \"{0}\" ({1})." },
                    {"doubleProjectIDError", "The database already contains a project with the ID \"{0}\"." },
                    {"statusLOCREGError", "Error write \"{0}\" to GEODIN_LOC_LOCREG" },
                    {"statusObjectImported", "Object \"{0}\" imported." },
                    {"statusObjectUnableImport", "Unable to import object \"{0}\" to \"GEODIN_LOC_{1}\"." },
                    {"statusObjectUpdated", "Object \"{0}\" updated." },
                    {"statusObjectNoUpdate", "The object \"{0}\" was changed. No object updates are made to the database."},
                    {"statusObjectUnableUpdate", "Unable to update object \"{0}\"." },
                    {"statusObjectDeleted", "Object \"{0}\" deleted." },
                    {"statusObjectUnableDelete", "Unable to delete object \"{0}\"." },
                    {"statusGDUnableImport", "Unable to import ground description." },
                    {"statusGDUnableUpdate", "Unable to update ground description."},
                    {"statusPRBREGError", "Error write to GEODIN_LOC_PRBREG" },
                    {"statusSampleImported", "Sample \"{0}\" imported." },
                    {"statusSampleUnableImport", "Unable to import sample \"{0}\" to \"GEODIN_LOC_{1}\"." },
                    { "statusSamplesRead", "Sample will be read."},
                    {"statusSampleUpdated", "Sample \"{0}\" updated."},
                    {"statusSampleUnableUpdated", "Unable to update sample \"{0}\" to \"GEODIN_LOC_{1}\"."},
                    {"statusBoreholeImported", "Borehole ({0} - {1}) imported." },
                    {"statusBoreholeUnableImport", "Unable to import borehole ({0} - {1}) to {2}." },
                    { "statusFlushingImported", "Flushing ({0} - {1}) imported."},
                    { "statusFlushingUnableImport", "Unable to import flushing ({0} - {1}) to {2}."},
                    {"statusBackfillImported", "Backfill ({0} - {1}) imported." },
                    {"statusBackfillUnableImport", "Unable to import backfill ({0} - {1}) to {2}." },
                    { "statusSpecialFeatureImported", "Special feature from {0} to {1} imported."},
                    { "statusSpecialFeatureUnableImport", "Unable to import special feature ({0} - {1}) to {2}."},
                    {"statusAdditionalImported", "{0} imported." },
                    {"statusAdditionalUnableImport", "Unable to import {0}." },
                    {"statusWellcasingImported", "Wellcasing ({0} - {1}) imported." },
                    {"statusWellcasingUnableImport", "Unable to import wellcasing ({0} - {1}) to {2}." },
                    { "statusMeasurementImported", "Measurement value for data type {1} imported into examination type {0}."},
                    { "statusMeasurementUnableImported", "Measurement value for data type {1} in investigation type {0} could not be imported."},
                    { "statusMeasurementUnableImport", "Unable to import measurement value for {0}."},
                    {"keyNotFound", "Key {0} not found in dictionary {1}" },
                    {"valueNotFound", "Value {0} not found in dictionary {1}" },
                    {"errorLoadProjects", "Unable to load projects" },
                    {"errorConnection", "Connection error" },
                    {"errorLoadObjectData", "Unable to read object data" },
                    {"errorLoadSamples", "Unable to read samples" },
                    {"errorLoadObjectMeasurements", "Cannot load object measurements" },
                    {"errorLoadScreenMeasurements", "Cannot load screen measurements" },
                    {"errorLoadSampleMeasurements", "Cannot load sample measurements" },
                    {"errorNoColumnName", "ColumnName is invalid" },
                    {"errorUnknownColumn", "Unknown column name: {0}" },
                    {"errorDuplicateColumn", "Column with name \"{0}\" already exists" },
                    {"errorEmptyColumnType", "The column type of the \"{0}\" column is null." },
                    {"errorGEODINGUIDNotUnique", "The GEODINGUID {0} occurs in several projects."},
                    {"errorGEODINGUIDDoesNotExist", "The element {0} does not contain a GUID."},
                    {"errorGeneralTable", "No matching general data table found for object type {0}." },
                    {"errorNoGroundXML", "The specified object type does not contain layer descriptions in XML format. Please check the import file." },
                    {"errorObjectTypeNotFound", "No installed object type found for the type \"{0}\"." },
                    {"warningChangeGroundDescription", "Warning: Layer data already exists in the database. The existing data is neither changed nor deleted." },
                    {"warningObjectTypeNotInstalled", "Warning: The object type {0} is not installed." }
                }
            }
        };
    }
}
