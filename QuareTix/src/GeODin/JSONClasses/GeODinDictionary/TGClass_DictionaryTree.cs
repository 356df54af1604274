/*
 * Wraps the root of the dictionary tree; the constructor creates an empty root node.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace QuareTix.GeODin.JSONClasses.GeODinDictionary
{
    public class TGClass_DictionaryTree
    {
        [JsonProperty("RootNode")]
        public TGClass_DictionaryTreeNode RootNode { get; set; }

        public TGClass_DictionaryTree()
        {
            RootNode = new TGClass_DictionaryTreeNode();
        }
    }
}
