using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace QuareTix.GeODin
{
    /// <summary>
    /// This class is one representation of the TBGINV.DAT file
    /// </summary>
    public class GeODinSample : StructureClasses.GeODinGeneralObjectClass
    {
        /// <summary>
        /// The top position of the sample.
        /// </summary>
        [JsonIgnore]
        [System.Xml.Serialization.XmlIgnore]
        public double? INVZBEG
        {
            get
            {
                var value = this.GetValue("INVZBEG");
                // A missing depth is held as DBNull and reported as null rather than zero.
                if (value == DBNull.Value) { return null; }
                // The stored depth may come back as a decimal, and unboxing a boxed decimal
                // straight to double throws InvalidCastException, so it is converted first; any
                // other type must already be a boxed double.
                if (value.GetType() == typeof(decimal)) { return decimal.ToDouble((decimal)value); }
                return (double)value;
            }
            set
            {
                try
                {
                    this.SetValue("INVZBEG", value);
                }
                catch (StructureClasses.ColumnNotExistsException)
                {
                    // The column is created on first assignment; every later assignment goes
                    // through SetValue. The type of the new column follows from the assigned
                    // value.
                    this.AddColumn("INVZBEG", value);
                }
            }
        }

        /// <summary>
        /// The bottom position of the sample.
        /// </summary>
        [JsonIgnore]
        [System.Xml.Serialization.XmlIgnore]
        public double? INVZEND
        {
            get
            {
                var value = this.GetValue("INVZEND");
                // Same conversion rules as INVZBEG: DBNull gives null, decimal is converted,
                // anything else is unboxed as double.
                if (value == DBNull.Value) { return null; }
                if (value.GetType() == typeof(decimal)) { return decimal.ToDouble((decimal)value); }
                return (double)value;
            }
            set
            {
                try
                {
                    this.SetValue("INVZEND", value);
                }
                catch (StructureClasses.ColumnNotExistsException)
                {
                    // The column is created on first assignment; every later assignment goes
                    // through SetValue.
                    this.AddColumn("INVZEND", value);
                }
            }
        }

        /// <summary>
        /// sample name
        /// </summary>
        [JsonIgnore]
        [System.Xml.Serialization.XmlIgnore]
        public string INVNAME
        {
            get
            {
                return HelperClass.NullToString(this.GetValue("INVNAME"));
            }
            set
            {
                try
                {
                    this.SetValue("INVNAME", value);
                }
                catch (StructureClasses.ColumnNotExistsException)
                {
                    // The column is created on first assignment; every later assignment goes
                    // through SetValue.
                    this.AddColumn("INVNAME", value);
                }
            }
        }

        /// <summary>
        /// A serial number is a number is assigned to a sample within a <see cref="GeODinObject"/>
        /// As default all serials are 0
        /// </summary>
        [JsonIgnore]
        [System.Xml.Serialization.XmlIgnore]
        public int SERNO { get; set; }

        /// <summary>
        /// GUID for link to GD_Sample_ID at geology usage
        /// </summary>
        [JsonIgnore]
        [System.Xml.Serialization.XmlIgnore]
        public string GEODINGUID
        {
            get
            {
                return HelperClass.NullToString(this.GetValue("GEODINGUID"));
            }
            set
            {
                try
                {
                    this.SetValue("GEODINGUID", value);
                }
                catch (StructureClasses.ColumnNotExistsException)
                {
                    // The column is created on first assignment; every later assignment goes
                    // through SetValue.
                    this.AddColumn("GEODINGUID", value);
                }
            }
        }

        /// <summary>
        /// A list of <see cref="GeODinDocument"/>s.
        /// </summary>
        [System.Xml.Serialization.XmlArray("GeODinDocuments")]
        [System.Xml.Serialization.XmlArrayItem("GeODinDocument")]
        public List<GeODinDocument> Documents { get; private set; }

        /// <summary>
        /// Together with ShouldSerializeMeasurements, an empty list is left out of the XML instead
        /// of being written as an empty element.
        /// </summary>
        [System.Xml.Serialization.XmlArray("Measurements")]
        [System.Xml.Serialization.XmlArrayItem("Measurement")]
        public List<StructureClasses.GeODinMeasurement> Measurements { get; private set; }

        /// <summary>
        /// Generates the class of type <see cref="GeODinSample"/><br />
        /// Also generates the <see cref="Documents"/> property.(<see cref="List{GeODinDocument}"/>)
        /// </summary>
        public GeODinSample() : base()
        {
            // Both lists are created before any member can run, so the ShouldSerialize methods and
            // AddMeasurement never see null on a new sample.
            this.Measurements = new List<StructureClasses.GeODinMeasurement>();
            this.Documents = new List<GeODinDocument>();
        }

        /// <summary>
        /// Adds an <see cref="StructureClasses.GeODinMeasurement"/> to the Measurements<br />
        /// A <see cref="List{Measurement}"/> because there can be multiple measurements for one sample.<br />
        /// </summary>
        /// <param name="Measurement">A class of type <see cref="StructureClasses.GeODinMeasurement"/> to add</param>
        public void AddMeasurement(StructureClasses.GeODinMeasurement Measurement)
        {
            // Measurements are keyed by DATTYPE: a second measurement with the same DATTYPE
            // updates the existing one instead of adding a duplicate entry. A null Measurement
            // throws here.
            StructureClasses.GeODinMeasurement existingMeasurement = this.FindExistingMeasurement(Measurement.DATTYPE);
            if (null == existingMeasurement)
            {
                this.Measurements.Add(Measurement);
            }
            else
            {
                existingMeasurement.UpdateMeasurement(Measurement);
            }
        }

        private StructureClasses.GeODinMeasurement FindExistingMeasurement(string DATTYPE)
        {
            // The match is ordinal and case-sensitive, so "abc" and "ABC" count as different
            // DATTYPEs.
            return this.Measurements.Find(m => m.DATTYPE == DATTYPE);
        }

        /// <summary>
        /// Disposes object of type <see cref="GeODinSample"/><br />
        /// Releases the <see cref="Documents"/> list.
        /// </summary>
        /// <param name="disposing">used dispose method</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // After disposal Documents is null, so ShouldSerializeDocuments would throw; do
                // not serialize a disposed sample.
                this.Documents = null;
            }
        }

        /// <summary>
        /// Determines if the <see cref="GeODinDocument"/> should be serialized
        /// </summary>
        /// <returns>True if atleast one <see cref="GeODinDocument"/> is present in <see cref="GeODinSample.Documents"/></returns>
        public bool ShouldSerializeDocuments()
        {
            return this.Documents.Count > 0;
        }

        /// <summary>
        /// Determines if the <see cref="StructureClasses.GeODinMeasurement"/> should be serialized
        /// </summary>
        /// <returns>True if atleast one <see cref="StructureClasses.GeODinMeasurement"/> is present in <see cref="GeODinSample.Measurements"/></returns>
        public bool ShouldSerializeMeasurements()
        {
            return this.Measurements.Count > 0;
        }
    }
}
