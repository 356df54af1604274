/*
 * Adds a RECID accessor to the field record. Reading converts the stored value to int with the
 * invariant culture and throws if the field is missing. Writing updates the field, or adds it as a
 * New Int32 field when it is missing.
 */
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.Xml.Serialization;

namespace QuareTix.GeODin.StructureClasses
{
    public class GeODinGeneralObjectClass : GeODinGeneralClass
    {
        [JsonIgnore]
        [XmlIgnore]
        public virtual int RECID
        {
            get
            {
                return Convert.ToInt32(GetValue("RECID"), CultureInfo.InvariantCulture);
            }
            set
            {
                try
                {
                    SetValue("RECID", value);
                }
                catch (ColumnNotExistsException)
                {
                    AddColumn("RECID", value);
                }
            }
        }
    }
}
