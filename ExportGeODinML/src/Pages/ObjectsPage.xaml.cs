/*
 * Lists the objects of every project ticked on the projects page, so the user can choose which
 * objects to export. The page instance is shared through ConfigurationModel, so Page_Loaded
 * rebuilds ObjectRows from the current project selection each time the page is shown. Back returns
 * through the frame journal, and Next opens the shared tables page.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using QuareTix.GeODin;
using ExportGeODinML.Classes;

namespace ExportGeODinML.Pages
{
	/// <summary>
	/// Interaction logic for ObjectsPage.xaml
	/// </summary>
	public partial class ObjectsPage : PageTemplate
	{
		private void Page_Loaded(object sender, RoutedEventArgs e)
		{
			try
			{
				this.SetLanguage(ConfigurationModel.CultureTag);

				// The same page instance is reused, so the rows are cleared on every load; without
				// this, coming back from the tables page would add each object a second time. Rows
				// the user had unticked come back selected.
				this.ObjectRows.Clear();
				this.dataGrid.ItemsSource = this.ObjectRows;

				foreach (var project in ConfigurationModel.ProjectsPage.ProjectRows)
				{
					if (project.IsSelected == true)
					{
						var geodinproject = ConfigurationModel.GeODinDatabase.Projects.Find(p => p.PRJ_NAME == project.Text);

						// Objects stay loaded on the project, so the database is read only the
						// first time a project is listed here. IncludeNull is passed through
						// unchanged.
						if (geodinproject.Objects.Count == 0)
						{
							QuareTix.GeODin.DatabaseCommunication.DatabaseReader.GetObjects(ConfigurationModel.GeODinDatabase, geodinproject, ConfigurationModel.IncludeNull);
						}

						foreach (var obj in geodinproject.Objects)
						{
							var row = new ObjectRow
							{
								IsSelected = true,
								ProjectName = geodinproject.PRJ_NAME,
								GEODINGUID = obj.GEODINGUID
							};

							// Each column is copied only when the object carries that field,
							// otherwise the row keeps null. For example, an object without ZCOORDE
							// leaves that cell empty.
							if (obj.Contains("LONGNAME") == true)
							{
								row.Longname = obj.LONGNAME;
							}
							if (obj.Contains("SHORTNAME") == true)
							{
								row.Shortname = obj.SHORTNAME;
							}
							if (obj.Contains("XCOORD") == true)
							{
								row.XCOORD = obj.XCOORD;
							}
							if (obj.Contains("YCOORD") == true)
							{
								row.YCOORD = obj.YCOORD;
							}
							if (obj.Contains("ZCOORDB") == true)
							{
								row.ZCOORDB = obj.ZCOORDB;
							}
							if (obj.Contains("ZCOORDE") == true)
							{
								row.ZCOORDE = obj.ZCOORDE;
							}

							this.ObjectRows.Add(row);
						}
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(HelperClass.WriteErrorToConsole(ex));
			}
		}

		public ObservableCollection<ObjectRow> ObjectRows { get; } = new ObservableCollection<ObjectRow>();
		
		public ObjectsPage()
		{
			InitializeComponent();
		}

		private void BackButton_Click(object sender, RoutedEventArgs e)
		{
			this.ParentControl.MainFrame.GoBack();
		}

		private void NextButton_Click(object sender, RoutedEventArgs e)
		{
			this.ParentControl.MainFrame.NavigationService.Navigate(ConfigurationModel.TablesPage);
		}
	}

	public class ObjectRow
	{
		public bool IsSelected { get; set; }
		public string ProjectName { get; set; }
		public string Longname { get; set; }
		public string Shortname { get; set; }
		public double? XCOORD { get; set; }
		public double? YCOORD { get; set; }
		public double? ZCOORDB { get; set; }
		public double? ZCOORDE { get; set; }
		public string GEODINGUID { get; set; }
	}
}
