/*
 * Holds a name, a macro name, an integer TranslateTRC and two style sheet entries, one for main
 * layers and one for sub layers. Both entries are created on construction, so neither is null on a
 * new instance.
 */
using Newtonsoft.Json;
using QuareTix.ElriMex.JSONClasses.UGL;

namespace QuareTix.GeODin.JSONClasses.UGL
{
    public class TGClass_UGL_Conf_TransStyleSheets
    {
        [JsonProperty("MainLayerXSL")]
        public TGClass_UGL_Conf_TransStyleSheet MainLayerXSL { get; set; }
        [JsonProperty("SubLayerXSL")]
        public TGClass_UGL_Conf_TransStyleSheet SubLayerXSL { get; set; }
        public string Name { get; set; }
        public string MacroName { get; set; }
        public int TranslateTRC { get; set; }

        public TGClass_UGL_Conf_TransStyleSheets()
        {
            MainLayerXSL = new TGClass_UGL_Conf_TransStyleSheet();
            SubLayerXSL = new TGClass_UGL_Conf_TransStyleSheet();
        }
    }
}
