using System;
using System.IO;
using System.Security.Permissions;
using System.Text;
using System.Xml.Serialization;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;

namespace QuareTix.GeODin.StructureClasses
{
    /// <summary>
    /// One typed field of a measurement, written to XML as its name and type attributes with the
    /// value as text.
    /// </summary>
    [Serializable()]
    [XmlType("GeODinMeasurementData", Namespace = "")]
    [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
    public class GeODinMeasurementData
    {
        /// <summary>
        /// GeoDin field
        /// </summary>


        [XmlAttribute]
        public string FieldName { get; set; }

        [JsonIgnore]
        [XmlIgnore]
        public object FieldValue { get; set; }

        [JsonIgnore]
        [XmlIgnore]
        public ImportStatus FieldStatus { get; set; }

        /// <summary>
        /// Handle different datatypes - when they are saved on DB the one and only datatype is nvarchar, so we use a helper
        /// to convert the dataType
        /// </summary>
        [XmlText]
        public string XMLFieldValue
        {
            // Turns FieldValue into invariant-culture text so doubles and dates read back the same
            // on any machine locale.
            get
            {
                // A DBNull type or value, or a null value, gives null text.
                if (FieldType == typeof(DBNull) || FieldValue == null || FieldValue.GetType() == typeof(DBNull))
                    return null;

                if (FieldType == typeof(double))
                    return ((double)FieldValue).ToString(System.Globalization.CultureInfo.InvariantCulture);

                if (FieldType == typeof(DateTime))
                    return ((DateTime)FieldValue).ToString(System.Globalization.CultureInfo.InvariantCulture);

                // Byte arrays are taken as a zip archive and written as the UTF-8 text of the
                // first entry.
                if (FieldType == typeof(byte[]))
                    return GetDataString((byte[])FieldValue);

                return FieldValue.ToString();
            }
            // Reads text back into a value of FieldType, so FieldType must be set before the value
            // text; XML attributes are read before element text.
            set
            {
                // Empty text becomes null, so an empty string value is not kept.
                if (FieldType == typeof(DBNull) || String.IsNullOrEmpty(value))
                {
                    FieldValue = null;
                    return;
                }

                if (FieldType == typeof(double))
                {
                    // Invariant culture keeps "1.5" from being read as 15 under a locale that uses
                    // a comma for decimals.
                    FieldValue = double.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                    return;
                }

                if (FieldType == typeof(DateTime))
                {
                    FieldValue = DateTime.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                    return;
                }


                if (FieldType == typeof(System.Int16))
                {
                    FieldValue = System.Int16.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                    return;
                }

                if (FieldType == typeof(System.Int32))
                {
                    FieldValue = System.Int32.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                    return;
                }

                // The text is zipped again as one UTF-8 entry, as the getter reads it.
                if (FieldType == typeof(byte[]))
                {
                    FieldValue = GroundLayerXML.Compress(value, "zipEntryName");
                    return;
                }

                // Any other type is kept as the raw string.
                FieldValue = value;
            }
        }

        [JsonIgnore]
        [XmlIgnore]
        public Type FieldType { get; set; }


        [XmlAttribute(AttributeName = "FieldType")]
        public string XMLFieldType
        {
            // Uses the full name, e.g. "System.Double", so Type.GetType can resolve it back for
            // core types.
            get { return this.FieldType.FullName; }
            set { FieldType = Type.GetType(value); }
        }

        /// <summary>
        /// Both methods leave out the value and the name when FieldValue is null.
        /// </summary>
        public Boolean ShouldSerializeFieldValue()
        {
            return this.FieldValue != null;
        }

        public Boolean ShouldSerializeFieldName()
        {
            return this.FieldValue != null;
        }

        public GeODinMeasurementData()
        {
        }

        /// <summary>
        /// Init Constructor
        /// </summary>
        /// <param name="FieldName">GeODin - Field Name</param>
        /// <param name="FieldValue">GeODin - Field Value</param>
        /// <param name="FieldType">GeODin - Value Type</param>
        /// <param name="FieldStatus">GeODin - Field Status</param>
        public GeODinMeasurementData(String FieldName, Object FieldValue, Type FieldType, ImportStatus FieldStatus)
        {
            this.FieldName = FieldName;
            this.FieldValue = FieldValue;
            this.FieldType = FieldType;
            this.FieldStatus = FieldStatus;
        }

        /// <summary>
        /// Convert a zip archive in to a string 
        /// </summary>
        /// <param name="SNDDATA"></param>
        /// <returns></returns>
        static string GetDataString(byte[] SNDDATA)
        {
            string text = string.Empty;

            using (var MS = new MemoryStream(SNDDATA))
            using (var ZIS = new ZipInputStream(MS))
            {
                ZipEntry zipEntry = ZIS.GetNextEntry();
                byte[] Data = new byte[zipEntry.Size];

                int size = ZIS.Read(Data, 0, Data.Length);

                if (size != zipEntry.Size)
                    throw new Exception(@"Invalid read: " + size);

                text = System.Text.Encoding.UTF8.GetString(Data);
            }

            return text;
        }
    }
}
