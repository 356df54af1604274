/*
 * One variable of an object type: its descriptor, default display name, VarType and VarLanguage as
 * integers, value as text, and localized display names. The constructor creates the list of names,
 * so it is not null on a new instance.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using QuareTix.GeODin.JSONClasses;

namespace QuareTix.ElriMex.JSONClasses
{
    public class TGClass_ObjectTypeVar
    {
        public string Descriptor { get; set; }
        public string DisplayNameCLDefault { get; set; }
        public int VarType { get; set; }
        public string ObjectTypeVarValue { get; set; }
        [JsonProperty]
        public List<TGClass_LocalizeString> DisplayName_LocalizeStrings { get; set; }
        public int VarLanguage { get; set; }

        public TGClass_ObjectTypeVar()
        {
            this.DisplayName_LocalizeStrings = new List<TGClass_LocalizeString>();
        }
    }
}
