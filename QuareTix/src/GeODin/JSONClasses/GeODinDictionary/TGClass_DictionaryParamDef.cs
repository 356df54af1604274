/*
 * One parameter definition: a numeric standard plus a content text and a norm text.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace QuareTix.GeODin.JSONClasses.GeODinDictionary
{
    public class TGClass_DictionaryParamDef
    {
        public ushort ParamDefStandard { get; set; }
        public string Content { get; set; }
        public string Norm { get; set; }
    }
}
