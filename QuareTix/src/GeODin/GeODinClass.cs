/*
 * Defines an XML-serializable tree for borehole ground descriptions. The root holds one object
 * ground description, whose boreholes container lists borehole entries, and each borehole has
 * layer data and sample data. Samples carry their own layer data, and layers nest sublayers,
 * descriptions, ground types and properties. The constructors create the child objects and empty
 * lists, so a new tree can be filled by walking down and adding items without null checks. Fixed
 * container ID attributes are set in the constructors, and layers and ground types get a fresh
 * braced GUID when created.
 */
using QuareTix.GeODin.StructureClasses;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace QuareTix.GeODin
{
    public class GeODinClass
    {
        [XmlAttribute]
        public String Version { get; set; }
        [XmlElement]
        public UGL_ObjectGroundDescription UGL_ObjectGroundDescription { get; set; }
        /// <summary>
        /// Excluded from both the XML and the JSON output, so the value exists only in memory; the
        /// constructor starts it at ImportStatus.New.
        /// </summary>
        [JsonIgnore()]
        [XmlIgnore]
        public ImportStatus Status { get; set; }


        /// <summary>
        /// XmlSerializer calls the parameterless constructors when it reads a document, so these
        /// defaults are the starting values there too, and attributes present in the XML then
        /// overwrite them.
        /// </summary>
        public GeODinClass()
        {
            Version = "1.0";
            UGL_ObjectGroundDescription = new UGL_ObjectGroundDescription();
            Status = ImportStatus.New;
        }
    }
    public class UGL_ObjectGroundDescription
    {
        [XmlAttribute]
        public int ID { get; set; }
        [XmlElement]
        public UGL_Boreholes UGL_Boreholes { get; set; }

        public UGL_ObjectGroundDescription()
        {
            // The container ID values here and in the other constructors are constants written as
            // ID attributes; nothing in these classes changes them afterwards.
            ID = 3;
            UGL_Boreholes = new UGL_Boreholes();
        }
    }
    public class UGL_Boreholes
    {
        [XmlAttribute]
        public int ID { get; set; }
        /// <summary>
        /// [XmlElement] on a list writes each borehole as a repeated UGL_Borehole element directly
        /// inside UGL_Boreholes, with no extra wrapper element. The property has no setter, so
        /// callers add items to the list created in the constructor.
        /// </summary>
        [XmlElement]
        public List<UGL_Borehole> UGL_Borehole { get;}

        public UGL_Boreholes()
        {
            ID = 1;
            UGL_Borehole = new List<UGL_Borehole>();
        }
    }
    public class UGL_Borehole
    {
        /// <summary>
        /// Unlike the container classes, a borehole has no ID attribute. StandardGUID stays 0 and
        /// the macro string stays null unless a caller sets them, and XmlSerializer leaves a null
        /// string attribute out of the output.
        /// </summary>
        [XmlAttribute("P01WS")]
        public int StandardGUID { get; set; }

        [XmlAttribute("P04ST")]
        public string DescriptionTypeMacro { get; set; }
        [XmlElement]
        public UGL_LayerData UGL_LayerData { get; set; }
        [XmlElement]
        public UGL_SampleData UGL_SampleData { get; set; }

        public UGL_Borehole()
        {
            UGL_LayerData = new UGL_LayerData();
            UGL_SampleData = new UGL_SampleData();
        }
    }
    public class UGL_SampleData
    {
        [XmlAttribute]
        public int ID { get; set; }

        [XmlElement]
        public UGL_Samples UGL_Samples { get; set; }

        public UGL_SampleData()
        {
            ID = 3;
            UGL_Samples = new UGL_Samples();
        }
    }
    public class UGL_Samples
    {
        [XmlAttribute]
        public int ID { get; set; }
        [XmlElement]
        public List<UGL_Sample> UGL_Sample { get; }

        public UGL_Samples()
        {
            ID = 1;
            UGL_Sample = new List<UGL_Sample>();
        }
    }
    public class UGL_Sample
    {
        [XmlAttribute("P01ST")]
        public string INVID { get; set; }
        [XmlAttribute("SampleGUID")]
        public string SampleGUID { get; set; }
        /// <summary>
        /// Each sample gets its own layer data tree, separate from the borehole's layer data.
        /// </summary>
        [XmlElement]
        public UGL_LayerData UGL_LayerData { get; set; }

        public UGL_Sample()
        {
            UGL_LayerData = new UGL_LayerData();
        }
    }
    public class UGL_LayerData
    {
        [XmlAttribute]
        public int ID { get; set; }
        [XmlElement]
        public UGL_Layers UGL_Layers { get; set; }

        public UGL_LayerData()
        {
            ID = 2;
            UGL_Layers = new UGL_Layers();
        }
    }
    public class UGL_Layers
    {
        [XmlAttribute]
        public int ID { get; set; }
        [XmlElement]
        public List<UGL_Layer> UGL_Layer { get; }

        public UGL_Layers()
        {
            ID = 1;
            UGL_Layer = new List<UGL_Layer>();
        }
    }
    public class UGL_Layer
    {
        [XmlAttribute("P01FL")]
        public double Bottom { get; set; }
        [XmlAttribute("P04ST")]
        public string Description { get; set; }
        [XmlAttribute("P05BY")]
        public byte UserDefinedDescription { get; set; }
        [XmlAttribute("P06ST")]
        public string GroundUnit { get; set; }
        [XmlAttribute("P07ST")]
        public string UnitSymbol { get; set; }
        [XmlAttribute("P08ST")]
        public string LayerGUID { get; set; }
        [XmlAttribute("P09ST")]
        public string LayerStreamGUID { get; set; }

        [XmlElement]
        public UGL_Description UGL_Description { get; set; }
        [XmlElement]
        public UGL_SubLayers UGL_SubLayers { get; set; }

        /// <summary>
        /// Ignored by both serializers, so this value does not survive a save and reload.
        /// </summary>
        [JsonIgnore()]
        [XmlIgnore()]
        public string UGL_Standard { get; set; }
        public UGL_Layer()
        {
            // Format "B" gives 32 hex digits in hyphenated groups inside braces. When XML is read,
            // a P08ST attribute in the input replaces this generated value.
            LayerGUID = Guid.NewGuid().ToString("B");
            UGL_Description = new UGL_Description();
            // UGL_Description does not set its own ID and leaves it at 0, so the owner sets it: 2
            // for a layer description here, and 5 for a sublayer description.
            UGL_Description.ID = 2;
            UGL_SubLayers = new UGL_SubLayers();

        }
    }
    public class UGL_SubLayers
    {
        [XmlAttribute]
        public int ID { get; set; }
        /// <summary>
        /// Unlike the get-only lists elsewhere in the tree, this list and the ground type list have
        /// setters, so they can be replaced as a whole.
        /// </summary>
        [XmlElement]
        public List<UGL_SubLayer> UGL_SubLayer { get; set; }

        public UGL_SubLayers()
        {
            ID = 3;
            UGL_SubLayer = new List<UGL_SubLayer>();
        }
    }
    public class UGL_SubLayer
    {
        [XmlAttribute("P01FL")]
        public double Top { get; set; }
        [XmlAttribute("P02BY")]
        public byte TopDefined { get; set; }

        [XmlAttribute("P03FL")]
        public double Bottom { get; set; }
        [XmlAttribute("P04BY")]
        public byte BottomDefined { get; set; }

        [XmlAttribute("P06ST")]
        public string Description { get; set; }

        [XmlAttribute("P07BY")]
        public byte PlotToGraphic { get; set; }
        [XmlAttribute("P08BY")]
        public byte TransparentGraphic { get; set; }
        [XmlAttribute("P09BY")]
        public byte UserDefinedDescription { get; set; }
        [XmlAttribute("P10BY")]
        public byte AtDefined { get; set; }
        [XmlAttribute("P11ST")]
        public string UGL_SubLayerGUID { get; set; }
        [XmlAttribute("P12ST")]
        public string UGL_SubLayerStreamGUID { get; set; }

        [XmlElement]
        public UGL_Description UGL_Description { get; set; }

        public UGL_SubLayer()
        {
            UGL_Description = new UGL_Description();
            UGL_Description.ID = 5;
        }
    }

    public class UGL_Description
    {
        [XmlAttribute]
        public int ID { get; set; }

        [XmlAttribute("P01ST")]
        public string InterbeddedCode { get; set; }
        [XmlElement()]
        public UGL_GroundTypes UGL_GroundTypes { get; set; }

        public UGL_Description()
        {
            UGL_GroundTypes = new UGL_GroundTypes();
        }
    }

    public class UGL_GroundTypes
    {
        [XmlAttribute]
        public int ID { get; set; }
        [XmlElement("UGL_GroundType")]
        public List<UGL_GroundType> UGL_GroundType { get; set; }

        public UGL_GroundTypes()
        {
            ID = 2;
            UGL_GroundType = new List<UGL_GroundType>();
        }
    }

    public class UGL_GroundType
    {
        [XmlAttribute("P01WS")]
        public int GroundTypeGUID { get; set; }
        [XmlAttribute("P03ST")]
        public string UGL_GroundTypeGUID { get; set; }

        [XmlElement()]
        public UGL_Properties UGL_Properties { get; set; }

        public UGL_GroundType()
        {
            UGL_Properties = new UGL_Properties();
            // Each ground type gets its own braced GUID, written as the P03ST attribute.
            // GroundTypeGUID (P01WS) is a separate int and is not set here.
            UGL_GroundTypeGUID = Guid.NewGuid().ToString("B");
        }

    }
    public class UGL_Properties
    {
        [XmlAttribute]
        public int ID { get; set; }

        [XmlElement]
        public List<UGL_Property> UGL_Property { get; }

        public UGL_Properties()
        {
            ID = 2;
            UGL_Property = new List<UGL_Property>();
        }
    }
    /// <summary>
    /// Has no constructor, so PropertyGUID starts at 0 and both strings start as null.
    /// </summary>
    public class UGL_Property
    {
        [XmlAttribute("P01WS")]
        public int PropertyGUID { get; set; }
        [XmlAttribute("P02ST")]
        public string PropValue { get; set; }
        [XmlAttribute("P03ST")]
        public string UGL_PropertyGUID { get; set; }
    }
}
