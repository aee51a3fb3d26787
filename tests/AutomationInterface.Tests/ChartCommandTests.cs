using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainModel;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Xunit;

namespace AutomationInterface.Tests
{
    public class ChartCommandTests
    {
        /// <summary>
        /// Through the platform's joining: the add-in's registration routes the export command to its command
        /// target, which takes only objects under an S7-1500 controller.
        /// </summary>
        [Fact]
        public void ExportCommandReachesTheAddInAndNeedsAnS71500Controller()
        {
            string output = Exchange.Platform.Run(@"AutomationInterface.CompleteExport XmlPath=" + Path.Combine(Exchange.Folder, "Charts.zip") + " @Project");
            Assert.Contains("result: NotExecutedError", output);
        }

        /// <summary>
        /// On a DCC drive object (a device item of another kind than a controller): the exchange commands are not
        /// executed.
        /// </summary>
        [Fact]
        public void ExportCommandIsNotExecutedOnADriveObject()
        {
            Exchange.Platform.Run("Siemens.MC.Drives.Acx.AddDrive name=Drive_X driveObjects:strings=Servo_X");
            string output = Exchange.Platform.Run(@"AutomationInterface.CompleteExport XmlPath=" + Path.Combine(Exchange.Folder, "Drive.zip") + " @Drive_X/Servo_X");
            Assert.Contains("result: NotExecutedError", output);
        }

        /// <summary>
        /// The export/import wizard (AutomationInterface.AIExportImport on a controller) answered as the user does:
        /// export of all charts into the file chosen in its file dialog, a chart's comment edited in the file, then import
        /// of that file: the chart takes the comment.
        /// </summary>
        [Fact]
        public void WizardExportsAndImportsTheControllersCharts()
        {
            ICoreObject plc = ControllerChartTests.Controller("PLC_W");
            ControllerChartTests.Openness("Import", plc, "xmlFilePath", ControllerChartTests.ChartFile("Wizard", "Conveyor|Belt|"));
            string file = Path.Combine(Exchange.Folder, "Wizard-" + Guid.NewGuid().ToString("N") + ".zip"), output = null;
            foreach (string choice in new[] { "exportAllRadioButton", "importRadioButton" })
            {
                Exchange.Answering(() => output = Exchange.Platform.Run("AutomationInterface.AIExportImport @Station_PLC_W/PLC_W"), dialog =>
                {
                    if (!(dialog is Siemens.Automation.AutomationInterface.ExportImportWizard))
                    {
                        Exchange.AnswerFileDialog(dialog, file);
                        return;
                    }
                    Exchange.Control<RadioButton>(dialog, choice).Checked = true;
                    Exchange.Control<Button>(dialog, "nextButton").PerformClick();
                    Exchange.Control<Button>(dialog, choice == "importRadioButton" ? "importBrowseButton" : "exportBrowseButton").PerformClick();
                    Exchange.Control<Button>(dialog, "finishButton").PerformClick();
                });
                Assert.True(output.Contains("result: Success"), output);
                if (choice != "exportAllRadioButton")
                    continue;
                ControllerChartTests.EditData(file, data =>
                {
                    Assert.Contains(data.Descendants("Object"), o => (string)o.Attribute("Name") == "Conveyor");
                    foreach (XAttribute value in data.Descendants("Attribute").Attributes("Value").Where(v => v.Value == "Belt"))
                        value.Value = "Belt, 2 m/s";
                });
            }
            Assert.Equal(new[] { "Conveyor|Belt, 2 m/s|" }, ControllerChartTests.Charts(plc));
        }

        /// <summary>The wizard's complete export with the file's path typed into its path box (not browsed): the file is written.</summary>
        [Fact]
        public void WizardExportsToATypedPath()
        {
            ICoreObject plc = ControllerChartTests.Controller("PLC_Y");
            ControllerChartTests.Openness("Import", plc, "xmlFilePath", ControllerChartTests.ChartFile("Typed", "Conveyor|Belt|"));
            string file = Path.Combine(Exchange.Folder, "Typed-" + Guid.NewGuid().ToString("N") + ".zip"), output = null;
            Exchange.Answering(() => output = Exchange.Platform.Run("AutomationInterface.AIExportImport @Station_PLC_Y/PLC_Y"), dialog =>
            {
                Exchange.Control<RadioButton>(dialog, "exportAllRadioButton").Checked = true;
                Exchange.Control<Button>(dialog, "nextButton").PerformClick();
                Exchange.Control<ComboBox>(dialog, "exportFilePath").Text = file;
                Exchange.Control<Button>(dialog, "finishButton").PerformClick();
            });
            Assert.True(output.Contains("result: Success"), output);
            Assert.True(File.Exists(file));
        }

