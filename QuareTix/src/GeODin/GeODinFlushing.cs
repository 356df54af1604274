using QuareTix.GeODin.StructureClasses;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace QuareTix.GeODin
{
    /// <summary>
    /// Class for GeODin flushing.
    /// </summary>
    public class GeODinFlushing : GeODinGeneralObjectClass
    {
        #region attributes/properties      

        /// <summary>
        /// Returns or sets the flushing beginning.
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public double SPBEG
        {
            get
            {
                // Unboxes directly, so the stored value must be a double; a null or decimal value
                // throws.
                return (double)GetValue("SPBEG");
            }
            set
            {
                try
                {
                    SetValue("SPBEG", value);
                }
                catch (ColumnNotExistsException)
                {
                    // The column is created on the first write.
                    AddColumn("SPBEG", value);
                }
            }
        }

        /// <summary>
        /// Returns or sets the flushing end.
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public double SPEND
        {
            get
            {
                // The same unboxing rule as SPBEG applies.
                return (double)GetValue("SPEND");
            }
            set
            {
                try
                {
                    SetValue("SPEND", value);
                }
                catch (ColumnNotExistsException)
                {
                    // The column is created on the first write.
                    AddColumn("SPEND", value);
                }
            }
        }
        #endregion attributes/properties


        #region constructor/dispose/overrides

        /// <summary>
        /// Initializes a new instance of the <see cref="T:GeODinFlushing"/> class.
        /// </summary>
        public GeODinFlushing()
        {

        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            
        }
        #endregion
    }
}
