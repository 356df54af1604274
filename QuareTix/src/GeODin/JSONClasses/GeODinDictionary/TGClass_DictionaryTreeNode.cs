/*
 * One node of the dictionary tree, with a numeric type, name, data and categories text. Child
 * nodes nest through ChildNodes, which starts empty, so depth is limited only by the JSON.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace QuareTix.GeODin.JSONClasses.GeODinDictionary
{
    public class TGClass_DictionaryTreeNode
    {
        public int NodeType { get; set; }
        public string NodeName { get; set; }
        public string NodeData { get; set; }
        [JsonProperty("ChildNodes")]
        public List<TGClass_DictionaryTreeNode> ChildNodes { get; set; }
        public string NodeCategories { get; set; }

        public TGClass_DictionaryTreeNode()
        {
            ChildNodes = new List<TGClass_DictionaryTreeNode>();
        }
    }
}
