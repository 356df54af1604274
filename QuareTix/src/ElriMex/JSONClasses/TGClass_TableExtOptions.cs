/*
 * Holds a table's geometry options, and the constructor creates them so TableExtOption_Geometry is
 * not null on a new instance.
 */
using Newtonsoft.Json;

namespace QuareTix.ElriMex.JSONClasses
{
    public class TGClass_TableExtOptions
    {
        [JsonProperty]
        public TGClass_TableExtOption_Geometry TableExtOption_Geometry { get; set; }

        public TGClass_TableExtOptions()
        {
            this.TableExtOption_Geometry = new TGClass_TableExtOption_Geometry();
        }
    }
}
