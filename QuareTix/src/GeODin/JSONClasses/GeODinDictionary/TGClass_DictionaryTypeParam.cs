/*
 * One type parameter: a numeric id, a name, a numeric option and the same three type lists that
 * codes use, created empty.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace QuareTix.GeODin.JSONClasses.GeODinDictionary
{
    public class TGClass_DictionaryTypeParam
    {
        public int TypeID { get; set; }
        public string TypeName { get; set; }
        public int TypeOption { get; set; }
        [JsonProperty("TypeTypes")]
        public TGClass_DictionaryCodeTypes TypeTypes { get; set; }

        public TGClass_DictionaryTypeParam()
        {
            TypeTypes = new TGClass_DictionaryCodeTypes();
        }
    }
}
