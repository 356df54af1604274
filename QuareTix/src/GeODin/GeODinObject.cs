using QuareTix.GeODin.JSONClasses;
using QuareTix.GeODin.StructureClasses;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace QuareTix.GeODin
{
    /// <summary>
    /// Represents a class to maintain GeODin records
    /// </summary>
    public class GeODinObject : StructureClasses.GeODinGeneralObjectClass
    {
        /// <summary>
        /// Gets or sets LOCTYPE, i.e. "ObjectBoreholeTable"
        /// </summary>
        [XmlAttribute]
        public string LOCTYPE { get; set; }
        /// <summary>
        /// Gets of sets LOCTYPEVERSION. Can remain empty
        /// </summary>
        [XmlAttribute]
        public string LOCTYPEVERSION { get; set; }

        /// <summary>
        /// Gets or sets LOCID, i.e. the identification of the GeODin Record. Is default value of GeODinGeneralObjectClass class
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public int LOCID
        {
            get
            {
                // A missing or null LOCID converts to 0. A column that is not present throws from
                // GetValue.
                return Convert.ToInt32(GetValue("LOCID"), System.Globalization.CultureInfo.InvariantCulture);
            }
            set
            {
                // Setters write to the existing column and create it on first use. All the field
                // properties below follow the same pattern.
                try
                {
                    SetValue("LOCID", value);
                }
                catch (ColumnNotExistsException)
                {
                    AddColumn("LOCID", value);
                }
            }
        }
        /// <summary>
        /// Gets or sets XCOORD, i.e. the abscissa coordinate of the record
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public double? XCOORD
        {
            get
            {
                object v = GetValue("XCOORD");
                // Values may arrive as DBNull, decimal or double. Any other numeric type makes the
                // cast throw.
                if (v == System.DBNull.Value || v == null)
                    return null;
                else if (v.GetType() == typeof(decimal))
                    return Decimal.ToDouble((decimal)v);
                else
                    return (double)v;
            }
            set
            {
                try
                {
                    SetValue("XCOORD", value);
                }
                catch (ColumnNotExistsException)
                {
                    AddColumn("XCOORD", value);
                }
            }
        }
        /// <summary>
        /// Gets or sets YCOORD, i.e. the ordinate coordinate of the record
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public double? YCOORD
        {
            get
            {
                object v = GetValue("YCOORD");
                if (v == System.DBNull.Value || v == null)
                    return null;
                else if (v.GetType() == typeof(decimal))
                    return Decimal.ToDouble((decimal)v);
                else
                    return (double)v;
            }
            set
            {
                try
                {
                    SetValue("YCOORD", value);
                }
                catch (ColumnNotExistsException)
                {
                    AddColumn("YCOORD", value);
                }
            }
        }
        /// <summary>
        /// Gets or sets ZCOORDB, i.e. the elevation a0 cord for the bottom elevation of the record
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public double? ZCOORDB
        {
            get
            {
                object v = GetValue("ZCOORDB");
                if (v == System.DBNull.Value || v == null)
                    return null;
                else if (v.GetType() == typeof(decimal))
                    return Decimal.ToDouble((decimal)v);
                else
                    return (double)v;
            }
            set
            {
                try
                {
                    SetValue("ZCOORDB", value);
                }
                catch (ColumnNotExistsException)
                {
                    AddColumn("ZCOORDB", value);
                }
            }
        }
        /// <summary>
        /// Gets or sets ZCOORDE, i.e. the elevation coordinate for the surface level of the record 
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public double? ZCOORDE
        {
            get
            {
                object v = GetValue("ZCOORDE");
                if (v == System.DBNull.Value || v == null)
                    return null;
                else if (v.GetType() == typeof(decimal))
                    return Decimal.ToDouble((decimal)v);
                else
                    return (double)v;
            }
            set
            {
                try
                {
                    SetValue("ZCOORDE", value);
                }
                catch (ColumnNotExistsException)
                {
                    AddColumn("ZCOORDE", value);
                }
            }
        }
        /// <summary>
        /// Gets or sets SHORTNAME, i.e. a short identifier for the record that can be also used as a key
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public string SHORTNAME
        {
            get
            {
                return HelperClass.NullToString(GetValue("SHORTNAME"));
            }
            set
            {
                try
                {
                    SetValue("SHORTNAME", value);
                }
                catch (ColumnNotExistsException)
                {
                    AddColumn("SHORTNAME", value);
                }
            }
        }
        /// <summary>
        /// Gets or sets LONGNAME, i.e. a more descriptive (not descriptional) name for the current record
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public string LONGNAME
        {
            get
            {
                return HelperClass.NullToString(GetValue("LONGNAME"));
            }
            set
            {
                try
                {
                    SetValue("LONGNAME", value);
                }
                catch (ColumnNotExistsException)
                {
                    AddColumn("LONGNAME", value);
                }
            }
        }
        /// <summary>
        /// Gets or sets GEODINGUID, i.e. a unique identifier within the given file
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public string GEODINGUID
        {
            get
            {
                return HelperClass.NullToString(GetValue("GEODINGUID"));
            }
            set
            {
                try
                {
                    SetValue("GEODINGUID", value);
                }
                catch (ColumnNotExistsException)
                {
                    AddColumn("GEODINGUID", value);
                }
            }
        }
        /// <summary>
        /// Gets or sets EPSG, i.e. the identifier of the projected coordinate system of the object
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public string EPSG
        {
            get
            {
                // Unlike the name fields, a missing EPSG value returns null instead of an empty
                // string.
                return GetValue("EPSG")?.ToString();
            }
            set
            {
                try
                {
                    SetValue("EPSG", value);
                }
                catch (ColumnNotExistsException)
                {
                    AddColumn("EPSG", value);
                }
            }
        }

        #region Tables

        /// <summary>
        /// Gets a list of GeODinDocuments
        /// </summary>
        [XmlArray("GeODinDocuments"), XmlArrayItem("GeODinDocument")]
        public List<GeODinDocument> Documents { get; private set; }
        /// <summary>
        /// Gets a list of GeODinSamples
        /// </summary>
        [XmlArray("GeODinSamples"), XmlArrayItem("GeODinSample")]
        public List<GeODinSample> Samples { get; private set; }
        /// <summary>
        /// Gets a list of GeODinBoreholes
        /// </summary>
        [XmlArray("GeODinBoreholes"), XmlArrayItem("GeODinBorehole")]
        public List<GeODinBorehole> Boreholes { get; private set; }
        /// <summary>
        /// Gets a list of GeODinFlushings
        /// </summary>
        [XmlArray("GeODinFlushings"), XmlArrayItem("GeODinFlushing")]
        public List<GeODinFlushing> Flushings { get; private set; }
        /// <summary>
        /// Gets a list of GeODinBackfills
        /// </summary>
        [XmlArray("GeODinBackfills"), XmlArrayItem("GeODinBackfill")]
        public List<GeODinBackfill> Backfills { get; private set; }
        /// <summary>
        /// Gets a list of GeODinWellCasings
        /// </summary>
        [XmlArray("GeODinWellCasings"), XmlArrayItem("GeODinWellCasing")]
        public List<GeODinWellCasing> WellCasings { get; private set; }
        /// <summary>
        /// Gets a list of GeODinScreens
        /// </summary>
        [XmlArray("GeODinScreens"), XmlArrayItem("GeODinScreen")]
        public List<GeODinScreen> Screens { get; private set; }
        /// <summary>
        /// Gets a list of GeODinSpecialFeatures
        /// </summary>
        [XmlArray("GeODinSpecialFeatures"), XmlArrayItem("GeODinSpecialFeature")]
        public List<GeODinSpecialFeature> SpecialFeatures { get; private set; }
        /// <summary>
        /// Gets a list of GeODinWaterLevels
        /// </summary>
        [XmlArray("GeODinWaterLevels"), XmlArrayItem("GeODinWaterLevel")]
        public List<GeODinWaterLevel> WaterLevels { get; private set; }
        /// <summary>
        /// Gets a list of GeODinDataSequences
        /// </summary>
        [XmlArray("GeODinDataSequences"), XmlArrayItem("GeODinDataSequence")]
        public List<GeODinDataSequence> DataSequences { get; private set; }
        /// <summary>
        /// Gets a list of GeODinGroundDescriptions
        /// </summary>
        [XmlArray("GeODinGroundDescriptions"), XmlArrayItem("GeODinGroundDescription")]
        public List<GeODinGroundDescription> GroundDescriptions { get; private set; }
        /// <summary>
        /// Gets a list of GeODinMeasurements
        /// </summary>
        [XmlArray("Measurements"), XmlArrayItem("Measurement")]
        public List<GeODinMeasurement> Measurements { get; private set; }
        /// <summary>
        /// Gets a list of GeODinAdditionalInformationTables
        /// </summary>
        [XmlArray("AdditionalInformations"), XmlArrayItem("AdditionalInformation")]
        public List<GeODinAdditionalInformationTable> AdditionalInformation { get; private set; }
        #endregion Tables

        /// <summary>
        /// Initializes a new instance of the <see cref="GeODinObject"/> class
        /// </summary>
        public GeODinObject() : base()
        {
            Documents = new List<GeODinDocument>();
            Samples = new List<GeODinSample>();
            Boreholes = new List<GeODinBorehole>();
            Flushings = new List<GeODinFlushing>();
            Backfills = new List<GeODinBackfill>();
            WellCasings = new List<GeODinWellCasing>();
            Screens = new List<GeODinScreen>();
            SpecialFeatures = new List<GeODinSpecialFeature>();
            WaterLevels = new List<GeODinWaterLevel>();
            DataSequences = new List<GeODinDataSequence>();
            GroundDescriptions = new List<GeODinGroundDescription>();
            Measurements = new List<GeODinMeasurement>();
            AdditionalInformation = new List<GeODinAdditionalInformationTable>();
        }

        /// <summary>
        /// Gets the sample by GeODinUID
        /// </summary>
        /// <param name="GEODINGUID">The GeODin unique identifier</param>
        /// <returns>A sample</returns>
        public GeODinSample GetSample(string GEODINGUID)
        {
            // Matching is case-insensitive. A sample whose GEODINGUID value is not a string makes
            // the cast throw.
            return Samples.Find(s => string.Equals((string)s.GetValue("GEODINGUID"), GEODINGUID, StringComparison.OrdinalIgnoreCase));
        }
        /// <summary>
        /// Adds a sample to the current ground layer
        /// </summary>
        /// <param name="Sample">The sample to add</param>
        public void AddSample(GeODinSample Sample)
        {
            if (Sample != null)
            {
                // RECID and SERNO are each one more than their own maximum, not one more than the
                // count. Numbers freed by removed samples are not reused, and the two sequences
                // can drift apart.
                Sample.RECID = Samples.Count == 0 ? 1 : Samples.Max(s => s.RECID) + 1;
                Sample.SERNO = Samples.Count == 0 ? 1 : Samples.Max(s => s.SERNO) + 1;
                Samples.Add(Sample);
            }
        }
        /// <summary>
        /// Updates a sample of the current ground layer
        /// </summary>
        /// <param name="Sample"></param>
        public void UpdateSample(GeODinSample Sample)
        {
            // Renumbers only when more than one sample shares this sample's RECID or SERNO. The
            // sample being checked is counted too, so an entry already in Samples with unique
            // numbers keeps them.
            if (Sample != null && Samples.Count(s => s.RECID == Sample.RECID || s.SERNO == Sample.SERNO) > 1)
            {
                Sample.RECID = Samples.Count == 0 ? 1 : Samples.Max(s => s.RECID) + 1;
                Sample.SERNO = Samples.Count == 0 ? 1 : Samples.Max(s => s.SERNO) + 1;
            }
        }
        /// <summary>
        /// Adds a backfill to the current ground layer
        /// </summary>
        /// <param name="Backfill">The backfill to add</param>
        public void AddBackfill(GeODinBackfill Backfill)
        {
            if (Backfill != null)
            {
                Backfill.RECID = Backfills.Count == 0 ? 1 : Backfills.Max(s => s.RECID) + 1;
                Backfills.Add(Backfill);
            }
        }
        /// <summary>
        /// Updates a backfill of the current ground layer
        /// </summary>
        /// <param name="Backfill"></param>
        public void UpdateBackfill(GeODinBackfill Backfill)
        {
            if (Backfill != null)
            {
                // Always gives the backfill a fresh RECID, one above the current maximum, even
                // when its number is already unique. If the backfill is already in the list, its
                // own old RECID counts toward that maximum.
                Backfill.RECID = Backfills.Count == 0 ? 1 : Backfills.Max(s => s.RECID) + 1;
            }
        }
        /// <summary>
        /// Adds a borehole to the current ground layer
        /// </summary>
        /// <param name="Borehole">The borehole to add</param>
        public void AddBorehole(GeODinBorehole Borehole)
        {
            if (Borehole != null)
            {
                Borehole.RECID = Boreholes.Count == 0 ? 1 : Boreholes.Max(s => s.RECID) + 1;
                Boreholes.Add(Borehole);
            }
        }

        /// <summary>
        /// Updates a borehole of the current ground layer
        /// </summary>
        /// <param name="Borehole"></param>
        public void UpdateBorehole(GeODinBorehole Borehole)
        {
            if (Borehole != null)
            {
                Borehole.RECID = Boreholes.Count == 0 ? 1 : Boreholes.Max(s => s.RECID) + 1;
            }
        }

        /// <summary>
        /// Adds a flushing to the current ground layer
        /// </summary>
        /// <param name="Flushing">The flushing to add</param>
        public void AddFlushing(GeODinFlushing Flushing)
        {
            if (Flushing != null)
            {
                Flushing.RECID = Flushings.Count == 0 ? 1 : Flushings.Max(s => s.RECID) + 1;
                Flushings.Add(Flushing);
            }
        }

        /// <summary>
        /// Updates a flushing of the current ground layer
        /// </summary>
        /// <param name="Flushing"></param>
        public void UpdateFlushing(GeODinFlushing Flushing)
        {
            if (Flushing != null)
            {
                Flushing.RECID = Flushings.Count == 0 ? 1 : Flushings.Max(s => s.RECID) + 1;
            }
        }

        /// <summary>
        /// Adds an additional information to the current GroundLayer
        /// </summary>
        /// <param name="Table"></param>
        public void AddAdditionalInformationTable(GeODinAdditionalInformationTable Table)
        {
            // Tables are unique by StructureDescriptor. A table whose descriptor is already
            // present is silently ignored.
            if (Table != null && AdditionalInformation.FindIndex(at => at.StructureDescriptor == Table.StructureDescriptor) == -1)
            {
                AdditionalInformation.Add(Table);
            }
        }

        /// <summary>
        /// Checks and creates an empty AdditionalInformation by TAB_DESC (StructureDescriptor)
        /// </summary>
        /// <param name="TAB_DESC"></param>
        public GeODinAdditionalInformationTable AddAdditionalInformationTable(string TAB_DESC)
        {
            // Returns the existing table for this descriptor if there is one, so repeated calls
            // never create duplicates.
            var Table = AdditionalInformation.Find(a => a.StructureDescriptor == TAB_DESC);
            if (Table == null)
            {
                Table = new GeODinAdditionalInformationTable() { StructureDescriptor = TAB_DESC };
                AdditionalInformation.Add(Table);
            }
            return Table;
        }

        /// <summary>
        /// Adds data to an Additional information defined by TAB_DESC
        /// </summary>
        /// <param name="TAB_DESC"></param>
        /// <param name="Record"></param>
        public void AddAdditionalInformationData(string TAB_DESC, GeODinRecord Record)
        {
            var t = AdditionalInformation.Find(a => a.StructureDescriptor == TAB_DESC);
            // When no table has this descriptor, the record is dropped without error.
            t?.AddRecord(Record);
        }

        /// <summary>
        /// Adds a WellCasing to the current ground layer
        /// </summary>
        /// <param name="WellCasing">The WellCasing to add</param>
        public void AddWellCasing(GeODinWellCasing WellCasing)
        {
            if (WellCasing != null)
            {
                // Well casings and screens draw RECID from one shared range. A new casing gets one
                // more than the highest RECID in either list, so a casing and a screen never get
                // the same number when added here.
                WellCasing.RECID = (WellCasings.Count + Screens.Count == 0) ? 1 : Math.Max(WellCasings.Count == 0 ? 0 : WellCasings.Max(s => s.RECID), Screens.Count == 0 ? 0 : Screens.Max(s => s.RECID)) + 1;
                WellCasings.Add(WellCasing);
            }
        }

        /// <summary>
        /// Updates a WellCasing of the current ground layer
        /// </summary>
        /// <param name="WellCasing"></param>
        public void UpdateWellCasing(GeODinWellCasing WellCasing)
        {
            if (WellCasing != null)
                WellCasing.RECID = (WellCasings.Count + Screens.Count == 0) ? 1 : Math.Max(WellCasings.Count == 0 ? 0 : WellCasings.Max(s => s.RECID), Screens.Count == 0 ? 0 : Screens.Max(s => s.RECID)) + 1;
        }

        /// <summary>
        /// Gets the screen by GeODinUID
        /// </summary>
        /// <param name="GEODINGUID">The GeODin unique identifier</param>
        /// <returns>A screen</returns>
        public GeODinScreen GetScreen(string GEODINGUID)
        {
            return Screens.Find(s => string.Equals((string)s.GetValue("GEODINGUID"), GEODINGUID, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Adds a Screen to the current ground layer
        /// </summary>
        /// <param name="Screen">The Screen to add</param>
        public void AddScreen(GeODinScreen Screen)
        {
            if (Screen != null)
            {
                Screen.RECID = (WellCasings.Count + Screens.Count == 0) ? 1 : Math.Max(WellCasings.Count == 0 ? 0 : WellCasings.Max(s => s.RECID), Screens.Count == 0 ? 0 : Screens.Max(s => s.RECID)) + 1;
                // SCID is one above the highest screen SCID; RECID, shared with well casings, would
                // skip numbers.
                Screen.SCID = Screens.Count == 0 ? 1 : Screens.Max(s => s.SCID) + 1;
                Screen.SERNO = Screens.Count == 0 ? 1 : Screens.Max(s => s.SERNO) + 1;
                Screens.Add(Screen);
            }
        }

        /// <summary>
        /// Updates a screen of the current ground layer
        /// </summary>
        /// <param name="Screen"></param>
        public void UpdateScreen(GeODinScreen Screen)
        {
            if (Screen != null)
            {
                Screen.RECID = (WellCasings.Count + Screens.Count == 0) ? 1 : Math.Max(WellCasings.Count == 0 ? 0 : WellCasings.Max(s => s.RECID), Screens.Count == 0 ? 0 : Screens.Max(s => s.RECID)) + 1;
                Screen.SCID = Screens.Count == 0 ? 1 : Screens.Max(s => s.SCID) + 1;
                Screen.SERNO = Screens.Count == 0 ? 1 : Screens.Max(s => s.SERNO) + 1;
            }
        }
        /// <summary>
        /// Adds a GroundDescription to the current ground layer
        /// </summary>
        /// <param name="GroundDescription">The GroundDescription to add</param>
        public void AddGroundDescription(GeODinGroundDescription GroundDescription)
        {
            if (GroundDescription != null)
            {
                GroundDescription.RECID = GroundDescriptions.Count == 0 ? 1 : GroundDescriptions.Max(s => s.RECID) + 1;
                switch (GroundDescription.DType)
                {
                    case DescriptionType.UGL:
                        // UGL descriptions are stored with a fixed class id and their class object
                        // serialised to XML and compressed into GCLASSDATA. The class data is
                        // therefore captured at add time, and later changes to GeODinClass are not
                        // reflected.
                        GroundDescription.GCLASSID = 1270;
                        GroundDescription.GCLASSDATA = GroundLayerXML.Compress(GroundLayerXML.SerializeObject(GroundDescription.GeODinClass), "zipEntryName");
                        break;
                    case DescriptionType.TITLE:
                        // TITLE descriptions get the next INTV starting at 0. The maximum is taken
                        // over all descriptions, not only titles.
                        GroundDescription.INTV = GroundDescriptions.Count == 0 ? 0 : GroundDescriptions.Max(s => s.INTV) + 1;
                        break;
                    default:
                        break;
                }
                GroundDescriptions.Add(GroundDescription);
            }
        }

        /// <summary>
        /// Adds a GeODinDataSequence to the current GroundLayer
        /// </summary>
        /// <param name="DataSequence">The GeODinDataSequence to add</param>
        public void AddDataSequence(GeODinDataSequence DataSequence)
        {
            if (DataSequence != null)
            {
                DataSequence.RECID = DataSequences.Count == 0 ? 1 : DataSequences.Max(s => s.RECID) + 1;
                DataSequence.SNDID = DataSequences.Count == 0 ? 1 : DataSequences.Max(s => s.SNDID) + 1;
                DataSequences.Add(DataSequence);
            }
        }
        /// <summary>
        /// Updates a GeODinDataSequence of the current ground layer
        /// </summary>
        /// <param name="DataSequence"></param>
        public void UpdateDataSequence(GeODinDataSequence DataSequence)
        {
            if (DataSequence != null)
            {
                DataSequence.RECID = DataSequences.Count == 0 ? 1 : DataSequences.Max(s => s.RECID) + 1;
                DataSequence.SNDID = DataSequences.Count == 0 ? 1 : DataSequences.Max(s => s.SNDID) + 1;
            }
        }

        /// <summary>
        /// Adds a GeODin Measurement. If the Measurement already exists, it will be updated.
        /// </summary>
        /// <param name="Measurement">The GeODin measurement</param>
        public void AddMeasurement(GeODinMeasurement Measurement)
        {
            // Measurement must not be null, because DATTYPE is read before any check. Measurement
            // types are unique by DATTYPE: a second one with the same DATTYPE is merged into the
            // existing entry instead of being added.
            var existingMeasurement = FindExistingMeasurement(Measurement.DATTYPE);

            if (existingMeasurement == null)
            {//Add new Measurement type
                Measurements.Add(Measurement);
            }
            else
            {//Update the measurement
                existingMeasurement.UpdateMeasurement(Measurement);
            }
        }

        /// <summary>
        /// Finds existing measurement by DATTYPE
        /// </summary>
        /// <param name="DATTYPE">The GeODin DATTYPE of the object</param>
        /// <returns>If found, measurement</returns>
        private GeODinMeasurement FindExistingMeasurement(string DATTYPE)
        {
            return Measurements.Find(m => m.DATTYPE == DATTYPE);
        }

        /// <summary>
        /// Updates identifers in GroundDescription when LOCID is changed. This Method should be used only for UGL GroundDesrciptions.
        /// </summary>
        /// <param name="NewLOCID"></param>
        public void UpdateUGLGroundDescription(int NewLOCID)
        {
            // Matching against the current LOCID means this must run before LOCID is set to
            // NewLOCID. Once LOCID already holds the new value, no sample matches and nothing is
            // rewritten.
            foreach (var gd in GroundDescriptions)
            {
                if (gd.DType == DescriptionType.UGL)
                {
                    foreach (var ugl_bohrung in gd.GeODinClass.UGL_ObjectGroundDescription.UGL_Boreholes.UGL_Borehole)
                    {
                        foreach (var ugl_sample in ugl_bohrung.UGL_SampleData.UGL_Samples.UGL_Sample)
                        {
                            if (!string.IsNullOrEmpty(ugl_sample.INVID))
                                if (Int32.Parse(ugl_sample.INVID.Substring(6, 4)) == LOCID)
                                {
                                    // Rewrites only characters 6 to 9 of the INVID as the new
                                    // LOCID padded to four digits, keeping the first six and the
                                    // six after them. With a sixteen-character INVID, the first
                                    // six characters, then LOCID 12 as "0012", then the last six.
                                    // A shorter INVID throws on the Substring calls.
                                    ugl_sample.INVID = $"{ugl_sample.INVID.Substring(0, 6)}{NewLOCID:D4}{ugl_sample.INVID.Substring(10, 6)}";
                                }
                        }
                    }
                }
            }
        }

        public void UpdateUGLGroundDescription(string PRJ_ID, ObjectTypeTables ObjectType)
        {
            foreach (var sample in Samples)
            {
                // Builds the INVID from the project id, the four-digit LOCID, the investigation
                // type for the sample table and the three-digit sample SERNO. For LOCID 7 and
                // SERNO 3 this gives "0007" and "003" after the project id. A SERNO above 999
                // widens the field past three digits.
                string invID = $"{PRJ_ID}{LOCID:D4}{ObjectType.GetInvestigationTypeByTabType(TabType.CLTO_PrbTab)}{sample.SERNO:D3}";
                foreach (var gd in GroundDescriptions)
                {
                    if (gd.DType == DescriptionType.UGL)
                    {
                        foreach (var ugl_bohrung in gd.GeODinClass.UGL_ObjectGroundDescription.UGL_Boreholes.UGL_Borehole)
                        {
                            foreach (var ugl_sample in ugl_bohrung.UGL_SampleData.UGL_Samples.UGL_Sample)
                            {
                                // Links a description sample to a record sample by GUID. The break
                                // only leaves the innermost loop, so other boreholes and
                                // descriptions are still searched for the same GUID.
                                if (!string.IsNullOrEmpty(ugl_sample.SampleGUID) && ugl_sample.SampleGUID.Equals(sample.GetValue("GEODINGUID")))
                                {
                                    ugl_sample.INVID = invID;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
        public GeODinObject Clone()
        {
            var geODinObject = new GeODinObject();
            // Copies only the general fields and the location type. The child lists in the copy
            // start empty.
            foreach (var item in GeneralData)
            {
                // Each field is copied into a new field object, so editing the copy's field list
                // does not change this record's list.
                geODinObject.GeneralData.Add(new GeODinGeneralDataField() { FieldName = item.FieldName, FieldValue = item.FieldValue, FieldType = item.FieldType, FieldStatus = item.FieldStatus });
            }
            geODinObject.LOCTYPE = LOCTYPE;
            geODinObject.LOCTYPEVERSION = LOCTYPEVERSION;
            return geODinObject;
        }

        protected override void Dispose(bool disposing)
        {
            // Only some lists are cleared here; Flushings, Backfills, Measurements and
            // AdditionalInformation keep their contents.
            if (disposing)
            {
                Samples = null;
                Documents = null;
                Boreholes = null;
                WellCasings = null;
                Screens = null;
                SpecialFeatures = null;
                WaterLevels = null;
                DataSequences = null;
                GroundDescriptions = null;
            }
        }

        /// <summary>
        /// Empty lists are left out of the XML output. After Dispose, these methods throw for the
        /// lists that were set to null.
        /// </summary>
        public bool ShouldSerializeDocuments() => Documents.Count > 0;
        public bool ShouldSerializeSamples() => Samples.Count > 0;
        public bool ShouldSerializeBoreholes() => Boreholes.Count > 0;
        public bool ShouldSerializeBackfills() => Backfills.Count > 0;
        public bool ShouldSerializeWellCasings() => WellCasings.Count > 0;
        public bool ShouldSerializeScreens() => Screens.Count > 0;
        public bool ShouldSerializeSpecialFeatures() => SpecialFeatures.Count > 0;
        public bool ShouldSerializeWaterLevels() => WaterLevels.Count > 0;
        public bool ShouldSerializeDataSequences() => DataSequences.Count > 0;
        public bool ShouldSerializeGroundDescriptions() => GroundDescriptions.Count > 0;
        public bool ShouldSerializeMeasurements() => Measurements.Count > 0;
        public bool ShouldSerializeAdditionalInformation() => AdditionalInformation.Count > 0;
        public bool ShouldSerializeFlushings() => Flushings.Count > 0;
    }
}
