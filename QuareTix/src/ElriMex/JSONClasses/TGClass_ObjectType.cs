/*
 * Describes an object type: its descriptor and default display name, localized names, core table
 * names, variables, input categories, dictionaries, linked object types, version option sets and
 * system data types. The constructor creates every list, so a new instance, or one read from JSON
 * that leaves a key out, has empty lists instead of null. CoreTableNames, ObjectTypeDictionaries
 * and LinkedObjectTypes hold plain strings, while the variables, categories and version option
 * sets use the typed classes of this namespace.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using QuareTix.GeODin.JSONClasses;
namespace QuareTix.ElriMex.JSONClasses
{
    public class TGClass_ObjectType
    {
        public string Descriptor { get; set; }
        public string DisplayNameCLDefault { get; set; }
        public int Options { get; set; }
        [JsonProperty]
        public List<string> CoreTableNames { get; set; }
        [JsonProperty]
        public List<TGClass_ObjectTypeVar> ObjectTypeVars { get; set; }
        [JsonProperty]
        public List<TGClass_LocalizeString> DisplayName_LocalizeStrings { get; set; }
        [JsonProperty]
        public List<TGClass_ObjectTypeInputCategory> InputCategories { get; set; }
        [JsonProperty]
        public List<string> ObjectTypeDictionaries { get; set; }
        [JsonProperty]
        public List<string> LinkedObjectTypes { get; set; }
        public string VersionStr { get; set; }
        [JsonProperty]
        public List<TGClass_ObjectTypeVersionOptionSet> ObjectTypeVersionOptionSets { get; set; }
        public int CanInstall { get; set; }
        public string LinkInfo { get; set; }

        [JsonProperty]
        public List<string> SystemDataTypes { get; set; }

        public TGClass_ObjectType()
        {
            this.CoreTableNames = new List<string>();
            this.ObjectTypeVars = new List<TGClass_ObjectTypeVar>();
            this.DisplayName_LocalizeStrings = new List<TGClass_LocalizeString>();
            this.InputCategories = new List<TGClass_ObjectTypeInputCategory>();
            this.ObjectTypeDictionaries = new List<string>();
            this.LinkedObjectTypes = new List<string>();
            this.ObjectTypeVersionOptionSets = new List<TGClass_ObjectTypeVersionOptionSet>();
            this.SystemDataTypes = new List<string>();
        }
    }
}
