/*
 * A ground type with a code, a ushort GroundTypeID, localized names and property links; the
 * constructor creates both lists. Each link refers to a property by a ushort PropertyID, the same
 * kind of field that TGClass_UGL_Conf_Property carries.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using QuareTix.GeODin.JSONClasses;

namespace QuareTix.ElriMex.JSONClasses.UGL
{
    public class TGClass_UGL_Conf_GroundType
    {
        public string Code { get; set; }
        [JsonProperty]
        public List<TGClass_UGL_Conf_PropertyLink> UGL_Conf_PropertyLinks { get; set; }
        [JsonProperty]
        public List<TGClass_LocalizeString> Name_LocalizeStrings { get; set; }
        [JsonProperty]
        public ushort GroundTypeID { get; set; }

        public TGClass_UGL_Conf_GroundType()
        {
            this.UGL_Conf_PropertyLinks = new List<TGClass_UGL_Conf_PropertyLink>();
            this.Name_LocalizeStrings = new List<TGClass_LocalizeString>();
        }
    }
}
