/*
 * Lets the user choose which kinds of data tables go into the export, from a fixed list of nine
 * kinds that are each ticked by default. Like the other pages, it is a single shared instance from
 * ConfigurationModel. Its TableRows therefore keep their ticks while the user moves Back to the
 * objects page or Next to the export page.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Navigation;
using QuareTix.GeODin;
using ExportGeODinML.Classes;

namespace ExportGeODinML.Pages
{
	/// <summary>
	/// Interaction logic for TablesPage.xaml
	/// </summary>
	public partial class TablesPage : PageTemplate
	{
		public ObservableCollection<TableRow> TableRows { get; } = new ObservableCollection<TableRow>();
		

		public TablesPage()
		{
			InitializeComponent();
		}

		private void BackButton_Click(object sender, RoutedEventArgs e)
		{
			this.ParentControl.MainFrame.GoBack();
		}

		private void NextButton_Click(object sender, RoutedEventArgs e)
		{
			this.ParentControl.MainFrame.NavigationService.Navigate(ConfigurationModel.ExportPage);
		}

		private void Page_Loaded(object sender, RoutedEventArgs e)
		{
			try
			{
				this.SetLanguage(ConfigurationModel.CultureTag);

				this.dataGrid.ItemsSource = this.TableRows;

				// The rows are seeded only on the first load; later loads keep the existing rows
				// and their IsSelected values.
				if (this.TableRows.Count == 0)
				{
					// DataType is fixed English text and does not come from the language
					// dictionary set above. TabType carries the table kind that the row stands
					// for.
					this.TableRows.Add(new TableRow { IsSelected = true, DataType = "Samples", TabType = TabType.Samples });
					this.TableRows.Add(new TableRow { IsSelected = true, DataType = "Borehole", TabType = TabType.Boreholes });
					this.TableRows.Add(new TableRow { IsSelected = true, DataType = "Backfill", TabType = TabType.Backfills });
					this.TableRows.Add(new TableRow { IsSelected = true, DataType = "Flushing", TabType = TabType.Flushings });
					this.TableRows.Add(new TableRow { IsSelected = true, DataType = "Casing", TabType = TabType.WellCasings });
					this.TableRows.Add(new TableRow { IsSelected = true, DataType = "Layer description", TabType = TabType.GroundDescription });
					this.TableRows.Add(new TableRow { IsSelected = true, DataType = "Well specials", TabType = TabType.SpecialFeatures });
					this.TableRows.Add(new TableRow { IsSelected = true, DataType = "1:n tables", TabType = TabType.AdditionalInformations });
					this.TableRows.Add(new TableRow { IsSelected = true, DataType = "Measurements", TabType = TabType.ObjectMeasurements });
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}
	}

	/// <summary>
	/// One grid row, made of the tick state, a text label and the table kind it names.
	/// </summary>
	public class TableRow
	{
		public bool IsSelected { get; set; }
		public string DataType { get; set; }
		public TabType TabType { get; set; }
	}
}
