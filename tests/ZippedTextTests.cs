/*
 * Tests that text stored compressed comes back unchanged, non-ASCII characters included, from
 * GroundLayerXML, from GeODinDataSequence and from byte[] field values. The field values are
 * passed twice through XmlSerializer.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using QuareTix.GeODin;
using QuareTix.GeODin.StructureClasses;
using Xunit;

namespace QuareTix.Tests
{
    public class ZippedTextTests
    {
        [Fact]
        public void GroundLayerXML_Compress_GivesTextAndClassBack()
        {
            var gClass = new GeODinClass();
            var borehole = new UGL_Borehole() { DescriptionTypeMacro = "DIN4023" };
            borehole.UGL_LayerData.UGL_Layers.UGL_Layer.Add(new UGL_Layer() { Bottom = 1.25, Description = "Schluff, tonig, grün" });
            gClass.UGL_ObjectGroundDescription.UGL_Boreholes.UGL_Borehole.Add(borehole);

            // The compressed bytes serve both as plain text through GetDataString and as the class
            // again through DeserializeObject.
            byte[] data = GroundLayerXML.Compress(GroundLayerXML.SerializeObject(gClass), "zipEntryName");

            Assert.Contains("Schluff, tonig, grün", GroundLayerXML.GetDataString(data));
            UGL_Layer layer = GroundLayerXML.DeserializeObject<GeODinClass>(data).UGL_ObjectGroundDescription.UGL_Boreholes.UGL_Borehole.Single().UGL_LayerData.UGL_Layers.UGL_Layer.Single();
            Assert.Equal((1.25, "Schluff, tonig, grün"), (layer.Bottom, layer.Description));
        }

        [Fact]
        public void DataSequence_WriteDataString_GivesTextBack()
        {
            var sequence = new GeODinDataSequence();
            // Text with umlauts, a symbol and a line break, stored under the SNDDATA field name.
            sequence.WriteDataString("0.0;12\n0.5;17 Gerölle ≥ 2 mm", "SNDDATA");

            Assert.Equal("0.0;12\n0.5;17 Gerölle ≥ 2 mm", sequence.GetDataString());
        }

        [Theory]
        [InlineData(typeof(GeODinGeneralDataField))]
        [InlineData(typeof(GeODinMeasurementData))]
        [InlineData(typeof(GeODinRecordData))]
        public void ByteField_SavedAndLoadedTwice_KeepsZippedText(Type type)
        {
            var serializer = new XmlSerializer(type);
            // dynamic lets one test body set the same members on three unrelated field classes.
            dynamic field = Activator.CreateInstance(type);
            field.FieldName = "SNDDATA";
            field.FieldType = typeof(byte[]);
            field.FieldValue = GroundLayerXML.Compress("0.0;12 Gerölle", "SNDDATA");
            // Run twice, so a value that was itself loaded from XML must save and load the same
            // way again.
            for (int i = 0; i < 2; i++)
            {
                var text = new StringWriter();
                serializer.Serialize(text, (object)field);
                field = serializer.Deserialize(new StringReader(text.ToString()));
            }

            Assert.Equal("0.0;12 Gerölle", GroundLayerXML.GetDataString((byte[])field.FieldValue));
        }
    }
}
