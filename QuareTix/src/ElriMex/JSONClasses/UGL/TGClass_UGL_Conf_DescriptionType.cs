/*
 * One description type of a UGL standard: a name, a stylesheet reference, data source and borehole
 * full-text macros, and an integer TranslateTRC.
 */
using Newtonsoft.Json;

namespace QuareTix.ElriMex.JSONClasses.UGL
{
    public class TGClass_UGL_Conf_DescriptionType
    {
        public string DescriptionTypeName { get; set; }
        public string DescriptionTypeStylesheetRef { get; set; }
        public string DescriptionTypeDataSourceMacro { get; set; }
        public string BoreholeFullTextMacro { get; set; }
        public int TranslateTRC { get; set; }
    }
}
