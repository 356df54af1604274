/*
 * Holds the list of ElriMexDataset entries that is read from or written to JSON, and the list is
 * created together with the container.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace QuareTix.ElriMex.JSONClasses
{
    public class ElriMexDataContainer
    {
        [JsonProperty]
        public List<ElriMexDataset> ElriMexDatasets { get; } = new List<ElriMexDataset>();
    }
}
