/*
 * Keeps one record as a list of named, typed fields, each with its own import status, and maps the
 * record to XML and JSON. Callers lay out the fields with CreateStructure or AddColumn, then read
 * and write values by name with GetValue and SetValue, where every name lookup ignores case.
 * SetValue marks a field Changed unless it is still New, and the Status property folds the
 * statuses of all fields into one. UpdateFields merges another record in through these same
 * methods. Each field's value is written as text whose format follows its FieldType, and reading
 * it back parses the text by that type.
 */
using QuareTix.Language;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;

namespace QuareTix.GeODin.StructureClasses
{
    /// <summary>
    /// The whole content of a record is the GeneralData list; there is nothing else to keep in step
    /// with it.
    /// </summary>
    public class GeODinGeneralClass : IDisposable
    {
        [JsonIgnore]
        [XmlIgnore]
        public ImportStatus Status
        {
            get
            {
                // Any Changed field, or a mix of statuses, gives Changed, and one shared status of
                // Deleted or New is passed on. For example, one New field and one Unchanged field
                // give Changed, and a record with no fields gives Unchanged.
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
        /// XmlArray nests the fields inside a GeneralData element, one GeneralDataField element per
        /// entry. The protected setter stops callers from replacing the list, but they can still
        /// change its contents.
        /// </summary>
        [XmlArray("GeneralData"), XmlArrayItem(ElementName = "GeneralDataField")]
        public virtual List<GeODinGeneralDataField> GeneralData
        {
            get; protected set;
        }
        /// <summary>
        /// Merge rule: a field already here with a different value, a null one included, gets the
        /// new value; a field that is new to this record is added with status New.
        /// </summary>
        public void UpdateFields(GeODinGeneralClass UpdateObject)
        {
            foreach (GeODinGeneralDataField UpdateField in UpdateObject.GeneralData)
            {
                // Values are compared with object.Equals, so a boxed 5 and another boxed 5 count
                // as equal and leave the field and its status untouched, while an int 5 and a
                // double 5.0 count as different. SetValue then marks the field Changed unless it
                // is still New.
                if (Contains(UpdateField.FieldName) && !Equals(GetValue(UpdateField.FieldName), UpdateField.FieldValue))
                {
                    SetValue(UpdateField.FieldName, UpdateField.FieldValue);
                }
                else if (!Contains(UpdateField.FieldName))
                {
                    // FieldValue is typed object, so the (string, object) overload runs. The new
                    // field's type is taken from the value's runtime type rather than from
                    // UpdateField.FieldType, and a null value leaves the field without a type.
                    AddColumn(UpdateField.FieldName, UpdateField.FieldValue);
                }
            }
        }
        /// <summary>
        /// Lets XmlSerializer and Json.NET skip GeneralData when the record has no fields.
        /// </summary>
        public virtual bool ShouldSerializeGeneralData()
        {
            return GeneralData.Count > 0;
        }
        public GeODinGeneralClass()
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

                // Fields are built only into an empty record, one per DataTable column, with the
                // column's name and data type and no value. A record that already has fields is
                // left as it is, so a second call adds nothing.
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
                // Any failure is rethrown with the original exception kept as the inner exception.
                throw new Exception("Can't write schema", ex);
            }
        }
        public virtual void SetValue(string ColumnName, object Value)
        {
            // A null name is ignored silently here, whereas GetValue and AddColumn throw on it.
            if (ColumnName == null)
            {
                return;
            }

            // The name match ignores case, and an unknown name throws ColumnNotExistsException. If
            // two fields share a name in different case, the first one in list order gets the
            // value.
            if (GeneralData.Select(x => x.FieldName.ToUpperInvariant()).ToList().Contains(ColumnName.ToUpperInvariant()))
            {
                GeneralData.First(x => string.Equals(x.FieldName, ColumnName, StringComparison.OrdinalIgnoreCase)).FieldValue = Value;

                // A field still New stays New after a value is set, so a column added since the
                // last status reset is not reported as Changed. Any other status becomes Changed.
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
                // Unlike SetValue, a null name throws here.
                throw new ArgumentNullException("ColumnName", Language.Language.GetText("errorNoColumnName"));
            }

            // A record without fields throws the same ColumnNotExistsException as an unknown name.
            if (GeneralData.Count == 0)
            {
                throw new ColumnNotExistsException(string.Format(Language.Language.GetText("errorUnknownColumn"), ColumnName));
            }

            if (!GeneralData.Select(x => x.FieldName.ToUpperInvariant()).ToList().Contains(ColumnName.ToUpperInvariant()))
            {
                throw new ColumnNotExistsException(string.Format(Language.Language.GetText("errorUnknownColumn"), ColumnName));
            }

            // The value comes back as stored, which may be null or DBNull; it is not converted to
            // FieldType.
            return GeneralData.First(x => string.Equals(x.FieldName, ColumnName, StringComparison.OrdinalIgnoreCase)).FieldValue;
        }
        /// <summary>
        /// Adds a field with no value, marked New. ColumnType may be null here, unlike in the
        /// four-argument overload.
        /// </summary>
        public virtual void AddColumn(string ColumnName, Type ColumnType)
        {
            if (ColumnName == null)
            {
                throw new ArgumentNullException("ColumnName", Language.Language.GetText("errorNoColumnName"));
            }

            // A name already present in any case, such as depth against DEPTH, throws
            // ColumnAlreadyExistsException.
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
        /// <summary>
        /// A null value leaves FieldType null, and that field is then written without a type name.
        /// </summary>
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
                    // The type is the value's runtime type, so a boxed 3 gives Int32 and a string
                    // gives String. That type then decides how the value is written as text.
                    Field.FieldType = ColumnValue.GetType();
                }

