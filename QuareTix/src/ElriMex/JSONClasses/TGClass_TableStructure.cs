/*
 * Describes a table's structure: its description, field definitions, plausibility checks and
 * calculated formulas, each created by the constructor. TabOpts reads the option bits of
 * Description.Tab_Opt lowest first, so it lists the same TabOpt values as TabOptList on the
 * description, but in reverse order.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using QuareTix.GeODin;
using QuareTix.GeODin.JSONClasses;

namespace QuareTix.ElriMex.JSONClasses
{
    public class TGClass_TableStructure
    {
        [JsonProperty]
        public TGClass_TableDescription Description { get; set; }
        [JsonProperty]
        public List<TGClass_FieldDef> FieldDefs { get; set; }
        [JsonProperty]
        public List<TGClass_Plausibility> Plausibilities { get; set; }
        [JsonProperty]
        public List<TGClass_CalcFormula> CalcFormulas { get; set; }
        public string StructureDescriptor { get; set; }

        public List<TabOpt> TabOpts
        {
            get
            {
                List<TabOpt> OptList = new List<TabOpt>();

                // The binary digits are reversed so that index i is bit i. Tab_Opt 5 is "101",
                // giving [0, 2], and Tab_Opt 0 is "0", giving an empty list. Description must not
                // be null here.
                var arr = Convert.ToString(Description.Tab_Opt, 2).ToCharArray();
                Array.Reverse(arr);
                for (int i = 0; i < arr.Length; i++)
                {
                    if (arr[i] == '1') { OptList.Add((TabOpt)i); }
                }

                return OptList;
            }
        }

        public TGClass_TableStructure()
        {
            this.Description = new TGClass_TableDescription();
            this.FieldDefs = new List<TGClass_FieldDef>();
            this.Plausibilities = new List<TGClass_Plausibility>();
            this.CalcFormulas = new List<TGClass_CalcFormula>();
        }

    }
}
