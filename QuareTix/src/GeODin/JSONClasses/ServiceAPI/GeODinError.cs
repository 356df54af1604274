using Newtonsoft.Json;

namespace QuareTix.GeODin.JSONClasses.ServiceAPI
{
    /// <summary>
    /// The same envelope as ElriMexError, under the key jSONGeODinError, as the GeODin service answers an error.
    /// </summary>
    public class GeODinError
    {
        [JsonProperty(PropertyName = "jSONGeODinError")]
        public ElriMex.JSONClasses.ServiceAPI.JSONElriMexError JSONGeODinError { get; set; }
    }
}
