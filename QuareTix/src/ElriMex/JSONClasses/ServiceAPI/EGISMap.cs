/*
 * Describes a map for the service API. EGISMap carries MapSettings, whose MapStartView gives the
 * start centre as CenterX and CenterY along with a scale value, and it carries the layer list read
 * from the JSON key EGIS_Layers. SingleObjectLayout entries are the layouts each EGISLayer lists.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace QuareTix.ElriMex.JSONClasses.ServiceAPI
{
    public class MapSettings
    {
        [JsonProperty]
        public int CoordDisplayDecimals { get; set; }
        [JsonProperty]
        public string Hierarchy { get; set; }
        [JsonProperty]
        public MapStartView MapStartView { get; set; }
    }

    public class MapStartView
    {
        [JsonProperty]
        public int StartViewType { get; set; }
        [JsonProperty]
        public double CenterX { get; set; }
        [JsonProperty]
        public double CenterY { get; set; }
        [JsonProperty]
        public int ScaleValue { get; set; }
    }

    public class SingleObjectLayout
    {
        [JsonProperty]
        public bool IsStartLayout { get; set; }
        [JsonProperty]
        public string Layout { get; set; }
    }

    public class EGISMap
    {
        [JsonProperty]
        public MapSettings MapSettings { get; set; }
        [JsonProperty(PropertyName = "EGIS_Layers")]
        public List<EGISLayer> EGISLayers { get; } = new List<EGISLayer>();
    }
}
