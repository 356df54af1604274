/*
 * One UGL standard: its ID and name, the properties and ground types it defines, the
 * InterbeddedDictionary and UnitSymbolDictionary names, its description types and sample settings,
 * and one main TransStyleSheets object plus a list of extended ones. The constructor creates every
 * list and the main TransStyleSheets object, but not UGL_Conf_Samples, which stays null until it
 * is set or read from JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using QuareTix.GeODin.JSONClasses.UGL;

namespace QuareTix.ElriMex.JSONClasses.UGL
{
    public class TGClass_UGL_Conf_Standard
    {
        public ushort StandardID { get; set; }
        public string Name { get; set; }
        [JsonProperty]
        public List<TGClass_UGL_Conf_Property> UGL_Conf_Properties { get; set; }
        [JsonProperty]
        public List<TGClass_UGL_Conf_GroundType> UGL_Conf_GroundTypes { get; set; }
        public string InterbeddedDictionary { get; set; }
        [JsonProperty]
        public TGClass_UGL_Conf_TransStyleSheets UGL_Conf_TransStyleSheets { get; set; }
        [JsonProperty]
        public TGClass_UGL_Conf_Samples UGL_Conf_Samples { get; set; }
        [JsonProperty]
        public List<TGClass_UGL_Conf_TransStyleSheets> UGL_Conf_ExtendedTransStyleSheets { get; set; }
        public string UnitSymbolDictionary { get; set; }
        [JsonProperty]
        public List<TGClass_UGL_Conf_DescriptionType> UGL_Conf_DescriptionTypes { get; set; }
        public int ClassLanguage { get; set; }

        public TGClass_UGL_Conf_Standard()
        {
            this.UGL_Conf_Properties = new List<TGClass_UGL_Conf_Property>();
            this.UGL_Conf_GroundTypes = new List<TGClass_UGL_Conf_GroundType>();
            this.UGL_Conf_TransStyleSheets = new TGClass_UGL_Conf_TransStyleSheets();
            this.UGL_Conf_ExtendedTransStyleSheets = new List<TGClass_UGL_Conf_TransStyleSheets>();
            this.UGL_Conf_DescriptionTypes = new List<TGClass_UGL_Conf_DescriptionType>();
        }
    }
}
