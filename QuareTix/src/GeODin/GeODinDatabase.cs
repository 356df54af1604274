using QuareTix.GeODin.StructureClasses;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;

namespace QuareTix.GeODin
{
    /// <summary>
    /// Class for a GeODin database.
    /// </summary>
    public class GeODinDatabase
    {

        #region attributes/properties
        /// <summary>
        /// Returns or sets the connection of the database.
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public DBConnection DBConnection { get; set; }

        /// <summary>
        /// Returns the name of the database.
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public string Name { get; private set; }
        
        /// <summary>
        /// Returns the projects of the database.
        /// </summary>
        [XmlArray("GeODinProjects")]
        [XmlArrayItem("GeODinProject")]
        public List<GeODinProject> Projects { get; }

        /// <summary>
        /// Returns the documents of the database which do not belong to any project.
        /// </summary>
        [XmlArray("GeODinDocuments")]
        [XmlArrayItem("GeODinDocument")]
        public List<GeODinDocument> Documents { get; }

        /// <summary>
        /// Serialized as an XML attribute so that the format version travels with the file. It
        /// defaults to "1.0" unless the file supplies another value.
        /// </summary>
        [XmlAttribute]
        public string Version
        {
            get
            {
                return DatabaseVersion;
            }
            set
            {
                DatabaseVersion = value;
            }
        }

        /// <summary>
        /// Database version
        /// </summary>
        string DatabaseVersion = "1.0";                
        #endregion attributes/properties

        #region constructors/dispose

