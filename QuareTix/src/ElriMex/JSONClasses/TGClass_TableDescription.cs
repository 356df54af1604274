/*
 * Describes a table: option bits in Tab_Opt, type and language codes, an investigation type,
 * localized names, and extended options whose geometry settings the constructor creates.
 * TabOptList turns the Tab_Opt bit mask into TabOpt values, one for each set bit.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using QuareTix.GeODin;
using QuareTix.GeODin.JSONClasses;

namespace QuareTix.ElriMex.JSONClasses
{
    public class TGClass_TableDescription
    {
        public uint Tab_Opt { get; set; }
        public uint Tab_Type { get; set; }
        public uint Tab_Language { get; set; }
        public string Tab_InvestigationType { get; set; }
        [JsonProperty]
        public List<TGClass_LocalizeString> DisplayName_LocalizeStrings { get; set; }
        [JsonProperty]
        public TGClass_TableExtOptions Tab_ExtOptions { get; set; }
        public string DisplayNameCLDefault { get; set; }

        public List<TabOpt> TabOptList
        {
            get
            {
                List<TabOpt> OptList = new List<TabOpt>();

                uint tabOpt = Tab_Opt;
                while (tabOpt > 0)
                {
                    // Takes the highest set bit on each pass. For Tab_Opt 5, log2 5 is 2.32, so
                    // bit 2 is added and 4 is subtracted, leaving 1, which gives bit 0. The result
                    // is [2, 0], highest first, and a Tab_Opt of 0 gives an empty list.
                    uint Bit = (uint)Math.Floor(Math.Log(tabOpt) / Math.Log(2.0));

                    OptList.Add((TabOpt)Bit);
                    tabOpt -= (uint)Math.Pow(2, Bit);
                }
                return OptList;
            }
        }        

        public TGClass_TableDescription()
        {
            this.DisplayName_LocalizeStrings = new List<TGClass_LocalizeString>();
            this.Tab_ExtOptions = new TGClass_TableExtOptions();
        }
    }
}
