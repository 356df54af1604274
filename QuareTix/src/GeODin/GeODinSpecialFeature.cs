/*
 * Exposes named columns of a GeODin record as typed properties, each reading through the base
 * class's GetValue and writing through SetValue. Every setter follows one pattern: try to update
 * the column, and when SetValue reports ColumnNotExistsException, create it with AddColumn, so the
 * first assignment adds the column. Numeric properties are nullable doubles that map DBNull to
 * null. All properties are kept out of JSON and XML serialization, so their values live only in
 * the column storage.
 */
using System;
using Newtonsoft.Json;
using System.Xml.Serialization;
using QuareTix.GeODin.StructureClasses;

namespace QuareTix.GeODin
{
    public class GeODinSpecialFeature : GeODinGeneralObjectClass
    {


        #region Properties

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
                // Only ColumnNotExistsException is caught, so any other failure from SetValue
                // reaches the caller, and callers never need to check whether the column exists
                // first.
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
        public Nullable<double> ELBEG
        {
            get
            {
                object val = GetValue("ELBEG");
                // A boxed value must be unboxed as its exact type, so a decimal from the data
                // source is first unboxed to decimal and then converted; for example a stored
                // 12.5m gives 12.5. A value that is not DBNull, decimal or double fails the cast.
                return val == DBNull.Value ? null : (val.GetType() == typeof(decimal) ? (double?)(decimal)val : (double?)val);
            }
            set
            {
                // Assigning null passes a null object to SetValue or AddColumn, not DBNull.Value.
                try
                {
                    SetValue("ELBEG", value);
                }
                catch (ColumnNotExistsException)
                {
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
                // Same conversion as ELBEG: DBNull becomes null, and decimal or double becomes
                // double.
                return val == DBNull.Value ? null : (val.GetType() == typeof(decimal) ? (double?)(decimal)val : (double?)val);
            }
            set
            {
                try
                {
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

        #endregion
    }
}
