/*
 * Checks the client side of the host's JSON answers: unwrapping a TGClass result from its envelope
 * and the errors for empty, error or mismatched answers. It also covers a system data request over
 * HTTP with and without login, table look-ups in ObjectTypeTables, and code look-ups in a
 * dictionary. Each answer is a JSON object whose single key names the class of its content.
 * Hand-written answers and a local HTTP listener take the host's place.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using QuareTix.ElriMex.JSONClasses;
using QuareTix.GeODin;
using QuareTix.GeODin.JSONClasses;
using QuareTix.GeODin.JSONClasses.GeODinDictionary;
using Xunit;
using Lang = QuareTix.GeODin.JSONClasses.Language;

namespace QuareTix.Tests
{
    public class HostAnswerTests
    {
        /// <summary>
        /// GetTGClassData reads the value under the key that matches its type argument.
        /// </summary>
        const string Result = """{"TGClass_SystemDataActionResult":{"Success":true,"ResultMessage":"done"}}""";
        /// <summary>
        /// The envelope GeODinError maps, carrying a code, a message and the request that failed.
        /// </summary>
        const string Error = """{"jSONGeODinError":{"code":3,"errormessage":"No such table","sourcerequest":"SystemData"}}""";

        [Fact]
        public void GetTGClassData_WrappedClass_GivesIt()
        {
            Assert.Equal("done", HelperClass.GetTGClassData<TGClass_SystemDataActionResult>(Result).ResultMessage);
            Assert.Equal("done", GeODinJSONObject.GetTGClassData<TGClass_SystemDataActionResult>(Result).ResultMessage);
        }

        /// <summary>
        /// Both readers fail on {} the same way. On an error answer, HelperClass surfaces the
        /// host's errormessage, while GeODinJSONObject only reports that the key does not match the
        /// class, as it does for any other class key.
        /// </summary>
        [Theory]
        [InlineData(true, "{}", "Could not parse empty JSON to TGClass_SystemDataActionResult")]
        [InlineData(true, Error, "No such table")]
        [InlineData(false, "{}", "Could not parse empty JSON to TGClass_SystemDataActionResult")]
        [InlineData(false, Error, "Can not parse jSONGeODinError to class TGClass_SystemDataActionResult")]
        [InlineData(false, """{"TGClass_ObjectTypes":[]}""", "Can not parse TGClass_ObjectTypes to class TGClass_SystemDataActionResult")]
        public void GetTGClassData_EmptyErrorOrOtherClass_Throws(bool helper, string json, string message)
        {
            Exception ex = Assert.ThrowsAny<Exception>(() => helper
                ? HelperClass.GetTGClassData<TGClass_SystemDataActionResult>(json)
                : GeODinJSONObject.GetTGClassData<TGClass_SystemDataActionResult>(json));
            Assert.Equal(message, ex.Message);
        }

        [Theory]
        [InlineData(null, null, "/SystemData?RequestData=SystemStati&STATUS_CODE=7 ")]
        [InlineData("geo", "pw", "/login Basic Z2VvOnB3|/SystemData?RequestData=SystemStati&STATUS_CODE=7 Bearer tok42")]
        public async Task GetSystemData_AsksTheServer(string user, string password, string expected)
        {
            // Binding port 0 lets the system pick a free port, and the probe is stopped so
            // HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            var seen = new List<string>();
            Task server = Task.Run(() =>
            {
                // Without a user only the data request arrives; with one, a /login request comes
                // first.
                for (int i = user == null ? 1 : 2; i > 0; i--)
                {
                    HttpListenerContext context = listener.GetContext();
                    seen.Add(context.Request.RawUrl + " " + context.Request.Headers["Authorization"]);
                    // /login answers with the token, and any other path with the result envelope.
                    byte[] body = Encoding.UTF8.GetBytes(context.Request.Url.AbsolutePath == "/login" ? "tok42" : Result);
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            });

            // STATUS_CODE goes into the query string after RequestData=SystemStati. With a user,
            // the login request carries Basic authorization and the data request the returned
            // token as Bearer, as the expected lines show.
            var result = GeODinJSONObject.GetSystemData<TGClass_SystemDataActionResult>($"http://127.0.0.1:{port}", "SystemStati",
                new Dictionary<string, string> { { "STATUS_CODE", "7" } }, user, password);

            // The bounded wait makes a missing request fail the test instead of hanging it.
            await server.WaitAsync(TimeSpan.FromSeconds(5));
            Assert.True(result.Success);
            Assert.Equal(expected, string.Join("|", seen));
        }

        /// <summary>
        /// Type picks by Tab_Type alone (LOC_LAY, listed before LOC_UGL) and gives null when no
        /// table has the type. Exact needs the options to equal the given set: B alone matches
        /// nothing, and no options matches LOC_PRB0, whose Tab_Opt is 0. All needs the table to
        /// have the given options. Inv gives P from LOC_PRB, though LOC_PRB0 comes first without
        /// one.
        /// </summary>
        [Theory]
        [InlineData("Type", TabType.GroundDescription, "LOC_LAY")]
        [InlineData("Type", TabType.Screens, null)]
        [InlineData("Exact", TabType.GroundDescription, "LOC_UGL", TabOpt.B, TabOpt.H, TabOpt.Z)]
        [InlineData("Exact", TabType.GroundDescription, null, TabOpt.B)]
        [InlineData("Exact", TabType.Samples, "LOC_PRB0")]
        [InlineData("All", TabType.GroundDescription, "LOC_UGL", TabOpt.Z)]
        [InlineData("All", TabType.GroundDescription, "LOC_LAY", TabOpt.B, TabOpt.H)]
        [InlineData("Inv", TabType.Samples, "P")]
        [InlineData("Inv", TabType.General, null)]
        public void ObjectTypeTables_LookUpByTabTypeAndTabOpt(string how, TabType type, string expected, params TabOpt[] opts)
        {
            var tables = JsonConvert.DeserializeObject<ObjectTypeTables>("""
                {"TGClass_TableStructures":[
                 {"StructureDescriptor":"LOC_GEN","Description":{"Tab_Type":1,"Tab_Opt":1}},
                 {"StructureDescriptor":"LOC_LAY","Description":{"Tab_Type":2,"Tab_Opt":257}},
                 {"StructureDescriptor":"LOC_UGL","Description":{"Tab_Type":2,"Tab_Opt":1281}},
                 {"StructureDescriptor":"LOC_PRB0","Description":{"Tab_Type":9,"Tab_Opt":0}},
                 {"StructureDescriptor":"LOC_PRB","Description":{"Tab_Type":9,"Tab_Opt":1,"Tab_InvestigationType":"P"}}]}
                """);

            Assert.Equal(expected, how switch
            {
                "Type" => tables.GetStructureDescriptorByTabType(type),
                "Exact" => tables.GetStructureDescriptorByTabType(type, opts),
                "All" => tables.GetStructureDescriptorByTabTypeAndTabOpts(type, opts),
                _ => tables.GetInvestigationTypeByTabType(type)
            });
        }

        /// <summary>
        /// G has German and English localized texts; S has only its DIN4023 Long text.
        /// </summary>
        static readonly TGClass_Dictionary Soil = GeODinJSONObject.GetTGClassData<TGClass_Dictionary>("""
            {"TGClass_Dictionary":{"Description":{"Descriptor":"SOIL","DisplayName":"Soil","DefaultStandard":"DIN4023"},"Codes":[
             {"Code":"G","CodeDefs":[{"CodeStandard":"DIN4023","Long":"Kies","Long_LocalizeStrings":[{"Language":"German","Content":"Kies"},{"Language":"English","Content":"gravel"}]}]},
             {"Code":"S","CodeDefs":[{"CodeStandard":"DIN4023","Long":"Sand"}]}]}}
            """);

        [Fact]
        public void Dictionary_ValuesAndKeys()
        {
            Assert.Equal("Kies", Soil.GetValue(CodeStandard.DIN4023, Lang.German, "G"));
            // Without a language the default lookup gives English here, and S, lacking localized
            // strings, gives its Long text in German.
            Assert.Equal("gravel", Soil.GetDefaultValue("G"));
            Assert.Equal("Sand", Soil.GetDefaultValue(Lang.German, "S"));
            // The key is found from a localized text as well as from Long.
            Assert.Equal("G", Soil.GetKey(CodeStandard.DIN4023, "gravel"));
            Assert.Equal("G", Soil.GetDefaultKey("Kies"));
        }

        /// <summary>
        /// X is no code and NENNORM is not among the code's standards. S holds Sand only as its
        /// Long text, with no localized strings, and the key lookup for it must fail.
        /// </summary>
        [Theory]
        [InlineData("Value", CodeStandard.DIN4023, "X")]
        [InlineData("Value", CodeStandard.NENNORM, "G")]
        [InlineData("Key", CodeStandard.DIN4023, "Sand")]
        [InlineData("Key", CodeStandard.NENNORM, "gravel")]
        public void Dictionary_NotFound_ThrowsWithNameAndDictionary(string how, CodeStandard standard, string text)
        {
            Exception ex = Assert.ThrowsAny<Exception>(() => how == "Value" ? Soil.GetValue(standard, Lang.English, text) : Soil.GetKey(standard, text));
            // The message must name both the missing text and the dictionary's DisplayName.
            Assert.Contains(text, ex.Message);
            Assert.Contains("Soil", ex.Message);
        }

        /// <summary>
        /// Descriptors are compared case-sensitively.
        /// </summary>
        [Theory]
        [InlineData("SOIL", true)]
        [InlineData("soil", false)]
        public void DictionaryRegistration_Exists(string descriptor, bool expected)
        {
            var registration = GeODinJSONObject.GetTGClassData<TGClass_DictionaryRegistration>("""{"TGClass_DictionaryRegistration":{"RegistrationItems":[{"Descriptor":"ROCK"},{"Descriptor":"SOIL"}]}}""");
            Assert.Equal(expected, registration.Exists(descriptor));
        }
    }
}
