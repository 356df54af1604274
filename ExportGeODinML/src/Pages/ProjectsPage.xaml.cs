/*
 * Fills a grid with the projects read from the GeODin database, all ticked by default. Its button
 * opens the shared objects page, which reads the selection from ProjectRows.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using QuareTix.GeODin;
using ExportGeODinML.Classes;

namespace ExportGeODinML.Pages
{
	/// <summary>
	/// Interaction logic for ProjectsPage.xaml
	/// </summary>
	public partial class ProjectsPage : PageTemplate
	{
		private void Page_Loaded(object sender, RoutedEventArgs e)
		{
			try
			{
				this.SetLanguage(ConfigurationModel.CultureTag);

				this.dataGrid.ItemsSource = this.ProjectRows;

				// The list is filled only once, so ticks the user changed survive leaving this
				// page and coming back to it.
				if(this.ProjectRows.Count == 0)
				{
					var projectId = ConfigurationModel.StartInformation.PluginNodeInfo.PluginNodeInfo_Project.ProjectID;
					// An empty project ID from the startup information is turned into null before
					// it is passed to GetProjects.
					projectId = string.IsNullOrEmpty(projectId) == true ? null : projectId;

					QuareTix.GeODin.DatabaseCommunication.DatabaseReader.GetProjects(ConfigurationModel.GeODinDatabase, ConfigurationModel.IncludeNull, projectId);
					foreach (var proj in ConfigurationModel.GeODinDatabase.Projects)
					{
						// The project name is the key that ObjectsPage later uses to find this
						// project again.
						this.ProjectRows.Add(new ProjectRow { IsSelected = true, Text = proj.PRJ_NAME });
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Collections of all projects
		/// </summary>
		public ObservableCollection<ProjectRow> ProjectRows { get; } = new ObservableCollection<ProjectRow>();
		
		
		public ProjectsPage()
		{
			InitializeComponent();
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				this.ParentControl.MainFrame.NavigationService.Navigate(ConfigurationModel.ObjectsPage);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}
	}

	public class ProjectRow
	{
		public bool IsSelected { get; set; }
		public string Text { get; set; }
	}
}
