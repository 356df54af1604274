using QuareTix.GeODin;
using QuareTix.GeODin.JSONClasses;
using ExportGeODinML.Pages;
using System;

namespace ExportGeODinML.Classes
{
	/// <summary>
	/// Static state shared by all wizard pages. Each page is built once here, so navigating back
	/// and forth returns the same instances and their row lists.
	/// </summary>
	public class ConfigurationModel
	{
		public static StartupInformation StartInformation { get; set; }

		/// <summary>
		/// If true, objects and info will be read though even if null-object does not exist
		/// </summary>
		public static bool IncludeNull { get; set; } = false;

		/// <summary>
		/// Page with all projects
		/// </summary>
		public static ProjectsPage ProjectsPage { get; set; } = new ProjectsPage();

		/// <summary>
		/// Page with all objects
		/// </summary>
		public static ObjectsPage ObjectsPage { get; set; } = new ObjectsPage();

		/// <summary>
		/// Page with all tables to export
		/// </summary>
		public static TablesPage TablesPage { get; set; } = new TablesPage();

		/// <summary>
		/// Page with all settings for export
		/// </summary>
		public static ExportPage ExportPage { get; set; } = new ExportPage();

		/// <summary>
		/// Function to get all fields of tables with ObjectType. No parameter required.
		/// Returns the structure as hierarchical structure with ObjectTypeList.
		/// </summary>
		public static Func<ObjectTypeList> ObjectTypeListFunction{ get; set; }

		/// <summary>
		/// Function to get all fields of a table without fields of subtables. Tablename is required as string.
		/// Returns the structure as hierarchical structure with ObjectTypeTables.
		/// </summary>
		public static Func<string, ObjectTypeTables> ObjectTypeTablesFunction { get; set; }

		/// <summary>
		/// Must be set before the projects page loads; the pages read projects and objects into it.
		/// </summary>
		public static GeODinDatabase GeODinDatabase { get; set; }

		/// <summary>
		/// "de-DE" selects German strings; any other value selects the default ones.
		/// </summary>
		public static string CultureTag { get; set; }
	}
}
