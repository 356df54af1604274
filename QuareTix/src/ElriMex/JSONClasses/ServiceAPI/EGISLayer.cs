/*
 * Describes one map layer sent by the service: its display name, GUID, active flag, selectable
 * flag, transparency value and style configuration string, plus its layouts for single objects as
 * a get-only list of SingleObjectLayout entries.
 */
using System.Collections.Generic;
using Newtonsoft.Json;


namespace QuareTix.ElriMex.JSONClasses.ServiceAPI
{
    public class EGISLayer
    {
        [JsonProperty]
        public string StyleLayerConfigString { get; set; }
        [JsonProperty]
        public bool Active { get; set; }
        [JsonProperty]
        public string DisplayName { get; set; }
        [JsonProperty]
        public string GUID { get; set; }
        [JsonProperty]
        public bool ObjectsSelectable { get; set; }
        [JsonProperty]
        public int Transparency { get; set; }
        [JsonProperty]
        public List<SingleObjectLayout> SingleObjectLayouts { get; } = new List<SingleObjectLayout>();
    }
}
