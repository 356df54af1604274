/*
 * Holds a document's DocumentType, set once through the constructor and written as an XML
 * attribute.
 */
using System.Xml;
using System.Xml.Serialization;

namespace QuareTix.GeODin
{
    public class GeODinDocument
    {
        [XmlAttribute]
        public DocumentType DType { get; }

        public GeODinDocument(DocumentType type)
        {
            this.DType = type;
        }

        public GeODinDocument()
        {

        }
    }
}
