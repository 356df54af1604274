/*
 * Defines the JSON shapes for object types, table structures, measurement data types, field
 * definitions and node info, plus helpers that load or fetch them. GeODinFunction reads
 * object-type definitions from JSON files on disk. GeODinJSONObject fetches system data over HTTP,
 * optionally after a login request, and passes the text to GetTGClassData, which requires the
 * first JSON key to equal the requested class name and deserializes that key's value.
 * ObjectTypeTables looks up table structures by tab type and option flags. TGClass_DataTypeField
 * maps its type code to a .NET type and counts two fields as equal when their name and type code
 * match.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System.Net;
using System.IO;
using System.Text;
using System.Data;
using System.Linq;
using System.Reflection;
using QuareTix.Language;
using QuareTix.ElriMex.JSONClasses;

namespace QuareTix.GeODin.JSONClasses
{
    /// <summary>
    /// The constructor fills PluginNodeInfo, so JSON without the TGClass_PluginNodeInfo key still
    /// gives a non-null node info.
    /// </summary>
    public class StartupInformation
    {
        [JsonProperty("TGClass_PluginNodeInfo")]
        public PluginNodeInfo PluginNodeInfo { get; set; }

        public StartupInformation()
        {
            this.PluginNodeInfo = new PluginNodeInfo();
        }
    }

    /// <summary>
    /// Maps the TGClass_SystemDataActionResult key onto a property with a shorter name. The
    /// constructor gives a non-null default.
    /// </summary>
    public class ActionResult
    {
        [JsonProperty("TGClass_SystemDataActionResult")]
        public TGClass_SystemDataActionResult SystemDataActionResult { get; set; }

        public ActionResult()
        {
            this.SystemDataActionResult = new TGClass_SystemDataActionResult();
        }
    }

    /// <summary>
    /// This is the type that GeODinFunction.ObjectTypeList deserializes. The list starts empty, so
    /// a file without the TGClass_ObjectTypes key yields zero types, not null.
    /// </summary>
    public class ObjectTypeList
    {
        [JsonProperty("TGClass_ObjectTypes")]
        public ObservableCollection<TGClass_ObjectType> ObjectTypes { get; set; }

        public ObjectTypeList()
        {
            ObjectTypes = new ObservableCollection<TGClass_ObjectType>();
        }
    }

    /// <summary>
    /// Because this collection carries the JSON key as its class name, it can be requested through
    /// GetTGClassData, whose first-key check compares against typeof(T).Name.
    /// </summary>
    public class TGClass_TableStructures : ObservableCollection<TGClass_TableStructure>
    {
        public TGClass_TableStructures() { }
    }

    /// <summary>
    /// Read by GeODinFunction.ObjectTypeTables from one file per object type. Every lookup below
    /// compares Description.Tab_Type with the TabType enum cast to int.
    /// </summary>
    public class ObjectTypeTables
    {
        [JsonProperty("TGClass_TableStructures")]
        public ObservableCollection<TGClass_TableStructure> TableStructures { get; set; }

        public ObjectTypeTables()
        {
            TableStructures = new ObservableCollection<TGClass_TableStructure>();
        }

        public string GetStructureDescriptorByTabType(TabType TabType)
        {
            // Takes the first structure of the type, whatever its options. With no match it
            // returns null rather than throwing.
            TGClass_TableStructure structure = TableStructures.FirstOrDefault(ts => ts.Description.Tab_Type == (int)TabType);

            if (structure == null)
                return null;

            return structure.StructureDescriptor;
        }

        public TGClass_TableStructure GetStructureByTabType(TabType TabType)
        {
            return TableStructures.FirstOrDefault(ts => ts.Description.Tab_Type == (int)TabType);
        }

        /// <summary>
        /// Keeps file order, and returns an empty list rather than null when nothing matches.
        /// </summary>
        public List<TGClass_TableStructure> GetStructureByTabTypeList(TabType TabType)
        {
            return TableStructures.Where(ts => ts.Description.Tab_Type == (int)TabType).ToList();
        }

        public string GetStructureDescriptorByTabType(TabType TabType, params TabOpt[] TabOpts)
        {
            // Each option sets the bit at its enum value. For example, options with values 0 and 2
            // give 1 + 4 = 5. A repeated option is added twice, so values 1 and 1 give 4.
            int option = 0;
            foreach(TabOpt tabOpt in TabOpts)
                option += Convert.ToInt32(Math.Pow(2, Convert.ToInt32(tabOpt)));

            // Tab_Opt must equal the sum exactly, so a structure with extra bits does not match. A
            // call with no options binds to the one-parameter overload, because C# prefers the
            // non-params form. An explicitly passed empty array looks for Tab_Opt 0.
            TGClass_TableStructure structure = TableStructures.FirstOrDefault(ts => ts.Description.Tab_Type == (int)TabType && ts.Description.Tab_Opt == option);

            if (structure == null)
                return null;

            return structure.StructureDescriptor;

        }

        public string GetStructureDescriptorByTabTypeAndTabOpts(TabType TabType, params TabOpt[] TabOpts)
        {

            // Unlike the bit-sum overload, this one matches when TabOptList contains every
            // requested option, and extra options on the structure are allowed. Intersect yields
            // distinct items, so passing the same option twice gives Count 1 against Length 2 and
            // finds nothing. Passing no options matches the first structure of the type.
            TGClass_TableStructure structure = TableStructures.FirstOrDefault(ts => ts.Description.Tab_Type == (int)TabType && ts.Description.TabOptList.Intersect(TabOpts).Count() == TabOpts.Length);

            if (structure == null)
                return null;

            return structure.StructureDescriptor;

        }

        public string GetInvestigationTypeByTabType(TabType TabType)
        {
            // Structures of the type whose Tab_InvestigationType is null or empty are skipped, so
            // the first non-empty value wins.
            TGClass_TableStructure structure = TableStructures.FirstOrDefault(ts => ts.Description.Tab_Type == (int)TabType && !String.IsNullOrEmpty(ts.Description.Tab_InvestigationType));

            if (structure == null)
                return null;

            return structure.Description.Tab_InvestigationType;

        }
    }

    public class GeODinFunction
    {
        public static ObjectTypeList ObjectTypeList()
        {
            string json = string.Empty;

            try
            {
                // The relative path resolves against the process's current directory, not the
                // executable's folder as in ObjectTypeTables.
                json = File.ReadAllText("ObjectTypeList.json", Encoding.UTF8);

                return JsonConvert.DeserializeObject<ObjectTypeList>(json);

            }
            catch (Exception ex)
            {
                // Read and parse errors both reach the caller.
                throw ex;
            }
        }

        public static ObjectTypeTables ObjectTypeTables(string ObjectType)
        {
            string json = string.Empty;

            try
            {
                // The path is built from the entry assembly's folder. For ObjectType "X" it reads
                // <exe folder>/ObjectTypes/X.json.
                json = File.ReadAllText(System.IO.Path.Combine(
                    System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location),
                    "ObjectTypes",
                    string.Format("{0}.json", ObjectType)), Encoding.UTF8);

                return JsonConvert.DeserializeObject<ObjectTypeTables>(json);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }

    public class GeODinJSONObject
    {
        /// <summary>
        /// Retrieve systemdata from PluginServer520iAddInDB
        /// </summary>
        /// <typeparam name="T">eq. TGClass_SystemStati</typeparam>
        /// <param name="Parameter">KeyValuePair e.g. NEXT_STAT_TEXT_ID and STATUS_CODE, Id</param>
        /// <returns></returns>
        public static T GetSystemData<T>(String URL, String RequestData, Dictionary<String, String> Parameter = null, String UserName = null, String Password = null)
        {
            // The same client carries the Authorization header from the login call into the data
            // request, so the two calls must run on it in this order.
            using var webClient = new WebClient();

            // If username and password are provided, perform login and append bearer token
            if (!String.IsNullOrEmpty(UserName) && !String.IsNullOrEmpty(Password))
            {
                // BTOA Base64-encodes the "user:password" text for the Basic header, using the
                // bytes of code page 28591. Login runs only when both values are non-empty.
                string base64Credentials = BTOA(String.Format("{0}:{1}", UserName, Password));

                webClient.Headers.Add("Authorization", String.Format("Basic {0}", base64Credentials));
                // The whole body of the login response is used as the token.
                var bearerToken = webClient.DownloadString(String.Format("{0}/login", URL));
                // Setting the header through the indexer replaces the Basic value instead of
                // adding a second Authorization header.
                webClient.Headers["Authorization"] = String.Format("Bearer {0}", bearerToken);
            }

            // Parameters are appended as &key=value, URL encoded, so keys or values holding & or = keep the query.
            string parameter = (Parameter != null) ? "&" + string.Join("&", Parameter.Select(x => Uri.EscapeDataString(x.Key) + "=" + Uri.EscapeDataString(x.Value)).ToArray()) : string.Empty;
            var response = webClient.DownloadString(String.Format("{0}/SystemData?RequestData={1}{2}", URL, Uri.EscapeDataString(RequestData), parameter));

            // Parse JSON response to T
            return GetTGClassData<T>(response);
        }

        /// <summary>
        /// Convert JSON data to TGClass
        /// e.g. TGClass_SystemStatus
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="json"></param>
        /// <returns></returns>
        public static T GetTGClassData<T>(String json)
        {
            // Only the exact text "{}" is caught here. Other empty forms fail in the checks below.
            if (json == "{}")
                throw new Exception(String.Format("Could not parse empty JSON to {0}", typeof(T).Name));

            using (JsonReader reader = new JsonTextReader(new StringReader(json)))
            {
                // The cast requires a JSON object at the top level, and a top-level array throws.
                var element = (JObject)JToken.ReadFrom(reader);
                string GeODinClassName = ((JProperty)element.First).Name;
                string requestClassName = typeof(T).Name;

                // The first property name must equal T's simple name. For example,
                // {"TGClass_ObjectType": {...}} parses only for T named TGClass_ObjectType.
                if (GeODinClassName != requestClassName)
                    throw new Exception(String.Format(@"Can not parse {0} to class {1}", GeODinClassName, requestClassName));

                // The value of the first property becomes T, and any later properties are ignored.
                return element.First.First.ToObject<T>();
            }


        }

        /// <summary>
        /// Usable for authentication - transforms byte array content on our Encoding to basic 64
        /// </summary>
        /// <param name="ToHash"></param>
        /// <returns></returns>
        private static string BTOA(string ToHash)
        {
            return Convert.ToBase64String(Encoding.GetEncoding(28591).GetBytes(ToHash));
        }
    }

    /// <summary>
    /// A named collection so that it can pass GetTGClassData's class-name check, like
    /// TGClass_TableStructures.
    /// </summary>
    public class TGClass_MeasurementDataTypes : ObservableCollection<MeasurementDataType>
    {
        public TGClass_MeasurementDataTypes() { }
    }

    public class MeasurementDataType
    {
        [JsonProperty("Descriptor")]
        public string Descriptor { get; set; }
        [JsonProperty("MeasurementDataTypeGroups")]
        public ObservableCollection<MeasurementDataTypeGroup> MeasurementDataTypeGroups { get; set; }
        [JsonProperty("DisplayName_LocalizeStrings")]
        public ObservableCollection<TGClass_LocalizeString> LocalizeStrings { get; set; }
        [JsonProperty("DataTypeFields")]
        public ObservableCollection<TGClass_DataTypeField> DataTypeFields { get; set; }

        /// <summary>
        /// Only DataTypeFields is created here. The groups and localized names stay null when the
        /// JSON lacks them.
        /// </summary>
        public MeasurementDataType()
        {
            DataTypeFields = new ObservableCollection<TGClass_DataTypeField>();
        }
    }

    public class MeasurementDataTypeGroup
    {
        [JsonProperty("GUID")]
        public string GUID { get; set; }
        [JsonProperty("Name")]
        public string Name { get; set; }
        [JsonProperty("MeasurementDataTypes")]
        public ObservableCollection<MeasurementDataType> MeasurementDataTypes { get; set; }
    }

    public class PluginNodeInfo
    {
        public int ScreenX { get; set; }
        public int ScreenY { get; set; }
        /// <summary>
        /// The enum is read and written by member name rather than by number.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public NodeType NodeType { get; set; }
        public string INVID { get; set; }
        public PluginNodeInfo_DB PluginNodeInfo_DB { get; set; }
        public PluginNodeInfo_Project PluginNodeInfo_Project { get; set; }
        public PluginNodeInfo_Query PluginNodeInfo_Query { get; set; }

        public PluginNodeInfo()
        {
            this.PluginNodeInfo_DB = new PluginNodeInfo_DB();
            this.PluginNodeInfo_Project = new PluginNodeInfo_Project();
            this.PluginNodeInfo_Query = new PluginNodeInfo_Query();
        }
    }

    public class PluginNodeInfo_DB
    {
        public string Name { get; set; }
        public string Connection { get; set; }
        public string Schema { get; set; }
    }

    public class PluginNodeInfo_Project
    {
        public string Name { get; set; }
        public string ProjectID { get; set; }
    }

    public class PluginNodeInfo_Query
    {
        public string Name { get; set; }
    }

    public class TGClass_CalcFormula
    {
        public string Name { get; set; }

        public string Formel { get; set; }

        public string Condition { get; set; }

        public int Options { get; set; }

        public string Destination { get; set; }

        public bool ProvideText { get; set; }

        public bool ExecOnCondResChange { get; set; }

        public string DestinationDataType { get; set; }

        public int Action { get; set; }

        public string EventField { get; set; }
        public string DetectionLimitValue { get; set; }

        public string Comment { get; set; }
    }



    public class TGClass_DataTypeField
    {
        public string FIELD_NAME { get; set; }
        public string FIELD_TYPE { get; set; }
        public int FIELD_LEN { get; set; }
        public int FIELD_DEC { get; set; }
        public int FIELD_CNT { get; set; }
        public int FIELD_OPT { get; set; }
        public string FIELD_LONG { get; set; }
        public string FIELD_DIC { get; set; }
        public string FIELD_GRP { get; set; }
        public string FIELD_UNIT { get; set; }
        public string FIELD_FMT { get; set; }
        public string FIELD_DEF { get; set; }

        /// <summary>
        /// Maps the type code as follows: "D" gives DateTime, "N" gives double if FIELD_FMT
        /// contains a dot (for example "0.00") and int otherwise (for example "0"), and any other
        /// code, null included, gives string.
        /// </summary>
        public Type TYPE
        {
            get
            {
                if (FIELD_TYPE == "D")
                    return typeof(DateTime);

                if (FIELD_TYPE == "N" && !string.IsNullOrEmpty(FIELD_FMT) && FIELD_FMT.Contains("."))
                    return typeof(double);

                if (FIELD_TYPE == "N")
                    return typeof(int);

                return typeof(string);
            }
        }

        public TGClass_DataTypeField() {}

        // Default equals implementation 
        public override bool Equals(object obj)
        {
            // "as" yields null for other types, and the typed overload returns false for null.
            return Equals(obj as TGClass_DataTypeField);
        }

        // Non inheritable implementation to ensure it will work if the derived object chooses not to implement IEquatable<this>
        public bool Equals(TGClass_DataTypeField p)
        {
            // If parameter is null, return false.
            if (Object.ReferenceEquals(p, null))
            {
                return false;
            }

            // Optimization for a common success case.
            if (Object.ReferenceEquals(this, p))
            {
                return true;
            }

            // If run-time types are not exactly the same, return false.
            if (this.GetType() != p.GetType())
            {
                // A derived instance never equals a base instance, even when the name and type
                // code match.
                return false;
            }

            // Return true if the fields match.
            // Note that the base class need not be compared if it inherits from System.Object.
            return (FIELD_NAME == p.FIELD_NAME) && (FIELD_TYPE == p.FIELD_TYPE);
        }

        // Return the hash of the required fields
        public override int GetHashCode()
        {
            // Hashes the same two fields that Equals compares, so fields equal by name and type
            // land in the same bucket in sets and dictionaries.
            return (FIELD_NAME, FIELD_TYPE).GetHashCode();
        }

        // Default equals comparator
        public static bool operator ==(TGClass_DataTypeField lhs, TGClass_DataTypeField rhs)
        {
            // Check for null on the left side.
            if (Object.ReferenceEquals(lhs, null))
            {
                if (Object.ReferenceEquals(rhs, null))
                {
                    // null == null = true.
                    return true;
                }

                // Only the left side is null.
                return false;
            }
            // Equals handles case of null on right side.
            return lhs.Equals(rhs);
        }

        // Default not equal comparator
        public static bool operator !=(TGClass_DataTypeField lhs, TGClass_DataTypeField rhs)
        {
            // Defined through == so that the two operators always give opposite results, null
            // cases included.
            return !(lhs == rhs);
        }
    }

    public class TGClass_FieldDef
    {
        public string Field_Name { get; set; }

        public string Field_Type { get; set; }

        public int Field_Len { get; set; }

        public int Field_Dec { get; set; }

        public uint Field_Cnt { get; set; }

        public uint Field_Opt { get; set; }

        public string Field_Dic { get; set; }

        public string Field_Grp { get; set; }

        public string Field_Unit { get; set; }

        public string Field_Fmt { get; set; }

        public string Field_Def { get; set; }

        [JsonProperty("Field_LongLocalizeStrings")]
        public List<TGClass_LocalizeString> Field_LongLocalizeStrings { get; set; }

        [JsonProperty("Field_ParameterViews")]
        public List<TGClass_ParameterView> Field_ParameterViews { get; set; }

        public string Field_Long { get; set; }

        /// <summary>
        /// Both lists start empty, so JSON lacking Field_LongLocalizeStrings or
        /// Field_ParameterViews leaves them empty instead of null.
        /// </summary>
        public TGClass_FieldDef()
        {
            this.Field_LongLocalizeStrings = new List<TGClass_LocalizeString>();
            this.Field_ParameterViews = new List<TGClass_ParameterView>();
        }
    }

    /// <summary>
    /// LocalizeString
    /// </summary>
    public class TGClass_LocalizeString
    {
        /// <summary>
        /// The language is read and written by enum member name.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public Language Language { get; set; }

        public string Content { get; set; }
    }

    public class TGClass_MeasurementDataType
    {
        public string DAT_TYPE { get; set; }

        public string DAT_NAME { get; set; }

        public int DAT_OPT { get; set; }
        
        public List<TGClass_DataTypeField> DataTypeFields { get; set; }

        public TGClass_MeasurementDataType()
        {
            this.DataTypeFields = new List<TGClass_DataTypeField>();
        }

        public TGClass_DataTypeField GetDataTypeField(string Field_NAME)
        {
            TGClass_DataTypeField field = DataTypeFields.Find(d => d.FIELD_NAME == Field_NAME);
            // Matching on FIELD_NAME is case-sensitive. Passing null as the inner exception
            // selects the (message, inner) constructor, so the localized text with the field name
            // becomes the message rather than the parameter name.
            if (field == null)
                throw new ArgumentNullException(String.Format(QuareTix.Language.Language.GetText("errorUnknownColumn"), Field_NAME), (Exception)null);

            return field;
        }
    }

    /// <summary>
    /// Lists measurement data types for lookup by their DAT_TYPE code.
    /// </summary>
    public class TGClass_MeasurementDataTypes1
    {
        public List<TGClass_MeasurementDataType> MeasurementDataTypes { get; set; }

        public TGClass_MeasurementDataTypes1()
        {
            this.MeasurementDataTypes = new List<TGClass_MeasurementDataType>();
        }

        public TGClass_MeasurementDataType GetMeasurementDataType(string DAT_TYPE)
        {
            return MeasurementDataTypes.Find(m => (m.DAT_TYPE == DAT_TYPE));    //SingleOrDefault is slower, so Find
        }
    }
}
