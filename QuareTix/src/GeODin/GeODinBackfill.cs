using QuareTix.GeODin.StructureClasses;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace QuareTix.GeODin
{
    /// <summary>
    /// Class for GeODin backfills.
    /// </summary>
    public class GeODinBackfill : GeODinGeneralObjectClass
    {
        #region attributes/properties
        /// <summary>
        /// Returns or sets the VFCODE.
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public string VFCODE
        {
            // A missing or null value is returned as a string through NullToString instead of
            // null.
            get
            {
                // The column is read through the general-data store; this property is ignored by
                // both serializers because the value is already serialized there.
                return HelperClass.NullToString(GetValue("VFCODE"));
            }
            set
            {
                try
                {
                    // Setting a column that does not exist yet adds it instead, so the first
                    // assignment creates the column.
                    SetValue("VFCODE", value);
                }
                catch (ColumnNotExistsException)
                {
                    AddColumn("VFCODE", value);
                }
            }
        }

        /// <summary>
        /// Returns or sets the VFBEG
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public double VFBEG
        {
            get
            {
                // The direct cast throws when the stored value is null or boxed as another numeric
                // type, such as decimal.
                return (double)GetValue("VFBEG");
            }
            set
            {
                try
                {
                    SetValue("VFBEG", value);
                }
                catch (ColumnNotExistsException)
                {
                    // The column is created on the first write, so later writes take the SetValue
                    // path.
                    AddColumn("VFBEG", value);
                }
            }
        }

        /// <summary>
        /// Returns or sets the VFEND.
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public double VFEND
        {
            get
            {
                // The same unboxing rule applies: the stored value must be a boxed double.
                return (double)GetValue("VFEND");
            }
            set
            {
                try
                {
                    SetValue("VFEND", value);
                }
                catch (ColumnNotExistsException)
                {
                    // The column is created on the first write.
                    AddColumn("VFEND", value);
                }
            }
        }

        /// <summary>
        /// Returns or sets the VFTYP.
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public string VFTYP
        {
            get
            {
                // Returns the string form of the value, with null turned into a string.
                return HelperClass.NullToString(GetValue("VFTYP"));
            }
            set
            {
                try
                {
                    SetValue("VFTYP", value);
                }
                catch (ColumnNotExistsException)
                {
                    // The column is created on the first write.
                    AddColumn("VFTYP", value);
                }
            }
        }

        /// <summary>
        /// Returns the documents associated with the backfill.
        /// </summary>
        [XmlArray("GeODinDocuments")]
        [XmlArrayItem("GeODinDocument")]
        public List<GeODinDocument> Documents { get; private set; }
        #endregion attributes/properties


        #region constructor/dispose/overrides

        /// <summary>
        /// Initializes a new instance of the <see cref="GeODinBackfill"/> class.
        /// </summary>
        public GeODinBackfill() : base()
        {
            // Created here so that ShouldSerializeDocuments and the merge code can rely on a
            // non-null list.
            Documents = new List<GeODinDocument>();
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="GeODinBackfill"/> 
        /// and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to releases only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Clears the general data and the documents only on an explicit dispose. Afterwards
            // Documents is null, so ShouldSerializeDocuments throws if the object is serialized
            // after disposal.
            if (disposing)
            {
                GeneralData.Clear();
                Documents.Clear();
                Documents = null;
            }
        }

        /// <summary>
        /// Serialization uses this by naming convention, so the GeODinDocuments element is left out
        /// when the list is empty.
        /// </summary>
        public bool ShouldSerializeDocuments()
        {
            // Throws NullReferenceException after Dispose, because Documents is then null.
            return Documents.Count > 0;
        }
        #endregion constructor/dispose/overrides
    }
}
