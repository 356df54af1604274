/*
 * A container whose JSON key TGClass_ObjectType holds the list of object types, which the
 * constructor starts empty.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace QuareTix.ElriMex.JSONClasses
{
    public class TGClass_ObjectTypes
    {
        [JsonProperty]
        public List<TGClass_ObjectType> TGClass_ObjectType { get; set; }

        public TGClass_ObjectTypes()
        {
            this.TGClass_ObjectType = new List<TGClass_ObjectType>();
        }

    }
}
