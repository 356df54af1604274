/*
 * One dictionary entry: the key string, a number of option bits, one definition per code standard,
 * a number type and three type lists. The constructor creates CodeDefs and CodeTypes empty, so
 * GetValue finds nothing in a new entry rather than failing on a null list.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace QuareTix.GeODin.JSONClasses.GeODinDictionary
{
    public class TGClass_DictionaryCode
    {
        public string Code { get; set; }
        public uint CodeBaseOptions { get; set; }
        [JsonProperty("CodeDefs")]
        public List<TGClass_DictionaryCodeDef> CodeDefs { get; set; }
        /// <summary>
        /// StringEnumConverter reads and writes the member name, for example "AMOUNT1", instead of
        /// its number.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public CodeTranslateNumberType TranslateNumberType { get; set; }
        [JsonProperty("CodeTypes")]
        public TGClass_DictionaryCodeTypes CodeTypes { get; set; }

        public TGClass_DictionaryCode()
        {
            CodeDefs = new List<TGClass_DictionaryCodeDef>();
            CodeTypes = new TGClass_DictionaryCodeTypes();
        }
    }
}
