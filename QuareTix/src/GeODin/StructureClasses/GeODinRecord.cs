/*
 * Writes the base object as a GeODinRecord XML element and adds no members.
 */
using System.Xml.Serialization;


namespace QuareTix.GeODin.StructureClasses
{
    [XmlType("GeODinRecord")]
    public class GeODinRecord : GeODinGeneralObjectClass
    {
        public GeODinRecord() : base() { }
    }
}
