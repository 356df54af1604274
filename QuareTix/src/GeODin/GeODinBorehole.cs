using QuareTix.GeODin.StructureClasses;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace QuareTix.GeODin
{
    /// <summary>
    /// Class for GeODin borehole data.
    /// </summary>
    public class GeODinBorehole : GeODinGeneralObjectClass
    {
        #region attributes/properties
        /// <summary>
        /// Returns or sets the borehole beginning.
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public double BLBEG
        {
            get
            {
                // Unboxes directly, so a null or non-double value throws. BLBEG also serves as the
                // key that matches boreholes when databases are merged.
                return (double)GetValue("BLBEG");
            }
            set
            {
                try
                {
                    SetValue("BLBEG", value);
                }
                catch (ColumnNotExistsException)
                {
                    // The column is created on the first write.
                    AddColumn("BLBEG", value);
                }
            }
        }


        /// <summary>
        /// Returns or sets the borehole end.
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public double BLEND
        {
            get
            {
                // The same unboxing rule as BLBEG applies.
                return (double)GetValue("BLEND");
            }
            set
            {
                try
                {
                    SetValue("BLEND", value);
                }
                catch (ColumnNotExistsException)
                {
                    // The column is created on the first write.
                    AddColumn("BLEND", value);
                }
            }
        }

        /// <summary>
        /// Returns or sets the borehole width.
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public double BLWIDE
        {
            get
            {
                // The same unboxing rule as BLBEG applies.
                return (double)GetValue("BLWIDE");
            }
            set
            {
                try
                {
                    SetValue("BLWIDE", value);
                }
                catch (ColumnNotExistsException)
                {
                    // The column is created on the first write.
                    AddColumn("BLWIDE", value);
                }
            }
        }

        /// <summary>
        /// Returns the documents associated with the borehole.
        /// </summary>
        [XmlArray("GeODinDocuments")]
        [XmlArrayItem("GeODinDocument")]
        public List<GeODinDocument> Documents { get; private set; }
        #endregion attributes/properties


        #region constructor/dispose

        /// <summary>
        /// Initializes a new instance of the <see cref="GeODinBorehole"/> class.
        /// </summary>
        public GeODinBorehole() : base()
        {
            // Created here so that ShouldSerializeDocuments can rely on a non-null list.
            Documents = new List<GeODinDocument>();
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="GeODinBorehole"/> 
        /// and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to releases only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Unlike backfills, the general data is not cleared here; only the documents are
            // dropped.
            if (disposing)
            {
                // After disposal, ShouldSerializeDocuments throws because Documents is null.
                Documents = null;
            }
        }
        /// <summary>
        /// Serialization uses this by naming convention, so empty document lists are not written.
        /// </summary>
        public bool ShouldSerializeDocuments()
        {
            return Documents.Count > 0;
        }

        #endregion constructor/dispose
    }
}
