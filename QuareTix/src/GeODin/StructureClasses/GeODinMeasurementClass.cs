/*
 * Holds one measurement as a list of named, typed fields with a status per field, by the same
 * rules as GeODinGeneralClass, though it does not derive from that class. Fields are laid out with
 * CreateStructure or AddColumn and then read and written by name, ignoring case. SetValue marks a
 * field that is not New as Changed, and Status folds all field statuses into one. In XML the
 * fields appear as repeated MeasurementField elements directly under the measurement, with no
 * wrapping element. This class has no UpdateFields, and here Contains can be overridden.
 */
using QuareTix.Language;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Serialization;

namespace QuareTix.GeODin.StructureClasses
{
    public class GeODinMeasurementClass : IDisposable
    {
        [JsonIgnore]
        [XmlIgnore]
        public ImportStatus Status
        {
            get
            {
                // A mix of statuses or any Changed field gives Changed, and an empty measurement
                // gives Unchanged. For example, fields that are all Deleted give Deleted.
                List<ImportStatus> statusValues = GeneralData.Select(x => x.FieldStatus).Distinct().ToList();
                if (statusValues.Contains(ImportStatus.Changed) || statusValues.Count > 1)
                {
                    return ImportStatus.Changed;
                }
                else if (statusValues.Count == 1 && statusValues[0] == ImportStatus.Deleted)
                {
                    return ImportStatus.Deleted;
                }
                else if (statusValues.Count == 1 && statusValues[0] == ImportStatus.New)
                {
                    return ImportStatus.New;
                }
                else
                {
                    return ImportStatus.Unchanged;
                }
            }
        }
        /// <summary>
        /// XmlElement puts each field straight into the measurement element; there is no list
        /// element around the fields.
        /// </summary>
        [XmlElement("MeasurementField")]
        public virtual List<GeODinGeneralDataField> GeneralData
        {
            get; protected set;
        }
        public virtual bool ShouldSerializeGeneralData()
        {
            // With no fields, the serializers leave out the MeasurementField elements entirely.
            return GeneralData.Count > 0;
        }
        public GeODinMeasurementClass()
        {
            GeneralData = new List<GeODinGeneralDataField>();
        }
        public virtual void CreateStructure(DataTable Schema)
        {
            try
            {
                if (Schema == null)
                {
                    return;
                }

                // The schema is applied only to an empty measurement. Fields get each column's
                // name and DataType but no value, and a null schema does nothing.
                if (GeneralData.Count == 0)
                {
                    foreach (DataColumn InCol in Schema.Columns)
                    {
                        GeneralData.Add(new GeODinGeneralDataField()
                        {
                            FieldName = InCol.ColumnName,
                            FieldType = InCol.DataType
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure from reading the schema is wrapped, with the original exception kept
                // as the inner exception.
                throw new Exception("Can't write schema", ex);
            }
        }
        public virtual void SetValue(string ColumnName, object Value)
        {
            if (ColumnName == null)
            {
                // A null name returns without doing anything, while an unknown name throws below.
                return;
            }

            if (GeneralData.Select(x => x.FieldName.ToUpperInvariant()).ToList().Contains(ColumnName.ToUpperInvariant()))
            {
                GeneralData.First(x => string.Equals(x.FieldName, ColumnName, StringComparison.OrdinalIgnoreCase)).FieldValue = Value;

                // The status rule is the same as in the record class: New is kept, and every other
                // status turns into Changed.
                if (GeneralData.First(x => string.Equals(x.FieldName, ColumnName, StringComparison.OrdinalIgnoreCase)).FieldStatus != ImportStatus.New)
                {
                    GeneralData.First(x => string.Equals(x.FieldName, ColumnName, StringComparison.OrdinalIgnoreCase)).FieldStatus = ImportStatus.Changed;
                }
            }
            else
            {
                throw new ColumnNotExistsException(string.Format(Language.Language.GetText("errorUnknownColumn"), ColumnName));
            }
        }
        public virtual object GetValue(string ColumnName)
        {
            if (ColumnName == null)
            {
                throw new ArgumentNullException("ColumnName", Language.Language.GetText("errorNoColumnName"));
            }

            // An empty measurement and an unknown name both throw ColumnNotExistsException; a null
            // name throws ArgumentNullException.
            if (GeneralData.Count == 0)
            {
                throw new ColumnNotExistsException(string.Format(Language.Language.GetText("errorUnknownColumn"), ColumnName));
            }

            if (!GeneralData.Select(x => x.FieldName.ToUpperInvariant()).ToList().Contains(ColumnName.ToUpperInvariant()))
            {
                throw new ColumnNotExistsException(string.Format(Language.Language.GetText("errorUnknownColumn"), ColumnName));
            }

            // The value is returned as stored, with no conversion to FieldType.
            return GeneralData.First(x => string.Equals(x.FieldName, ColumnName, StringComparison.OrdinalIgnoreCase)).FieldValue;
        }
        public virtual void AddColumn(string ColumnName, Type ColumnType)
        {
            if (ColumnName == null)
            {
                throw new ArgumentNullException("ColumnName", Language.Language.GetText("errorNoColumnName"));
            }

            // Names are compared after ToUpperInvariant, so Depth and DEPTH clash and the second
            // one throws ColumnAlreadyExistsException.
            if (GeneralData.Count == 0 || !GeneralData.Select(x => x.FieldName.ToUpperInvariant()).ToList().Contains(ColumnName.ToUpperInvariant()))
            {
                GeODinGeneralDataField Field = new GeODinGeneralDataField()
                {
                    FieldName = ColumnName,
                    FieldType = ColumnType,
                    FieldStatus = ImportStatus.New
                };
                GeneralData.Add(Field);
            }
            else
            {
                throw new ColumnAlreadyExistsException(string.Format(Language.Language.GetText("errorDuplicateColumn"), ColumnName));
            }
        }
        public virtual void AddColumn(string ColumnName, object ColumnValue)
        {
            if (ColumnName == null)
            {
                throw new ArgumentNullException("ColumnName", Language.Language.GetText("errorNoColumnName"));
            }

            if (!GeneralData.Select(x => x.FieldName.ToUpperInvariant()).ToList().Contains(ColumnName.ToUpperInvariant()))
            {
                GeODinGeneralDataField Field = new GeODinGeneralDataField()
                {
                    FieldName = ColumnName,
                    FieldValue = ColumnValue,
                    FieldStatus = ImportStatus.New
                };

                if (ColumnValue != null)
                {
                    // The field's type comes from the value's runtime type; a null value leaves it
                    // without one, and its text is then parsed back as a plain string.
                    Field.FieldType = ColumnValue.GetType();
                }

                GeneralData.Add(Field);
            }
            else
            {
                throw new ColumnAlreadyExistsException(string.Format(Language.Language.GetText("errorDuplicateColumn"), ColumnName));
            }
        }
        public virtual void AddColumn(string ColumnName, Type ColumnType, object ColumnValue, ImportStatus ColumnStatus = ImportStatus.New)
        {
            if (ColumnName == null)
            {
                throw new ArgumentNullException("ColumnName", Language.Language.GetText("errorNoColumnName"));
            }

            // This overload refuses a null type, because the status is chosen by the caller and
            // the type must be known.
            if (ColumnType == null)
            {
                throw new ArgumentNullException("ColumnType", string.Format(Language.Language.GetText("errorEmptyColumnType"), ColumnName));
            }

            if (!GeneralData.Select(x => x.FieldName.ToUpperInvariant()).ToList().Contains(ColumnName.ToUpperInvariant()))
            {
                GeODinGeneralDataField Field = new GeODinGeneralDataField()
                {
                    FieldName = ColumnName,
                    FieldValue = ColumnValue,
                    FieldType = ColumnType,
                    FieldStatus = ColumnStatus
                };
                GeneralData.Add(Field);
            }
            else
            {
                throw new ColumnAlreadyExistsException(string.Format(Language.Language.GetText("errorDuplicateColumn"), ColumnName));
            }
        }
        public virtual void DeleteColumn(string ColumnName)
        {
            // If two fields differ only by case, SingleOrDefault throws InvalidOperationException.
            // The field is removed from the list, not marked Deleted.
            GeODinGeneralDataField Field = GeneralData.SingleOrDefault(x => string.Equals(x.FieldName, ColumnName, StringComparison.OrdinalIgnoreCase));
            if (Field != null)
            {
                GeneralData.Remove(Field);
            }
            else
            {
                throw new ColumnNotExistsException(string.Format(Language.Language.GetText("errorUnknownColumn"), ColumnName));
            }
        }
        public virtual List<string> GetColumns()
        {
            // Names come back in list order with their stored casing, in a new list.
            return GeneralData.Select(x => x.FieldName).ToList(); ;
        }
        public virtual bool Contains(string ColumnName)
        {
            // Declared virtual here, unlike in GeODinGeneralClass, so a derived measurement can
            // change how names are matched.
            return GeneralData.Select(x => x.FieldName).ToList().Contains(ColumnName, StringComparer.OrdinalIgnoreCase);
        }
        public virtual void SetDataStatus(string DetailName, ImportStatus Status)
        {
            // An unknown name makes Find return null, and setting its status then throws
            // NullReferenceException.
            GeneralData.Find(d => d.FieldName.Equals(DetailName, StringComparison.OrdinalIgnoreCase)).FieldStatus = Status;
        }
        public virtual void SetStatus(ImportStatus Status)
        {
            //Setting General data status
            GeneralData.ForEach(x => x.FieldStatus = Status);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;
        }
        public void Dispose()
        {
            // Dispose(true) runs before GC.SuppressFinalize, so an override of Dispose(bool) in a
            // derived class is called.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
