/*
 * Lists the registered dictionaries by descriptor, with the list created empty on construction.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace QuareTix.GeODin.JSONClasses.GeODinDictionary
{
    public class TGClass_DictionaryRegistration
    {
        [JsonProperty("RegistrationItems")]
        public List<TGClass_DictionaryRegistrationItem> RegistrationItems { get; set; }

        public TGClass_DictionaryRegistration()
        {
            RegistrationItems = new List<TGClass_DictionaryRegistrationItem>();
        }

        /// <summary>
        /// Exact, case-sensitive comparison of each item's Descriptor in list order; returns false
        /// when the list is empty and true on the first match.
        /// </summary>
        public bool Exists(string Descriptor)
        {
            foreach(TGClass_DictionaryRegistrationItem r in RegistrationItems)
            {
                if (r.Descriptor == Descriptor)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
