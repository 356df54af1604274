/*
 * Maps GeODin well casing columns onto typed properties over the base class's column storage.
 * Reads go through GetValue and writes through SetValue, with AddColumn as the fallback when the
 * column is missing, so the first write creates it. The getters do not share one conversion:
 * TOURID goes through Convert.ToInt32, ELBEG is a plain unboxing cast, the other numeric
 * properties map DBNull to null, and text properties pass through HelperClass.NullToString. None
 * of the properties take part in JSON or XML serialization.
 */
namespace QuareTix.GeODin
{
    using System;
    using GeODin.StructureClasses;
    using Newtonsoft.Json;
    using System.Xml.Serialization;

    public class GeODinWellCasing : GeODinGeneralObjectClass
    {


        #region Properties

        /// <summary>
        /// Tour id of the filter
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        public int TOURID
        {
            get
            {
                // Convert.ToInt32 accepts any convertible numeric box and rounds halves to the
                // nearest even integer, so a stored 12.5m gives 12 and 13.5m gives 14;
                // DBNull.Value throws InvalidCastException.
                return Convert.ToInt32(GetValue("TOURID"));
            }
            set
            {
                // Only ColumnNotExistsException leads to AddColumn; any other exception from
                // SetValue reaches the caller.
                try
                {
                    SetValue("TOURID", value);
                }
                catch (ColumnNotExistsException)
                {
                    AddColumn("TOURID", value);
                }
            }
        }


        /// <summary>
        /// The ELCODE of the screen
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        public string ELCODE
        {
            get
            {
                return HelperClass.NullToString(GetValue("ELCODE"));
            }
            set
            {
                try
                {
                    SetValue("ELCODE", value);
                }
                catch (ColumnNotExistsException)
                {
                    AddColumn("ELCODE", value);
                }
            }
        }


        /// <summary>
        /// The ELBEG of the well-screen
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        public double ELBEG
        {
            get
            {
                // This cast only succeeds when the column holds a boxed double; a DBNull or
                // decimal value throws InvalidCastException, unlike ELEND below, which converts
                // both.
                return (double)GetValue("ELBEG");
            }
            set
            {
                try
                {
                    SetValue("ELBEG", value);
                }
                catch (ColumnNotExistsException)
                {
                    // Reached on the first write, when the column does not yet exist; the new
                    // column is created holding this value.
                    AddColumn("ELBEG", value);
                }
            }
        }


        /// <summary>
        /// The ELEND of the well-screen
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        public Nullable<double> ELEND
        {
            get
            {
                object val = GetValue("ELEND");
                // DBNull maps to null; a decimal must be unboxed as decimal before converting, so
                // a stored 2.75m returns 2.75.
                return val == DBNull.Value ? null : (val.GetType() == typeof(decimal) ? (double?)(decimal)val : (double?)val);
            }
            set
            {
                try
                {
                    // A null assignment is passed on as a null object, not as DBNull.Value.
                    SetValue("ELEND", value);
                }
                catch (ColumnNotExistsException)
                {
                    AddColumn("ELEND", value);
                }
            }
        }


        /// <summary>
        /// The ELWIDE of the well-screen
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        public Nullable<double> ELWIDE
        {
            get
            {
                object val = GetValue("ELWIDE");
                return val == DBNull.Value ? null : (val.GetType() == typeof(decimal) ? (double?)(decimal)val : (double?)val);
            }
            set
            {
                try
                {
                    SetValue("ELWIDE", value);
                }
                catch (ColumnNotExistsException)
                {
                    AddColumn("ELWIDE", value);
                }
            }
        }


        /// <summary>
        /// The ELTHICKN of the well-screen
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        public Nullable<double> ELTHICKN
        {
            get
            {
                object val = GetValue("ELTHICKN");
                // Same DBNull-to-null and decimal-unboxing rule as ELEND and ELWIDE.
                return val == DBNull.Value ? null : (val.GetType() == typeof(decimal) ? (double?)(decimal)val : (double?)val);
            }
            set
            {
                try
                {
                    SetValue("ELTHICKN", value);
                }
                catch (ColumnNotExistsException)
                {
                    AddColumn("ELTHICKN", value);
                }
            }
        }


        /// <summary>
        /// The ELTYP of the well-screen
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        public string ELTYP
        {
            get
            {
                // Text columns go through HelperClass.NullToString instead of a cast.
                return HelperClass.NullToString(GetValue("ELTYP"));
            }
            set
            {
                try
                {
                    SetValue("ELTYP", value);
                }
                catch (ColumnNotExistsException)
                {
                    AddColumn("ELTYP", value);
                }
            }
        }


        /// <summary>
        /// The ELMAT of the well-screen
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        public string ELMAT
        {
            get
            {
                return HelperClass.NullToString(GetValue("ELMAT"));
            }
            set
            {
                try
                {
                    SetValue("ELMAT", value);
                }
                catch (ColumnNotExistsException)
                {
                    AddColumn("ELMAT", value);
                }
            }
        }

        #endregion
    }
}
