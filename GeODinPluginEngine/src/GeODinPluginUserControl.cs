/*
 * A WPF UserControl base for plugins that gets data from its host by raising an event instead of
 * calling the host directly. Each request puts a method name, function and string parameters into
 * SystemDataEventArgs, raises SystemData synchronously, and reads back the JSON string a handler
 * left in ReturnValue. The typed methods then deserialize that string into result classes. With no
 * handler attached the reply is null, and every request method except ObjectTypeTables falls back
 * to "{}" or a default-constructed result. Progress flows the other way through ReportProgress,
 * and virtual size and close checks let derived plugins tell the host how to show and close them.
 */
using QuareTix.GeODin.JSONClasses;
using GeODinDictionary = QuareTix.GeODin.JSONClasses.GeODinDictionary;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace GeODinPluginEngine
{
    /// <summary>
    /// Base control a plugin derives from; the host subscribes to its two events to answer data
    /// requests and receive progress.
    /// </summary>
    public class GeODinPluginUserControl : UserControl
    {
        #region Communication between Plugin_UC and its parent.

        #region Events for the communication with the parent

        /// <summary>
        /// Raised for every data request; a handler must store its JSON answer in ReturnValue
        /// before returning, because the caller reads it as soon as the event call returns.
        /// </summary>
        public event SystemDataEventHandler SystemData;

        /// <summary>
        /// Raised only by SendProgress; nothing is read back from its arguments.
        /// </summary>
        public event ReportProgressEventHandler ReportProgress;

        #endregion Events for the communication with the parent

        #region Delegates declaration for events

        public delegate void SystemDataEventHandler(object sender, SystemDataEventArgs args);

        public delegate void ReportProgressEventHandler(object sender, ReportProgressEventArgs args);

        #endregion Delegates declaration for events

        #region Needed methods to send/receive data

        /// <summary>
        /// Raises SystemData on the calling thread and returns ReturnValue after all handlers have
        /// run; with no handler, or one that sets nothing, the result is null.
        /// </summary>
        private string SendSystemData(string name, string function, Dictionary<string, string> parameters)
        {
            SystemDataEventArgs args = new SystemDataEventArgs
            {
                MethodName = name,
                MethodFunction = function,
                Parameters = parameters
            };

            this.SystemData?.Invoke(this, args);

            return args.ReturnValue;
        }

        /// <summary>
        /// Same as the overload above but sends an empty parameter dictionary, so handlers never
        /// see a null Parameters.
        /// </summary>
        private string SendSystemData(string name, string function)
        {
            SystemDataEventArgs args = new SystemDataEventArgs
            {
                MethodName = name,
                MethodFunction = function,
                Parameters = new Dictionary<string, string>()
            };

            this.SystemData?.Invoke(this, args);

            return args.ReturnValue;
        }


        /// <summary>
        /// Deserializes the reply into T, turning a null reply into "{}" so T comes back with
        /// default member values rather than null; exceptions from the handler or the deserializer
        /// reach the caller unchanged.
        /// </summary>
        public T GetGeODinData<T>(string name, string function)
        {
            try
            {
                string json = SendSystemData(name, function);
                return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json ?? "{}");
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Same as the overload above, with the given key/value parameters passed to the host.
        /// </summary>
        public T GetGeODinData<T>(string name, string function, Dictionary<string, string> parameters)
        {
            try
            {
                string json = SendSystemData(name, function, parameters);
                return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json ?? "{}");
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// For example, with no subscriber this returns a StartupInformation deserialized from
        /// "{}".
        /// </summary>
        public StartupInformation StartupInformation()
        {
            return GetGeODinData<StartupInformation>("RequestData", "StartupInformation");
        }

        /// <summary>
        /// Sends "Dictionary" without a name parameter and parses the reply as a registration
        /// through GeODinJSONObject.GetTGClassData; GetGeODinDictionary sends the same function
        /// with a name and parses the reply as TGClass_Dictionary.
        /// </summary>
        public GeODinDictionary.TGClass_DictionaryRegistration GetGeODinDictionaries()
        {
            try
            {
                string json = SendSystemData("RequestData", "Dictionary");
                return GeODinJSONObject.GetTGClassData<GeODinDictionary.TGClass_DictionaryRegistration>(json ?? "{}");
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// The name goes under the key "Dictionary"; a null reply is parsed as "{}".
        /// </summary>
        public GeODinDictionary.TGClass_Dictionary GetGeODinDictionary(string DictionaryName)
        {
            try
            {
                string json = SendSystemData("RequestData", "Dictionary", new Dictionary<string, string>() {
                    {"Dictionary",DictionaryName }
                });


                return GeODinJSONObject.GetTGClassData<GeODinDictionary.TGClass_Dictionary>(json ?? "{}");
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// for now only one object type can be added
        /// </summary>
        public ActionResult DatabaseActionAddObjectType(string Database, string ObjectTypeDesc)
        {
            // Returned as-is when the host answers null, so callers never get null here.
            ActionResult addResult = new ActionResult();

            try
            {
                // Database and description are sent as two string parameters exactly as given.
                string result = this.SendSystemData("RequestData", "DatabaseActionAddObjectType", new Dictionary<string, string>() {
                    {"Database",Database },
                    {"ObjectTypeDesc",ObjectTypeDesc }});

                if (result != null)
                {
                    addResult = Newtonsoft.Json.JsonConvert.DeserializeObject<ActionResult>(result);
                }
            }
            catch
            {
                throw;
            }

            return (addResult);
        }

        /// <summary>
        /// for now only one datatype can be altered
        /// </summary>
        public ActionResult DatabaseActionUpdateDatatype(string Database, string DataTypeDesc)
        {
            // Same pattern as DatabaseActionAddObjectType: a null reply leaves this default result
            // in place.
            ActionResult upResult = new ActionResult();

            try
            {
                string result = this.SendSystemData("RequestData", "DatabaseActionUpdateDatatype", new Dictionary<string, string>() {
                    {"Database",Database },
                    {"DataTypeDesc",DataTypeDesc }});

                if (result != null)
                {
                    upResult = Newtonsoft.Json.JsonConvert.DeserializeObject<ActionResult>(result);
                }
            }
            catch
            {
                throw;
            }

            return (upResult);
        }

        /// <summary>
        /// The host may answer either with data types or with an action result that carries an
        /// error message.
        /// </summary>
        public TGClass_MeasurementDataTypes DatabaseGetDatatypes(string Database)
        {
            try
            {
                string result = this.SendSystemData("RequestData", "Database_GetDatatypes", new Dictionary<string, string>() {
                    {"Database",Database }});

                if (result == null)
                {
                    result = "{}";
                }

                // Parsed into a JObject first so that the name of its first top-level property can
                // tell the two kinds of reply apart before typed deserialization.
                JObject json = JObject.Parse(result);

                // Example: a reply of {"TGClass_SystemDataActionResult":{...}} is converted to
                // ActionResult and its ResultMessage is thrown as a plain Exception, so the caller
                // receives the host's error text.
                if (((JProperty)json.First).Name == ("TGClass_SystemDataActionResult"))
                {
                    ActionResult ar = json.ToObject<ActionResult>();
                    throw (new Exception(ar.SystemDataActionResult.ResultMessage));
                }

                // Any other first property counts as a data reply, and the original string is
                // parsed again by GetTGClassData.
                return GeODinJSONObject.GetTGClassData<TGClass_MeasurementDataTypes>(result);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// A null reply gives a default-constructed list rather than null.
        /// </summary>
        public ObjectTypeList ObjectTypeList()
        {
            ObjectTypeList typeList = new ObjectTypeList();

            try
            {
                string result = this.SendSystemData("RequestData", "ObjectTypeList");
                if (result != null)
                {
                    typeList = Newtonsoft.Json.JsonConvert.DeserializeObject<ObjectTypeList>(result);
                }
            }
            catch
            {
                throw;
            }

            return (typeList);
        }

        /// <summary>
        /// Sends the name under "ObjectType"; unlike the other requests, the reply goes to the
        /// deserializer without being replaced by "{}".
        /// </summary>
        public ObjectTypeTables ObjectTypeTables(string ObjectType)
        {
            try
            {
                string result = this.SendSystemData("RequestData", "ObjectTypeTables", new Dictionary<string, string>() {
                    {"ObjectType",ObjectType }});

                return Newtonsoft.Json.JsonConvert.DeserializeObject<ObjectTypeTables>(result);
            }
            catch (Exception ex)
            {
                throw (ex);
            }
        }

        public void GetObjects()
        {
        }

        /// <summary>
        /// Passes the percentage and message on as given; with no subscriber the call does nothing.
        /// </summary>
        public void SendProgress(int percent, string message)
        {
            this.ReportProgress?.Invoke(this, new ReportProgressEventArgs
            {
                ProgressPercentage = percent,
                ProgressMessage = message
            });
        }


        #endregion Needed methods to send/receive data

        #endregion Communication between Plugin_UC and its parent.

        #region virtual methods to be used in inherited class

        /// <summary>
        /// override this to get the width needed for proper display
        /// </summary>
        /// <returns>needed width</returns>
        public virtual double GetWidth() { return this.ActualWidth; }

        /// <summary>
        /// override this to get the height needed for proper display
        /// </summary>
        /// <returns>needed height</returns>
        public virtual double GetHeight() { return this.ActualHeight; }

        /// <summary>
        /// override this and check if you may terminate the plugin
        /// if you return false the plugin must give out a message box telling why it may not terminate
        /// </summary>
        /// <returns>False= Important work is still undone at close</returns>
        public virtual bool TryCloseWindow() { return (true); }
        #endregion virtual methods to be used in inherited class
    }

    /// <summary>
    /// Request and response for one SystemData call: the plugin fills the three request properties
    /// and the host fills ReturnValue.
    /// </summary>
    public class SystemDataEventArgs : EventArgs
    {
        /// <summary>
        /// The method needed for the communication with the main
        /// program, e.g. "RequestData"
        /// </summary>
        public string MethodName
        {
            get; set;
        }

        /// <summary>
        /// Depending on the value of MethodName other setting are
        /// possible for "RequestData" use e.g. "StartupInformation",
        /// "ObjectTypeList","ObjectTypeTables","Dictionary"
        /// </summary>
        public string MethodFunction
        {
            get; set;
        }

        /// <summary>
        /// For some requests there are parameters to be used.
        /// Send these here for interpretation
        /// </summary>
        public Dictionary<string, string> Parameters
        {
            get; set;
        }

        /// <summary>
        /// JSON text the host writes back; it stays null unless a handler sets it, and the callers
        /// above treat null as no answer.
        /// </summary>
        public string ReturnValue
        {
            get; set;
        }

        /// <summary>
        /// Starts with an empty dictionary so handlers can enumerate Parameters without a null
        /// check; the object initializers in SendSystemData replace it.
        /// </summary>
        public SystemDataEventArgs()
        {
            this.Parameters = new Dictionary<string, string>();
        }
    }

    /// <summary>
    /// Has the same shape as SystemDataEventArgs, including the constructor that creates an empty
    /// dictionary.
    /// </summary>
    public class GetDataEventArgs : EventArgs
    {
        /// <summary>
        /// The method needed for the communication with the main
        /// program
        /// </summary>
        public string MethodName
        {
            get; set;
        }

        /// <summary>
        /// Depending on the value of MethodName other setting are
        /// possible, e.g. "Dictionary"
        /// </summary>
        public string MethodFunction
        {
            get; set;
        }

        /// <summary>
        /// For some requests there are parameters to be used.
        /// Send these here for interpretation
        /// </summary>
        public Dictionary<string, string> Parameters
        {
            get; set;
        }

        public string ReturnValue
        {
            get; set;
        }

        public GetDataEventArgs()
        {
            this.Parameters = new Dictionary<string, string>();
        }
    }
}
