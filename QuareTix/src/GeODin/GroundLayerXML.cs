using QuareTix.GeODin.StructureClasses;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace QuareTix.GeODin
{
    /// <summary>
    /// Class for serialisation of objects over XML.
    /// </summary>
    public static class GroundLayerXML
    {


        /// <summary>
        /// Converts a object toserialize to a string representing the object in XML.
        /// </summary>
        /// <typeparam name="T">Type of the object to serialize.</typeparam>
        /// <param name="toSerialize">The object instance to serialize.</param>
        /// <returns>An XML string representation of the object.</returns>
        public static string SerializeObject<T>(this T toSerialize)
        {
            // Uses the runtime type, so a derived instance is serialized with its own members even
            // when T is a base type.
            XmlSerializer xmlSerializer = new XmlSerializer(toSerialize.GetType());

            using (MemoryStream stream = new MemoryStream())
            {
                UTF8Encoding utf = new UTF8Encoding();
                XmlTextWriter writer = new XmlTextWriter(stream, utf);
                xmlSerializer.Serialize(writer, toSerialize);
                // Disposing the writer flushes its buffer into the stream; ToArray before this
                // could miss data.
                writer.Dispose();
                byte[] data = stream.ToArray();
                // The UTF8Encoding constructed without arguments writes no byte order mark, so the
                // decoded string starts directly with the XML declaration.
                return utf.GetString(data);
            }
        }


        /// <summary>
        /// Converts a XML string representing an object to an object of the given type.
        /// </summary>
        /// <typeparam name="T">The type of object to create from XML.</typeparam>
        /// <param name="xml">The XML string.</param>
        /// <returns>A object of the given type.</returns>
        public static T DeserializeObject<T>(string xml)
        {
            T toDeserialize;
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
            using (TextReader textReader = new StringReader(xml))
            {
                toDeserialize = (T)xmlSerializer.Deserialize(textReader);
            }
            return toDeserialize;
        }


        /// <summary>
        /// Converts a SNDDATA byte array to a string block and deserializes that block.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="data"></param>
        /// <returns></returns>
        public static T DeserializeObject<T>(byte[] data)
        {
            T toDeserialize;
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
            // The zipped block is unpacked to a string first, then parsed like the string
            // overload.
            using (TextReader textReader = new StringReader(GetDataString(data)))
            {
                toDeserialize = (T)xmlSerializer.Deserialize(textReader);
            }
            return toDeserialize;
        }


        /// <summary>
        /// Return the content of a zipped byte array as a string.
        /// </summary>
        /// <param name="SNDDATA">The byte aray containing the compressed data in the SNDDATA Oracle fied.</param>
        /// <returns>String block from the serial data block.</returns>
        public static string GetDataString(byte[] SNDDATA)
        {
            string result = string.Empty;

            using (ZipInputStream zin = new ZipInputStream(new MemoryStream(SNDDATA)))
            {
                // Only the first entry is read; a null entry, meaning an empty archive, throws
                // NullReferenceException on the next line.
                ICSharpCode.SharpZipLib.Zip.ZipEntry theEntry = zin.GetNextEntry();
                // Needs a known entry size; an entry whose size is unknown (-1) makes this
                // allocation throw.
                byte[] fileByteBuffer = new byte[theEntry.Size];
                // A single Read may return fewer bytes than requested, and any shortfall is
                // reported as an invalid read rather than retried.
                int bytesRead = zin.Read(fileByteBuffer, 0, fileByteBuffer.Length);
                if (bytesRead != theEntry.Size)
                {
                    throw new Exception("Invalid read: " + bytesRead.ToString());
                }

                result = Encoding.UTF8.GetString(fileByteBuffer);
            }

            return result;
        }


        /// <summary>
        /// Get a compressed byte array containing the content of the given string.
        /// </summary>
        /// <param name="content">The content to compress.</param>
        /// <param name="zipEntryName">The zip entry name to use in the ZipInputStream.</param>
        /// <returns>A byte array containing the compressed contents.</returns>
        public static byte[] Compress(string content, string zipEntryName)
        {
            byte[] result = new byte[] { };
            using (MemoryStream inStream = new MemoryStream(Encoding.UTF8.GetBytes(content)))
            {
                using (MemoryStream outStream = new MemoryStream())
                {
                    using (ZipOutputStream zout = new ZipOutputStream(outStream))
                    {
                        // Deflate level 6 on the 0–9 scale.
                        zout.SetLevel(6);
                        ICSharpCode.SharpZipLib.Zip.ZipEntry entry = new ICSharpCode.SharpZipLib.Zip.ZipEntry(zipEntryName)
                        {
                            DateTime = DateTime.Now,
                            IsUnicodeText = true
                        };
                        zout.PutNextEntry(entry);
                        // Copies in 4096-byte chunks.
                        StreamUtils.Copy(inStream, zout, new byte[4096]);
                        zout.CloseEntry();
                        zout.IsStreamOwner = false;    // False stops the Close also Closing the underlying stream.
                        zout.Close();                  // Must finish the ZipOutputStream before using outputMemStream.
                    }

                    // ToArray copies the whole buffer no matter where Position is, so this reset
                    // does not affect the result.
                    outStream.Position = 0;
                    result = outStream.ToArray();
                }
            }

            return result;
        }

    }
}
