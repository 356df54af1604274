/*
 * Wraps a data-sequence record whose four typed properties read and write named values through the
 * base class's GetValue and SetValue. AddColumn is the fallback when a column is missing. SNDDATA
 * holds a zip archive with one text entry. WriteDataString encodes a string as UTF-8, zips it and
 * stores the archive in SNDDATA, and GetDataString unzips the first entry and decodes it again.
 * All four properties are hidden from Json.NET and XmlSerializer, so their values live only in the
 * base class's storage.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using System.Xml.Serialization;
using QuareTix.GeODin.StructureClasses;
using System.Data;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;

namespace QuareTix.GeODin
{
    public class GeODinDataSequence : GeODinGeneralObjectClass
    {
        [JsonIgnore]
        [XmlIgnore]
        public int SNDID { 
            get {
                // Convert.ToInt32 turns a null value into 0 and also converts other numeric or
                // string values stored in the column.
                return Convert.ToInt32(GetValue(nameof(SNDID)));
            }
            set {
                // If SetValue throws ColumnNotExistsException, AddColumn is called with the same
                // name and value instead, so assigning works whether or not the column exists yet;
                // the other setters here follow the same pattern.
                try
                {
                    SetValue(nameof(SNDID), value);
                }
                catch (ColumnNotExistsException)
                {
                    AddColumn(nameof(SNDID), value);
                }
            } 
        }
        [JsonIgnore]
        [XmlIgnore]
        public string SNDNAME { 
            get {
                return HelperClass.NullToString(GetValue(nameof(SNDNAME)));
            } set {
                try
                {
                    SetValue(nameof(SNDNAME), value);
                }
                catch (ColumnNotExistsException)
                {
                    AddColumn(nameof(SNDNAME), value);
                }
            }
        }
        [JsonIgnore]
        [XmlIgnore]
        public byte[] SNDDATA
        {
            get
            {
                return (byte[])GetValue(nameof(SNDDATA));
            }
            set
            {
                try
                {
                    SetValue(nameof(SNDDATA), value);
                }
                catch (ColumnNotExistsException)
                {
                    AddColumn(nameof(SNDDATA), value);
                }
            }
        }
        [JsonIgnore]
        [XmlIgnore]
        public string PARDESC
        {
            get
            {
                return HelperClass.NullToString(GetValue(nameof(PARDESC)));
            }
            set
            {
                try
                {
                    SetValue(nameof(PARDESC), value);
                }
                catch (ColumnNotExistsException)
                {
                    AddColumn(nameof(PARDESC), value);
                }
            }
        }

        public GeODinDataSequence() : base()
        {

        }


        public string GetDataString()
        {
            string data = string.Empty;
            using (ZipInputStream zipStream = new ZipInputStream(new MemoryStream(SNDDATA)))
            {
                // Only the first entry is read; any further entries in the archive are ignored.
                ZipEntry item = zipStream.GetNextEntry();
                var buffer = new byte[item.Size];
                var size = zipStream.Read(buffer, 0, buffer.Length);
                // A read that returns a different byte count than the entry's declared size is
                // treated as an error, so a truncated buffer is never decoded.
                if (size != item.Size)
                {
                    throw new Exception("Invalid read: " + size);
                }
                // Decoded as UTF-8, as WriteDataString encodes it, so non-ASCII characters
                // round-trip.
                data = Encoding.UTF8.GetString(buffer);
            }
            return data;
        }

        public void WriteDataString(string content, string zipEntryName)
        {
            using (var streamSource = new MemoryStream(Encoding.UTF8.GetBytes(content)))
            {
                MemoryStream ms = new MemoryStream();
                try
                {
                    using (ZipOutputStream newFile = new ZipOutputStream(ms))
                    {
                        // Compression level 6 on SharpZipLib's 0 to 9 scale.
                        newFile.SetLevel(6);
                        var entry = new ZipEntry(zipEntryName);
                        entry.DateTime = DateTime.Now;
                        newFile.PutNextEntry(entry);
                        ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(new MemoryStream(streamSource.ToArray()), newFile, new byte[4096]);
                        newFile.CloseEntry();
                        // Clearing IsStreamOwner keeps Close from also closing ms. Close still
                        // writes the archive's trailing directory, which must happen before the
                        // bytes are copied out.
                        newFile.IsStreamOwner = false;
                        newFile.Close();
                    }
                    ms.Position = 0;
                    // SNDDATA receives a complete single-entry archive, which is the format
                    // GetDataString expects.
                    SNDDATA = ms.ToArray();


                }
                finally
                {
                    if (ms != null)
                    {
                        ms.Dispose();
                        
                    }
                }
            }
        }
    }
}
