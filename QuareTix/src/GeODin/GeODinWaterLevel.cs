/*
 * Water level object type; adds no members beyond its base class.
 */
namespace QuareTix.GeODin
{
    using GeODin.StructureClasses;
    using Newtonsoft.Json;
    using System.Xml.Serialization;

    public class GeODinWaterLevel : GeODinGeneralObjectClass
    {

    }
}
