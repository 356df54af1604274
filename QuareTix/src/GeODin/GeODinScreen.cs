namespace QuareTix.GeODin
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using GeODin.StructureClasses;
    using Newtonsoft.Json;
    using System.Xml.Serialization;





    /// <summary>Object class for representing data from GeODin. Specifically wells and their screens.</summary>
    public class GeODinScreen : GeODinGeneralObjectClass
    {


        #region Alias properties

        //INVZBEG Alias for ELBEG.
        [JsonIgnore]
        [XmlIgnore]
        public double INVZBEG
        {
            get
            {
                object val = GetValue("ELBEG");
                // A DBNull column reads as 0, so a missing value cannot be told apart from a real
                // zero here. Stored decimals are unboxed as decimal first, because unboxing a
                // boxed decimal straight to double would throw.
                return val == DBNull.Value ? 0 : (val.GetType() == typeof(decimal) ? (double)(decimal)val : (double)val);
            }
            set
            {
                try
                {
                    // Writes only ELBEG, unlike the ELBEG setter, which also writes INVZBEG; the
                    // two columns can therefore drift apart depending on which property is set.
                    SetValue("ELBEG", value);
                }
                catch (ColumnNotExistsException)
                {
                    // The first assignment creates the column, and its type follows from the boxed
                    // double.
                    AddColumn("ELBEG", value);
                }
            }
        }


        //INVZEND Aliasfor ELEND.
        [JsonIgnore]
        [XmlIgnore]
        public double INVZEND
        {
            get
            {
                object val = GetValue("ELEND");
                // Same DBNull-to-0 and decimal unboxing rule as INVZBEG.
                return val == DBNull.Value ? 0 : (val.GetType() == typeof(decimal) ? (double)(decimal)val : (double)val);
            }
            set
            {
                try
                {
                    // Writes only ELEND; the ELEND setter also writes INVZEND.
                    SetValue("ELEND", value);
                }
                catch (ColumnNotExistsException)
                {
                    AddColumn("ELEND", value);
                }
            }
        }


        /// <summary>
        /// The INVNAME detail of the screen. NULL when the detail doesn't exist.
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        public string INVNAME
        {
            get
            {
                try
                {
                    // Only a missing detail maps to null; an existing detail holding DBNull goes
                    // through NullToString instead.
                    return HelperClass.NullToString(GetDetail("INVNAME"));
                }
                catch (ColumnNotExistsException)
                {
                    return null;
                }
                catch
                {
                    // Every other exception is rethrown unchanged.
                    throw;
                }
            }
            set
            {
                try
                {
                    SetDetail("INVNAME", value);
                }
                catch (ColumnNotExistsException)
                {
                    AddDetail("INVNAME", value);
                }
            }
        }


        /// <summary>
        /// The INVMBEG detail of the screen.
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        public double INVMBEG
        {
            get
            {
                // Unlike INVNAME, a missing detail is not caught here, so reading INVMBEG throws
                // ColumnNotExistsException until the detail has been added.
                object val = GetDetail("INVMBEG");
                return val == DBNull.Value ? 0 : (val.GetType() == typeof(decimal) ? (double)(decimal)val : (double)val);
            }
            set
            {
                try
                {
                    SetDetail("INVMBEG", value);
                }
                catch (ColumnNotExistsException)
                {
                    AddDetail("INVMBEG", value);
                }
            }
        }


        #endregion Alias properties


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
                // A DBNull value makes Convert.ToInt32 throw, so TOURID must hold a value before
                // it is read.
                return Convert.ToInt32(GetValue("TOURID"));
            }
            set
            {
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
                object val = GetValue("ELBEG");
                // DBNull reads as 0; a decimal is unboxed as decimal and then converted, because a
                // direct cast to double would throw.
                return val == DBNull.Value ? 0 : (val.GetType() == typeof(decimal) ? (double)(decimal)val : (double)val);
            }
            set
            {
                try
                {
                    SetValue("ELBEG", value);
                }
                catch (ColumnNotExistsException)
                {
                    AddColumn("ELBEG", value);
                }

                // The mirror column INVZBEG is written as well, so both names hold the same start
                // value after this setter runs.
                try
                {
                    SetValue("INVZBEG", value);
                }
                catch (ColumnNotExistsException)
                {
                    AddColumn("INVZBEG", value);
                }
            }
        }


        /// <summary>
        /// The ELEND of the well-screen
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        public double ELEND
        {
            get
            {
                object val = GetValue("ELEND");
                return val == DBNull.Value ? 0 : (val.GetType() == typeof(decimal) ? (double)(decimal)val : (double)val);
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

                // Keeps INVZEND equal to ELEND, mirroring the ELBEG setter.
                try
                {
                    SetValue("INVZEND", value);
                }
                catch (ColumnNotExistsException)
                {
                    AddColumn("INVZEND", value);
                }
            }
        }


        /// <summary>
        /// The ELWIDE of the well-screen
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        public int ELWIDE
        {
            get
            {
                // Declared int even though the same column is double? on special features and
                // casings; Convert.ToInt32 rounds a fractional value, for example 2.5 becomes 2
                // and 3.5 becomes 4.
                return Convert.ToInt32(GetValue("ELWIDE"));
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
        public double ELTHICKN
        {
            get
            {
                object val = GetValue("ELTHICKN");
                return val == DBNull.Value ? 0 : (val.GetType() == typeof(decimal) ? (double)(decimal)val : (double)val);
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


        /// <summary>
        /// The SCID of the well-screen.
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        public int SCID
        {
            get
            {
                // SCID is stored under the detail name RECID. The direct unboxing cast throws
                // unless the stored value is a boxed int, for example a long or DBNull.
                return (int)GetDetail("RECID");
            }
            set
            {
                try
                {
                    SetDetail("RECID", value);
                }
                catch (ColumnNotExistsException)
                {
                    AddDetail("RECID", value);
                }
            }
        }


        /// <summary>
        /// A collection with data given in the DetailData array.
        /// 
        /// DetailData fields are used to store text and misc. textual data.
        /// </summary>
        [XmlArray("DetailData")]
        [XmlArrayItem("DetailDataField")]
        public List<GeODinGeneralDataField> DetailData { get; private set; }


        /// <summary>
        /// A collection with Measurements. Typically you can have only one steady state measurement and multiple time-series.
        /// </summary>
        [XmlArray("Measurements")]
        [XmlArrayItem("Measurement")]
        public List<GeODinMeasurement> Measurements { get; private set; }





        /// <summary>
        /// Sequencenumber in ScreenList by GeODin.
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        public int SERNO { get; set; }


        #endregion


        public GeODinScreen()
        {
            this.DetailData = new List<GeODinGeneralDataField>();
            this.Measurements = new List<GeODinMeasurement>();
        }


        #region Methods




        /// <summary>
        /// Defines if the Measurements element in the XML will be generated.
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeMeasurements()
        {
            // XmlSerializer calls ShouldSerialize<Property> by naming convention, so an empty list
            // produces no Measurements element at all.
            return this.Measurements.Count > 0;
        }


        /// <summary>
        /// Defines if the DetailData element in the XML will be generated.
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeDetailData()
        {
            // Same convention as for Measurements; an empty DetailData list writes no element.
            return this.DetailData.Count > 0;
        }


        /// <summary>
        /// Add a measurement to the Measurements list. An existsing message of the same type will be overwritten.
        /// </summary>
        /// <param name="Measurement">The measurement to add.</param>
        public void AddMeasurement(GeODinMeasurement Measurement)
        {
            // Measurements are keyed by DATTYPE, so at most one entry per DATTYPE exists when they
            // are added through this method.
            GeODinMeasurement existingMeasurement = this.FindExistingMeasurement(Measurement.DATTYPE);

            if (existingMeasurement == null)
            {
                this.Measurements.Add(Measurement);
            }
            else
            {
                // The existing instance is updated in place and the passed object is discarded, so
                // callers holding the existing reference see the change.
                existingMeasurement.UpdateMeasurement(Measurement);
            }
        }


        /// <summary>
        /// Finds an existing measurement in the Measurements list
        /// </summary>
        /// <param name="DATTYPE">The DATTYPE of the measurement to find.</param>
        /// <returns>The existing measurement or NULL if it doesn't exist.</returns>
        private GeODinMeasurement FindExistingMeasurement(string DATTYPE)
        {
            // The comparison is ordinal and case-sensitive, unlike the detail lookups, which
            // ignore case.
            return this.Measurements.Find(m => m.DATTYPE == DATTYPE);
        }


        /// <summary>
        /// Sets the value for the specified column to the given value.
        /// </summary>
        /// <param name="ColumnName">Column name to set.</param>
        /// <param name="Value">The value to set.</param>
        /// <exception cref="ColumnNotExistsException">Thrown when the column does not exist.</exception>
        public void SetDetail(string ColumnName, object Value)
        {
            // Return without setting a value if the ColumnName parameter is NULL.
            if (ColumnName == null) return;

            // Check if the column name exists.
            if (this.DetailData.Select(x => x.FieldName.ToUpperInvariant()).ToList().Contains(ColumnName.ToUpperInvariant()))
            {
                // Update the value and if necessary the status flag.
                this.DetailData.First(x => string.Equals(x.FieldName, ColumnName, StringComparison.OrdinalIgnoreCase)).FieldValue = Value;
                // A field still marked New stays New, so a value set before the first save is
                // still treated as an insert rather than a change.
                if (this.DetailData.First(x => string.Equals(x.FieldName, ColumnName, StringComparison.OrdinalIgnoreCase)).FieldStatus != ImportStatus.New)
                    this.DetailData.First(x => string.Equals(x.FieldName, ColumnName, StringComparison.OrdinalIgnoreCase)).FieldStatus = ImportStatus.Changed;
            }
            else
            {
                // Property setters catch this exception to fall back to AddDetail.
                throw new ColumnNotExistsException("Column name: " + ColumnName);
            }
        }


        /// <summary>
        /// Add a new column. The type of the column is updated from the given value.
        /// </summary>
        /// <param name="ColumnName">Name of the column. Can't be NULL.</param>
        /// <param name="ColumnValue">Value. Can be DB.NULL</param>
        /// <exception cref="ColumnAlreadyExistsException">ColumnName may not already exists.</exception>
        public void AddDetail(string ColumnName, object ColumnValue, bool Update = false)
        {
            // The column name cannot be NULL.
            if (ColumnName == null)
            {
                throw new ArgumentNullException("ColumnName", "ColumnName is invalid");
            }


            // Check if the column name already exists.
            if (!this.DetailData.Select(x => x.FieldName.ToUpperInvariant()).ToList().Contains(ColumnName.ToUpperInvariant()))
            {
                // Create the new column if not.
                GeODinGeneralDataField newDataField = new GeODinGeneralDataField()
                {
                    FieldName = ColumnName,
                    FieldValue = ColumnValue,
                    FieldStatus = ImportStatus.New
                };

                // With a null value FieldType stays unset; DBNull.Value is not null, so it yields
                // the type DBNull.
                if (ColumnValue != null)
                {
                    newDataField.FieldType = ColumnValue.GetType();
                }

                this.DetailData.Add(newDataField);
            }
            else
            {
                if (Update)
                {
                    // With Update set, an existing column is overwritten through SetDetail,
                    // keeping its type and applying the Changed status rule.
                    this.SetDetail(ColumnName, ColumnValue);
                }
                else
                {
                    throw new ColumnAlreadyExistsException("Column name: " + ColumnName);
                }
            }
        }


        /// <summary>
        /// Adds a field to the DetailData collection.
        /// </summary>
        /// <param name="ColumnName">Name of the field</param>
        /// <param name="ColumnType">Type for the field value.</param>
        /// <param name="ColumnValue">The value for the field.</param>
        /// <param name="ColumnStatus">The status of the new or modified field.</param>
        public void AddDetail(string ColumnName, Type ColumnType, object ColumnValue, ImportStatus ColumnStatus = ImportStatus.New)
        {
            // The column name and column type cannot be NULL.
            if (ColumnName == null)
            {
                throw new ArgumentNullException("ColumnName", "ColumnName is invalid");
            }
            if (ColumnType == null)
            {
                throw new ArgumentNullException("ColumnType", "ColumnType is invalid");
            }


            // Check if the column name already exists.
            if (!this.DetailData.Select(x => x.FieldName.ToUpperInvariant()).ToList().Contains(ColumnName.ToUpperInvariant()))
            {
                // Create the new column if not.
                GeODinGeneralDataField newDataField = new GeODinGeneralDataField()
                {
                    FieldName = ColumnName,
                    FieldValue = ColumnValue,
                    FieldType = ColumnType,
                    FieldStatus = ColumnStatus
                };

                this.DetailData.Add(newDataField);
            }
            else
            {
                // Unlike the other overload, there is no Update option; a duplicate always throws.
                throw new ColumnAlreadyExistsException("Column name " + ColumnName + " already exists");
            }
        }


        /// <summary>
        /// Gets the value of an existing column in the DetailData collection specified by ColumnName.
        /// </summary>
        /// <param name="ColumnName">Column to read.</param>
        /// <exception cref="ArgumentNullException">The ColumnName parameter may not be NULL.</exception>
        /// <exception cref="ColumnNotExistsException">The specified column doesn't exists.</exception>
        public object GetDetail(string ColumnName)
        {
            // The column name cannot be NULL.
            if (ColumnName == null)
            {
                throw new ArgumentNullException("ColumnName", "ColumnName is invalid");
            }

            // Check the consistency of the DetailData collection.
            if (this.DetailData.Count == 0)
            {
                // An empty collection is reported as a missing column, not as an error of its own.
                throw new ColumnNotExistsException("Column name: " + ColumnName);
            }
            if (!this.DetailData.Select(x => x.FieldName.ToUpperInvariant()).ToList().Contains(ColumnName.ToUpperInvariant()))
            {
                throw new ColumnNotExistsException("Column name: " + ColumnName);
            }

            // Names are compared without case, so the first match wins if two names differ only by
            // case.
            return this.DetailData.First(x => string.Equals(x.FieldName, ColumnName, StringComparison.OrdinalIgnoreCase)).FieldValue;
        }


        /// <summary>
        /// Deletes a existing column form the DetailData collection specified by ColumnName.
        /// </summary>
        /// <param name="ColumnName">Column to delete.</param>
        /// <exception cref="ColumnNotExistsException">The specified column doesn't exists.</exception>
        public void DeleteDetail(string ColumnName)
        {
            // SingleOrDefault throws InvalidOperationException if two names differ only by case.
            GeODinGeneralDataField data = this.DetailData.SingleOrDefault(x => string.Equals(x.FieldName, ColumnName, StringComparison.OrdinalIgnoreCase));
            this.DetailData.Remove(data ?? throw new ColumnNotExistsException($"Column name: {ColumnName}"));
        }


        /// <summary>
        /// Sets the status flag for the given DetailName according to the ImportStatus in Status.
        /// </summary>
        /// <param name="DetailName">The detail element to update the flag for.</param>
        /// <param name="Status">The new flag status.</param>
        public void SetDetailStatus(string DetailName, ImportStatus Status)
        {
            // Exact case-sensitive match; an unknown name leaves Find returning null and throws
            // NullReferenceException.
            this.DetailData.Find(d => d.FieldName == DetailName).FieldStatus = Status;
        }


        /// <summary>
        /// Return a list of all details. ColumnName's only.
        /// </summary>
        /// <returns>A list with the columnnames in the DetailDate List.</returns>
        public List<string> GetDetails()
        {
            // Names are returned as stored, with the original casing.
            return this.DetailData.Select(x => x.FieldName).ToList();
        }


        #endregion


    }
}
