/*
 * Display settings for a parameter: a unit symbol, a format, a default value as text, and the
 * names of unit systems, which form an empty list on a new instance.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace QuareTix.ElriMex.JSONClasses
{
    public class TGClass_ParameterView
    {
        public string UnitSymbol { get; set; }
        public string Format { get; set; }
        public string DefaultValue { get; set; }
        [JsonProperty]
        public List<string> UnitSystems { get; set; }

        public TGClass_ParameterView()
        {
            this.UnitSystems = new List<string>();
        }

    }
}
