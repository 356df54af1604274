/*
 * A collection of UGL standards that implements ICollection by forwarding its operations to a
 * private list, so Json.NET reads and writes it as a JSON array and fills it through Add. Add
 * accepts duplicates and null. Contains and Remove compare by reference because the standard class
 * does not override Equals, and Remove drops only the first match. Changing the collection while
 * enumerating it throws, as it does for List.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace QuareTix.ElriMex.JSONClasses.UGL
{
    public class TGClass_UGL_Conf_Standards : ICollection<TGClass_UGL_Conf_Standard>
    {
        private List<TGClass_UGL_Conf_Standard> Standards { get; set; }

        public int Count { get { return Standards.Count; } }

        public bool IsReadOnly { get; set; }

        public TGClass_UGL_Conf_Standards()
        {
            this.Standards= new List<TGClass_UGL_Conf_Standard>();
        }

        public void Add(TGClass_UGL_Conf_Standard item)
        {
            this.Standards.Add(item);
        }

        public void Clear()
        {
            this.Standards.Clear();
        }

        public bool Contains(TGClass_UGL_Conf_Standard item)
        {
            return this.Standards.Contains(item);
        }

        public void CopyTo(TGClass_UGL_Conf_Standard[] array, int arrayIndex)
        {
            this.Standards.CopyTo(array, arrayIndex);
        }

        public bool Remove(TGClass_UGL_Conf_Standard item)
        {
            return this.Standards.Remove(item);
        }

        public IEnumerator<TGClass_UGL_Conf_Standard> GetEnumerator()
        {
            return this.Standards.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.Standards.GetEnumerator();
        }
    }
}
