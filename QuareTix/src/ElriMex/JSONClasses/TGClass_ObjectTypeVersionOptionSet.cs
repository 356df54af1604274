/*
 * One version rule of an object type: integer action and error types, version strings, and two
 * localized message lists, ValidVersionMessage and VersionMessage. The constructor creates both
 * lists, so a new instance, or JSON that omits them, leaves them empty.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using QuareTix.GeODin.JSONClasses;

namespace QuareTix.ElriMex.JSONClasses
{
    public class TGClass_ObjectTypeVersionOptionSet
    {
        public int ActionType { get; set; }
        public int ErrorType { get; set; }
        [JsonProperty]
        public List<TGClass_LocalizeString> ValidVersionMessage { get; set; }
        public string ValidVersion { get; set; }
        public string VersionStr { get; set; }
        [JsonProperty]
        public List<TGClass_LocalizeString> VersionMessage { get; set; }

        public TGClass_ObjectTypeVersionOptionSet()
        {
            this.ValidVersionMessage = new List<TGClass_LocalizeString>();
            this.VersionMessage = new List<TGClass_LocalizeString>();
        }
    }
}
