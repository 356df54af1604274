/*
 * Shapes for reading a GeoJSON feature collection with Json.NET: GeoJSON holds a crs and a list of
 * Feature items, and each feature has a geometry and free-form properties. Only Feature.Type is
 * bound to an enum, through StringEnumConverter, so its text must name a GeoJSONObjectType member;
 * the other type fields stay plain strings. The get-only lists are created with each object and
 * filled in place.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using QuareTix.GeODin.JSONClasses;

namespace QuareTix.ElriMex.JSONClasses
{
    // for JSON deserialization
    public class Crs
    {
        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }
        [JsonProperty(PropertyName = "properties")]
        public Properties Properties { get; set; }
    }

    public class Feature
    {
        [JsonProperty(PropertyName = "type")]
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public GeoJSONObjectType Type { get; set; }
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }
        [JsonProperty(PropertyName = "geometry")]
        public Geometry Geometry { get; set; }
        /// <summary>
        /// Typed as object, so Json.NET stores whatever JSON token it finds, such as a JObject,
        /// instead of a fixed class.
        /// </summary>
        [JsonProperty(PropertyName = "properties")]
        public object Properties { get; set; }
    }

    public class Geometry
    {
        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }
        /// <summary>
        /// The elements are object because GeoJSON nests coordinate arrays to different depths by
        /// geometry type: a Point gives numbers, while a Polygon gives nested arrays.
        /// </summary>
        [JsonProperty(PropertyName = "coordinates")]
        public List<object> Coordinates { get; } = new List<object>();
    }

    public class Properties
    {
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
    }

    public class GeoJSON
    {
        [JsonProperty(PropertyName = "type")]
        public string Type { get;  set; }
        [JsonProperty(PropertyName = "crs")]
        public Crs Crs { get;  set; }
        [JsonProperty(PropertyName = "features")]
        public List<Feature> Features { get; } = new List<Feature>();
    }
}
