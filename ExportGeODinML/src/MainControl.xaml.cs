/*
 * Hosts a GeODin plugin's user interface. On initialization it records the thread culture and
 * merges the matching string resources. On load it fills the shared ConfigurationModel with the
 * host's startup information, object-type callbacks and a database built from the plugin node's
 * connection, links each page back to this control, and shows the projects page. Menu handlers
 * show the assembly version, reload or switch the language, and a check box sets the IncludeNull
 * flag.
 */
using ExportGeODinML.Classes;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using QuareTix.GeODin;
using System.Reflection;
using ExportGeODinML.Pages;
using System.Threading;
using System.Globalization;
using System.Resources;

namespace ExportGeODinML
{
    /// <summary>
    /// Interaktionslogik für MainControl.xaml
    /// </summary>
    public partial class MainControl : GeODinPluginEngine.GeODinPluginUserControl
    {
        // this variable contains the standard size of the plugin.
        private double StandardHeight = 450;
        /// <summary>
        /// The 800 by 450 size is reported to the host through GetWidth and GetHeight and is never
        /// changed in this class.
        /// </summary>
        private double StandardWidth = 800;

        public MainControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This eventhandler is activated when the GeODinPluginUserControl is initialized. DO NOT ACESS THE STARTUPINFORMATION IN THIS EVENTHANDLER!
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GeODinPluginUserControl_Initialized(object sender, EventArgs e)
        {
            // The tag is stored before loading resources so later language reloads reuse it, for
            // example "de-DE" on a German system.
            ConfigurationModel.CultureTag = Thread.CurrentThread.CurrentCulture.ToString();

            SetLanguage(ConfigurationModel.CultureTag);
        }

        /// <summary>
        /// This eventhandler is activated when the loading process of the GeODinpluginUserControl is finished. In this handler the class startupinformations is filled with informations.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GeODinPluginUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // set information into configurationmodel
                ConfigurationModel.StartInformation = this.StartupInformation();
                ConfigurationModel.ObjectTypeListFunction = new Func<QuareTix.GeODin.JSONClasses.ObjectTypeList>(this.ObjectTypeList);
                ConfigurationModel.ObjectTypeTablesFunction = new Func<string, QuareTix.GeODin.JSONClasses.ObjectTypeTables>(this.ObjectTypeTables);
                // HelperClass receives the same delegate, so its code can ask the host control for
                // an object type's tables.
                QuareTix.GeODin.HelperClass.ObjectTypeTables = ConfigurationModel.ObjectTypeTablesFunction;

                // Parse3 turns the plugin node's connection string into the DBConnection of a
                // database named after that node.
                ConfigurationModel.GeODinDatabase = new QuareTix.GeODin.GeODinDatabase(ConfigurationModel.StartInformation.PluginNodeInfo.PluginNodeInfo_DB.Name) { DBConnection = QuareTix.GeODin.StructureClasses.DBConnection.Parse3(ConfigurationModel.StartInformation.PluginNodeInfo.PluginNodeInfo_DB.Connection) };

                // projects page
                ConfigurationModel.ProjectsPage.ParentControl = this;
                // Each load empties the page's row list before the page is shown.
                ConfigurationModel.ProjectsPage.ProjectRows.Clear();

                // objects page
                ConfigurationModel.ObjectsPage.ParentControl = this;
                ConfigurationModel.ObjectsPage.ObjectRows.Clear();

                // tables page
                ConfigurationModel.TablesPage.ParentControl = this;
                ConfigurationModel.TablesPage.TableRows.Clear();

                // export page
                ConfigurationModel.ExportPage.ParentControl = this;
                

                // ChangeLanguage_Click later casts this content to PageTemplate, so the frame is
                // expected to hold a page of that type.
                MainFrame.Content = ConfigurationModel.ProjectsPage;


            }
            catch (Exception ex)
            {
                // A failing step skips the remaining setup, and the error text is shown in a
                // message box instead of being passed to the host.
                MessageBox.Show(QuareTix.GeODin.HelperClass.WriteErrorToConsole(ex));
            }
        }

        private void Info_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Assembly assembly = Assembly.GetAssembly(typeof(MainControl));
                MessageBox.Show($"Version: {assembly.GetName().Version}");
            }
            catch (Exception ex)
            {
                MessageBox.Show(QuareTix.GeODin.HelperClass.WriteErrorToConsole(ex));
            }
        }

        private void Settings_Click(object sender, RoutedEventArgs e)
        {
            // SetLanguage only adds dictionaries, so clearing first leaves exactly one string
            // dictionary merged.
            this.Resources.Clear();
            this.Resources.MergedDictionaries.Clear();
            SetLanguage(ConfigurationModel.CultureTag);
        }

        private void ChangeLanguage_Click(object sender, RoutedEventArgs e)
        {
            // The menu item's Tag carries the culture tag.
            ConfigurationModel.CultureTag = (sender as MenuItem).Tag.ToString();
            // This appends another dictionary without clearing, and WPF searches the last merged
            // dictionary first, so the newest language wins.
            SetLanguage(ConfigurationModel.CultureTag);

            (MainFrame.Content as PageTemplate).SetLanguage(ConfigurationModel.CultureTag);

            CultureInfo ci = new CultureInfo(ConfigurationModel.CultureTag);

            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;
            // Setting the default cultures as well makes threads created later use the chosen
            // culture too.
            CultureInfo.DefaultThreadCurrentCulture = ci;
            CultureInfo.DefaultThreadCurrentUICulture = ci;
        }

        private void SetLanguage(string cultureTag)
        {
            ResourceDictionary dict = new ResourceDictionary();

            // Only the exact tag "de-DE" selects the German file; "de-AT" or "en-US" both load the
            // default StringResources.xaml.
            if (cultureTag == "de-DE")
            {
                dict.Source = new System.Uri("pack://application:,,,/ExportGeODinML;component/Resources/StringResources.de-DE.xaml");
            }
            else
            {
                dict.Source = new System.Uri("pack://application:,,,/ExportGeODinML;component/Resources/StringResources.xaml");
            }

            this.Resources.MergedDictionaries.Add(dict);
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Copies the box's checked state into the shared IncludeNull setting.
            ConfigurationModel.IncludeNull = (sender as CheckBox).IsChecked.Value;
        }

        public override double GetHeight()
        {
            return this.StandardHeight;
        }

        public override double GetWidth()
        {
            return this.StandardWidth;
        }
    }
}
