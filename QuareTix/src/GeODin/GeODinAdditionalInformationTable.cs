/*
 * Collects the records of one additional-information table for XML output, the descriptor as an
 * attribute and each record as a repeated Record element; AddRecord numbers records as they are
 * appended.
 */
using QuareTix.GeODin.StructureClasses;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace QuareTix.GeODin
{
    public class GeODinAdditionalInformationTable
    {
        #region attributes/properties               
        [XmlAttribute]
        public string StructureDescriptor { get; set; }

        [XmlElement("Record")]
        public List<GeODinRecord> GeODinRecords { get; set; }
        #endregion attributes/properties

        #region constructor
        public GeODinAdditionalInformationTable()
        {
            this.GeODinRecords = new List<GeODinRecord>();
        }
        #endregion constructor


        #region public methods
        /// <summary>
        /// Fügt der Tabelle einen Datensatz hinzu und vergibt dabei die nächste freie RECID.
        /// </summary>
        /// <param name="Record">Hinzuzufügender Datensatz</param>
        public void AddRecord(GeODinRecord Record)
        {
            if (Record != null)
            {
                // The new RECID is one above the highest RECID, not the count: RECIDs 1, 5, 3 give
                // 6, an empty table gives 1, and any RECID the record already had is overwritten.
                Record.RECID = GeODinRecords.Count == 0 ? 1 : GeODinRecords.Max(s => s.RECID) + 1;
                GeODinRecords.Add(Record);
            }            
        }
        #endregion public methods  
    }
}
