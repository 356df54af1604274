using System;
using ExportGeODinML.Classes;

namespace ExportGeODinML.Pages
{
	/// <summary>
	/// Page template for all other pages
	/// </summary>
	public class PageTemplate : System.Windows.Controls.Page
	{
		/// <summary>
		/// Parent page control
		/// </summary>
		public MainControl ParentControl { get; set; }

		/// <summary>
		/// Set language of page
		/// </summary>
		/// <param name="cultureTag">Tag of the culture info</param>
		public void SetLanguage(string cultureTag)
		{
			// Any tag other than "de-DE" gets the default string resources.
			var languageResource = new System.Windows.ResourceDictionary();

			if (cultureTag == "de-DE")
			{
				languageResource.Source = new Uri("pack://application:,,,/ExportGeODinML;component/Resources/StringResources.de-DE.xaml");
			}
			else
			{
				languageResource.Source = new Uri("pack://application:,,,/ExportGeODinML;component/Resources/StringResources.xaml");
			}

			// The dictionary of the language set before is replaced, so each page holds one.
			this.Resources.MergedDictionaries.Clear();
			this.Resources.MergedDictionaries.Add(languageResource);
		}
	}
}
