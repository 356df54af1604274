/*
 * Static helpers move GeODinDatabase objects between files, strings, XML and JSON, and read typed
 * payloads or error objects from service JSON responses. They also provide small conversions: an
 * option number split into its set bits, an exception chain joined into one text, and a
 * six-character project ID derived from a string. JSON deserialization is followed by a walk over
 * the nested field lists that passes each value through ConvertToType, so values regain the type
 * named by FieldType. DatabaseTable and DatabaseColumn hold a table name, a schema, and column
 * names and types.
 */
using QuareTix.GeODin.JSONClasses;
using QuareTix.GeODin.StructureClasses;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace QuareTix.GeODin
{
    public static class HelperClass
    {
        public static Func<string, ObjectTypeTables> ObjectTypeTables;
        /// <summary>
        /// Maps null to an empty string; any other value goes through its ToString().
        /// </summary>
        public static string NullToString(object value)
        {
            if (value != null)
                return value.ToString();
            return string.Empty;
        }
        /// <summary>
        /// Builds one text from the whole exception chain and does not write anything. For A with
        /// inner B with inner C, the recursion returns "C", then "B\nC", then "A\nB\nC", so the
        /// outermost message comes first. A null exception gives an empty string.
        /// </summary>
        public static string WriteErrorToConsole (Exception ex)
        {
            List<string> eTxts = new List<string>();

            if (ex == null)
                return string.Empty;

            if (ex.InnerException != null)
            {

                eTxts.Add(WriteErrorToConsole(ex.InnerException));
            }
            eTxts.Add(ex.Message);

            // The inner text was added first, so reversing puts the current message ahead of it.
            eTxts.Reverse();
            return String.Join(Environment.NewLine, eTxts.ToArray());
        }
        /// <summary>
        /// Treats OptionId as a bit mask and returns one TabOpt per set bit, with the bit position
        /// as the enum value. For example, 5 ("101") gives 0 and 2, 6 gives 1 and 2, and 0 gives an
        /// empty list. A negative number is written in 32-bit two's complement, so -1 yields all 32
        /// positions.
        /// </summary>
        public static List<TabOpt> GetTableOptions(int OptionId)
        {
            List<TabOpt> retValue = new List<TabOpt>();
            var bitstring = Convert.ToString(OptionId, 2).ToCharArray();
            Array.Reverse(bitstring);
            for (int i = 0; i < bitstring.Length; i++)
            {
                if (bitstring[i] == '1')
                    retValue.Add((TabOpt)i);
            }
            return retValue;
        }

        
        public static void SerializeGeODin(GeODinDatabase db, string filePath)
        {
            XmlSerializer x = new XmlSerializer(typeof(GeODinDatabase));

            // FileMode.Create overwrites an existing file. The streams are released by their using
            // declarations, also when Serialize throws.
            using FileStream fs = new FileStream(filePath, FileMode.Create);
            XmlWriterSettings settings = new XmlWriterSettings()
            {
                OmitXmlDeclaration = false,
                Indent = true,
            };

            using XmlWriter w = XmlWriter.Create(fs, settings);
            x.Serialize(w, db);
            // Closing the writer first flushes its buffered output into the file stream before
            // that stream is closed.
            w.Close();
            fs.Close();
        }
        /// <summary>
        /// StreamWriter creates or overwrites the file and writes UTF-8.
        /// </summary>
        public static void SerializeGeODinToJSON(GeODinDatabase db, string filePath)
        {
            JsonSerializer serializer = new JsonSerializer();
            
            using (StreamWriter sw = new StreamWriter(filePath))
            using (JsonWriter writer = new JsonTextWriter(sw))
            {
                writer.Formatting = Newtonsoft.Json.Formatting.Indented;

                serializer.Serialize(writer, db);
            }
        }
        /// <summary>
        /// StringWriter reports UTF-16, so the XML declaration in the returned string names utf-16.
        /// </summary>
        public static string SerializeGeODin(GeODinDatabase database)
        {
            XmlSerializer x = new XmlSerializer(typeof(GeODinDatabase));

            using (StringWriter textWriter = new StringWriter())
            {
                x.Serialize(textWriter, database);
                return textWriter.ToString();
            }
        }
        /// <summary>
        /// Malformed XML, or a root element that does not match GeODinDatabase, makes Deserialize
        /// throw an InvalidOperationException.
        /// </summary>
        public static GeODinDatabase DeserializeXML(string xml)
        {
            GeODinDatabase database;

            XmlSerializer d = new XmlSerializer(typeof(GeODinDatabase));

            using (TextReader reader = new StringReader(xml))
            {
                database = (GeODinDatabase)d.Deserialize(reader);
            }

            return database;
        }

        /// <summary>
        /// After Json.NET fills the tree, each field value has the type the JSON reader produced,
        /// such as Int64 for an integer, rather than the type in FieldType. The loops convert each
        /// value in place, level by level.
        /// </summary>
        public static GeODinDatabase DeserializeJSON(string json)
        {
            GeODinDatabase database = JsonConvert.DeserializeObject<GeODinDatabase>(json);
            foreach (var p in database.Projects)
            {
                foreach (var pp in p.GeneralData) pp.FieldValue = ConvertToType(pp.FieldType, pp.FieldValue);

                foreach (var o in p.Objects)
                {
                    foreach (var oo in o.GeneralData) oo.FieldValue = ConvertToType(oo.FieldType, oo.FieldValue);
                    foreach (var g in o.GroundDescriptions)
                    {
                        foreach (var gg in g.GeneralData) gg.FieldValue = ConvertToType(gg.FieldType, gg.FieldValue);
                        foreach (var l in g.LayerData)
                        {
                            foreach (var ll in l.GeneralData) ll.FieldValue = ConvertToType(ll.FieldType, ll.FieldValue);
                        }
                    }
                    foreach (var s in o.Samples)
                    {
                        foreach (var ss in s.GeneralData) ss.FieldValue = ConvertToType(ss.FieldType, ss.FieldValue);
                    }
                    // Joins the object's own measurements with those of each sample and each
                    // screen, so one loop converts them all.
                    foreach (var m in o.Measurements.Concat(o.Samples.SelectMany(s => s.Measurements)).Concat(o.Screens.SelectMany(sc => sc.Measurements)))
                    {
                        foreach (var gdr in m.GeODinMeasurementTable)
                        {
                            // Covers the row fields and the fields of the rows of each
                            // sub-measurement, one nesting level deep.
                            foreach (var gdf in gdr.GeneralData.Concat(gdr.SubMeasurements.SelectMany(sm => sm.GeODinMeasurementTable).SelectMany(r => r.GeneralData))) gdf.FieldValue = ConvertToType(gdf.FieldType, gdf.FieldValue);
                        }
                    }
                    // The type argument to Concat turns the differently typed lists into one
                    // sequence of their common base class, so their GeneralData is handled alike.
                    foreach (GeODinGeneralObjectClass w in o.Boreholes.Concat<GeODinGeneralObjectClass>(o.Flushings).Concat(o.Backfills).Concat(o.WellCasings).Concat(o.Screens).Concat(o.SpecialFeatures).Concat(o.AdditionalInformation.SelectMany(a => a.GeODinRecords)))
                    {
                        foreach (var ww in w.GeneralData) ww.FieldValue = ConvertToType(ww.FieldType, ww.FieldValue);
                    }
                    foreach (var sd in o.Screens.SelectMany(sc => sc.DetailData)) sd.FieldValue = ConvertToType(sd.FieldType, sd.FieldValue);
                }
            }
            return database;
        }

        /// <summary>
        /// Numbers and dates use the invariant culture so that values parse the same way on any
        /// machine locale. A failure is rethrown with the type and value in the message and the
        /// original as inner exception. Binary text is zipped again, as the XML setter does. Unlisted
        /// types and null values pass through unchanged.
        /// </summary>
        static object ConvertToType(Type vType, object value)
        {
            try
            {
                // Null returns before any type test. An out-of-range integer, such as 3000000000
                // for Int32, throws OverflowException, which is rewrapped below.
                if (value is null)
                    return null;
                else if (vType == typeof(Int16))
                    return Convert.ToInt16(value);
                else if (vType == typeof(Int32))
                    return Convert.ToInt32(value);
                else if (vType == typeof(Int64))
                    return Convert.ToInt64(value);
                else if (vType == typeof(Double))
                    return Convert.ToDouble(value, CultureInfo.InvariantCulture);
                else if (vType == typeof(DateTime))
                    return Convert.ToDateTime(value, CultureInfo.InvariantCulture);
                else if (vType == typeof(byte[]) && value is string text)
                    return GroundLayerXML.Compress(text, "zipEntryName");
                else
                    return value;
            }
            catch (Exception ex)
            {
                // The message is the type followed by the value, for example "System.Int32: abc".
                throw new Exception(string.Format(CultureInfo.InvariantCulture, "{0}: {1}", vType, value), ex);
            }
        }
        /****************************
         * Serialisation and Deserialistion Methods
         * *****************************/
        public static StartupInformation DeserializeStartupInformations(string json)
        {
            return JsonConvert.DeserializeObject<StartupInformation>(json);
        }

        /// <summary>
        /// Sums each ASCII byte times ten to the power of its distance from the end, splits the
        /// digits into six parts, and maps each part modulo 36 to a character. For "AB", 65·10 + 66
        /// = 716, which pads to "000716", gives parts 0,0,0,7,1,6 and returns "AAAHBG". An empty
        /// string gives "AAAAAA".
        /// </summary>
        public static string GeneratePRJIDFromString(string Text)
        {
            ulong result = 0;
            string strCharSet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            int iFac = Text.Length - 1;
            foreach (Byte b in System.Text.Encoding.ASCII.GetBytes(Text))
            {
                result += b * (ulong)Math.Pow(10, iFac--);
            }
            //Split to 6 digits
            var res = EqualParts(result.ToString(CultureInfo.InvariantCulture));

            String PRJID = string.Empty;
            foreach (var r in res)
            {
                PRJID += strCharSet[int.Parse(r, CultureInfo.InvariantCulture) % 36].ToString();
            }
            return PRJID;
        }

        /// <summary>
        /// Left-pads with zeros to a multiple of six and cuts the result into six equal parts. The
        /// pad is six minus the remainder, so "123456" still gains six zeros and splits into
        /// two-digit parts. A ulong has at most 20 digits, so each part has at most four digits and
        /// fits int.Parse.
        /// </summary>
        private static List<string> EqualParts(string input)
        {
            int strLength = input.Length;
            int sections = 6;
            input = new string('0', sections - strLength % sections) + input;
            strLength = input.Length; //Länge neu berechnen


            int substrLen = strLength / sections;
            List<string> result = new List<string>();

            if (strLength % sections != 0)
            {
                Console.WriteLine("Sorry this string cannot be divided into " + sections.ToString() + " equal parts.");
            }
            else
            {
                for (int i = 0; i < strLength; i += substrLen)
                {
                    String substring = input.Substring(i, substrLen);
                    result.Add(substring);
                }
            }
            return result;
        }

        /// <summary>
        /// Expects a response object whose first property wraps the payload. If that property is
        /// jSONGeODinError, its message is thrown; otherwise that property's value (First.First) is
        /// converted to T. Only the exact text "{}" is rejected as empty.
        /// </summary>
        public static T GetTGClassData<T>(string json)
        {
            if (json == "{}")
                throw new Exception(string.Format("Could not parse empty JSON to {0}", typeof(T).Name));

            using (JsonReader reader = new JsonTextReader(new StringReader(json)))
            {
                JObject jsonObject = (JObject)JObject.ReadFrom(reader);

                var property = ((JProperty)jsonObject.First).Name;

                if (property == "jSONGeODinError")
                {
                    throw new Exception(jsonObject.ToObject<JSONClasses.ServiceAPI.GeODinError>().JSONGeODinError.Errormessage);
                }

                return jsonObject.First.First.ToObject<T>();
            }
        }


    }
    /// <summary>
    /// Columns can only be replaced inside the class, so callers add to the list made here; Schema
    /// stays null until set.
    /// </summary>
    public class DatabaseTable
    {
        public List<DatabaseColumn> Columns { get; private set; }
        public string Name { get; set; }
        public string Schema { get; set; }
        public DatabaseTable(string name)
        {
            Columns = new List<DatabaseColumn>();
            Name = name;
        }
    }
    public class DatabaseColumn
    {
        public string Name { get; set; }
        public string CType { get; set; }
    }
}
