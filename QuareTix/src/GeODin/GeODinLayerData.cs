/*
 * Exposes the fields of one layer record as typed properties over the column store inherited from
 * GeODinGeneralObjectClass, plus a separate list of layer fields that is written to XML. Every
 * setter tries SetValue first and falls back to AddColumn, so assigning a property also creates
 * its column. Getters convert whatever object the store returns into int, nullable int or double.
 */
using QuareTix.GeODin.StructureClasses;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace QuareTix.GeODin
{
    public class GeODinLayerData : GeODinGeneralObjectClass
    {
        #region attributes/properties
        /// <summary>
        /// The typed wrappers are excluded from JSON and XML, since their values live in the
        /// inherited column store.
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public int? INTV
        {
            get
            {
                // A null or DBNull column value gives null, not 0 as Convert.ToInt32 would.
                object value = GetValue("INTV");
                if (value == null || value == DBNull.Value) return null;
                return Convert.ToInt32(value);
            }
            set
            {
                // If SetValue throws ColumnNotExistsException, the column is added with the value
                // instead; this is how a fresh instance gets its columns on first assignment.
                try
                {
                    // A null assigned here is stored as null and read back as null.
                    SetValue("INTV", value);
                }
                catch (ColumnNotExistsException)
                {
                    AddColumn("INTV", value);
                }
            }
        }

        [JsonIgnore, XmlIgnore]
        public int LAYERID
        {
            get
            {
                // Convert.ToInt32 accepts any numeric type the store returns and rounds halves to
                // even, so a decimal 2.5 gives 2 and 3.5 gives 4; a null value gives 0, and DBNull
                // throws InvalidCastException.
                return Convert.ToInt32(GetValue("LAYERID"));
            }
            set
            {
                try
                {
                    SetValue("LAYERID", value);
                }
                catch (ColumnNotExistsException)
                {
                    AddColumn("LAYERID", value);
                }
            }
        }

        [JsonIgnore, XmlIgnore]
        public int LAYERCNTR
        {
            get
            {
                return Convert.ToInt32(GetValue("LAYERCNTR"));
            }
            set
            {
                try
                {
                    SetValue("LAYERCNTR", value);
                }
                catch (ColumnNotExistsException)
                {
                    AddColumn("LAYERCNTR", value);
                }
            }
        }

        [JsonIgnore, XmlIgnore]
        public double DEPTHFROM
        {
            get
            {
                object value = GetValue("DEPTHFROM");
                // A decimal from the store, for example 12.35m, is converted to 12.35; any other
                // type is unboxed as double, so a boxed int or float throws InvalidCastException
                // and a null value throws NullReferenceException at GetType.
                return value.GetType() == typeof(decimal) ? decimal.ToDouble((decimal)value) : (double)value;
            }
            set
            {
                try
                {
                    SetValue("DEPTHFROM", value);
                }
                catch (ColumnNotExistsException)
                {
                    AddColumn("DEPTHFROM", value);
                }
            }
        }

        [JsonIgnore, XmlIgnore]
        public double DEPTHTO
        {
            get
            {
                object value = GetValue("DEPTHTO");
                // Same decimal-or-double conversion and the same exceptions as DEPTHFROM.
                return value.GetType() == typeof(decimal) ? decimal.ToDouble((decimal)value) : (double)value;
            }
            set
            {
                try
                {
                    SetValue("DEPTHTO", value);
                }
                catch (ColumnNotExistsException)
                {
                    AddColumn("DEPTHTO", value);
                }
            }
        }

        [JsonIgnore, XmlIgnore]
        public double DEPTH
        {
            get
            {
                object value = GetValue("DEPTH");
                // Same decimal-or-double conversion and the same exceptions as DEPTHFROM.
                return value.GetType() == typeof(decimal) ? decimal.ToDouble((decimal)value) : (double)value;
            }
            set
            {
                try
                {
                    SetValue("DEPTH", value);
                }
                catch (ColumnNotExistsException)
                {
                    AddColumn("DEPTH", value);
                }
            }
        }

        /// <summary>
        /// Gibt oder setzt die Felder der Schichtbeschreibung, welche als XML abgespeichert werden.
        /// </summary>
        [JsonIgnore, XmlElement("GeODinLayerField")]
        public List<GeODinGeneralDataField> LayerData { get; private set; }
        #endregion attributes/properties

        #region constructor
        public GeODinLayerData() : base()
        {
            // Created here so LayerData is never null after construction; these fields are kept
            // apart from the column store, written to XML as repeated GeODinLayerField elements
            // and left out of JSON.
            LayerData = new List<GeODinGeneralDataField>();
        }
        #endregion constructor
    }
}
