// The library's short example: exports the database that GEODIN_CONNECTION names to GeODinML or JSON,
// as the plug-in's export wizard does, or imports such a file into it.
using QuareTix.GeODin;
using QuareTix.GeODin.DatabaseCommunication;
using QuareTix.GeODin.JSONClasses;
using QuareTix.GeODin.StructureClasses;

if (args.Length != 2 || (args[0] != "export" && args[0] != "import"))
{
    Console.Error.WriteLine("usage: example export|import FILE (.geodinml or .json); GEODIN_CONNECTION names the database");
    return 2;
}
string connection = Environment.GetEnvironmentVariable("GEODIN_CONNECTION");
if (string.IsNullOrEmpty(connection))
{
    Console.Error.WriteLine("GEODIN_CONNECTION is not set, e.g. DriverID=PG;Server=127.0.0.1;Port=5432;Database=geodin;User_Name=geodin;Password=geodin");
    return 2;
}

// The host hands the plug-in its object type tables; here they are read from the files beside the program.
HelperClass.ObjectTypeTables = GeODinFunction.ObjectTypeTables;
int errors = 0;
DatabaseReader.ProcessError += (s, ex) => { errors++; Console.Error.WriteLine("error: " + HelperClass.WriteErrorToConsole(ex)); };
DatabaseReader.ProcessWarning += (s, text) => Console.WriteLine("warning: " + text);
DatabaseWriter.ProcessError += (s, ex) => { errors++; Console.Error.WriteLine("error: " + HelperClass.WriteErrorToConsole(ex)); };
DatabaseWriter.ProcessWarning += (s, text) => Console.WriteLine("warning: " + text);
DatabaseWriter.ProcessInformation += (s, text) => Console.WriteLine(text);

string file = args[1];
bool json = Path.GetExtension(file).Equals(".json", StringComparison.OrdinalIgnoreCase);
DBConnection dbConnection = DBConnection.Parse3(connection);

if (args[0] == "export")
{
    var database = new GeODinDatabase(dbConnection.Database) { DBConnection = dbConnection };
    // The nine data kinds of the plug-in's tables page
    TabType[] tables = { TabType.Samples, TabType.Boreholes, TabType.Backfills, TabType.Flushings, TabType.WellCasings,
        TabType.GroundDescription, TabType.SpecialFeatures, TabType.AdditionalInformations, TabType.ObjectMeasurements };
    DatabaseReader.GetProjects(database);
    foreach (GeODinProject project in database.Projects)
    {
        DatabaseReader.GetObjects(database, project);
        foreach (GeODinObject geodinObject in project.Objects)
            DatabaseReader.ReadObject(database, project, geodinObject, false, tables);
        Console.WriteLine($"project {project.PRJ_ID} {project.PRJ_NAME}: {project.Objects.Count} objects read");
    }
    if (json) HelperClass.SerializeGeODinToJSON(database, file);
    else HelperClass.SerializeGeODin(database, file);
    Console.WriteLine($"written {file}");
}
else
{
    string text = File.ReadAllText(file);
    // Merged into an empty model as an import does: samples without serial number take their RECID
    var database = new GeODinDatabase(dbConnection.Database) { DBConnection = dbConnection };
    database.Merge(json ? HelperClass.DeserializeJSON(text) : HelperClass.DeserializeXML(text));
    DatabaseReader.CompareDatabase(database);
    DatabaseWriter.UpdateDatabase(database);
    foreach (GeODinProject project in database.Projects)
        Console.WriteLine($"project {project.PRJ_ID} {project.PRJ_NAME}: {project.Objects.Count} objects imported");
}
Console.WriteLine(errors == 0 ? "done" : $"done with {errors} errors");
return errors == 0 ? 0 : 1;
