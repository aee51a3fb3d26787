/*
 * Tests of the DCC jobs, each on a fresh PlatformHost.Host started from the test output folder
 * with a new temporary project, holding Drive_1 with drive objects Servo_1 and Servo_2. xUnit
 * creates a new instance for each test, so the constructor's host and project are never shared
 * between tests. Some tests run script lines through the host and check the text it returns
 * ("result:", "error:", "feedback:" lines) or the project tree. Others build the logic classes
 * directly as their callers would, then check drive object parts, parameter numbers, charts and
 * logged feedback. Example input is read from the Dcc folder beside the test assembly, and Zip
 * packs an example folder into a temporary zip.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Export;
using Siemens.MC.Drives.Dcc.DccLogic.Import;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;
using Siemens.MC.Drives.Dcc.DccLogic.LicenseManagement;
using Siemens.MC.Drives.Dcc.DccLogic.KnowHowProtection;
using Siemens.MC.Drives.Dcc.DccLogic.KnowHowProtection.DialogPropertyAdapter;
using Siemens.Automation.DomainServices;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.DataType;
using Siemens.MC.Drives.Dcc.Common.Progress;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement;
using Siemens.MC.Drives.Dcc.DccLogic.OnlineTreeIntegration;
using Siemens.MC.Drives.Dcc.Common.Navigation;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.RunSequence.Browsing;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Xunit;

namespace Dcc.Tests
{
    /// <summary>
    /// The DCC jobs through PlatformHost and the DCC registration file (Dcc.addin.xml), on the example input of
    /// examples/PlatformHost/Dcc, and the rules and error paths they rest on.
    /// </summary>
    public class DccJobTests
    {
        /// <summary>
        /// Started anew for every test instance by the constructor.
        /// </summary>
        private readonly PlatformHost.Host m_Host;
        /// <summary>
        /// The test output folder: the host loads its components from it and Example resolves files
        /// under its Dcc subfolder.
        /// </summary>
        private readonly string m_Folder = AppDomain.CurrentDomain.BaseDirectory;

        public DccJobTests()
        {
            // A new GUID folder gives each test its own project, so one test's charts and
            // parameters never appear in another's.
            m_Host = PlatformHost.Host.Start(m_Folder, Path.Combine(Path.GetTempPath(), "Dcc.Tests", Guid.NewGuid().ToString()));
            // Servo_1 is the drive object most tests work on; Servo_2 serves as a second target,
            // for the import.
            m_Host.Run("Siemens.MC.Drives.Acx.AddDrive name=Drive_1 driveObjects:strings=Servo_1,Servo_2");
        }

        private string Example(string name) => Path.Combine(m_Folder, "Dcc", name);

        /// <summary>
        /// Looked up by path on each access, not cached.
        /// </summary>
        private ICoreObject Servo1 => m_Host.Find("Drive_1/Servo_1");

        [Fact]
        public void DriveObjectDccPart_IsCreatedAndDeleted_ASecondPartForTheChartIsRefused()
        {
            // Blank lines and "#" lines are dropped and the first remaining line is skipped; the
            // next three are the create, the repeated create and the delete the test runs in that
            // order.
            string[] lines = File.ReadAllLines(Example("dcc-part.txt")).Where(l => l.Length > 0 && !l.StartsWith("#")).Skip(1).ToArray();

            string created = m_Host.Run(lines[0]);
            Assert.Contains("result: Success Chart_1", created);
            Assert.Contains("Chart_1 (DccChartPart)", created);
            // Assert.Single fails if the create left no part or more than one on Servo_1.
            DccPart part = Assert.Single(DriveHost.Services.GetDriveObjectAs<DccChartDoPartManager>(Servo1).Parts);
            Assert.Equal(Guid.Parse("6d7f1c1e-2a3b-4c5d-8e9f-0a1b2c3d4e5f"), part.ChartGuid);
            Assert.Equal(1, part.ChartId);

            // A second part for the same chart on the same drive object is refused with this error
            // text.
            Assert.Contains("error: The drive object Servo_1 already has a DCC part for the chart Chart_1.", m_Host.Run(lines[1]));

            string deleted = m_Host.Run(lines[2]);
            Assert.Contains("result: Success", deleted);
            // After the delete the chart no longer appears anywhere in the project tree.
            Assert.DoesNotContain("Chart_1", m_Host.Tree());
        }

        [Fact]
        public void Parameters_AreCreatedRenumberedAndDeletedOnTheDriveObject_ANumberInUseIsRefused()
        {
            // As the parameter executors (CreateDccParameter, ModifyDccParameter, DeleteDccParameter) and the
            // ParameterHandler call them: the drive object's ParameterManager, descriptions from the drive's factory.
            var manager = new ParameterManager(m_Host.WorkingContext, Servo1);
            var factory = new ParameterDescriptionFactoryWrapper(((ISdrComponentFactory)ESAdapterUtility.LoadResponsibleBoundaryComponentFactoryDlc(m_Host.WorkingContext, Servo1)).CreateParameterDescriptionFactory());
            // Builds a Bool parameter definition named Gain for the given number, so the same
            // description can be used at different numbers.
            ParameterDefinition Gain(ushort number) => new ParameterDefinition(factory.CreateDccParameterDescriptionHolder(number, "Gain", DccDataType.Bool, false, true, false, false, true, ""));

            // On a fresh drive object the first free number is 21500, as the assertion after the
            // create confirms.
            ushort first = manager.GetNextFreeParameterNumber();
            manager.CreateDccParameter("Chart_1", Gain(first), true);
            Assert.Equal(21500, first);
            // Once created, the number is taken and cannot be created again.
            Assert.False(manager.CanCreateDccParameter(first));
            IDccParameter created = manager.GetParameter(new DccParameterIdentifier(first));
            // The trailing true of the create shows up as the parameter's value, while its stored
            // type is UDINT although the description says Bool.
            Assert.Equal(true, created.Value);
            Assert.Equal(acxdatatype.ACX_DATA_UDINT, created.DccParameterDescription.AcxType);

            Assert.True(manager.CanModifyDccParameter(Gain(first), Gain(21501)));
            // Renumbering 21500 to 21501 with the value false frees the old number, and the
            // parameter at the new number holds false.
            manager.ModifyDccParameter("Chart_1", Gain(first), Gain(21501), false);
            Assert.False(manager.IsParameterAlreadyDefined(first));
            Assert.Equal(false, manager.GetParameter(new DccParameterIdentifier(21501)).Value);

            // The delete frees 21501 as well, so no Gain parameter is left.
            manager.DeleteDccParameter("Chart_1", 21501);
            Assert.False(manager.IsParameterAlreadyDefined(21501));
        }

        [Fact]
        public void Charts_AChartIsCreatedInTheDriveObjectsChartContainer_WithItsRuntimeGroupAndDccPart()
        {
            // As the classic import and the chart generator get the container: through the function charts' DCC target
            // system and its create hook, which stores the drive's time slices (p21000) in it; the chart as UChart creates it.
            IDomainObject container = NavigationChartContainer.GetOrCreateChartContainer(m_Host.WorkingContext, Servo1);
            // The container's time slice table maps value 1001 to the text "Software time slice".
            var charts = new UChartContainer(container);
            Assert.Equal("Software time slice", charts.TimeSliceValuesAndTexts[1001]);

            ICreationResult created = UChart.CreateChart(charts.Declarations, "Chart_1");

            Assert.True(created.IsOK, created.ToString());
            Assert.Equal("Chart_1", created.Object.Name);
            // Creating the chart also creates one runtime group (task) of the same name and a DCC
            // part named after the chart.
            Assert.Equal(new[] { "Chart_1" }, charts.Tasks.Select(task => task.Name));
            Assert.Equal("Chart_1", Assert.Single(DriveHost.Services.GetDriveObjectAs<DccChartDoPartManager>(Servo1).Parts).ChartName);
            // A second create under a name already taken does not fail; it yields the next free
            // name, Chart_2.
            Assert.Equal("Chart_2", UChart.CreateChart(charts.Declarations, "Chart_1").Object.Name);
        }

        [Fact]
        public void AChartsDccPartHoldsItsRuntimeGroupParameters_WhichARenameModifiesAndADeleteRemoves()
        {
            // Only blank and "#" lines are dropped here; lines[1] is refused for want of a
            // licence, lines[2] renames and lines[3] deletes.
            string[] lines = File.ReadAllLines(Example("chart.txt")).Where(l => l.Length > 0 && !l.StartsWith("#")).ToArray();
            // Cast to the concrete manager because ParametersOf and Parameters are read from it.
            var parameters = (Siemens.MC.Drives.Acx.BusinessLogic.Dcc.DccParameterManager)DriveHost.Services.GetDriveObjectAs<IDccParameterManager>(Servo1);
            Assert.Contains("No valid licence for SINAMICS DCC", m_Host.Run(lines[1]));

            // As ChartImportExecutor imports the file its dialog gives.
            Assert.Equal(SinamicsResultCode.Ok, new ChartImporter(m_Host.WorkingContext, ImportProcess.PlusImport, ImportConfiguration.None).Import(Servo1, Example("Chart_1.dcc")).SinamicsResultCode);
            // The imported chart's runtime group brings three parameters, 21100 to 21102.
            Assert.Equal(new ushort[] { 21100, 21101, 21102 }, parameters.ParametersOf("Chart_1").Select(p => p.DccParameterIdentifier.ParameterNumber));

            string renamed = m_Host.Run(lines[2]);
            Assert.Contains("Speed (DccChartPart)", renamed);
            Assert.Contains("Speed (5246990)", renamed);
            // The rename carries the chart's three parameters over to the new name.
            Assert.Equal(3, parameters.ParametersOf("Speed").Count);

            Assert.Contains("result: Success", m_Host.Run(lines[3]));
            Assert.DoesNotContain("Speed", m_Host.Tree());
            Assert.DoesNotContain("OrgUnitProxyData", m_Host.Tree()); // the chart folder keeps no proxy of it
            // After the delete only 21000, 21047 and 21048 remain; the chart's own 21100 to 21102
            // are gone with it.
            Assert.Equal(new ushort[] { 21000, 21047, 21048 }, parameters.Parameters.Select(p => p.DccParameterIdentifier.ParameterNumber));
        }

        [Fact]
        public void RunSequenceOptimisation_HandsTheChartsSubChartsToTheNativeOptimizer()
        {
            // A chart with two sub charts, their interfaces connected, as the chart generator makes them (UChart.CreateChart on
            // the parent chart, CreateChartInterface, IExpression.Assign): the sub charts' inclusions are the statements the
            // optimizer orders; it takes no dependency from an interface variable, so their order comes back unchanged.
            IDomainObject chart = UChart.CreateChart(new UChartContainer(NavigationChartContainer.GetOrCreateChartContainer(m_Host.WorkingContext, Servo1)).Declarations, "Chart_1").Object;
            // Sub_1 gets an input variable x and Sub_2 an output variable y, both Real; each sub
            // chart is created inside Chart_1.
            var input = (IExpression)new UChart(UChart.CreateChart(chart, "Sub_1").Object).CreateChartInterface(Interface("x", SectionType.INTERFACE_INPUT_SECTION));
            var output = (IExpression)new UChart(UChart.CreateChart(chart, "Sub_2").Object).CreateChartInterface(Interface("y", SectionType.INTERFACE_OUTPUT_SECTION));
            // Assigning the input to the output connects the two sub charts' interfaces.
            Assert.True(output.Assign(input).IsOK);

            // The optimisation is run through a script line on the chart's path below the drive
            // object's ResourceData2.
            Assert.Contains("result: Success", m_Host.Run("Siemens.MC.Drives.Dcc.DccLogic.OptimizeChart @Drive_1/Servo_1/ResourceData2/Chart_1"));
            // Each statement is a sub chart's inclusion; reading its associated program gives the
            // order Sub_1 then Sub_2, the order they were made in.
            Assert.Equal(new[] { "Sub_1", "Sub_2" }, new UChart(chart).Statements.Select(s => s.GetLinkedObject(DomainObjectIds.ProgramInclusion.Relations.AssociatedProgram).Name));
        }

        [Fact]
        public void RunSequence_AChartRemovedFromTheContainer_TakesItsRowWithIt()
        {
            // The run sequence's rows over the chart container's charts, as SequenceBrowsableProvider makes them: a chart is
            // no runtime group, so its row is a null placeholder at its position. A deleted chart comes as the charts'
            // collection reports it, a Removed hint at its position before the removal.
            var container = new UChartContainer(NavigationChartContainer.GetOrCreateChartContainer(m_Host.WorkingContext, Servo1));
            UChart.CreateChart(container.Declarations, "Chart_1");
            UChart.CreateChart(container.Declarations, "Chart_2");
            // A snapshot of the container's charts, so the test can remove a chart and raise the
            // change itself.
            var charts = new Charts(container.GetCharts(new DomainCollectionParams(DomainCollectionKind.Dynamic)));
            // The rows are built over the charts with no parent (null); the handler keeps only the
            // last event raised.
            var rows = new SequenceDynamicBrowsableCollection(null, charts);
            BrowsableCollectionChangedEventArgs reported = null;
            rows.CollectionChangedEvent += (sender, e) => reported = e;

            // Removes Chart_1 at index 0 and raises a Removed hint carrying that index.
            charts.RemoveAtWithHint(0);

            Assert.Equal(1, rows.Count);
            // The rows report the removal at the chart's old position 0, and one row is left.
            Assert.Equal(0, Assert.Single(reported.Hints).OldIndex);
        }

        [Fact]
        public void RunSequence_ARuntimeGroupsRow_ReadsTheTimeSliceParameterOfItsOwnGroup()
        {
            // The rows of the run sequence are runtime groups (tasks), as SequenceDynamicBrowsableCollection makes them.
            var container = new UChartContainer(NavigationChartContainer.GetOrCreateChartContainer(m_Host.WorkingContext, Servo1));
            UChart.CreateChart(container.Declarations, "Chart_1");
            UChart.CreateChart(container.Declarations, "Chart_2");

            // For each runtime group, the parameter number of the time slice configuration its row
            // reads.
            var numbers = container.Tasks.Select(task => new RuntimeGroupBrowsable(null, task).GetAssignedTimeSliceConfigParameterId().ParameterNumber).ToArray();

            // Each row's number equals the first item of its own group's assigned configuration
            // parameter, cast to ushort.
            Assert.Equal(container.Tasks.Select(task => (ushort)new URuntimeGroup(task).AssignedSinamicsTsgCfgParamNum.Item1), numbers);
            // The two groups read two different numbers, so a row does not read another group's
            // parameter.
            Assert.Equal(2, numbers.Distinct().Count());
        }

        /// <summary>
        /// A list of domain objects that also acts as a dynamic domain collection; its change event
        /// is raised only by RemoveAtWithHint, and Dispose releases nothing.
        /// </summary>
        private sealed class Charts : System.Collections.Generic.List<IDomainObject>, IDomainObjectCollection
        {
            public Charts(System.Collections.Generic.IEnumerable<IDomainObject> items) : base(items) { }
            public DomainCollectionKind Kind => DomainCollectionKind.Dynamic;
            public event EventHandler<DomainObjectCollectionChangedEventArgs> CollectionChangedEvent;
            public void Dispose() { }

            public void RemoveAtWithHint(int index)
            {
                // Taken before RemoveAt so that the event can carry both the removed object and
                // its former index.
                IDomainObject removed = this[index];
                RemoveAt(index);
                CollectionChangedEvent?.Invoke(this, new DomainObjectCollectionChangedEventArgs(new[] { new DomainObjectCollectionEventArgs(removed, DomainObjectCollectionEventReason.Removed, index) }));
            }
        }

        /// <summary>
        /// Parameters for a Real interface variable of the given name in the given section (input
        /// or output).
        /// </summary>
        private static ObjectParams Interface(string name, SectionType section) => new ObjectParams(DomainObjectIds.IOVariable.Type)
        {
            [DomainObjectIds.IOVariable.Attributes.Name] = name,
            [DomainObjectIds.IOVariable.Attributes.DataType] = IecDataType.Real,
            [DomainObjectIds.IOVariable.Attributes.SectionType] = section,
        };

        [Fact]
        public void AChartIsKnowHowProtected_ARenameIsRefused_AndOnlyTheRightPasswordUnprotectsIt()
        {
            var messages = new System.Collections.Generic.List<string>();
            var feedback = (Siemens.Automation.CommonServices.StandardFeedbackService)m_Host.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService");
            // Every feedback text logged while the test runs is kept, so refusal messages can be
            // checked.
            feedback.FeedbackLogged += (sender, e) => messages.Add(e.Cell.Text.ToString());
            IDomainObject container = NavigationChartContainer.GetOrCreateChartContainer(m_Host.WorkingContext, Servo1);
            var charts = new System.Collections.Generic.List<UChart> { new UChart(UChart.CreateChart(new UChartContainer(container).Declarations, "Chart_1").Object) };

            // As ChartKnowHowProtectionExecutor runs it with the password its dialog gives.
            Assert.True(new ChartKnowHowProtector(m_Host.WorkingContext, charts, false, true).ChangeProtectionState(SecurePassword.Create("secret")));
            Assert.True(charts[0].IsChartKnowHowProtected);
            // A rename of the protected chart through a script line is refused with the
            // PasswordProtected information.
            Assert.Contains("feedback: Information: PasswordProtected", m_Host.Run("FunctionCharts.SetProperty Name=FunctionCharts.Name Value=Speed @Drive_1/Servo_1/ResourceData2/Chart_1"));

            var unprotector = new ChartKnowHowProtector(m_Host.WorkingContext, charts, true, true);
            Assert.True(unprotector.CheckPrerequisites());
            // A wrong password is refused, logs the decryption failure and leaves the chart
            // protected; only "secret" then removes the protection.
            Assert.False(unprotector.ChangeProtectionState(SecurePassword.Create("wrong")));
            Assert.Contains("ChartKhp_Error_DecryptionFailed", messages);
            Assert.True(charts[0].IsChartKnowHowProtected);
            Assert.True(unprotector.ChangeProtectionState(SecurePassword.Create("secret")));
            Assert.False(charts[0].IsChartKnowHowProtected);
        }

        [Fact]
        public void KnowHowProtection_ANewPasswordWithNonAsciiLetters_IsRefused_AnOldOneStillUnprotects()
        {
            // As the password dialogs of ChartKhpDialogService check each entry.
            var error = new Siemens.Welrator.FunctionCharts.Logic.Common.ErrorInfo();
            // As a new password, a text with the non-ASCII letter ö is refused and the error
            // carries the non-ASCII message.
            Assert.False(new ChartKhpDialogPropertyAdapterValidator(isNewPassword: true).ValidateValue("Kennw\u00f6rt1", null, null, error));
            Assert.Equal(ChartKhpResources.PasswordDialog_Error_PasswordHasNonAsciiChars, error.ErrorDescription);
            // The same text as an old password passes, so a password set earlier can still be
            // entered.
            Assert.True(new ChartKhpDialogPropertyAdapterValidator(isNewPassword: false).ValidateValue("Kennw\u00f6rt1", null, null, error));
        }

        [Fact]
        public void DcbExtensionVersions_TheDialogsHeaders_StandOverTheirViewDataColumns()
        {
            // As DcbExtensionVersionsDialogExecutor opens the dialog on the drive object's versions.
            var versions = Siemens.MC.Drives.Dcc.DccLogic.DcbExtensionVersions.Logic.DcbExtensionVersionListProvider.GetDcbExtensionVersions(m_Host.WorkingContext, Servo1);
            using (var dialog = new Siemens.MC.Drives.Dcc.DccLogic.DcbExtensionVersions.UI.DcbExtensionVersionsDialog(versions))
            {
                // The grid is found by its control name anywhere in the dialog.
                var grid = (Siemens.Automation.UI.Controls.Grid.Grid)dialog.Controls.Find("DcbExtensionversionaViewGrid", true).First();
                // The first five column headers must equal the captions of the view's column
                // identifiers, in order; this needs exactly five identifiers.
                Assert.Equal(versions.ColumnIdentifiers.Select(versions.GetColumnCaption), Enumerable.Range(0, 5).Select(i => grid.Body.Columns[i].Text));
            }
        }

        [Fact]
        public void AChartIsExportedToDcc_AndImportedIntoAnotherDriveObject()
        {
            var charts = new UChartContainer(NavigationChartContainer.GetOrCreateChartContainer(m_Host.WorkingContext, Servo1));
            // Two charts are exported together into one .dcc file under the temporary Dcc.Tests
            // folder.
            IDomainObject[] made = { UChart.CreateChart(charts.Declarations, "Chart_1").Object, UChart.CreateChart(charts.Declarations, "Chart_2").Object };
            string file = Path.Combine(Path.GetTempPath(), "Dcc.Tests", Guid.NewGuid() + ".dcc");

            Assert.Equal(SinamicsResultCode.Ok, DccChartExporter.Export(m_Host.WorkingContext, file, made, ExportOptions.Silent).SinamicsResultCode);
            using (ZipArchive export = ZipFile.OpenRead(file))
            {
                // The export is a zip archive holding each chart's data under Charts/.
                Assert.Contains("Charts/ChartData_Chart_1.xml", export.Entries.Select(entry => entry.FullName));
            }

            ICoreObject servo2 = m_Host.Find("Drive_1/Servo_2");
            Assert.Equal(SinamicsResultCode.Ok, new ChartImporter(m_Host.WorkingContext, ImportProcess.PlusImport, ImportConfiguration.Silent).Import(servo2, file).SinamicsResultCode);
            // GetChartContainer, not GetOrCreate, so the import itself must have created Servo_2's
            // chart container.
            var imported = new UChartContainer(NavigationChartContainer.GetChartContainer(m_Host.WorkingContext, servo2));
            Assert.Equal(new[] { "Chart_1", "Chart_2" }, imported.Charts.Select(c => c.Name));
            // each chart with its run-time-group parameters, the second chart's at 21105..21107
            var parameters = (Siemens.MC.Drives.Acx.BusinessLogic.Dcc.DccParameterManager)DriveHost.Services.GetDriveObjectAs<IDccParameterManager>(servo2);
            Assert.Equal(new ushort[] { 21105, 21106, 21107 }, parameters.ParametersOf("Chart_2").Select(p => p.DccParameterIdentifier.ParameterNumber));
        }

        [Fact]
        public void ADevicesChartsAreCompiled_TheirYdbFilesAreStoredWithTheDriveObject_AndReadBack()
        {
            // A chart without blocks (block types can't be had), made as the classic import makes it.
            IDomainObject container = NavigationChartContainer.GetOrCreateChartContainer(m_Host.WorkingContext, Servo1);
            // The chart is the compile's only input on Servo_1.
            UChart.CreateChart(new UChartContainer(container).Declarations, "Chart_1");

            // The platform's compile of the device hands CompileService the device's hardware; it compiles its racks' drive objects.
            Assert.Contains("feedback: Information: Compile_Info_Success: Chart_1", m_Host.Run("OnlineService.Compile @Drive_1"));

            DccPart part = Assert.Single(DriveHost.Services.GetDriveObjectAs<DccChartDoPartManager>(Servo1).Parts);
            var results = DriveHost.Services.GetDriveObjectAs<IDccParameterManager>(Servo1).GetCompilationResult(part.Part);
            // Finds the compiled entry of that name either directly under CFOCON or one folder
            // deeper; Single throws if both or neither exist.
            byte[] Ydb(string name) => results.Single(r => r.Key == "CFOCON\\" + name || r.Key == "CFOCON\\PL00102\\" + name).Value.ReadToArray();

            // Read back as ChartKhpPersistencyService reads a chart's YDB files to give a copy its new ids.
            var read = new Siemens.MC.Drives.Dcc.Ydb.YdbHandler(new System.Collections.Generic.List<Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling.DcbLibrary>(),
                Ydb("ACTIVATE.YDB"), Ydb("INST_STRUCT.YDB"), Ydb("GROUPS.YDB"), Ydb("CREATION.YDB"), Ydb("CONNECT.YDB"));
            // The name comes back lower case, and the chart id equals the id of the drive object's
            // DCC part.
            Assert.Equal("chart_1", read.Chart.ChartName);
            Assert.Equal(part.ChartId, read.Chart.ChartId);
        }

        [Fact]
        public void Fingerprints_AChartNotYetOnTheDrive_IsStoredWithItsName()
        {
            // The compile stores the charts' fingerprints (p21047/p21048); the online proxy reads them and, after a chart
            // changed, stores its new fingerprint (RealOnlineDeviceProxy.DeltaUpdateFingerprint), here a chart made since.
            var container = new UChartContainer(NavigationChartContainer.GetOrCreateChartContainer(m_Host.WorkingContext, Servo1));
            UChart.CreateChart(container.Declarations, "Chart_1");
            // The compile stores Chart_1's fingerprint, which the next read finds.
            m_Host.Run("OnlineService.Compile @Drive_1");
            var info = new ConsistencyInfo();
            ushort id = new UDriveObject(Servo1).DriveObjectId;
            Assert.True(info.ReadFingerprintsFromP21048(Servo1, id));
            // Chart_2 is made after the compile, so it is not yet among the stored fingerprints.
            IDomainObject chart2 = UChart.CreateChart(container.Declarations, "Chart_2").Object;

            // Only Chart_2 is passed, yet Chart_1 must stay in the stored sequence.
            info.RecalculateAndStoreConsistencyInformation(new UDriveObject(Servo1), new System.Collections.Generic.List<IDomainObject> { chart2 });

            // A new ConsistencyInfo reads what was stored, not what the first one holds in memory.
            var stored = new ConsistencyInfo();
            Assert.True(stored.ReadFingerprintsFromP21048(Servo1, id));
            // The new chart is appended after the one compiled before, and its stored fingerprint
            // equals one calculated afresh.
            Assert.Equal(new[] { "Chart_1", "Chart_2" }, stored.GetChartSequence(id));
            Assert.Equal(ConsistencyInfo.CalculateChartFingerprint(new UChart(chart2)), stored.GetChartFingerprint(id, "Chart_2"));
        }

        [Fact]
        public void ParameterDescriptions_AnArraysIndicesWithTheSameDefault_AreAllReadBack()
        {
            // As a know-how protected chart keeps its parameter descriptions (UDccChartData.PersistParameterDescriptions)
            // and the description provider reads them back.
            var factory = new ParameterDescriptionFactoryWrapper(((ISdrComponentFactory)ESAdapterUtility.LoadResponsibleBoundaryComponentFactoryDlc(m_Host.WorkingContext, Servo1)).CreateParameterDescriptionFactory());
            // A REAL parameter at 21500 named Gain; the trailing numbers are its default and range
            // as the factory takes them.
            DccParameterDescriptionHolder gain = factory.CreateDccParameterDescriptionHolder(21500, "Gain", acxdatatype.ACX_REAL, acxdisplaytype.ACX_DEC, 1, true, BicoInputType.None, BicoOutputFlags.None, 0.0f, -1.0f, 1.0f);
            // Both array indices have the same default 0.0, which is the case this test checks.
            gain.ArrayProperties = new DccArrayParamProperties(new[] { "Gain 1", "Gain 2" }, new object[] { 0.0f, 0.0f });
            var stored = new ParameterDescriptionExporter().Export(new System.Collections.Generic.SortedDictionary<ushort, DccParameterDescriptionHolder> { [21500] = gain });

            // The description is exported and then imported back with the same factory, keyed by
            // parameter number.
            DccArrayParamProperties read = new ParameterDescriptionImporter(stored, factory).Import()[21500].ArrayProperties;

            // Both indices come back, not one, and the second keeps its text "Gain 2".
            Assert.Equal(2, read.StaticArraySize);
            Assert.Equal("Gain 2", read.GetIndexText(1));
        }

        [Fact]
        public void OpennessRoles_WithoutLicenceAChartIsRefused_BehindTheCheckAChartIsCreatedRenamedAndDeleted()
        {
            // The drive object's container roles as RoleProviderDlc makes them: free (the licence refused), licensed (behind the check).
            var factory = Siemens.Automation.Basics.Extensions.BasicsExtensions.GetService<CompoundFactory>(ESAdapterUtility.LoadResponsibleBoundaryComponentFactoryDlc(m_Host.WorkingContext, Servo1));
            // Two roles over separate proxies of the same drive object: the free one checks the
            // licence and is refused, the licensed one works behind that check.
            var free = new Siemens.MC.Drives.Dcc.Openness.Roles.FreeChartContainerRole(new Siemens.MC.Drives.Dcc.Openness.ChartContainerAvailabilityProxy(factory.CreateDriveObject(Servo1, null)), m_Host.WorkingContext);
            var licensed = new Siemens.MC.Drives.Dcc.Openness.Roles.ChartContainerRole(new Siemens.MC.Drives.Dcc.Openness.ChartContainerAvailabilityProxy(factory.CreateDriveObject(Servo1, null)), m_Host.WorkingContext);
            var initializer = new System.Collections.Generic.Dictionary<string, object> { ["Name"] = "Speed" };

            var refused = Send(m_Host, free, "Common.Create", "AggregationName", "Charts", "Initializer", initializer);
            // Through the free role the create fails with a licence exception, not a result code.
            Assert.IsType<Siemens.MC.Drives.Dcc.Openness.DccExceptions.DccLicenseUnavailableException>(refused.Exception);

            var created = Send(m_Host, licensed, "Common.Create", "AggregationName", "Charts", "Initializer", initializer);
            // The create through the licensed role returns the new chart's role, which the later
            // commands use as their context.
            var chart = Assert.IsAssignableFrom<Siemens.MC.Drives.Dcc.Openness.Roles.RoleBase>(created.ReturnValue);
            Assert.Contains("Speed (DccChartPart)", m_Host.Tree());
            Assert.Equal(Siemens.Automation.CommonServices.CommandReturnCodes.Success, Send(m_Host, chart, "Common.SetProperty", "Name", "Name", "Value", "Torque").ReturnCode);
            Assert.Contains("Torque (DccChartPart)", m_Host.Tree());
            // After the rename, the licensed container still relates exactly one chart.
            Assert.Single(licensed.GetRelatedObjects(new[] { "Charts" }, null, null, null, Siemens.Automation.Basics.Browsing.BrowsableCollectionBehavior.Default).Cast<object>());
            Assert.Equal(Siemens.Automation.CommonServices.CommandReturnCodes.Success, Send(m_Host, chart, "Openness.OptimizeRunSequence").ReturnCode);
            Assert.Equal(Siemens.Automation.CommonServices.CommandReturnCodes.Success, Send(m_Host, chart, "Common.Delete").ReturnCode);
            // After the delete the renamed chart is gone from the tree.
            Assert.DoesNotContain("Torque", m_Host.Tree());
        }

        /// <summary>A role's command as the API hands it: to the DCC API command target, with the role as its context object and the user's access.</summary>
        internal static Siemens.Automation.CommonServices.CommandResult Send(PlatformHost.Host host, Siemens.MC.Drives.Dcc.Openness.Roles.RoleBase role, string commandId, params object[] arguments)
        {
            var processor = (Siemens.Automation.CommonServices.CommandProcessor)host.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
            // Every command is sent with Modify access rights.
            var named = new Siemens.Automation.Basics.NameObjectCollection { { "AccessRights", new Siemens.Automation.CommonServices.AccessControl.AccessControlResult(Siemens.Automation.CommonServices.AccessControl.AccessRight.Modify) } };
            // The arguments alternate name and value, so ("Name", "Name", "Value", "Torque") sets
            // Name to "Name" and Value to "Torque"; an odd count would index past the end.
            for (int i = 0; i < arguments.Length; i += 2)
            {
                named.Add((string)arguments[i], arguments[i + 1]);
            }
            // The command acts on the role alone and goes to the DCC API command target loaded
            // from the DLC manager.
            var command = processor.CreateCommand(commandId, new System.Collections.ArrayList { role }, named,
                (Siemens.Automation.CommonServices.ICommandTarget)host.WorkingContext.DlcManager.Load("Siemens.MC.Drives.Dcc.Openness.DLCs.CommandTarget"));
            command.ContextObject = role;
            return processor.Execute(command).CommandResult;
        }

        [Fact]
        public void Licence_TheDccLicenceIsRefused_AndTheUserIsTold()
        {
            var messages = new System.Collections.Generic.List<string>();
            var feedback = (Siemens.Automation.CommonServices.StandardFeedbackService)m_Host.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService");
            feedback.FeedbackLogged += (sender, e) => messages.Add(e.Cell.Text.ToString());
            // The licence manager factory is taken from the resolver and asked for Drive_1's
            // manager.
            Assert.True(m_Host.WorkingContext.DlcResolver.TryGet(out IDccLicenseManagerFactory factory));
            IDccLicenseManager licenceManager = factory.GetDccLicenseManager(m_Host.Find("Drive_1"));

            // A silent request is refused without logging anything.
            Assert.False(licenceManager.GrantLicense(silent: true));
            Assert.Empty(messages);

            // The same refusal without silent logs a message naming the missing licence.
            Assert.False(licenceManager.GrantLicense(silent: false));
            Assert.Contains(messages, message => message.Contains("No valid licence for SINAMICS DCC"));
        }

        [Fact]
        public void Import_AFileThatIsNoExport_IsRefused()
        {
            var importer = new ChartImporter(m_Host.WorkingContext, ImportProcess.PlusImport, ImportConfiguration.Silent);

            SinamicsResult missing = importer.Import(Servo1, Path.Combine(m_Folder, "Dcc", "NoSuchFile.dcc"));
            // A path with no file behind it gives FileNotExists before any format check.
            Assert.Equal(SinamicsResultCode.Import_Error_FileNotExists, missing.SinamicsResultCode);

            SinamicsResult notAZip = importer.Import(Servo1, Example("NotAnExport.dcc"));
            // An existing file that is no export gives UnknownFormat.
            Assert.Equal(SinamicsResultCode.Import_Error_UnknownFormat, notAZip.SinamicsResultCode);

            string badVersion = Zip("BadFormatVersion");
            // A zip packed from the BadFormatVersion folder is read, but its format version does
            // not parse.
            SinamicsResult unparsable = importer.Import(Servo1, badVersion);
            Assert.Equal(SinamicsResultCode.Import_Error_CouldNotParseFormatVersion, unparsable.SinamicsResultCode);
        }

        [Fact]
        public void Import_AClassicChartFileThatDoesNotParse_IsRefused_AndTheUserIsTold()
        {
            var messages = new System.Collections.Generic.List<string>();
            var feedback = (Siemens.Automation.CommonServices.StandardFeedbackService)m_Host.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService");
            feedback.FeedbackLogged += (sender, e) => messages.Add(e.Cell.Text.ToString());

            // As ChartImportExecutor imports a classic .xml chart into the drive object.
            bool imported = ImportDccClassicChart.Import(m_Host.WorkingContext, Servo1, Example("NotAClassicChart.xml"), new DccProgressBoxFactory(silent: true));

            Assert.False(imported);
            // Exactly these two messages are logged, in this order: the start and then the import
            // error.
            Assert.Equal(new[] { "Import_Info_Started", "Import_Error_DccImportException" }, messages);
        }

        [Fact]
        public void Import_IncludesThatLeaveTheExport_AreRefused()
        {
            // An XInclude element whose href climbs out of the export folder.
            var root = new System.Xml.Linq.XElement("DccExportData",
                new System.Xml.Linq.XElement(System.Xml.Linq.XName.Get("include", "http://www.w3.org/2003/XInclude"), new System.Xml.Linq.XAttribute("href", "../outside.xml")));
            // Resolving it throws an XmlImportException whose result code marks the file content
            // as compromised.
            var error = Assert.Throws<XmlImportException>(() => ChartImporter.ResolveIncludes(root, Path.Combine(m_Folder, "Dcc")));
            Assert.Equal(SinamicsResultCode.Import_Error_FileContentCompromised, error.SinamicsResultCode);
        }

        [Fact]
        public void Library_WithoutTheStudioSignature_IsRefused()
        {
            string library = Zip("UnsignedLibrary");

            // The library zip is imported at the project root, silently.
            SinamicsResult result = DcbLibraryImporter.ImportDcbLibrary(m_Host.WorkingContext, library, m_Host.RootObject, LibraryImportConfiguration.Silent);

            // Without the signature the library fails its integrity check.
            Assert.Equal(SinamicsResultCode.LibraryImport_Error_IntegrityCheckFailed, result.SinamicsResultCode);
        }

        /// <summary>The example folder packed as a zip file (the form the DCC parts read).</summary>
        internal static string Zip(string exampleFolder)
        {
            // A GUID name keeps each call's zip separate from those of other tests.
            string file = Path.Combine(Path.GetTempPath(), "Dcc.Tests", Guid.NewGuid() + ".zip");
            // The Dcc.Tests temporary folder may not exist yet when the first zip is made.
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // Entry names are relative to the example folder, so its files sit at the zip's top
            // level.
            ZipFile.CreateFromDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Dcc", exampleFolder), file);
            return file;
        }
    }
}
