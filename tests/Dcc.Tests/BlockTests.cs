/*
 * Each test works on a fresh PlatformHost project that holds drive Drive_3 with drive objects
 * Axis_1 and Axis_2. Charts come from the drive object's ChartContainerRole, blocks from
 * Common.Create on a chart role, and pins from the block's Pins relation. All role commands pass
 * through Send to DccJobTests.Send, with Action packing name/value pairs under "Parameters".
 * Host-level work (compile, copy/paste, dialog answers) is done through text commands given to
 * m_Host.Run, whose output the tests search with Contains.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Bico;
using Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;
using Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement;
using Siemens.MC.Drives.Dcc.Openness;
using Siemens.MC.Drives.Dcc.Openness.DccExceptions;
using Siemens.MC.Drives.Dcc.Openness.Roles;
using Siemens.Welrator.ES.Interfaces;
using Xunit;

namespace Dcc.Tests
{
    /// <summary>
    /// DCC blocks of the standard block library (installed beside PlatformHost): a drive object's chart gets blocks,
    /// their pins values, connections and parameters through the chart's API roles, as RoleProviderDlc makes them
    /// behind the licence check; the device is compiled through PlatformHost.
    /// </summary>
    public class BlockTests
    {
        /// <summary>
        /// xUnit builds a new class instance per test, so every test gets its own host and project.
        /// </summary>
        private readonly PlatformHost.Host m_Host;

        public BlockTests()
        {
            // A new GUID folder under the temp path keeps each test's project files apart from
            // those of other runs.
            m_Host = PlatformHost.Host.Start(AppDomain.CurrentDomain.BaseDirectory, Path.Combine(Path.GetTempPath(), "Dcc.Tests", Guid.NewGuid().ToString()));
            m_Host.Run("Siemens.MC.Drives.Acx.AddDrive name=Drive_3 driveObjects:strings=Axis_1,Axis_2");
        }

        /// <summary>
        /// Looked up by path on every access, not cached.
        /// </summary>
        private ICoreObject Axis1 => m_Host.Find("Drive_3/Axis_1");

        private ICoreObject Axis2 => m_Host.Find("Drive_3/Axis_2");

        [Fact]
        public void Blocks_OfTheStandardLibrary_AreInsertedBehindTheLicence_TheFreeChartRoleRefusesThem()
        {
            ChartRole chart = NewChart("Ramp");
            // The FreeChartRole wraps the same chart object but refuses the create. The refusal is
            // returned in the result's Exception, not thrown.
            Assert.IsType<DccLicenseUnavailableException>(Send(new FreeChartRole(chart.DccObject, m_Host.WorkingContext), "Common.Create", "AggregationName", "Blocks", "Initializer", Type("LIM")).Exception);

            var limiter = Assert.IsType<DccBlockRole>(Send(chart, "Common.Create", "AggregationName", "Blocks", "Initializer", Type("LIM")).ReturnValue);
            // The first LIM block in a chart gets the name lim_1.
            Assert.Equal("lim_1", limiter["Name"].PropertyValue);
            Assert.Equal(new[] { "X", "LU", "LL", "Y", "QU", "QL" }, Pins(limiter).Select(pin => pin["Name"].PropertyValue));
            // Pin index 2 is LL by the order asserted just above, and its start value is -1.0f.
            Assert.Equal(-1.0f, Pins(limiter)[2]["Value"].PropertyValue);
            UBlockType type = new UBlock(limiter.DccObject.PeelAs<UBlock>().VariableRoot).UBlockType;
            Assert.Equal("dcblib_SINAMICS_General", type.LibraryName);
            Assert.Equal("V 5.6.0", type.VersionString);

            // An unknown block type creates nothing, and its reason appears in the exception
            // message.
            Assert.Contains("DccImportBlockTypeNotFound: PID", Send(chart, "Common.Create", "AggregationName", "Blocks", "Initializer", Type("PID")).Exception.Message);
        }

        [Fact]
        public void Pins_TakeValuesOfTheirDataType_AndAreConnected()
        {
            ChartRole chart = NewChart("Gain");
            List<DccPinRole> add = Pins(Block(chart, "ADD"));
            List<DccPinRole> mul = Pins(Block(chart, "MUL"));

            // A float value on a float input is accepted and read back unchanged.
            Assert.Equal(CommandReturnCodes.Success, Send(add[0], "Common.SetProperty", "Name", "Value", "Value", 2.5f).ReturnCode);
            Assert.Equal(2.5f, add[0]["Value"].PropertyValue);
            // The same value given as a string is refused for the pin's data type.
            Assert.Contains("Openness_Error_InvalidTypeForPin", Send(add[1], "Common.SetProperty", "Name", "Value", "Value", "2.5").Exception.Message);

            // ADD's pin 2 is used as the connection source and MUL's pin 0 as its target.
            Assert.IsType<DccConnectionRole>(Action(add[2], "Openness.Connect", "partner", mul[0]).ReturnValue);
            Assert.Single(mul[0].GetRelatedObjects(new[] { "Connections" }, null, null, null, BrowsableCollectionBehavior.Default).Cast<object>());
            // Once connected, the input's Value reads as null.
            Assert.Null(mul[0]["Value"].PropertyValue); // a connected input shows no value of its own
        }

        [Fact]
        public void Publish_MakesAPinADccParameterOfTheDriveObject_AsABicoParameterToo_AndUnpublishRemovesIt()
        {
            DccPinRole q = Pins(Block(NewChart("Torque"), "AND"))[2]; // a BOOL output: the parameter's values are uint
            // The manager reads Axis_1's DCC parameters, so after each action it shows whether
            // 21520 is defined there.
            var parameters = new ParameterManager(m_Host.WorkingContext, Axis1);

            // Action turns these arguments into the pairs ("parameterNumber", 21520) and
            // ("setAsBico", true).
            Assert.IsType<DccParameterRole>(Action(q, "Openness.Publish", "parameterNumber", 21520, "setAsBico", true).ReturnValue);
            UBlockPin pin = q.DccObject.PeelAs<UBlockPin>();
            Assert.True(pin.IsPublished && pin.IsBico);
            Assert.True(parameters.IsParameterAlreadyDefined(21520));

            Assert.Equal(CommandReturnCodes.Success, Action(q, "Openness.Unpublish").ReturnCode);
            Assert.False(parameters.IsParameterAlreadyDefined(21520));
        }

        [Fact]
        public void Bico_APinIsInterconnectedWithADriveParameter_TheUsersChoiceInTheHostsDialog()
        {
            // the drive parameter: the published output of a chart on the other drive object, a BICO source (r21520 of Axis_2)
            Action(Pins(Block(NewChart("Setpoint", Axis2), "MUL"))[2], "Openness.Publish", "parameterNumber", 21520, "setAsBico", true);
            DccPinRole x = Pins(Block(NewChart("Ramp"), "ADD"))[0];
            UBlockPin pin = x.DccObject.PeelAs<UBlockPin>();

            // the dialog closed without a choice leaves the pin as it was
            OpenBicoControl(pin);
            Assert.False(pin.IsPublished);

            // The answer is registered before the second OpenBicoControl, which consumes it.
            // Giving the answer after the call would leave the pin unchanged again.
            m_Host.Run("Siemens.MC.Drives.Acx.AnswerBicoDialog parameter=21520 @Drive_3/Axis_2");
            OpenBicoControl(pin);

            Assert.True(pin.IsPublished && pin.IsBico);
            // The lookup uses the input's parameter number, which the pin only has after
            // publishing. The result pairs the source drive object with its parameter.
            var source = DriveHost.Services.GetDriveObjectAs<IDccBicoServerAdapter>(Axis1).GetSourceParameterConnectedToSync(Axis1, new DccParameterIdentifier(pin.ParameterNumber.Value));
            Assert.Same(Axis2, source.Item1);
            Assert.Equal(21520, source.Item2.DccParameterIdentifier.ParameterNumber);
        }

        [Fact]
        public void Bico_AnInterconnectionMadeFromTheUsersChoice_EndsTheCommandAsASuccess()
        {
            Action(Pins(Block(NewChart("Setpoint", Axis2), "MUL"))[2], "Openness.Publish", "parameterNumber", 21520, "setAsBico", true);
            UBlockPin pin = Pins(Block(NewChart("Ramp"), "ADD"))[0].DccObject.PeelAs<UBlockPin>();

            m_Host.Run("Siemens.MC.Drives.Acx.AnswerBicoDialog parameter=21520 @Drive_3/Axis_2");
            Assert.Equal(CommandReturnCodes.Success, OpenBicoControl(pin).ReturnCode);
        }

        [Fact]
        public void Connect_OfABicoOutputToAPublishedInputOfAnotherChart_BecomesTheirBicoInterconnection()
        {
            DccPinRole y = Pins(Block(NewChart("Setpoint"), "MUL"))[2];
            DccPinRole x = Pins(Block(NewChart("Ramp"), "ADD"))[0];
            // y is published as the BICO source 21530. x is published as 21540 without BICO, and
            // the connection below is what turns x into BICO.
            Action(y, "Openness.Publish", "parameterNumber", 21530, "setAsBico", true);
            Action(x, "Openness.Publish", "parameterNumber", 21540, "setAsBico", false);

            Assert.IsType<DccConnectionRole>(Action(y, "Openness.Connect", "partner", x).ReturnValue);

            // DCC's connection hook made the input a BICO parameter and interconnected it in the drive's BICO server
            Assert.True(x.DccObject.PeelAs<UBlockPin>().IsBico);
            // Both charts belong to Axis_1, so the source of 21540 is Axis_1's own 21530.
            var source = DriveHost.Services.GetDriveObjectAs<IDccBicoServerAdapter>(Axis1).GetSourceParameterConnectedToSync(Axis1, new DccParameterIdentifier(21540));
            Assert.Same(Axis1, source.Item1);
            Assert.Equal(21530, source.Item2.DccParameterIdentifier.ParameterNumber);
        }

        [Fact]
        public void Compile_OfChartsWithBlocks_StoresTheirYdbFilesAndTheSharedFiles_AndStopsAtThePlaceholderChart()
        {
            ChartRole chart = NewChart("Speed");
            List<DccPinRole> add = Pins(Block(chart, "ADD"));
            // Wires ADD's pin 2 to MUL's pin 0, so the compiled chart has two blocks and one
            // connection.
            Action(add[2], "Openness.Connect", "partner", Pins(Block(chart, "MUL"))[0]);

            string compiled = m_Host.Run("OnlineService.Compile @Drive_3");

            Assert.Contains("feedback: Information: Compile_Info_Success: Speed", compiled);
            Assert.Contains("result: Failed", compiled); // the placeholder chart lies in the installed encrypted package
            // Axis_1 must have exactly one chart part. Its compilation result becomes a map from
            // file path to file bytes.
            var results = DriveHost.Services.GetDriveObjectAs<IDccParameterManager>(Axis1).GetCompilationResult(Assert.Single(DriveHost.Services.GetDriveObjectAs<DccChartDoPartManager>(Axis1).Parts).Part)
                .ToDictionary(result => result.Key, result => result.Value.ReadToArray());
            // Finds the single entry under CFOCON\ whose path ends with \<name>. Single throws
            // when the file is missing or appears more than once.
            byte[] Ydb(string name) => results.Single(result => result.Key.StartsWith("CFOCON\\") && result.Key.EndsWith("\\" + name)).Value;

            // The chart's blocks read back as the know-how protection reads a chart's YDB files, with the library.
            DcbLibrary library = StandardDcbLibraryProvider.GetStandardLibrary(m_Host.WorkingContext, ((UChart)chart.DccObject).UChartContainer.DomainObject).Library;
            var read = new Siemens.MC.Drives.Dcc.Ydb.YdbHandler(new List<DcbLibrary> { library }, Ydb("ACTIVATE.YDB"), Ydb("INST_STRUCT.YDB"), Ydb("GROUPS.YDB"), Ydb("CREATION.YDB"), Ydb("CONNECT.YDB"));
            // One instance type index per block. The indexes are sorted, so block order does not
            // matter.
            Assert.Equal(new uint[] { 1, 2 }, read.Chart.Blocks.Select(block => block.InstanceTypeIndex).OrderBy(id => id));

            // The used block types, as the schemas installed with the compile describe them; the charts' export; the compatibility stamp.
            var used = System.Xml.Linq.XDocument.Parse(System.Text.Encoding.UTF8.GetString(results["CFOCON\\PROJECT.XML"]).TrimStart('\uFEFF'));
            // Each used block type appears as an element named Common. The names are sorted before
            // comparing.
            Assert.Equal(new[] { "ADD", "MUL" }, used.Descendants().Where(e => e.Name.LocalName == "Common").Select(e => (string)e.Attribute("Name")).OrderBy(n => n));
            using (var export = new ZipArchive(new MemoryStream(results["CFOCON\\TIADCC\\DO_002.DCC"])))
            {
                Assert.Contains("Charts/ChartData_Speed.xml", export.Entries.Select(entry => entry.FullName));
            }
            // The literal "\\n" means a backslash and an n, not a line break.
            Assert.Equal("17.00.00.00;17.00.00.00;\\n", System.Text.Encoding.UTF8.GetString(results["CFOCON\\TIADCC\\DCCESINFO.TXT"]));
            Assert.DoesNotContain(results.Keys, key => key.Contains("INFO_001"));
        }

        [Fact]
        public void Copy_OfAChartWithBlocks_IsPastedWithTheBlocksAndTheirConnection()
        {
            ChartRole chart = NewChart("Speed");
            Action(Pins(Block(chart, "ADD"))[2], "Openness.Connect", "partner", Pins(Block(chart, "MUL"))[0]);

            // Copy addresses the chart by its path under ResourceData2, while paste targets
            // FunctionChartsFolder. Both are checked only for "result: Success" in the output.
            Assert.Contains("result: Success", m_Host.Run("Common.Copy @Drive_3/Axis_1/ResourceData2/Speed"));
            Assert.Contains("result: Success", m_Host.Run("Common.Paste @Drive_3/Axis_1/FunctionChartsFolder"));
            // The pasted chart gets the suffix _1, and exactly one chart may carry that name.
            RoleBase copy = Related(Container(Axis1), "Charts").Single(role => (string)role["Name"].PropertyValue == "Speed_1");
            List<DccBlockRole> blocks = Related(copy, "Blocks").Cast<DccBlockRole>().ToList();
            // The blocks keep their names, because names only need to be unique within their
            // chart.
            Assert.Equal(new[] { "add_1", "mul_1" }, blocks.Select(block => block["Name"].PropertyValue));
            // blocks[1] is mul_1. Its first pin must carry the copied connection, exactly once.
            Assert.Single(Related(Pins(blocks[1])[0], "Connections"));
        }

        [Fact]
        public void Library_BehindTheStudioSignatureCheck_IsImportedIntoTheProjectLibrary()
        {
            CommandResult result = ImportLibrary("UnsignedLibrary", out DcbLibrary library);

            // The import reports CommandReturnCodes.Ok, and its return value is the library's core
            // object.
            Assert.Equal(CommandReturnCodes.Ok, result.ReturnCode);
            var imported = new ULibrary((ICoreObject)result.ReturnValue);
            Assert.Equal("MyBlocks", imported.OaDescriptor.LibraryName);
            Assert.Equal("ADD_MY", Assert.Single(imported.GetDefinedDcbTypeVerObjects()).DcbTypeName);
            Assert.True(LibraryHelpers.IsLibraryImported(LibraryHelpers.GetLibrarySystemTypeSystemFolder(LibraryHelpers.GetLibraryData(m_Host.RootObject.Context)), library.OaDescriptor));
            // After import, the library is both in the project's system type folder and known to
            // ExtensionDcbLibraryProvider.
            Assert.True(ExtensionDcbLibraryProvider.Instance.Contains(library));
        }

        [Fact]
        public void Blocks_OfAnImportedLibrary_AreInserted_AndPlacingABlockOfItsOtherVersionUpdatesThemToIt()
        {
            ImportLibrary("UnsignedLibrary", out DcbLibrary library);
            Assert.Equal(new ushort[] { 73, 74 }, library.SdOaInfo.SupportedSinamicsTypeIdsList); // the devices the package's description names
            ChartRole chart = NewChart("Sum");
            // The library name picks which library's ADD_MY is placed.
            var add = (DccBlockRole)Send(chart, "Common.Create", "AggregationName", "Blocks", "Initializer",
                new Dictionary<string, object> { ["BlockType"] = "ADD_MY", ["LibraryName"] = "MyBlocks" }).ReturnValue;
            // A local function that reads the block's type anew on each call, so later calls see
            // the updated version.
            UBlockType Type() => new UBlock(add.DccObject.PeelAs<UBlock>().VariableRoot).UBlockType;
            Assert.Equal("MyBlocks V 1.0.0", Type().LibraryName + " " + Type().VersionString);

            // version 1.1's ADD_MY (its new input X3 listed after its two outputs) copied in the library and pasted into the
            // chart, as the chart editor pastes into its partition
            ICoreObject version11 = new ULibrary((ICoreObject)ImportLibrary("UnsignedLibrary_V1.1", out _).ReturnValue).GetDefinedDcbTypeVerObjects().Single().CoreObject;
            var clipboard = (IClipboardService)m_Host.WorkingContext.DlcManager.Load(ClipboardUtility.ClipboardDlcId);
            IFormatterCache copy = clipboard.CreateFormatterCache();
            ((IClipboardSource)version11.GetCoreService(typeof(IClipboardSource))).ProvideCopyData(copy, false);
            clipboard.SetClipboardData(copy.SharedDataObject);
            UChart sum = (UChart)chart.DccObject;
            // The paste target is the first partition linked to the chart's CFC body.
            var partition = (Siemens.Welrator.FunctionCharts.Editor.Interfaces.IWiringEditorDiagram)sum.CfcBody.EnumerateLinkedObjects(Siemens.Welrator.FunctionCharts.Logic.Interfaces.DomainObjectIds.Cfc.Relations.Partitions).First();
            var processor = (CommandProcessor)m_Host.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
            // Each call creates a new Common.Paste command, so the paste can be tried a second
            // time.
            CommandResult Paste() => partition.GetClipboardTarget().DoPasteExecute(processor.CreateCommand("Common.Paste", new System.Collections.ArrayList { partition }, new NameObjectCollection()));

            // the library update asks the user: declined (the message box left unanswered), nothing changes; confirmed, the
            // chart's block moves to version 1.1 and the placed block is its second one
            Assert.NotEqual(CommandReturnCodes.Success, Paste().ReturnCode);
            Assert.Equal("V 1.0.0", Type().VersionString);
            // The host's text command answers the next message box with OK, so the second paste
            // goes ahead.
            m_Host.Run("confirm OK");
            Assert.Equal(CommandReturnCodes.Success, Paste().ReturnCode);

            Assert.Equal("V 1.1.0", Type().VersionString);
            // The same block role now lists X3 among the inputs, before Y and Q.
            Assert.Equal(new[] { "X1", "X2", "X3", "Y", "Q" }, Pins(add).Select(pin => pin["Name"].PropertyValue));
            // The existing block keeps the name add_my_1, and the pasted block becomes add_my_2.
            Assert.Equal(new[] { "add_my_1", "add_my_2" }, sum.Blocks.Select(block => block.Name));
        }

        /// <summary>
        /// A library folder of the examples zipped, parsed as LibraryHelpers.LoadStudioLibrary parses it once its checks have
        /// passed, and imported as DcbLibraryImporter.ImportDcbLibrary then imports it.
        /// </summary>
        private CommandResult ImportLibrary(string folder, out DcbLibrary library)
        {
            string source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Dcc", folder);
            // The zip made from the example folder is the file path handed to the importer. The
            // XML and INI are read straight from the unzipped folder.
            string file = DccJobTests.Zip(folder);
            using (var xml = new MemoryStream(File.ReadAllBytes(Path.Combine(source, "MyBlocks.xml"))))
            using (var iniStream = File.OpenRead(Path.Combine(source, "MyBlocks.ini")))
            {
                var ini = new DcbLibraryIniFile(iniStream);
                // The major and minor version and the OA name come from the INI file, and the
                // library is parsed as a non-standard one.
                var parser = new DcbLibraryParser(xml, isStandardLibrary: false, ini.MajorVersion, ini.MinorVersion, ini.OaName);
                Assert.Equal(DcbParserResult.Success, parser.Result);
                library = parser.DcbLibrary;
            }
            // Looks up the non-public static overload by its exact parameter types. If the
            // signature changes, GetMethod returns null and Invoke throws a
            // NullReferenceException. Exceptions from inside the method reach the caller wrapped
            // in a TargetInvocationException.
            var import = typeof(DcbLibraryImporter).GetMethod("ImportLibrary", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static, null,
                new[] { typeof(IWorkingContext), typeof(string), typeof(ICoreObject), typeof(DcbLibrary) }, null);
            return (CommandResult)import.Invoke(null, new object[] { m_Host.WorkingContext, file, LibraryHelpers.GetLibraryData(m_Host.RootObject.Context), library });
        }

        /// <summary>The chart editor's BICO command on a pin (the host's dialog answers it).</summary>
        private CommandResult OpenBicoControl(UBlockPin pin)
        {
            var processor = (CommandProcessor)m_Host.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
            // The command gets the pin's domain object as its target. ViewId names the wiring
            // editor view, as the chart editor would pass it.
            return processor.Execute(processor.CreateCommand("Siemens.MC.Drives.Dcc.DccLogic.DccOpenBicoControl", new System.Collections.ArrayList { pin.DomainObject },
                new NameObjectCollection { { "ViewId", "Siemens.MC.Drives.Dcc.DccLogic.SinamicsTarget.CfcEditor.WiringEditor" } })).CommandResult;
        }

        /// <summary>A new chart of a drive object (the first one unless given), made through its licensed chart container role.</summary>
        private ChartRole NewChart(string name, ICoreObject driveObject = null)
        {
            // Fails the test when Common.Create does not return a ChartRole, for example when the
            // result carries an exception instead.
            return Assert.IsAssignableFrom<ChartRole>(Send(Container(driveObject ?? Axis1), "Common.Create", "AggregationName", "Charts", "Initializer", new Dictionary<string, object> { ["Name"] = name }).ReturnValue);
        }

        private ChartContainerRole Container(ICoreObject driveObject)
        {
            // The compound factory comes from the DLC responsible for this drive object. A new
            // container role, behind the availability proxy, is built on every call.
            var factory = Siemens.Automation.Basics.Extensions.BasicsExtensions.GetService<CompoundFactory>(ESAdapterUtility.LoadResponsibleBoundaryComponentFactoryDlc(m_Host.WorkingContext, driveObject));
            return new ChartContainerRole(new ChartContainerAvailabilityProxy(factory.CreateDriveObject(driveObject, null)), m_Host.WorkingContext);
        }

        /// <summary>
        /// If the create fails, ReturnValue is null, this returns null, and the next Pins call
        /// fails.
        /// </summary>
        private DccBlockRole Block(ChartRole chart, string type) => (DccBlockRole)Send(chart, "Common.Create", "AggregationName", "Blocks", "Initializer", Type(type)).ReturnValue;

        private static Dictionary<string, object> Type(string name) => new Dictionary<string, object> { ["BlockType"] = name };

        /// <summary>
        /// Pins keep the relation's order, which is what the index-based tests (add[2], mul[0])
        /// depend on.
        /// </summary>
        private static List<DccPinRole> Pins(DccBlockRole block) => Related(block, "Pins").Cast<DccPinRole>().ToList();

        private static IEnumerable<RoleBase> Related(RoleBase role, string relation) => role.GetRelatedObjects(new[] { relation }, null, null, null, BrowsableCollectionBehavior.Default).Cast<RoleBase>();

        /// <summary>An API action on the role, its parameters as the Openness layer hands them on.</summary>
        private CommandResult Action(RoleBase role, string commandId, params object[] parameters)
        {
            var pairs = new List<KeyValuePair<string, object>>();
            // Parameters alternate between name and value. An odd count throws
            // IndexOutOfRangeException at parameters[i + 1], and no parameters give an empty list,
            // as Unpublish uses.
            for (int i = 0; i < parameters.Length; i += 2)
            {
                pairs.Add(new KeyValuePair<string, object>((string)parameters[i], parameters[i + 1]));
            }
            // The pairs are sent as the single argument "Parameters", in the form the Openness
            // layer passes them on.
            return Send(role, commandId, "Parameters", pairs);
        }

        private CommandResult Send(RoleBase role, string commandId, params object[] arguments) => DccJobTests.Send(m_Host, role, commandId, arguments);
    }
}
