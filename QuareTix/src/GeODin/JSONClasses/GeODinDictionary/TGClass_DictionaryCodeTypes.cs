/*
 * Groups three lists of unsigned numbers named types, transitions and attributes; codes and type
 * parameters both embed it, and the constructor creates all three lists empty.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace QuareTix.GeODin.JSONClasses.GeODinDictionary
{
    public class TGClass_DictionaryCodeTypes
    {
        [JsonProperty("Types")]
        public List<uint> Types { get; set; }
        [JsonProperty("Transitions")]
        public List<uint> Transitions { get; set; }
        [JsonProperty("Attributes")]
        public List<uint> Attributes { get; set; }

        public TGClass_DictionaryCodeTypes()
        {
            Types = new List<uint>();
            Transitions = new List<uint>();
            Attributes = new List<uint>();
        }
    }
}
