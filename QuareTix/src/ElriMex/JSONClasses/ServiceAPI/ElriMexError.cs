using Newtonsoft.Json;

namespace QuareTix.ElriMex.JSONClasses.ServiceAPI
{
    /// <summary>
    /// Error detail using lowercase JSON keys: code, message and the request that caused it.
    /// </summary>
    public class JSONElriMexError
    {
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }
        [JsonProperty(PropertyName = "errormessage")]
        public string Errormessage { get; set; }
        [JsonProperty(PropertyName = "sourcerequest")]
        public string Sourcerequest { get; set; }
    }

    /// <summary>
    /// Envelope whose single key is jSONElriMexError, written with a lowercase leading j.
    /// </summary>
    public class ElriMexError
    {
        [JsonProperty(PropertyName = "jSONElriMexError")]
        public JSONElriMexError JSONElriMexError { get; set; }
    }

}
