/*
 * Names one parameter and holds its definitions, with the list created empty on construction.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace QuareTix.GeODin.JSONClasses.GeODinDictionary
{
    public class TGClass_DictionaryParam
    {
        public string ParamName { get; set; }
        [JsonProperty("ParamDefs")]
        public List<TGClass_DictionaryParamDef> ParamDefs { get; set; }

        public TGClass_DictionaryParam()
        {
            ParamDefs = new List<TGClass_DictionaryParamDef>();
        }
    }
}
