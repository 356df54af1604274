/*
 * One registration entry: a descriptor plus localized display names, with that list created empty.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace QuareTix.GeODin.JSONClasses.GeODinDictionary
{
    public class TGClass_DictionaryRegistrationItem
    {
        public string Descriptor { get; set; }
        public List<TGClass_LocalizeString> DisplayName_LocalizeStrings { get; set; }

        public TGClass_DictionaryRegistrationItem()
        {
            DisplayName_LocalizeStrings = new List<TGClass_LocalizeString>();
        }
    }
}
