/*
 * Exports the projects and objects chosen on the earlier pages into a new GeODin database, writes
 * it as a GeODinML or JSON file, and then shows its content as a tree. On each export click, the
 * selection is read from ConfigurationModel and each selected project and object is cloned into
 * ExportDataBase on a worker thread. DatabaseReader.ReadObject fills each object for the selected
 * table types, and the user then picks a file and format. After the file is written, BuildTreeView
 * renders ExportDataBase. Progress text from DatabaseReader's ProcessInformation event and from
 * the page itself all goes through WriteToTextbox, which marshals onto the UI thread so worker
 * tasks can write too.
 */
using QuareTix.GeODin;
using QuareTix.GeODin.DatabaseCommunication;
using QuareTix.GeODin.StructureClasses;
using ExportGeODinML.Classes;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace ExportGeODinML.Pages
{
    /// <summary>
    /// Interaction-Export for ExportPage.xaml
    /// </summary>
    public partial class ExportPage : PageTemplate
    {
        /// <summary>
        /// Set inside the background task and read afterwards by serialization and BuildTreeView.
        /// Each export click replaces it, so the file and tree only reflect the latest run.
        /// </summary>
        private GeODinDatabase ExportDataBase { get; set; }

        public ExportPage()
        {
            InitializeComponent();

            // Messages raised while objects are read are forwarded into the output area,
            // interleaved with the page's own status lines.
            DatabaseReader.ProcessInformation += DatabaseReader_ProcessInformation;
        }

        /// <summary>
        /// Each event message becomes one line of output.
        /// </summary>
        private void DatabaseReader_ProcessInformation(object sender, string e)
        {
            WriteToTextbox(e + Environment.NewLine);
        }

        /// <summary>
        /// Resets the page on load so that coming back to it starts with an empty tree and empty
        /// output; any error is shown in a message box instead of the output area.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Applies the configured culture before anything is shown, so resource texts used
                // later by GetResourceValue match that language.
                SetLanguage(ConfigurationModel.CultureTag);

                treeView1.Items.Clear();
                // OutputParagraph is the target that WriteToTextbox appends to, so clearing it
                // here drops earlier runs' messages.
                OutputParagraph.Inlines.Clear();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Export the data
        /// </summary>
        private async void Export_Click(object sender, RoutedEventArgs e)
        {
            // Any exception from building, serializing or rendering, including those rethrown by
            // awaited tasks, lands in the catch below. The finally block always restores the UI.
            try
            {
                // Disabling both buttons keeps a second export or a navigation from starting while
                // ExportDataBase is being built or written.
                ExportButton.IsEnabled = false;
                BackButton.IsEnabled = false;
                Mouse.OverrideCursor = Cursors.Wait;
                // Reading runs on a worker thread so the window stays responsive. Status output
                // still works because WriteToTextbox dispatches to the UI thread.
                await Task.Run(() =>
                {
                    // Tables to export
                    var tables = ConfigurationModel.TablesPage.TableRows.Where(t => t.IsSelected).Select(t => t.TabType).ToArray();

                    // Create new database
                    ExportDataBase = new GeODinDatabase(ConfigurationModel.GeODinDatabase.Name);
                    // The new database reuses the source connection, so ReadObject reads object
                    // data from the same backend the projects came from.
                    ExportDataBase.DBConnection = ConfigurationModel.GeODinDatabase.DBConnection;

                    // Loop trough all projects
                    foreach (var projectRow in ConfigurationModel.ProjectsPage.ProjectRows.Where(p => p.IsSelected))
                    {
                        // One status line per selected project, in the order of the project rows.
                        WriteToTextbox(projectRow.Text + Environment.NewLine);

                        // Find project
                        var project = ConfigurationModel.GeODinDatabase.Projects.Find(p => p.PRJ_NAME == projectRow.Text);
                        // Clone project
                        var cloneProject = project.Clone();
                        // The clone is added before its objects are filled. If no project has a
                        // PRJ_NAME equal to the row text, project is null and Clone throws, which
                        // ends the whole export through the catch block.
                        ExportDataBase.Projects.Add(cloneProject);

                        // Loop trough all objects
                        foreach (var objectRow in ConfigurationModel.ObjectsPage.ObjectRows.Where(o => o.ProjectName == projectRow.Text && o.IsSelected))
                        {
                            // Only object rows that belong to this project by name and are
                            // selected are taken.
                            WriteToTextbox(objectRow.Longname + Environment.NewLine);

                            // The object is looked up in the source project by GEODINGUID, cloned,
                            // and the clone is attached to the cloned project. A missing GUID
                            // makes Find return null, and the export stops with an exception.
                            var obj = project.Objects.Find(o => o.GEODINGUID == objectRow.GEODINGUID).Clone();
                            cloneProject.Objects.Add(obj);
                            
                            // Fills the cloned object with its data, restricted to the table types
                            // selected on the tables page. The IncludeNull setting is passed
                            // through as configured.
                            DatabaseReader.ReadObject(ExportDataBase, cloneProject, obj, ConfigurationModel.IncludeNull, tables);
                        }
                    }                    
                });
                // The wait cursor is dropped before the save dialog so the user is not shown a
                // busy cursor while choosing a file.
                Mouse.OverrideCursor = Cursors.Arrow;

                // Set filter
                Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
                // The order of the two entries matters: FilterIndex is 1-based, so index 2 selects
                // JSON and any other index writes GeODinML.
                saveFileDialog.Filter = "GeODinML (*.geodinml)|*.geodinml|GeODinJSON (*.json)|*.json";

                // Dialog anzeigen
                if (saveFileDialog.ShowDialog() == true)
                {
                    // Check filter
                    string filename = saveFileDialog.FileName;
                    // Wait cursor again while the file is written and the tree is built.
                    Mouse.OverrideCursor = Cursors.Wait;
                    if (saveFileDialog.FilterIndex == 2)
                    {
                        // json
                        if (!Path.HasExtension(filename)) { filename = Path.ChangeExtension(filename, "json"); }

                        // Serialization runs off the UI thread. Awaiting it means the tree below
                        // is only built once the file has been written. An extension is only
                        // appended when the name has none, e.g. "C:\out\export" becomes
                        // "C:\out\export.json", while "export.txt" keeps its own extension.
                        await Task.Run(() =>
                        {
                            // The resource text receives the bare file name and a newline as
                            // format arguments {0} and {1}.
                            WriteToTextbox(string.Format(GetResourceValue("Status_GeODinMLWriteFile"), Path.GetFileName(filename),
                                Environment.NewLine));

                            HelperClass.SerializeGeODinToJSON(ExportDataBase, filename);
                        });
                    }
                    else
                    {
                        // geodinml
                        if (!Path.HasExtension(filename)) { filename = Path.ChangeExtension(filename, "geodinml"); }

                        // Same flow as the JSON branch, but written through SerializeGeODin.
                        await Task.Run(() =>
                        {
                            WriteToTextbox(string.Format(GetResourceValue("Status_GeODinMLWriteFile"), Path.GetFileName(filename),
                            Environment.NewLine));
                            HelperClass.SerializeGeODin(ExportDataBase, filename);
                        });
                    }

                    // Announces the overview before the tree is built from the same ExportDataBase
                    // that was just written.
                    WriteToTextbox(GetResourceValue("Status_GeODinMLCreateOverview") + Environment.NewLine);

                    // BuildTreeView adds a new root node without clearing treeView1. A second
                    // export in the same page visit therefore appears below the first.
                    BuildTreeView(ExportDataBase);

                }
                else
                {
                    // On cancel, ExportDataBase has still been read but nothing is written and no
                    // tree is shown.
                    WriteToTextbox(GetResourceValue("Status_NoFile") + Environment.NewLine);
                }
            }
            catch (Exception ex)
            {
                // Errors go to the output area, not a dialog, using the text returned by
                // WriteErrorToConsole.
                WriteToTextbox(HelperClass.WriteErrorToConsole(ex) + Environment.NewLine);
            }
            finally
            {
                // Runs after success, cancel and error alike, so "done" is always the last status
                // line of an export.
                WriteToTextbox(GetResourceValue("Status_Done") + Environment.NewLine);
                Mouse.OverrideCursor = Cursors.Arrow;
                ExportButton.IsEnabled = true;
                BackButton.IsEnabled = true;
            }
        }

        /// <summary>
        /// Reads the database and creates the treeview
        /// </summary>
        /// <param name="GeODinDatabase"></param>
        private void BuildTreeView(GeODinDatabase GeODinDatabase)
        {
            // Database
            TreeViewItem DatabaseItem = new TreeViewItem()
            {
                Header = GeODinDatabase.Name,
                IsExpanded = true,
            };
            // The tree mirrors the database structure: database, then projects, then objects.
            // Under each object, a category node is only added when that collection is non-empty.
            // Every node is created expanded.
            treeView1.Items.Add(DatabaseItem);

            // Projects
            foreach (var project in GeODinDatabase.Projects)
            {
                TreeViewItem ProjectItem = new TreeViewItem()
                {
                    Header = project.PRJ_NAME,
                    IsExpanded = true,
                };
                DatabaseItem.Items.Add(ProjectItem);

                // Objects
                foreach (var geodinobject in project.Objects)
                {
                    TreeViewItem ObjectItem = new TreeViewItem()
                    {
                        Header = geodinobject.LONGNAME,
                        IsExpanded = true,
                    };

                    ProjectItem.Items.Add(ObjectItem);

                    // Measurements
                    if (geodinobject.Measurements.Count > 0)
                    {
                        // Category headers for measurements and samples come from the page
                        // resources. The other categories use fixed English literals.
                        var headerText = GetResourceValue("Text_Measurements");
                        TreeViewItem MeasurementsItem = new TreeViewItem()
                        {
                            Header = headerText,
                            IsExpanded = true,
                        };

                        ObjectItem.Items.Add(MeasurementsItem);

                        foreach (var measurement in geodinobject.Measurements)
                        {
                            TreeViewItem MeasurementItem = new TreeViewItem()
                            {
                                Header = measurement.DATTYPE,
                                IsExpanded = true,
                            };

                            MeasurementsItem.Items.Add(MeasurementItem);

                            // One child per measurement table row.
                            foreach (var row in measurement.GeODinMeasurementTable)
                            {
                                // Each field of the row becomes "name: value", joined by " | ".
                                // For example, fields DEPTH=1.5 and VALUE=7 give "DEPTH: 1.5 |
                                // VALUE: 7".
                                string Text = string.Join(" | ", row.GeneralData.Select(r => string.Format("{0}: {1}", r.FieldName, r.FieldValue)).ToArray());

                                TreeViewItem DataItem = new TreeViewItem()
                                {
                                    Header = Text,
                                    IsExpanded = true,
                                };

                                MeasurementItem.Items.Add(DataItem);
                            }
                        }
                    }

                    // Samples
                    if (geodinobject.Samples.Count > 0)
                    {
                        var headerText = GetResourceValue("Text_Samples");
                        TreeViewItem SamplesItem = new TreeViewItem()
                        {
                            Header = headerText,
                            IsExpanded = true,
                        };

                        ObjectItem.Items.Add(SamplesItem);

                        try
                        {
                            foreach (var sample in geodinobject.Samples)
                            {
                                // Each of the three sample fields is only read when the sample
                                // contains it; a missing one stays null and formats as empty. For
                                // example, name P1 with no INVZEND gives "P1 : 0.5 - ".
                                string name = sample.Contains("INVNAME") ? sample.INVNAME : null;
                                double? zBeg = sample.Contains("INVZBEG") ? sample.INVZBEG : null;
                                double? zEnd = sample.Contains("INVZEND") ? sample.INVZEND : null;

                                string text = string.Format("{0} : {1} - {2}", name, zBeg, zEnd);

                                TreeViewItem SampleItem = new TreeViewItem()
                                {
                                    Header = text,
                                    IsExpanded = true,
                                };

                                SamplesItem.Items.Add(SampleItem);

                                // Measurements
                                if (sample.Measurements.Count > 0)
                                {
                                    // Samples can carry their own measurements, rendered with the
                                    // same row format as object measurements.
                                    headerText = GetResourceValue("Text_Measurements");
                                    TreeViewItem MeasurementsSItem = new TreeViewItem()
                                    {
                                        Header = headerText,
                                        IsExpanded = true,
                                    };

                                    SampleItem.Items.Add(MeasurementsSItem);

                                    foreach (var measurement in sample.Measurements)
                                    {
                                        TreeViewItem MeasurementItem = new TreeViewItem()
                                        {
                                            Header = measurement.DATTYPE,
                                            IsExpanded = true,
                                        };

                                        MeasurementsSItem.Items.Add(MeasurementItem);

                                        foreach (var row in measurement.GeODinMeasurementTable)
                                        {
                                            string Text = string.Join(" | ", row.GeneralData.Select(r => string.Format("{0}: {1}", r.FieldName, r.FieldValue)).ToArray());

                                            TreeViewItem DataItem = new TreeViewItem()
                                            {
                                                Header = Text,
                                                IsExpanded = true,
                                            };

                                            MeasurementItem.Items.Add(DataItem);
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Wrapping with a section label puts that label into the outer
                            // message, so the output names the part that failed. The tree stays
                            // partly built, because nodes already added are not removed.
                            throw new Exception("Print samples", ex);
                        }
                    }

                    // Boreholes
                    if (geodinobject.Boreholes.Count > 0)
                    {
                        var headerText = "Boreholes";
                        TreeViewItem BoreholesItem = new TreeViewItem()
                        {
                            Header = headerText,
                            IsExpanded = true,
                        };

                        ObjectItem.Items.Add(BoreholesItem);

                        try
                        {
                            foreach (var borehole in geodinobject.Boreholes)
                            {

                                // Shows the range and width in the form "begin - end (width)",
                                // e.g. "0 - 5 (0.2)".
                                string text = string.Format("{0} - {1} ({2})", borehole.BLBEG, borehole.BLEND, borehole.BLWIDE);

                                TreeViewItem BoreholeItem = new TreeViewItem()
                                {
                                    Header = text,
                                    IsExpanded = true,
                                };

                                BoreholesItem.Items.Add(BoreholeItem);
                            }
                        }
                        catch (Exception ex)
                        {
                            throw new Exception("Print boreholes", ex);
                        }
                    }

                    // Backfills
                    if (geodinobject.Backfills.Count > 0)
                    {
                        var headerText = "Backfills";
                        TreeViewItem BackfillsItem = new TreeViewItem()
                        {
                            Header = headerText,
                            IsExpanded = true,
                        };

                        ObjectItem.Items.Add(BackfillsItem);

                        try
                        {
                            foreach (var backfill in geodinobject.Backfills)
                            {

                                // Range followed by code and type, e.g. "2 - 4 (C1, T)".
                                string text = string.Format("{0} - {1} ({2}, {3})", backfill.VFBEG, backfill.VFEND, backfill.VFCODE, backfill.VFTYP);

                                TreeViewItem BackfillItem = new TreeViewItem()
                                {
                                    Header = text,
                                    IsExpanded = true,
                                };

                                BackfillsItem.Items.Add(BackfillItem);
                            }
                        }
                        catch (Exception ex)
                        {
                            throw new Exception("Print backfills", ex);
                        }
                    }

                    // Well casings
                    if (geodinobject.WellCasings.Count > 0)
                    {
                        var headerText = "Well casings";
                        TreeViewItem WellCasingsItem = new TreeViewItem()
                        {
                            Header = headerText,
                            IsExpanded = true,
                        };

                        ObjectItem.Items.Add(WellCasingsItem);

                        try
                        {
                            foreach (var wellCasing in geodinobject.WellCasings)
                            {

                                // Same "begin - end (code, type)" layout as backfills, using the
                                // EL fields.
                                string text = string.Format("{0} - {1} ({2}, {3})", wellCasing.ELBEG, wellCasing.ELEND, wellCasing.ELCODE, wellCasing.ELTYP);

                                TreeViewItem WellCasingItem = new TreeViewItem()
                                {
                                    Header = text,
                                    IsExpanded = true,
                                };

                                WellCasingsItem.Items.Add(WellCasingItem);
                            }
                        }
                        catch (Exception ex)
                        {
                            throw new Exception("Print well casings", ex);
                        }
                    }

                    // Screens
                    if (geodinobject.Screens.Count > 0)
                    {
                        var headerText = "Screens";
                        TreeViewItem ScreensItem = new TreeViewItem()
                        {
                            Header = headerText,
                            IsExpanded = true,
                        };

                        ObjectItem.Items.Add(ScreensItem);

                        try
                        {
                            foreach (var screen in geodinobject.Screens)
                            {

                                // Screens show only their depth range. Any measurements of a
                                // screen are added below it in the same layout as sample
                                // measurements.
                                string text = string.Format("{0} - {1}", screen.INVZBEG, screen.INVZEND);

                                TreeViewItem ScreenItem = new TreeViewItem()
                                {
                                    Header = text,
                                    IsExpanded = true,
                                };

                                ScreensItem.Items.Add(ScreenItem);

                                // Measurements
                                if (screen.Measurements.Count > 0)
                                {
                                    headerText = GetResourceValue("Text_Measurements");
                                    TreeViewItem MeasurementsSItem = new TreeViewItem()
                                    {
                                        Header = headerText,
                                        IsExpanded = true,
                                    };

                                    ScreenItem.Items.Add(MeasurementsSItem);

                                    foreach (var measurement in screen.Measurements)
                                    {
                                        TreeViewItem MeasurementItem = new TreeViewItem()
                                        {
                                            Header = measurement.DATTYPE,
                                            IsExpanded = true,
                                        };

                                        MeasurementsSItem.Items.Add(MeasurementItem);

                                        foreach (var row in measurement.GeODinMeasurementTable)
                                        {
                                            string Text = string.Join(" | ", row.GeneralData.Select(r => string.Format("{0}: {1}", r.FieldName, r.FieldValue)).ToArray());

                                            TreeViewItem DataItem = new TreeViewItem()
                                            {
                                                Header = Text,
                                                IsExpanded = true,
                                            };

                                            MeasurementItem.Items.Add(DataItem);
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure in a screen or in its measurements is reported under this
                            // one label.
                            throw new Exception("Print well screens", ex);
                        }
                    }

                    // Special features
                    if (geodinobject.SpecialFeatures.Count > 0)
                    {
                        var headerText = "Special Features";
                        TreeViewItem SpecialFeaturesItem = new TreeViewItem()
                        {
                            Header = headerText,
                            IsExpanded = true,
                        };

                        ObjectItem.Items.Add(SpecialFeaturesItem);

                        try
                        {
                            foreach (var specialFeature in geodinobject.SpecialFeatures)
                            {

                                // Special features use the same EL fields and layout as well
                                // casings.
                                string text = string.Format("{0} - {1} ({2}, {3})", specialFeature.ELBEG, specialFeature.ELEND, specialFeature.ELCODE, specialFeature.ELTYP);

                                TreeViewItem SpecialFeatureItem = new TreeViewItem()
                                {
                                    Header = text,
                                    IsExpanded = true,
                                };

                                SpecialFeaturesItem.Items.Add(SpecialFeatureItem);
                            }
                        }
                        catch (Exception ex)
                        {
                            throw new Exception("Print special features", ex);
                        }
                    }

                    // Water levels
                    if (geodinobject.WaterLevels.Count > 0)
                    {
                        var headerText = "Water levels";
                        TreeViewItem WaterLevelsItem = new TreeViewItem()
                        {
                            Header = headerText,
                            IsExpanded = true,
                        };

                        ObjectItem.Items.Add(WaterLevelsItem);

                        try
                        {
                            foreach (var waterlevel in geodinobject.WaterLevels)
                            {
                                // Only the non-null values are listed, comma-separated in field
                                // order, without field names. A water level whose values are all
                                // null gets an empty header.
                                string text = string.Join(", ", waterlevel.GeneralData.Where(elem => elem.FieldValue != null).Select(elem => elem.FieldValue));

                                TreeViewItem WaterLevelItem = new TreeViewItem()
                                {
                                    Header = text,
                                    IsExpanded = true,
                                };

                                WaterLevelsItem.Items.Add(WaterLevelItem);
                            }
                        }
                        catch (Exception ex)
                        {
                            throw new Exception("Print water levels", ex);
                        }
                    }

                    // Data sequences
                    if (geodinobject.DataSequences.Count > 0)
                    {
                        var headerText = "Data sequences";
                        TreeViewItem DataSequencesItem = new TreeViewItem()
                        {
                            Header = headerText,
                            IsExpanded = true,
                        };

                        ObjectItem.Items.Add(DataSequencesItem);

                        try
                        {
                            foreach (var dataSequence in geodinobject.DataSequences)
                            {
                                // Line breaks in the data string are turned into "|" so each
                                // sequence fits on one tree line, e.g. "1\n2" becomes "1|2".
                                string text = string.Format("{0} {1}: {2}, {3}", dataSequence.SNDID, dataSequence.SNDNAME, dataSequence.PARDESC,
                                    dataSequence.GetDataString().Replace("\n", "|"));

                                TreeViewItem DataSequenceItem = new TreeViewItem()
                                {
                                    Header = text,
                                    IsExpanded = true,
                                };

                                DataSequencesItem.Items.Add(DataSequenceItem);
                            }
                        }
                        catch (Exception ex)
                        {
                            throw new Exception("Print data sequences", ex);
                        }
                    }

                    // Ground description
                    if (geodinobject.GroundDescriptions.Count > 0)
                    {
                        var headerText = "Ground description";
                        TreeViewItem GroundDescriptionsItem = new TreeViewItem()
                        {
                            Header = headerText,
                            IsExpanded = true,
                        };

                        ObjectItem.Items.Add(GroundDescriptionsItem);

                        try
                        {
                            // Only the type of the first ground description is shown, even when
                            // the list holds several.
                            string text = string.Format("Type {0}", geodinobject.GroundDescriptions[0].DType);

                            TreeViewItem GroundDescriptionItem = new TreeViewItem()
                            {
                                Header = text,
                                IsExpanded = true,
                            };

                            GroundDescriptionsItem.Items.Add(GroundDescriptionItem);
                        }
                        catch (Exception ex)
                        {
                            throw new Exception("Print ground description", ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Dispatcher.Invoke is synchronous, so a worker thread calling this waits until the text
        /// has been appended. Messages therefore appear in call order, and calls made from the UI
        /// thread run directly.
        /// </summary>
        private void WriteToTextbox(string text)
        {
            this.Dispatcher.Invoke(() =>
            {
                Run newRun = new Run(text);
                // Each message is a separate Run in the same paragraph. Line breaks come only from
                // the newline that callers append.
                OutputParagraph.Inlines.Add(newRun);
            });
        }

        private string GetResourceValue(string resourceKey)
        {
            // The key is looked up in the page's own resource dictionary. A key that is not there
            // yields null, so ToString throws a NullReferenceException.
            return this.Resources[resourceKey].ToString();
        }

        private void BackButton_Click(object sender, RoutedEventArgs e)
        {
            // Navigates the parent's frame back to the previous page. The button is disabled while
            // an export runs, so this cannot happen mid-export.
            ParentControl.MainFrame.GoBack();
        }
    }
}
