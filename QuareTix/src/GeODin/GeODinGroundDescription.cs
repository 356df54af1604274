/*
 * Models a ground description whose DType decides which values it carries. XML descriptions keep a
 * GeODinClass structure exposed as GCLASSID and GCLASSDATA, TITLE descriptions use INTV and
 * LDTYPE, and setters for the other type silently drop values. AddLayerData and AddSubLayerData
 * collect layers in LayerData and number them from the maxima already present. The ShouldSerialize
 * methods choose the parts written for each type. The static SolidifyGroundDescriptionChanges
 * strips a prefix from sample inventory IDs inside the XML structures.
 */
using QuareTix.GeODin.StructureClasses;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace QuareTix.GeODin
{
    public class GeODinGroundDescription : GeODinGeneralObjectClass
    {
        public string StructureDescriptor { get; set; }

        [JsonIgnore]
        [XmlIgnore]
        public int GCLASSID { 
            get {
                // Only XML descriptions read the column, and the direct (int) cast requires the
                // stored value to be a boxed int. Other types get 0 and their assignments are
                // ignored.
                if (DType == DescriptionType.XML) return (int)GetValue(nameof(GCLASSID));
                else return 0;
            }
            set {
                if (DType == DescriptionType.XML)
                {
                    try
                    {
                        SetValue(nameof(GCLASSID), value);
                    }
                    catch (ColumnNotExistsException)
                    {
                        AddColumn(nameof(GCLASSID), value);
                    }
                }
            }
        }
        [JsonIgnore]
        [XmlIgnore]
        public byte[] GCLASSDATA { 
            get {
                // No column backs this property: each read builds the bytes from the current
                // GeODinClass, and each write replaces GeODinClass with the object rebuilt from
                // the bytes. For other types, reads return null.
                if (DType == DescriptionType.XML) return GroundLayerXML.Compress(GroundLayerXML.SerializeObject<GeODinClass>(GeODinClass), "zipEntryName");
                else return null;
            }
            set {
                if (DType == DescriptionType.XML)
                {
                    try
                    {
                        GeODinClass = GroundLayerXML.DeserializeObject<GeODinClass>(value);
                    }
                    catch (ColumnNotExistsException)
                    {
                        
                    }
                }
            }
        }

        [JsonIgnore]
        [XmlIgnore]
        public int? INTV {
            get {
                // The getter reads regardless of DType and maps a null value to null, but the
                // setter stores only for TITLE descriptions.
                object value = GetValue(nameof(INTV));
                if (value == null) return null;
                else return Convert.ToInt32(value);
                }
            set {
                if(DType == DescriptionType.TITLE)
                {
                    try
                    {
                        SetValue(nameof(INTV), value);
                    }
                    catch (ColumnNotExistsException)
                    {
                        AddColumn(nameof(INTV), value);
                    }
                }
            }
        }
        [JsonIgnore]
        [XmlIgnore]
        public string LDTYPE {
            get {
                // Non-TITLE descriptions read an empty string, not null.
                if (DType == DescriptionType.TITLE) return (string)GetValue(nameof(LDTYPE));
                else return string.Empty;
            }
            set {
                if (DType == DescriptionType.TITLE)
                {
                    try
                    {
                        SetValue(nameof(LDTYPE), value);
                    }
                    catch (ColumnNotExistsException)
                    {
                        AddColumn(nameof(LDTYPE), value);
                       
                    }
                }
            }
        }


        /// <summary>
        /// Set DType before the type-specific properties, because their setters check it and
        /// discard values for a non-matching type.
        /// </summary>
        [XmlAttribute]
        public DescriptionType DType { get; set; }
        [JsonProperty("GeODinLayers")]
        [XmlArray("GeODinLayers")]
        [XmlArrayItem(ElementName = "GeODinLayer")]
        public List<GeODinLayerData> LayerData { get; private set; }

        public GeODinClass GeODinClass { get; set; }

        public GeODinGroundDescription() : base()
        {
            LayerData = new List<GeODinLayerData>();
            GeODinClass = new GeODinClass();
        }

        public void AddLayerData(GeODinLayerData layer, bool LayerComponents = false)
        {
            if (layer != null)
            {
                // RECID continues from the highest existing RECID, not from the count: with RECIDs
                // 1, 2 and 5 the new layer gets 6, and an empty list starts at 1. A null layer is
                // ignored.
                layer.RECID = LayerData.Count == 0 ? 1 : LayerData.Max(s => s.RECID) + 1;
                // TITLE descriptions copy their own INTV onto each added layer, so INTV should be
                // set before layers are added.
                if (DType == DescriptionType.TITLE) layer.INTV = this.INTV;
                if (LayerComponents)
                {
                    // As a top-level layer component it gets the next LAYERID (highest plus one)
                    // and counter 0, and AddSubLayerData counts upward from that counter under the
                    // same LAYERID.
                    layer.LAYERID = LayerData.Count == 0 ? 1 : LayerData.Max(s => s.LAYERID) + 1;
                    layer.LAYERCNTR = 0;
                    
                }
                LayerData.Add(layer);
            }
        }
        /// <summary>
        /// Adds a sub-layer under layerID. Without layerCNTR it takes one above the highest counter
        /// in that layer, e.g. 0, 1 gives 2; a layer without entries gives 1.
        /// </summary>
        public void AddSubLayerData(GeODinLayerData subLayer, int layerID, int? layerCNTR = null)
        {
            if (subLayer != null)
            {
                // RECID uses the same numbering as AddLayerData, so layers and sub-layers share
                // one sequence.
                subLayer.RECID = LayerData.Count == 0 ? 1 : LayerData.Max(s => s.RECID) + 1;
                if (DType == DescriptionType.TITLE) subLayer.INTV = this.INTV;
                // layerID is taken as given and is not checked against existing layers.
                subLayer.LAYERID = layerID;
                if (layerCNTR.HasValue) subLayer.LAYERCNTR = layerCNTR.Value;
                else subLayer.LAYERCNTR = LayerData.FindAll(ld => ld.LAYERID == layerID).Select(s => s.LAYERCNTR).DefaultIfEmpty().Max() + 1;
                LayerData.Add(subLayer);
            }
        }
        public override bool ShouldSerializeGeneralData()
        {
            // XML descriptions carry their content in GeODinClass, so GeneralData is written only
            // for other types and only when it holds entries.
            return DType != DescriptionType.XML && GeneralData.Count >0;
        }

        public bool ShouldSerializeLayerData()
        {
            return LayerData.Count > 0;
        }

        public bool ShouldSerializeGeODinClass()
        {
            // GeODinClass is written only for XML descriptions, the reverse of the GeneralData
            // rule above.
            return DType == DescriptionType.XML;
        }


        /// <summary>
        /// Both lists must be non-null. Only descriptions with DType XML are processed, walking
        /// every sample of every borehole in their GeODinClass.
        /// </summary>
        public static void SolidifyGroundDescriptionChanges(List<GeODinGroundDescription> groundDescriptions, List<GeODinSample> samples)
        {
            if (groundDescriptions == null) throw new ArgumentNullException("groundDescriptions");
            if (samples == null) throw new ArgumentNullException("samples");

            foreach (GeODinGroundDescription groundLayer in groundDescriptions)
            {
                if (groundLayer.DType == DescriptionType.XML)
                {
                    foreach (UGL_Borehole borehole in groundLayer.GeODinClass.UGL_ObjectGroundDescription.UGL_Boreholes.UGL_Borehole)
                    {
                        foreach (UGL_Sample uglSample in borehole.UGL_SampleData.UGL_Samples.UGL_Sample)
                        {
                            // Samples without an INVID but with a SampleGUID are skipped by
                            // continue and keep their INVID unchanged.
                            if (string.IsNullOrEmpty(uglSample.INVID) && !string.IsNullOrEmpty(uglSample.SampleGUID))
                            {                                
                                foreach (GeODinSample sample in samples)
                                {                                    
                                    if (sample.GetValue("GEODINGUID").ToString() == uglSample.SampleGUID)
                                    {
                                        break;
                                    }
                                }
                                continue;
                            }                            
                            if (!string.IsNullOrEmpty(uglSample.INVID) && uglSample.INVID.StartsWith("N:=", StringComparison.InvariantCulture))
                            {
                                // Replace removes every occurrence of "N:=" in the ID, not only
                                // the leading one; for example, "N:=B12" becomes "B12".
                                uglSample.INVID = uglSample.INVID.Replace("N:=", "");
                            }
                        }
                    }

                }
            }
        }
    }
}