        /// <summary>
        /// Initializes a new instance of the <see cref="T:GeODinDatabase"/> class.
        /// </summary>
        /// <param name="DatabaseName">Database name.</param>
        public GeODinDatabase(string DatabaseName)
        {
            // Name is ignored by both serializers, so a deserialized database has no name.
            this.Name = DatabaseName;
            this.Projects = new List<GeODinProject>();
            this.Documents = new List<GeODinDocument>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:GeODinDatabase"/> class
        /// for serialization.
        /// </summary>
        private GeODinDatabase()
        {
            // The parameterless constructor is used by the serializers; the get-only lists are
            // filled into these instances rather than replaced.
            this.Projects = new List<GeODinProject>();
            this.Documents = new List<GeODinDocument>();
        }

        /// <summary>
        /// Serialization uses this by naming convention, so the GeODinDocuments element is left out
        /// when there are no documents.
        /// </summary>
        public bool ShouldSerializeDocuments()
        {
            return Documents.Count > 0;
        }
        #endregion constructors/dispose
                

        #region public methods
        /// <summary>
        /// Merges two GeODinDatabase object.
        /// </summary>
        /// <param name="Database">Database to merge.</param>
        public void Merge(GeODinDatabase Database)
        {
            // Projects are matched by PRJ_ID. Objects are matched by GEODINGUID, and so are
            // samples and screens within an object. Boreholes are matched by BLBEG and backfills
            // by VFBEG. Matched entries are updated and the rest are added. Database-level
            // Documents are not merged. An exception thrown partway through leaves the earlier
            // changes in place.
            if (Database == null)
            {
                throw new ArgumentNullException(nameof(Database));
            }

            // process all projects of the database to merge
            foreach (GeODinProject newProject in Database.Projects)
            {
                // check if project does aleady exist
                GeODinProject oldProject = Projects.Find(p => p.PRJ_ID == newProject.PRJ_ID);

                // update project if existing
                if (oldProject != null)
                {
                    // iterate objects of the new project
                    foreach (GeODinObject newObject in newProject.Objects)
                    {
                        // Every object must carry a GUID, because it is the only key used to find
                        // the matching object.
                        if (!newObject.Contains("GEODINGUID") || newObject.GetValue("GEODINGUID") == null)
                        {
                            throw new Exception(string.Format(CultureInfo.InvariantCulture, Language.Language.GetText("errorGEODINGUIDDoesNotExist"), newObject.LONGNAME));
                        }

                        // The direct cast to string assumes GEODINGUID is stored as a string.
                        GeODinObject oldDatabaseObject = oldProject.GetObject((string)newObject.GetValue("GEODINGUID"));

                        // update the object if it exists..
                        if (oldDatabaseObject != null)
                        {
                            // update object
                            oldDatabaseObject.UpdateFields(newObject);

                            // add the measurements (new ones only)
                            foreach (GeODinMeasurement myMeasurement in newObject.Measurements)
                            {
                                // Each item is passed to AddMeasurement on the existing object.
                                oldDatabaseObject.AddMeasurement(myMeasurement);
                            }

                            // iterate samples of the new object
                            foreach (GeODinSample newSample in newObject.Samples)
                            {
                                // get sample with same GUID from our old database object
                                GeODinSample oldSample = oldDatabaseObject.GetSample((string)newSample.GetValue("GEODINGUID"));

                                // if there is a sample with the same GUID, update it and apply the measurements
                                if (oldSample != null)
                                {
                                    // update sample data
                                    oldSample.UpdateFields(newSample);

                                    // add the measurements (add only new (= missing) ones)
                                    foreach (GeODinMeasurement myMeasurement in newSample.Measurements)
                                    {
                                        oldSample.AddMeasurement(myMeasurement);
                                    }

                                    // no more measurements to add
                                    continue;
                                }

                                // no sample with the same GUID found, then just add it
                                oldDatabaseObject.AddSample(newSample);
                            }

                            // iterate screens of the new object
                            foreach (GeODinScreen newScreen in newObject.Screens)
                            {
                                // get screen with same GUID from our old database object
                                GeODinScreen oldScreen = oldDatabaseObject.GetScreen((string)newScreen.GetValue("GEODINGUID"));

                                // if there is a screen with the same GUID, update it and apply the measurements
                                if (oldScreen != null)
                                {
                                    // update screen data
                                    oldScreen.UpdateFields(newScreen);

                                    // add the measurements (add only new (= missing) ones)
                                    foreach (GeODinMeasurement myMeasurement in newScreen.Measurements)
                                    {
                                        oldScreen.AddMeasurement(myMeasurement);
                                    }

                                    // no more measurements to add
                                    continue;
                                }

                                // no screen with the same GUID found, then just add it
                                oldDatabaseObject.AddScreen(newScreen);
                            }

                            // boreholes
                            foreach (GeODinBorehole newBorehole in newObject.Boreholes)
                            {
                                // Matching uses Equals on the boxed values, so 1.0 stored as a
                                // double does not match 1.0 stored as a decimal. An entry without
                                // BLBEG on either side never matches and is added instead.
                                GeODinBorehole oldBorehole = oldDatabaseObject.Boreholes.Find(s => s.Contains("BLBEG") && newBorehole.Contains("BLBEG") && s.GetValue("BLBEG").Equals(newBorehole.GetValue("BLBEG")));
                                if (oldBorehole != null)
                                {
                                    oldBorehole.UpdateFields(newBorehole);
                                }
                                else
                                {
                                    // Nothing from newBorehole has matched, so it is appended as a
                                    // new borehole.
                                    oldDatabaseObject.AddBorehole(newBorehole);
                                }
                            }

                            // backfills
                            foreach (GeODinBackfill newBackfill in newObject.Backfills)
                            {
                                // Backfills are matched on VFBEG, using the same boxed-value rule
                                // as boreholes.
                                GeODinBackfill oldBackfill = oldDatabaseObject.Backfills.Find(s => s.Contains("VFBEG") && newBackfill.Contains("VFBEG") && s.GetValue("VFBEG").Equals(newBackfill.GetValue("VFBEG")));
                                if (oldBackfill != null)
                                {
                                    oldBackfill.UpdateFields(newBackfill);
                                }
                                else
                                {
                                    oldDatabaseObject.AddBackfill(newBackfill);
                                }
                            }

                            // layer description -- tricky so we ignore the GUID and take the stage type instead
                            if (oldDatabaseObject.GroundDescriptions.Count > 0)
                            {
                                // Only the first existing ground description receives the merged
                                // data; any further ones stay untouched.
                                GeODinGroundDescription oldGroundDescription = oldDatabaseObject.GroundDescriptions[0];
                                foreach (GeODinGroundDescription newGroundDescription in newObject.GroundDescriptions)
                                {
                                    // Only XML descriptions are merged; other description types on
                                    // an existing object are dropped.
                                    if (newGroundDescription.DType == DescriptionType.XML)
                                    {
                                        // find same type
                                        foreach (UGL_Borehole newBorehole in newGroundDescription.GeODinClass.UGL_ObjectGroundDescription.UGL_Boreholes.UGL_Borehole)
                                        {
                                            // Boreholes inside the description are matched by
                                            // DescriptionTypeMacro, not by GUID.
                                            UGL_Borehole oldBorehole = oldGroundDescription.GeODinClass.UGL_ObjectGroundDescription.UGL_Boreholes.UGL_Borehole.Find(b => b.DescriptionTypeMacro == newBorehole.DescriptionTypeMacro);
                                            if (oldBorehole != null)
                                            {
                                                // new layer data
                                                foreach (UGL_Sample newSampel in newBorehole.UGL_SampleData.UGL_Samples.UGL_Sample)
                                                {
                                                    // Samples are matched by SampleGUID. For a match,
                                                    // the layer data is replaced entirely by the new
                                                    // data and not combined with the old.
                                                    UGL_Sample oldSample = oldBorehole.UGL_SampleData.UGL_Samples.UGL_Sample.Find(s => s.SampleGUID == newSampel.SampleGUID);
                                                    if (oldSample == null)
                                                    {
                                                        oldBorehole.UGL_SampleData.UGL_Samples.UGL_Sample.Add(newSampel);
                                                    }
                                                    else
                                                    {
                                                        //take layer data from new
                                                        oldSample.UGL_LayerData = newSampel.UGL_LayerData;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // A description type that does not exist yet is
                                                // appended as a whole.
                                                oldGroundDescription.GeODinClass.UGL_ObjectGroundDescription.UGL_Boreholes.UGL_Borehole.Add(newBorehole);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // move all layer description
                                if (newObject.GroundDescriptions.Count > 0)
                                {
                                    // The object had no ground descriptions, so all incoming ones
                                    // are taken over unchanged.
                                    foreach (GeODinGroundDescription newGroundDescription in newObject.GroundDescriptions)
                                    {
                                        oldDatabaseObject.AddGroundDescription(newGroundDescription);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // samples without serial number take their RECID
                            foreach (GeODinSample oSample in newObject.Samples)
                            {
                                // A sample with SERNO 0 takes a positive RECID as its serial
                                // number: SERNO 0 with RECID 7 becomes 7. Samples added to an
                                // existing object through AddSample above are not adjusted this
                                // way.
                                if (oSample.SERNO == 0 && oSample.Contains("RECID") && oSample.RECID > 0)
                                {
                                    oSample.SERNO = oSample.RECID;
                                }
                            }

                            // write to existing project
                            oldProject.AddObject(newObject);
                        }
                    }
                }
                else
                {
                    // Every object and sample is validated before the project is added, so a
                    // missing GUID throws and the project is not added at all.
                    foreach (GeODinObject newObject in newProject.Objects)
                    {
                        if (!newObject.Contains("GEODINGUID") || newObject.GetValue("GEODINGUID") == null)
                        {
                            throw new Exception(string.Format(CultureInfo.InvariantCulture, Language.Language.GetText("errorGEODINGUIDDoesNotExist"), newObject.LONGNAME));
                        }

                        foreach (GeODinSample oSample in newObject.Samples)
                        {
                            if (!oSample.Contains("GEODINGUID") || oSample.GetValue("GEODINGUID") == null)
                            {
                                throw new Exception(string.Format(CultureInfo.InvariantCulture, Language.Language.GetText("errorGEODINGUIDDoesNotExist"), oSample.INVNAME));
                            }
                            // Applies the same SERNO fallback as for new objects in an existing
                            // project.
                            if (oSample.SERNO == 0 && oSample.Contains("RECID") && oSample.RECID > 0)
                            {
                                oSample.SERNO = oSample.RECID;
                            }
                        }
                    }

                    // no project with this ID found --> add new project
                    Projects.Add(newProject);
                }
            }
        }

        /// <summary>
        /// Adds the specified project.
        /// </summary>
        /// <param name="Project">Project.</param>
        public void AddProject(GeODinProject Project)
        {
            // PRJ_ID must be unique. A duplicate throws and leaves the list unchanged, and a null
            // Project throws NullReferenceException inside the predicate.
            int index = Projects.FindIndex(p => p.PRJ_ID == Project.PRJ_ID);
            if (index == -1)
            {
                Projects.Add(Project);
                return;
            }
            // The message is built with the invariant culture, but its language follows the
            // current thread culture.
            throw new Exception(string.Format(CultureInfo.InvariantCulture, Language.Language.GetText("doubleProjectIDError"), Project.PRJ_ID));
        }
        #endregion public methods
    }
}