        /// <summary>
        /// AutomationInterface.Display as the platform sends it (with its data-exchange model): the controller (its
        /// charts) is compared with nothing and the core shows the comparison in the difference viewer's window.
        /// </summary>
        [Fact]
        public void DisplayShowsTheControllerInTheDifferenceViewer()
        {
            ICoreObject plc = ControllerChartTests.Controller("PLC_D");
            ControllerChartTests.Openness("Import", plc, "xmlFilePath", ControllerChartTests.ChartFile("Display", "Conveyor|Belt|", "Lighting|Lights|"));
            ICommandProcessor processor = Tools.LoadCommandProcessor(Exchange.Platform.WorkingContext);
            ICommand command = processor.CreateCommand("AutomationInterface.Display", new ArrayList() { plc }, new NameObjectCollection() {
                { "DataExchangeModel", new DataExchangeModel() { Name = "S7TIA", Version = "V1.0" } }, { "XmlPath", Path.Combine(Exchange.Folder, "Display.zip") } });
            string shown = null;
            CommandReturnCodes result = CommandReturnCodes.UnknownError;
            Exchange.Answering(() => result = processor.Execute(command).CommandResult.ReturnCode, dialog =>
            {
                Func<TreeNode, IEnumerable<TreeNode>> all = null;
                all = node => new[] { node }.Concat(node.Nodes.Cast<TreeNode>().SelectMany(all));
                TreeView tree = DifferenceViewerTests.All(dialog).OfType<TreeView>().Single();
                tree.ExpandAll();
                shown = string.Join(",", tree.Nodes.Cast<TreeNode>().SelectMany(all).Select(n => n.Text));
                dialog.Close();
            });
            Assert.Equal(CommandReturnCodes.Success, result);
            Assert.Equal("Charts,Resource,Declarations,Conveyor,IOVarDeclaration,ExternalVarDeclaration,VarDeclaration,Cfc,Fh451MYy9JcnAYk,Lighting,IOVarDeclaration,ExternalVarDeclaration,VarDeclaration,Cfc,Fh451MYy9JcnAYk", shown);
        }

        /// <summary>
        /// An Openness export as its caller sends it (the parameters in one list): the target writes its parameter
        /// log and hands the export, with the filter as "Filer", to the export command, which finds no S7-1500 controller.
        /// </summary>
        [Fact]
        public void OpennessExportWritesItsParameterLog()
        {
            ICommandProcessor processor = Tools.LoadCommandProcessor(Exchange.Platform.WorkingContext);
            string file = Path.Combine(Exchange.Folder, "Openness-" + Guid.NewGuid().ToString("N") + ".zip");
            var parameters = new Dictionary<string, object>() { { "modelVersion", "V1.0" }, { "xmlFilePath", file }, { "filter", 5L }, { "unattended", true } };
            ICommand command = processor.CreateCommand("Siemens.Automation.AutomationInterface.Pribevex.CompleteExport", new ArrayList(),
                new NameObjectCollection() { { "Parameters", parameters } });
            Assert.Equal(CommandReturnCodes.NotExecutedError, processor.Execute(command).CommandResult.ReturnCode);
            string logs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Siemens", "AutomationInterface", "Logs");
            string log = Directory.GetFiles(logs, "OpsParams_*.txt").Select(File.ReadAllText).Single(text => text.Contains(file));
            Assert.Contains("Action: CompleteExport", log);
            Assert.Contains("filter: 5", log);
        }

        /// <summary>Chart protection asked for a chart that does not exist: the Openness target refuses it.</summary>
        [Fact]
        public void ProtectionOfAChartThatDoesNotExistIsRefused()
        {
            ICommandProcessor processor = Tools.LoadCommandProcessor(Exchange.Platform.WorkingContext);
            var parameters = new Dictionary<string, object>() { { "chartName", "NoSuchChart" } };
            ICommand command = processor.CreateCommand("Siemens.Automation.AutomationInterface.Pribevex.GetChartProtection", new ArrayList(),
                new NameObjectCollection() { { "Parameters", parameters } });
            Assert.Equal(CommandReturnCodes.NotSupportedExecutionFailed, processor.Execute(command).CommandResult.ReturnCode);
        }

