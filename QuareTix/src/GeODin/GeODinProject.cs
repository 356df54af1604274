using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace QuareTix.GeODin
{
    /// <summary>
    /// This class is one representation of the TBGPRJ.DAT file
    /// </summary>
    /// <remarks>
    /// The default construcor can NOT be used because it and will not generate a PRJ_ID.<br />
    /// To generate a GeODinProject use <see cref="GeODinProject(string)"/> with or without the project id. By using <see cref="AddPRJ_ID()"/> to add a project id if it is null<br />
    /// You can add it by the construtcor with parameter <see cref="GeODinProject(string)"/>, the method <see cref="AddPRJ_ID()"/> or the property <see cref="PRJ_ID"/> directly.<br />
    /// A ProjectID (PRJID) can contain only uppercase letters or numbers and must be six characters long!
    /// </remarks>
    public class GeODinProject : StructureClasses.GeODinGeneralClass
    {
        private List<GeODinObject> objects;

        /// <summary>
        /// Project number. The length is six characters.
        /// </summary>
        [JsonIgnore]
        [System.Xml.Serialization.XmlIgnore]
        public string PRJ_ID
        {
            get
            {
                return HelperClass.NullToString(this.GetValue("PRJ_ID"));
            }
            set
            {
                if (null == value) { throw new Exception("Expected length of PRJ_ID are six characters."); }

#if NET35 || NET40
                  if (!this.Contains("PRJ_ID") && value.Length == 6 && value.All(char.IsLetterOrDigit))
#else
                if (!this.Contains("PRJ_ID") && value.Length == 6 && value.All(c => char.IsLetterOrDigit(c)))
#endif
                {
                    this.AddColumn("PRJ_ID", typeof(string), value.ToUpperInvariant(), StructureClasses.ImportStatus.New);
                }
                else
                {
                    if (!string.IsNullOrEmpty(HelperClass.NullToString(this.GetValue("PRJ_ID")))) { throw new Exception("Unable to change PRJ_ID."); }
                    if (value.Length != 6) { throw new Exception("Expected length of PRJ_ID are six characters."); }
#if NET35 || NET40
                    if (!value.All(char.IsLetterOrDigit)) { throw new Exception("Please use only letters or numbers for the PRJ_ID."); }
#else
                    if (!value.All(c => char.IsLetterOrDigit(c))) { throw new Exception("Please use only letters or numbers for the PRJ_ID."); }
#endif
                }
            }
        }

        /// <summary>
        /// ProjectName. The length can be 50 characters.
        /// </summary>
        [JsonIgnore]
        [System.Xml.Serialization.XmlIgnore]
        public string PRJ_NAME
        {
            get
            {
                try
                {
                    return HelperClass.NullToString(this.GetValue("PRJ_NAME"));
                }
                catch (StructureClasses.ColumnNotExistsException)
                {
                    return null;
                }
                catch (Exception)
                {
                    throw;
                }
            }
            set
            {
                if (this.Contains("PRJ_NAME"))
                {
                    this.SetValue("PRJ_NAME", value);
                }
                else
                {
                    this.AddColumn("PRJ_NAME", typeof(string), value, StructureClasses.ImportStatus.New);
                }
            }
        }

        /// <summary>
        /// Project subtitle
        /// </summary>
        /// <remarks>The length can be 50 characters.</remarks>
        [JsonIgnore]
        [System.Xml.Serialization.XmlIgnore]
        public string PRJ_ALIAS
        {
            get
            {
                try
                {
                    return HelperClass.NullToString(this.GetValue("PRJ_ALIAS"));
                }
                catch (StructureClasses.ColumnNotExistsException)
                {
                    return null;
                }
                catch (Exception)
                {
                    throw;
                }
            }
            set
            {
                if (this.Contains("PRJ_ALIAS"))
                {
                    this.SetValue("PRJ_ALIAS", value);
                }
                else
                {
                    this.AddColumn("PRJ_ALIAS", typeof(string), value, StructureClasses.ImportStatus.New);
                }
            }
        }

        /// <summary>
        /// Displays the type of project. This is a one-sign code.
        /// P … Normal Project<br />
        /// G or M… Geo-Unit I<br />
        /// D … Geo-Unit II<br />
        /// L … Land-Unit
        /// </summary>
        [JsonIgnore]
        [System.Xml.Serialization.XmlIgnore]
        public string PRJ_TYPE
        {
            get
            {
                return HelperClass.NullToString(this.GetValue("PRJ_TYPE"));
            }
            set
            {
                if (this.Contains("PRJ_TYPE"))
                {
                    this.SetValue("PRJ_TYPE", value);
                }
                else
                {
                    this.AddColumn("PRJ_TYPE", typeof(string), value, StructureClasses.ImportStatus.New);
                }
            }
        }

        /// <summary>
        /// The property is reserved and filled with a 0.
        /// </summary>
        [JsonIgnore]
        [System.Xml.Serialization.XmlIgnore]
        public int PRJ_OPT
        {
            get
            {
                return Convert.ToInt32(this.GetValue("PRJ_OPT"));
            }
            set
            {
                if (this.Contains("PRJ_OPT"))
                {
                    this.SetValue("PRJ_OPT", value);
                }
                else
                {
                    this.AddColumn("PRJ_OPT", typeof(int), value, StructureClasses.ImportStatus.New);
                }
            }
        }

        /// <summary>
        /// Project manager. The length can be 40 characters.
        /// </summary>
        [JsonIgnore]
        [System.Xml.Serialization.XmlIgnore]
        public string PRJ_USER
        {
            get
            {
                return HelperClass.NullToString(this.GetValue("PRJ_USER"));
            }
            set
            {
                if (this.Contains("PRJ_USER"))
                {
                    this.SetValue("PRJ_USER", value);
                }
                else
                {
                    this.AddColumn("PRJ_USER", typeof(string), value, StructureClasses.ImportStatus.New);
                }
            }
        }

        /// <summary>
        /// Creation date of the project.
        /// </summary>
        [JsonIgnore]
        [System.Xml.Serialization.XmlIgnore]
        public DateTime PRJ_DATE
        {
            get
            {
                return Convert.ToDateTime(this.GetValue("PRJ_DATE"));
            }
            set
            {
                if (this.Contains("PRJ_DATE"))
                {
                    this.SetValue("PRJ_DATE", value);
                }
                else
                {
                    this.AddColumn("PRJ_DATE", typeof(DateTime), value, StructureClasses.ImportStatus.New);
                }
            }
        }

        /// <summary>
        /// Project path.
        /// </summary>
        [JsonIgnore]
        [System.Xml.Serialization.XmlIgnore]
        public string PRJ_PATH
        {
            get
            {
                return HelperClass.NullToString(this.GetValue("PRJ_PATH"));
            }
            set
            {
                if (this.Contains("PRJ_PATH"))
                {
                    this.SetValue("PRJ_PATH", value);
                }
                else
                {
                    this.AddColumn("PRJ_PATH", typeof(string), value, StructureClasses.ImportStatus.New);
                }
            }
        }

        /// <summary>
        /// Unique identifier of the project.
        /// </summary>
        [JsonIgnore]
        [System.Xml.Serialization.XmlIgnore]
        public string GEODINGUID
        {
            get
            {
                return HelperClass.NullToString(this.GetValue("GEODINGUID"));
            }
            set
            {
                if (this.Contains("GEODINGUID"))
                {
                    this.SetValue("GEODINGUID", value);
                }
                else
                {
                    this.AddColumn("GEODINGUID", typeof(string), value, StructureClasses.ImportStatus.New);
                }
            }
        }

        /// <summary>
        /// A list of <see cref="GeODinObject"/>s.
        /// </summary>
        [System.Xml.Serialization.XmlArray("GeODinObjects")]
        [System.Xml.Serialization.XmlArrayItem("GeODinObject")]
        public List<GeODinObject> Objects { get { return this.objects; } }

        /// <summary>
        /// A list of <see cref="GeODinDocument"/>s.
        /// </summary>
        [System.Xml.Serialization.XmlArray("GeODinDocuments")]
        [System.Xml.Serialization.XmlArrayItem("GeODinDocument")]
        public List<GeODinDocument> Documents { get; private set; }

        /// <summary>
        /// Creates an instance of type <see cref="GeODinProject"/> with the specified index number <paramref name="ProjectID"/>.<br />
        /// IndexNumber is stored in <see cref="PRJ_ID"/>
        /// </summary>
        /// <param name="ProjectID">Has to be a six charactered <see cref="string"/>, only letters or numbers allowed</param>
        /// <remarks>A PRJ_ID can contain only uppercase letters or numbers and must be six characters long!</remarks>
        /// <exception cref="Exception">Only project id with a length of six is allowed.<br />Also only letters and numbers are allowed.</exception>
        public GeODinProject(string ProjectID)
        {
            this.objects = new List<GeODinObject>();
            this.Documents = new List<GeODinDocument>();
            this.PRJ_ID = ProjectID;
            this.PRJ_OPT = 0;
            this.PRJ_DATE = DateTime.Now;
            this.PRJ_TYPE = "P";
            this.GEODINGUID = Guid.NewGuid().ToString("B");
        }

        /// <summary>
        /// Do not use this to generate a project. There will be no PRJ_ID added.<br />
        /// Use <see cref="GeODinProject(string)"/> instead!
        /// </summary>
        public GeODinProject()
        {
            this.objects = new List<GeODinObject>();
            this.Documents = new List<GeODinDocument>();
        }

        /// <summary>
        /// Adds an <see cref="GeODinObject"/> to the GeODinProject.
        /// </summary>
        /// <param name="GObject">The GeODinObject to be added</param>
        public void AddObject(GeODinObject GObject)
        {
            if (null != GObject)
            {
                int highestLOCID = 0;
                if (this.objects.Count > 0)
                {
                    highestLOCID = this.objects.Max(o => o.LOCID);
                }
                GObject.LOCID = highestLOCID + 1;
                this.objects.Add(GObject);
            }
        }

        /// <summary>
        /// Assigns a new LOCID to an <see cref="GeODinObject"/> whose LOCID is used more than once in the GeODinProject.
        /// </summary>
        /// <param name="GObject">The GeODinObject to be updated</param>
        public void UpdateObject(GeODinObject GObject)
        {
            if (null != GObject && this.objects.Count(o => o.LOCID == GObject.LOCID) > 1)
            {
                GObject.LOCID = this.objects.Max(x => x.LOCID) + 1;
            }
        }

        /// <summary>
        /// This method returns an <see cref="GeODinObject"/> of a <see cref="GeODinProject"/> with a given GEODINGUID.<br />
        /// Returns null if nothing was found.
        /// </summary>
        /// <param name="GEODINGUID">The GEODINGUID to search for</param>
        /// <returns>An GeODinObject</returns>
        public GeODinObject GetObject(string GEODINGUID)
        {
            return this.objects.Find(o => string.Equals((string)o.GetValue("GEODINGUID"), GEODINGUID, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// This method adds a valid <see cref="PRJ_ID"/> <paramref name="ProjectID"/> to a <see cref="GeODinProject"/><br />
        /// If the <see cref="PRJ_ID"/> is already set, an exception is thrown.
        /// </summary>
        /// <param name="ProjectID">The PRJ_ID to set</param>
        /// <exception cref="Exception">Only project id with a length of six is allowed.<br />Also only letters and numbers are allowed.</exception>
        public void AddPRJ_ID(string ProjectID)
        {
            if (null == ProjectID) { throw new Exception("Expected length of PRJ_ID are six characters."); }

#if NET35 || NET40
            if (!this.Contains("PRJ_ID") && ProjectID.Length == 6 && ProjectID.All(char.IsLetterOrDigit))
#else
            if (!this.Contains("PRJ_ID") && ProjectID.Length == 6 && ProjectID.All(c => char.IsLetterOrDigit(c)))
#endif
            {
                this.PRJ_ID = ProjectID.ToUpperInvariant();
                return;
            }
            if (ProjectID.Length != 6) { throw new Exception("Expected length of PRJ_ID are six characters."); }
#if NET35 || NET40
            if (!ProjectID.All(char.IsLetterOrDigit)) { throw new Exception("Please use onle letters or numbers for the PRJ_ID."); }
#else
            if (!ProjectID.All(c => char.IsLetterOrDigit(c))) { throw new Exception("Please use onle letters or numbers for the PRJ_ID."); }
#endif
            if (!string.IsNullOrEmpty(this.PRJ_ID)) { throw new Exception("Unable to change PRJ_ID."); }
        }

        /// <summary>
        /// This method adds a random valid <see cref="PRJ_ID"/> to a <see cref="GeODinProject"/>.
        /// </summary>
        public void AddPRJ_ID()
        {
            Random random = new Random();
            this.PRJ_ID = new string(Enumerable.Repeat("ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789", 6)
               .Select(s => s[random.Next(s.Length)]).ToArray());
        }

        /// <summary>
        /// Creates <see cref="GeODinSample"/> names according to Geodin standard<br />
        /// Uses the investigation type of the object type's sample table.
        /// </summary>
        /// <remarks>
        /// [GeODinProject.PRJ_ID][GeODinObject.LOCID : 4 chars][investigation type of CLTO_PrbTab][GeODinSample.SERNO : 3 chars]
        /// </remarks>
        public void CheckGroundDescriptionSamples()
        {
            foreach (var geODinObject in this.objects)
            {
                var investigationType = HelperClass.ObjectTypeTables(geODinObject.LOCTYPE).GetInvestigationTypeByTabType(TabType.CLTO_PrbTab);
                foreach (var groundDescription in geODinObject.GroundDescriptions)
                {
                    if (groundDescription.DType == DescriptionType.Borehole)
                    {
                        foreach (var borehole in groundDescription.GeODinClass.UGL_ObjectGroundDescription.UGL_Boreholes.UGL_Borehole)
                        {
                            foreach (var uglSample in borehole.UGL_SampleData.UGL_Samples.UGL_Sample)
                            {
                                if (string.IsNullOrEmpty(uglSample.INVID) && !string.IsNullOrEmpty(uglSample.SampleGUID))
                                {
                                    foreach (var sample in geODinObject.Samples)
                                    {
                                        if (uglSample.SampleGUID.Equals(sample.GetValue("GEODINGUID")))
                                        {
                                            uglSample.INVID = string.Format("{0}{1:D4}{2}{3:D3}", this.PRJ_ID, geODinObject.LOCID, investigationType, sample.SERNO);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Determines if the <see cref="GeODinDocument"/> should be serialized
        /// </summary>
        /// <returns>True if atleast one <see cref="GeODinDocument"/> is present in <see cref="GeODinProject.Documents"/></returns>
        public bool ShouldSerializeDocuments()
        {
            return this.Documents.Count > 0;
        }

        public GeODinProject Clone()
        {
            GeODinProject geodinproject = new GeODinProject();

            foreach (var item in this.GeneralData)
            {
                geodinproject.GeneralData.Add(
                    new StructureClasses.GeODinGeneralDataField()
                    {
                        FieldName = item.FieldName,
                        FieldValue = item.FieldValue,
                        FieldType = item.FieldType,
                        FieldStatus = item.FieldStatus,
                    });
            }

            return geodinproject;
        }
    }
}