                GeneralData.Add(Field);
            }
            else
            {
                throw new ColumnAlreadyExistsException(string.Format(Language.Language.GetText("errorDuplicateColumn"), ColumnName));
            }
        }
        /// <summary>
        /// This is the only overload that requires a type and lets the caller choose the status, so
        /// a field can be added without counting as New.
        /// </summary>
        public virtual void AddColumn(string ColumnName, Type ColumnType, object ColumnValue, ImportStatus ColumnStatus = ImportStatus.New)
        {
            if (ColumnName == null)
            {
                throw new ArgumentNullException("ColumnName", Language.Language.GetText("errorNoColumnName"));
            }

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
            // SingleOrDefault matches ignoring case; if two fields differ only by case, it throws
            // InvalidOperationException instead of removing one. The field is dropped outright and
            // no Deleted status is left behind.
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
            // Names come back in list order with their stored casing. The list is a new one, so
            // changing it does not touch the record.
            return GeneralData.Select(x => x.FieldName).ToList(); ;
        }
        public bool Contains(string ColumnName)
        {
            // The match ignores case, so Contains("recid") is true for a field named RECID.
            return GeneralData.Select(x => x.FieldName).ToList().Contains(ColumnName, StringComparer.OrdinalIgnoreCase);
        }
        public virtual void SetDataStatus(string DetailName, ImportStatus Status)
        {
            // For an unknown name, Find returns null and setting the status throws
            // NullReferenceException, not ColumnNotExistsException. The field's value is left as
            // it is.
            GeneralData.Find(d => d.FieldName.Equals(DetailName, StringComparison.OrdinalIgnoreCase)).FieldStatus = Status;
        }
        /// <summary>
        /// Every field's status is overwritten, so for example SetStatus(Deleted) on a non-empty
        /// record makes Status return Deleted.
        /// </summary>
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
            // Dispose(true) runs before GC.SuppressFinalize; a derived class releases its own
            // resources by overriding Dispose(bool).
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
    /// <summary>
    /// Written as its own document, a field is a PropertyEntry element. Inside a record, the
    /// element name comes from the record's attributes. The name and type become attributes and the
    /// value becomes the element text.
    /// </summary>
    [Serializable]
    [XmlRoot(Namespace = "", IsNullable = false, ElementName = "PropertyEntry")]
    [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
    public class GeODinGeneralDataField
    {
        [XmlAttribute]
        public string FieldName
        {
            get; set;
        }
        /// <summary>
        /// The live value is never serialized directly, only as text through XMLFieldValue.
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        public object FieldValue
        {
            get; set;
        }
        /// <summary>
        /// Status lives in memory only, so each field of a record read back from XML or JSON starts
        /// with the enum's default status.
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        public ImportStatus FieldStatus
        {
            get; set;
        }
        /// <summary>
        /// Under Json.NET this text is written with the key FieldValue.
        /// </summary>
        [JsonProperty("FieldValue")]
        [XmlText]
        public string XMLFieldValue
        {
            get
            {
                // A DBNull type, or a null or DBNull value, gives null text.
                if (FieldType == typeof(DBNull) || FieldValue == null || FieldValue.GetType() == typeof(DBNull))
                {
                    return null;
                }

                // double and DateTime use the invariant culture, so the text is the same on every
                // machine; for example 1234.5 is written as 1234.5 even where the comma is the
                // decimal separator.
                if (FieldType == typeof(double))
                {
                    return ((double)FieldValue).ToString(CultureInfo.InvariantCulture);
                }

                if (FieldType == typeof(DateTime))
                {
                    return ((DateTime)FieldValue).ToString(CultureInfo.InvariantCulture);
                }

                // Binary values are treated as a zip archive, and the UTF-8 text of its first entry
                // is written out.
                if (FieldType == typeof(byte[]))
                {
                    return GetDataString((byte[])FieldValue);
                }

                // All other types, integers included, use their own ToString with no culture
                // given.
                return FieldValue.ToString();
            }
            set
            {
                // The text is parsed according to FieldType, so FieldType has to be set before
                // this value. With no type set, the text is stored as a plain string. An empty
                // string reads back as null.
                if (FieldType == typeof(DBNull) || string.IsNullOrEmpty(value))
                {
                    FieldValue = null;
                    return;
                }

                if (FieldType == typeof(double))
                {
                    // Malformed text makes Parse throw FormatException.
                    FieldValue = double.Parse(value, CultureInfo.InvariantCulture);
                    return;
                }

                if (FieldType == typeof(DateTime))
                {
                    FieldValue = DateTime.Parse(value, CultureInfo.InvariantCulture);
                    return;
                }

                // Int16 and int are parsed back here; any type not listed, such as long, bool or
                // decimal, stays a string after reading.
                if (FieldType == typeof(Int16))
                {
                    FieldValue = Int16.Parse(value, CultureInfo.InvariantCulture);
                    return;
                }

                if (FieldType == typeof(int))
                {
                    FieldValue = int.Parse(value, CultureInfo.InvariantCulture);
                    return;
                }

                // The text read back is zipped again as one UTF-8 entry, as the getter reads it.
                if (FieldType == typeof(byte[]))
                {
                    FieldValue = GroundLayerXML.Compress(value, "zipEntryName");
                    return;
                }

                FieldValue = value;
            }
        }
        /// <summary>
        /// FieldType drives the text conversion in both directions and is itself written as
        /// XMLFieldType.
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        public Type FieldType
        {
            get; set;
        }
        /// <summary>
        /// Type.GetType on a full name finds core types such as System.Double; types outside
        /// mscorlib and this assembly come back null, as does a field without a type.
        /// </summary>
        [JsonProperty("FieldType")]
        [XmlAttribute(AttributeName = "FieldType")]
        public string XMLFieldType
        {
            get
            {
                return FieldType?.FullName;
            }
            set
            {
                FieldType = value == null ? null : System.Type.GetType(value);
            }
        }
        /// <summary>
        /// No property here is named FieldValue, so neither serializer calls the first method; the
        /// name is written whenever it is set, a field with a null value included.
        /// </summary>
        public bool ShouldSerializeFieldValue()
        {
            return FieldValue != null;
        }
        public bool ShouldSerializeFieldName()
        {
            return FieldName != null;
        }
        public GeODinGeneralDataField()
        {
        }
        private static string GetDataString(byte[] SNDDATA)
        {
            string SNDDATAString = string.Empty;

            // The buffer is sized from the first entry's declared Size.
            using (ZipInputStream itemInputStream = new ZipInputStream(new System.IO.MemoryStream(SNDDATA)))
            {
                ZipEntry theEntry = itemInputStream.GetNextEntry();
                byte[] Data = new byte[theEntry.Size];

                // A single Read call has to return the whole entry; a shorter read throws instead
                // of returning partial text.
                int JustRead = itemInputStream.Read(Data, 0, Data.Length);
                if (JustRead != theEntry.Size)
                {
                    throw new Exception("Invalid read: " + JustRead);
                }

                SNDDATAString = System.Text.Encoding.UTF8.GetString(Data);
            }
            return SNDDATAString;
        }
    }
}
