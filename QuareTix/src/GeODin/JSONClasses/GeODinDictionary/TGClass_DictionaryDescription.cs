/*
 * Describes a dictionary: its descriptor, display name, a bit field of options, the standard used
 * by the default lookups in TGClass_Dictionary, and a delimiter string.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuareTix.GeODin.JSONClasses.GeODinDictionary
{
    public class TGClass_DictionaryDescription
    {
        public string Descriptor { get; set; }
        public string DisplayName { get; set; }
        public uint Options { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public CodeStandard DefaultStandard { get; set; }
        public string Delimiters { get; set; }

        public TGClass_DictionaryDescription() { }

        /// <summary>
        /// Writes Options in binary with no leading zeros, reverses it so index i is bit i, and
        /// casts each set index to DescriptionOptions. For example, Options 5 gives "101", so
        /// DefaultDictionary (0) and SampleDictionary (2); Options 0 gives "0" and an empty list.
        /// </summary>
        public List<DescriptionOptions> GetOptionList()
        {
            List<DescriptionOptions> tempList = new List<DescriptionOptions>();
            char[] charOption = Convert.ToString(Options, 2).ToCharArray();
            Array.Reverse(charOption);
            for (int i = 0; i < charOption.Length; i++)
            {
                if (charOption[i] == '1')
                {
                    tempList.Add((DescriptionOptions)i);
                }
            }
            return tempList;
        }
    }
}
