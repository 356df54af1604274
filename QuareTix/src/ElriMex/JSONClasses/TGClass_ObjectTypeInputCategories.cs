/*
 * Wraps a single input category under the JSON key TGClass_ObjectTypeInputCategory, and the
 * constructor creates it so the property is not null on a new wrapper.
 */
using Newtonsoft.Json;

namespace QuareTix.ElriMex.JSONClasses
{
    public class TGClass_ObjectTypeInputCategories
    {
        [JsonProperty(PropertyName = "TGClass_ObjectTypeInputCategory")]
        public TGClass_ObjectTypeInputCategory ObjectTypeInputCategory { get; set; }

        public TGClass_ObjectTypeInputCategories()
        {
            this.ObjectTypeInputCategory = new TGClass_ObjectTypeInputCategory();
        }
    }
}
