/*
 * Wraps one dataset whose Table text holds a serialized FDBS, and passes that text to
 * HelperClass.GetTGClassData to get either the whole structure or a copy cut down to one table.
 */
using System.Runtime.Serialization.Json;
using Newtonsoft.Json;
using QuareTix.GeODin;

namespace QuareTix.ElriMex.JSONClasses
{
    public class ElriMexDataset
    {
        [JsonProperty]
        public string Descriptor { get; set; }
        [JsonProperty]
        public int DataFormat { get; set; }
        [JsonProperty]
        public string Table { get; set; }

        public FDBS GetTables()
        {
            return HelperClass.GetTGClassData<FDBS>(this.Table);
        }

        public FDBS GetTable(string Name)
        {
            FDBS fdbs = HelperClass.GetTGClassData<FDBS>(Table);

            // The name must match exactly, and no match leaves TableList empty. Relations are
            // cleared because Convert() looks their tables up by name and would fail on tables
            // that were removed.
            fdbs.Manager.TableList.RemoveAll(t => t.Name != Name);
            fdbs.Manager.RelationList.Clear();
            return fdbs;
        }
    }
}
