/*
 * Extends the base measurement class with nested sub-measurements, written as SubMeasurement
 * elements. The constructor gives each new row empty GeneralData and SubMeasurements lists.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace QuareTix.GeODin.StructureClasses
{
    [XmlType("MeasurementRow")]
    public class GeODinMeasurementRow : GeODinMeasurementClass
    {
        [XmlElement("SubMeasurement")]
        public List<GeODinMeasurement> SubMeasurements { get; private set; }

        public GeODinMeasurementRow()
        {
            // Initialize lists
            this.GeneralData = new List<GeODinGeneralDataField>();
            this.SubMeasurements = new List<GeODinMeasurement>();
        }
    }
}
