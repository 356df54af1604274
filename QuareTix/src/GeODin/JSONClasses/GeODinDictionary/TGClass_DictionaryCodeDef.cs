/*
 * One definition of a code under a single standard, with a Long text, a Norm text and localized
 * versions of the Long text.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace QuareTix.GeODin.JSONClasses.GeODinDictionary
{
    public class TGClass_DictionaryCodeDef
    {
        [JsonConverter(typeof(StringEnumConverter))]
        public CodeStandard CodeStandard { get; set; }
        public string Long { get; set; }
        public string Norm { get; set; }
        /// <summary>
        /// Read from the JSON name Long_LocalizeStrings; GetValue prefers these strings over Long
        /// and GetKey searches only these.
        /// </summary>
        [JsonProperty("Long_LocalizeStrings")]
        public List<TGClass_LocalizeString> LocalizeStrings { get; set; }

        public TGClass_DictionaryCodeDef()
        {
            LocalizeStrings = new List<TGClass_LocalizeString>();
        }
    }
}
