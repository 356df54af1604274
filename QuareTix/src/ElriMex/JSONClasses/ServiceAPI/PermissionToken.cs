/*
 * Lists, for one user named by login and display name, the websites with their layouts, the web
 * apps by URL path, and plain string lists of raw data sets and endpoints. The JSON keys carry a
 * Permission_ prefix that the C# names drop, mapped through JsonProperty. Websites and web apps
 * also carry localized descriptions under the key DescriptionLocalizeStrings, exposed as
 * LocalizeStrings. Every list is get-only and created with its object.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using QuareTix.GeODin.JSONClasses;

namespace QuareTix.ElriMex.JSONClasses.ServiceAPI
{
    public class PermissionToken
    {
        [JsonProperty]
        public string UserDisplayName { get; set; }
        [JsonProperty]
        public string UserLoginName { get; set; }
        [JsonProperty(PropertyName = "Permission_Websites")]
        public List<PermissionWebsite> PermissionWebsites { get; } = new List<PermissionWebsite>();
        [JsonProperty(PropertyName = "Permission_WebApps")]
        public List<PermissionWebApp> PermissionWebApps { get; } = new List<PermissionWebApp>();
        [JsonProperty(PropertyName = "Permission_RawDataSets")]
        public List<string> PermissionRawDataSets { get; } = new List<string>();
        [JsonProperty(PropertyName = "Permission_Endpoints")]
        public List<string> PermissionEndpoints { get; } = new List<string>();
    }

    public class PermissionWebApp
    {
        [JsonProperty]
        public string URLPathInfo { get; set; }
        [JsonProperty(PropertyName = "DescriptionLocalizeStrings")]
        public List<TGClass_LocalizeString> LocalizeStrings { get; } = new List<TGClass_LocalizeString>();
    }

    public class PermissionWebsite
    {
        [JsonProperty]
        public string Name { get; set; }
        [JsonProperty]
        public List<string> Layouts { get; } = new List<string>();
        [JsonProperty(PropertyName = "DescriptionLocalizeStrings")]
        public List<TGClass_LocalizeString> LocalizeStrings { get; } = new List<TGClass_LocalizeString>();
    }
}