        /// <summary>
        /// Chart protection as Openness sends it, on a DCC chart (a drive object's chart, made as DCC makes it):
        /// added with a password's hash and read back; changed and removed only with the password, a wrong one is refused.
        /// </summary>
        [Fact]
        public void ChartProtectionIsAddedChangedAndRemoved_AWrongPasswordIsRefused()
        {
            Exchange.Platform.Run("Siemens.MC.Drives.Acx.AddDrive name=Drive_P driveObjects:strings=Servo_P");
            ICoreObject servo = Exchange.Platform.Find("Drive_P/Servo_P");
            IDomainObject charts = Tools.LoadFunctionChartsFrame(Exchange.Platform.WorkingContext).CreateResource(servo, "SinamicsTarget", null).Object;
            var chart = new OrganizationUnitParams(DomainObjectIds.Program.Type) { Body = new ObjectParams(DomainObjectIds.Cfc.Type) };
            chart[DomainObjectIds.Program.Attributes.Name] = "Chart_P";
            Assert.True(charts.GetLinkedObject(DomainObjectIds.Resource.Relations.Declarations).CreateChild(chart).IsOK);
            string secret = Hash("secret"), other = Hash("other");
            Assert.Equal(true, Protection(servo, "AddChartProtection", null, secret));
            Assert.Equal(secret, Protection(servo, "GetChartProtection", null, null));
            Assert.Equal(false, Protection(servo, "ChangeChartProtection", "wrong", other));
            Assert.Equal(true, Protection(servo, "ChangeChartProtection", "secret", other));
            Assert.Equal(false, Protection(servo, "RemoveChartProtection", "secret", null));
            Assert.Equal(true, Protection(servo, "RemoveChartProtection", "other", null));
            Assert.Null(Protection(servo, "GetChartProtection", null, null));
        }

        /// <summary>
        /// The adapter's handle index (ContextObjects.HandleIndex, which GetSmartPointer asks): an id that is not indexed
        /// under an adapter name that holds other ids gives the invalid handle -1, not handle 0 (the first object's).
        /// </summary>
        [Fact]
        public void AnIdNotIndexedUnderAKnownAdapterNameGivesTheInvalidHandle()
        {
            const System.Reflection.BindingFlags internals = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            Type indexType = typeof(Siemens.Automation.AutomationInterface.ContextObjects).GetNestedType("HandleIndex", System.Reflection.BindingFlags.NonPublic);
            object index = Activator.CreateInstance(indexType, true);
            var first = new AutomationObjectSmartPointer { Handle = 0, AddressType = AutomationObjectAddressType.AP_AIHandle };
            indexType.GetMethod("AddHandle", internals).Invoke(index, new object[] { new Siemens.Automation.CommonServices.CommonObjectIdService.CommonObjectId("Conveyor"), "Program", first });
            Func<string, AutomationObjectSmartPointer> lookUp = name => (AutomationObjectSmartPointer)indexType.GetMethod("GetHandleIndex", internals)
                .Invoke(index, new object[] { new Siemens.Automation.CommonServices.CommonObjectIdService.CommonObjectId(name), new[] { "Program" } });
            Assert.Equal(AutomationObjectAddressType.AP_AIHandle, lookUp("Conveyor").AddressType);
            Assert.Equal(-1, lookUp("Pump").Handle);
            Assert.Equal(AutomationObjectAddressType.AP_NullHandle, lookUp("Pump").AddressType);
        }

        internal static string Hash(string password)
        {
            using (SHA1 sha1 = SHA1.Create())
            {
                return Convert.ToBase64String(sha1.ComputeHash(Encoding.Unicode.GetBytes(password)));
            }
        }

        private static object Protection(ICoreObject target, string action, string currentPassword, string newHash)
        {
            SecureString current = currentPassword == null ? null : new SecureString();
            foreach (char c in currentPassword ?? "")
                current.AppendChar(c);
            ICommandProcessor processor = Tools.LoadCommandProcessor(Exchange.Platform.WorkingContext);
            var parameters = new Dictionary<string, object>() { { "chartName", "Chart_P" }, { "currentPassword", current }, { "newHashedPassword", newHash } };
            ICommand command = processor.CreateCommand("Siemens.Automation.AutomationInterface.Pribevex." + action, new ArrayList() { target },
                new NameObjectCollection() { { "Parameters", parameters } });
            return processor.Execute(command).CommandResult.ReturnValue;
        }

    }
}
