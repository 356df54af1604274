/*
 * A property of a UGL standard, with a ushort PropertyID, a dictionary name, delimiter text and
 * localized names; the constructor creates the list of names, so it is not null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using QuareTix.GeODin.JSONClasses;

namespace QuareTix.ElriMex.JSONClasses.UGL
{
    public class TGClass_UGL_Conf_Property
    {
        public ushort PropertyID { get; set; }
        public string Dictionary { get; set; }
        public string Delimiters { get; set; }
        [JsonProperty]
        public List<TGClass_LocalizeString> Name_LocalizeStrings { get; set; }

        public TGClass_UGL_Conf_Property()
        {
            this.Name_LocalizeStrings = new List<TGClass_LocalizeString>();
        }
    }
}
