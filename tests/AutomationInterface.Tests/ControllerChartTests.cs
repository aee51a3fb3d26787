using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Xunit;
using ResultCode = Siemens.AutomationInterface.Logic.Interfaces.ResultCode;

namespace AutomationInterface.Tests
{
    /// <summary>
    /// The exchange of an S7-1500 controller's charts (on the controller's function-chart target system), through
    /// the Openness commands as the Openness layer sends them and through the data-exchange service.
    /// </summary>
    public class ControllerChartTests
    {
        static readonly DataExchangeModel Model = new DataExchangeModel() { Name = "S7TIA", Version = "V1.0" };

        /// <summary>
        /// Export of a controller with two charts, one protected: the import of an exchange file into the empty
        /// controller creates its charts (resource, charts, the folder path); the export writes both, the protected
        /// one by its name only (none of its parts).
        /// </summary>
        [Fact]
        public void ImportCreatesTheChartsAndTheExportWritesThem_AProtectedChartByNameOnly()
        {
            ICoreObject plc = Controller("PLC_E");
            Assert.Equal(CommandReturnCodes.Success, Openness("Import", plc, "xmlFilePath", ChartFile("Plant", "Conveyor|Belt|Line_1/Drives", "Lighting|Lights|")));
            Assert.Equal(new[] { "Conveyor|Belt|Line_1/Drives", "Lighting|Lights|" }, Charts(plc));
            Assert.Equal(true, Openness("AddChartProtection", plc, "chartName", "Lighting", "newHashedPassword", ChartCommandTests.Hash("secret")));
            string file = Path.Combine(Exchange.Folder, "Export-" + Guid.NewGuid().ToString("N") + ".zip");
            Assert.Equal(CommandReturnCodes.Success, Openness("CompleteExport", plc, "xmlFilePath", file));
            XElement[] programs = Programs(file);
            Assert.Equal(new[] { "Conveyor", "Lighting" }, programs.Select(p => (string)p.Attribute("Name")));
            Assert.Equal(new[] { "Name=Conveyor", "Comment=Belt", "Author=Plant", "FolderPath=Line_1/Drives" }, Attributes(programs[0]));
            Assert.Equal(new[] { "Name=Lighting" }, Attributes(programs[1]));
            Assert.Equal(new[] { 4, 0 }, programs.Select(p => p.Elements("Object").Count()));
        }

        /// <summary>An Openness import whose caller leaves out deleteAtTarget imports as with 0 (the parameter log included).</summary>
        [Fact]
        public void ImportWithoutDeleteAtTargetCreatesTheCharts()
        {
            ICoreObject plc = Controller("PLC_U");
            Assert.Equal(CommandReturnCodes.Success, Openness("Import", plc, "xmlFilePath", ChartFile("NoDelete", "Conveyor|Belt|"), "deleteAtTarget", null));
            Assert.Equal(new[] { "Conveyor|Belt|" }, Charts(plc));
        }

        /// <summary>An exchange file whose path has characters above code 255 (here "工場") is imported.</summary>
        [Fact]
        public void ImportFromAPathWithAsianCharactersCreatesTheCharts()
        {
            ICoreObject plc = Controller("PLC_J");
            Assert.Equal(CommandReturnCodes.Success, Openness("Import", plc, "xmlFilePath", ChartFile("\u5DE5\u5834", "Conveyor|Belt|")));
            Assert.Equal(new[] { "Conveyor|Belt|" }, Charts(plc));
        }

        /// <summary>
        /// Import of an edited file with deletion at the target: a changed comment is taken, a chart deleted in the project
        /// is made again, a new chart is filed in a new folder path, a chart the file lacks is deleted; the folders the
        /// file lacks stay (the adapter can't delete folders, and the core asks it first).
        /// </summary>
        [Fact]
        public void ImportOfAnEditedFileUpdatesRecreatesAndCreatesCharts_WithDeletionOfChartsButNotFolders()
        {
            ICoreObject plc = Controller("PLC_I");
            Openness("Import", plc, "xmlFilePath", ChartFile("Before", "Conveyor|Belt|Line_1/Drives", "Lighting|Lights|", "Spare|Spare|"));
            Assert.True(EsResultHelper.IsNullOrOK(Chart(plc, "Lighting").Delete()));
            Assert.Equal(CommandReturnCodes.Success, Openness("Import", plc, "xmlFilePath", ChartFile("Edited", "Conveyor|Belt, 2 m/s|Line_1/Drives", "Lighting|Lights|", "Pump|Feed|Line_2/Pumps"), "deleteAtTarget", 1L));
            Assert.Equal(new[] { "Conveyor|Belt, 2 m/s|Line_1/Drives", "Lighting|Lights|", "Pump|Feed|Line_2/Pumps" }, Charts(plc));
        }

        /// <summary>
        /// Selective export of one chart writes that chart only (and the levels above it); the file's import is selective
        /// (only that chart is imported, nothing deleted).
        /// </summary>
        [Fact]
        public void SelectiveExportWritesTheSelectedChartOnly_ItsImportTouchesNoOther()
        {
            ICoreObject plc = Controller("PLC_S");
            Openness("Import", plc, "xmlFilePath", ChartFile("Selective", "Conveyor|Belt|Line_1", "Lighting|Lights|"));
            string file = Path.Combine(Exchange.Folder, "Selected-" + Guid.NewGuid().ToString("N") + ".zip");
            Assert.Equal(CommandReturnCodes.Success, Openness("SelectiveExport", plc, "xmlFilePath", file, "selectedObjects", new[] { "Lighting" }));
            Assert.Equal(new[] { "Lighting" }, Programs(file).Select(p => (string)p.Attribute("Name")));
            Chart(plc, "Lighting").SetAttributes(new Dictionary<int, object>() { { DomainObjectIds.Program.Attributes.Comment, "Changed" } });
            Assert.Equal(CommandReturnCodes.Success, Openness("Import", plc, "xmlFilePath", file, "deleteAtTarget", 1L));
            Assert.Equal(new[] { "Conveyor|Belt|Line_1", "Lighting|Lights|" }, Charts(plc));
        }

        /// <summary>
        /// Merge into a controller (the data-exchange service, the controller's reference as its export file names it):
        /// a changed comment is taken, a new chart is added in its folder path, nothing is deleted.
        /// </summary>
        [Fact]
        public void MergeUpdatesAndAddsChartsAndDeletesNothing()
        {
            ICoreObject plc = Controller("PLC_M");
            AutomationObjectReference reference = Reference(plc, "Conveyor|Belt|", "Lighting|Lights|");
            string merge = Path.Combine(Exchange.Folder, "Merge-" + Guid.NewGuid().ToString("N") + ".xml");
            ExchangeFile("Conveyor|Belt, 2 m/s|", "Pump|Feed|Pumps").Save(merge);
            Assert.Equal(ResultCode.OK, Exchange.DataExchange.MergeService(reference, Exchange.FileReference(merge), Model, 0, ImportDirection.ImportFromBToA, "", false, true, true, false));
            Assert.Equal(new[] { "Conveyor|Belt, 2 m/s|", "Lighting|Lights|", "Pump|Feed|Pumps" }, Charts(plc));
        }

        /// <summary>
        /// A merged file's folder the controller lacks, before its charts: the adapter imports no folder as an object (a
        /// chart's folder path makes it), and the core goes on without it to the charts; no error is shown (the user sees
        /// each window the merge opens).
        /// </summary>
        [Fact]
        public void MergeOfAFolderTheAdapterDoesNotImportShowsNoError()
        {
            ICoreObject plc = Controller("PLC_F");
            AutomationObjectReference reference = Reference(plc, "Conveyor|Belt|");
            XDocument file = ExchangeFile("Conveyor|Belt, 2 m/s|");
            file.Root.Element("Object").AddFirst(Level("FolderData", "Pumps", ""));
            string merge = Path.Combine(Exchange.Folder, "MergeFolder-" + Guid.NewGuid().ToString("N") + ".xml");
            file.Save(merge);
            ResultCode result = ResultCode.Error;
            var shown = new List<string>();
            Exchange.Answering(() => result = Exchange.DataExchange.MergeService(reference, Exchange.FileReference(merge), Model, 0, ImportDirection.ImportFromBToA, "", false, true, true, false),
                dialog => { shown.Add(dialog.Text); dialog.Close(); });
            Assert.Equal(ResultCode.OK, result);
            Assert.Empty(shown);
            Assert.Equal(new[] { "Conveyor|Belt, 2 m/s|" }, Charts(plc));
        }

        /// <summary>Template update: the charts take the template's attributes; what only the template has is not made.</summary>
        [Fact]
        public void TemplateUpdateTakesTheTemplatesAttributesAndCreatesNothing()
        {
            ICoreObject plc = Controller("PLC_T");
            AutomationObjectReference reference = Reference(plc, "Conveyor|Belt|", "Lighting|Lights|");
            string template = Path.Combine(Exchange.Folder, "Template-" + Guid.NewGuid().ToString("N") + ".xml");
            ExchangeFile("Conveyor|Standard belt|", "Pump|Feed|").Save(template);
            Assert.Equal(ResultCode.OK, Exchange.DataExchange.TemplateUpdateService(reference,
                new List<AutomationObjectOfTemplate>() { new AutomationObjectOfTemplate() { ObjectReference = Exchange.FileReference(template), TemplateName = "Belts" } }, Model, 0, "", true, false));
            Assert.Equal(new[] { "Conveyor|Standard belt|", "Lighting|Lights|" }, Charts(plc));
        }

        /// <summary>
        /// A chart's content: a block of a type the controller has (as a user's project has its block types), its pins'
        /// value and operand (a tag: the chart's external variable) and its main task (a task of the controller) are
        /// exported, and imported into a controller with that type and task as they were: the controller's type is taken
        /// (none is made).
        /// </summary>
        [Fact]
        public void ABlocksPinValueOperandAndTaskAreExportedAndImported_TheControllersTypeIsTaken()
        {
            ICoreObject plc = Controller("PLC_B"), copy = Controller("PLC_C");
            var chart = new OrganizationUnitParams(DomainObjectIds.Program.Type) { Body = new ObjectParams(DomainObjectIds.Cfc.Type) };
            chart[DomainObjectIds.Program.Attributes.Name] = "Drive";
            IDomainObject drive = TypeAndTask(plc).CreateChild(chart).Object;
            var block = new VariableParams(DomainObjectIds.VariableRoot.Type) { TypeObject = Declarations(plc).GetLinkedObjects(DomainObjectIds.Declarations.Relations.OrganizationUnits).Cast<IDomainObject>().Single(t => t.Name == "Motor") };
            block[DomainObjectIds.VariableRoot.Attributes.Name] = "M1";
            Assert.True(drive.GetLinkedObject(DomainObjectIds.Program.Relations.VarDeclaration).CreateChild(block).IsOK);
            IDomainObject m1 = drive.GetLinkedObject(DomainObjectIds.Program.Relations.VarDeclaration).GetLinkedObjects(DomainObjectIds.VarDeclaration.Relations.Members).Cast<IDomainObject>().Single();
            IDomainObject[] pins = m1.GetLinkedObjects(DomainObjectIds.VariableRoot.Relations.Members).Cast<IDomainObject>().ToArray();
            Assert.True(((IExpression)pins[0]).Assign("Start").IsOK);
            Assert.True(EsResultHelper.IsNullOrOK(pins[1].SetAttributes(new Dictionary<int, object>() { { DomainObjectIds.VariableMember.Attributes.Value, "5" } })));
            Assert.True(((IStatement)m1.GetLinkedObject(DomainObjectIds.VariableRoot.Relations.AssociatedStatement)).SetMainTask(MainTaskMode.UseOtherTask, "Main").IsOK);
            string file = Path.Combine(Exchange.Folder, "Blocks-" + Guid.NewGuid().ToString("N") + ".zip");
            Assert.Equal(CommandReturnCodes.Success, Openness("CompleteExport", plc, "xmlFilePath", file));
            TypeAndTask(copy);
            Assert.Equal(CommandReturnCodes.Success, Openness("Import", copy, "xmlFilePath", file));
            Assert.Equal("Drive/M1:Motor IN1=0<Start IN2=5 task Main", Blocks(copy));
            Assert.Equal(Blocks(plc), Blocks(copy));
            Assert.Equal("Motor:IN1 Input " + IecDataType.BOOL + ",IN2 Input " + IecDataType.INT + ";Drive:", Types(copy));
        }

        /// <summary>
        /// A block on a task the controller lacks (logged, the block keeps no main task) and a block on a task it has: the
        /// import goes on past the task it can't set, and the other block keeps its own.
        /// </summary>
        [Fact]
        public void ABlockOnATaskTheControllerLacks_TheOtherBlocksKeepTheirs()
        {
            ICoreObject plc = Controller("PLC_K"), copy = Controller("PLC_L");
            IDomainObject declarations = TypeAndTask(plc, "Main", "Slow"), blocks = NewChart(declarations, "Pack");
            MotorOnTask(declarations, blocks, "K1", "Slow");
            MotorOnTask(declarations, blocks, "K2", "Main");
            string file = Path.Combine(Exchange.Folder, "Tasks-" + Guid.NewGuid().ToString("N") + ".zip");
            Assert.Equal(CommandReturnCodes.Success, Openness("CompleteExport", plc, "xmlFilePath", file));
            TypeAndTask(copy);
            Assert.Equal(CommandReturnCodes.Success, Openness("Import", copy, "xmlFilePath", file));
            Assert.Equal("Pack/K1:Motor IN1=0 IN2=0 task ;Pack/K2:Motor IN1=0 IN2=0 task Main", Blocks(copy));
        }

        /// <summary>
        /// Blocks of two charts on one task: an import with deletion at the target that drops one chart's block leaves the
        /// task to the other chart's block, and the export names it as that block's main task.
        /// </summary>
        [Fact]
        public void BlocksOfTwoChartsOnOneTask_OneDroppedByAnImport_TheOtherKeepsTheTask()
        {
            ICoreObject plc = Controller("PLC_Q");
            IDomainObject declarations = TypeAndTask(plc, "Fast");
            MotorOnTask(declarations, NewChart(declarations, "Kiln"), "K1", "Fast");
            MotorOnTask(declarations, NewChart(declarations, "Belt"), "B1", "Fast");
            string file = DroppedByAnImport(plc, "B1");
            Assert.Equal("Kiln/K1:Motor IN1=0 IN2=0 task Fast", Blocks(plc));
            Assert.Equal(CommandReturnCodes.Success, Openness("CompleteExport", plc, "xmlFilePath", file));
            Assert.Equal(new[] { "Fast" }, Programs(file).Descendants("Relation").Where(r => (string)r.Attribute("Name") == "MainTask").Select(r => (string)r.Attribute("Object")));
        }

        /// <summary>
        /// Two blocks of one chart on a task no other chart uses: an import with deletion at the target that drops one of them
        /// leaves the task to the other, and the export names it as that block's main task.
        /// </summary>
        [Fact]
        public void BlocksOfOneChartOnOneTask_OneDroppedByAnImport_TheOtherKeepsTheTask()
        {
            ICoreObject plc = Controller("PLC_R");
            IDomainObject declarations = TypeAndTask(plc, "Slow"), blocks = NewChart(declarations, "Press");
            MotorOnTask(declarations, blocks, "P1", "Slow");
            MotorOnTask(declarations, blocks, "P2", "Slow");
            string file = DroppedByAnImport(plc, "P2");
            Assert.Equal("Press/P1:Motor IN1=0 IN2=0 task Slow", Blocks(plc));
            Assert.Equal(CommandReturnCodes.Success, Openness("CompleteExport", plc, "xmlFilePath", file));
            Assert.Equal(new[] { "Slow" }, Programs(file).Descendants("Relation").Where(r => (string)r.Attribute("Name") == "MainTask").Select(r => (string)r.Attribute("Object")));
        }

        /// <summary>
        /// A chart's blocks of a type, connected (each one's output to the other's input; S2's output also has an operand;
        /// S3's input is linked to a global symbol by its path, a symbolic reference: a feature of the target), a text
        /// block in a partition and the chart's interface variable are exported and imported into a controller that
        /// lacks the type: the type is made with its pins (the target's PlcBlockTypeCreator, 082's BlockTypeCreator), the
        /// blocks take it, the connections (each side names its partner pin's logical path; the side imported first waits
        /// as the adapter's placeholder), the operand, the symbolic reference (its path), the partition, the text block and
        /// the interface variable (ProgramVariableCreator) come back, and the import shows no window; imported again, each connection stays one;
        /// imported with deletion at the target from a file that writes S2 first, moves S1's connection from S2's input to S4's
        /// (both sides) and gives S2's output, for its operand, a connection to S2's own input, the connection moves, the
        /// operand goes and the new connection is made.
        /// A selective export of the chart carries the type with its pins: imported into a third controller, the same.
        /// A call of a function (its input connected to S2's output) goes the same way: the function is made with its pins
        /// by the same creators, the call comes back, and the selective export carries the function.
        /// </summary>
        [Fact]
        public void ABlockTypeAConnectionAnOutputsOperandAndATextBlockAreExportedAndImported_TheTypeIsMadeWhereMissing()
        {
            ICoreObject plc = Controller("PLC_N"), copy = Controller("PLC_O");
            Tools.LoadFunctionChartsFrame(Exchange.Platform.WorkingContext).CreateResource(plc, "PlcTarget", null);
            var type = new OrganizationUnitParams(DomainObjectIds.FunctionBlock.Type) { IOVariables = new List<ObjectParams>() };
            type[DomainObjectIds.FunctionBlock.Attributes.Name] = "Scale";
            var function = new OrganizationUnitParams(DomainObjectIds.Function.Type) { IOVariables = new List<ObjectParams>() };
            function[DomainObjectIds.Function.Attributes.Name] = "Limit";
            var chart = new OrganizationUnitParams(DomainObjectIds.Program.Type) { Body = new ObjectParams(DomainObjectIds.Cfc.Type), IOVariables = new List<ObjectParams>() };
            foreach (var pin in new[] { Tuple.Create(type, "IN", SectionType.VarInput), Tuple.Create(type, "OUT", SectionType.VarOutput), Tuple.Create(function, "X", SectionType.VarInput), Tuple.Create(function, "Y", SectionType.VarOutput), Tuple.Create(chart, "Setpoint", SectionType.VarInput) })
            {
                var variable = new IOVariableParams();
                variable[DomainObjectIds.IOVariable.Attributes.Name] = pin.Item2;
                variable[DomainObjectIds.IOVariable.Attributes.SectionType] = pin.Item3;
                variable[DomainObjectIds.IOVariable.Attributes.DataType] = IecDataType.REAL;
                pin.Item1.IOVariables.Add(variable);
            }
            IDomainObject scale = Declarations(plc).CreateChild(type).Object, limit = Declarations(plc).CreateChild(function).Object;
            chart[DomainObjectIds.Program.Attributes.Name] = "Feed";
            IDomainObject feed = Declarations(plc).CreateChild(chart).Object, blocks = feed.GetLinkedObject(DomainObjectIds.Program.Relations.VarDeclaration);
            foreach (string name in new[] { "S1", "S2", "S3", "S4", "L1" })
            {
                var block = new VariableParams(DomainObjectIds.VariableRoot.Type) { TypeObject = name == "L1" ? limit : scale };
                block[DomainObjectIds.VariableRoot.Attributes.Name] = name;
                Assert.True(blocks.CreateChild(block).IsOK);
            }
            IDomainObject[] pins = blocks.GetLinkedObjects(DomainObjectIds.VarDeclaration.Relations.Members).Cast<IDomainObject>()
                .SelectMany(b => b.GetLinkedObjects(DomainObjectIds.VariableRoot.Relations.Members).Cast<IDomainObject>()).ToArray();
            Assert.True(((IExpression)pins[3]).Assign("Level").IsOK);
            Assert.True(((IExpression)pins[2]).Assign(pins[1]).IsOK);
            Assert.True(((IExpression)pins[0]).Assign(pins[3]).IsOK);
            Assert.True(((IExpression)pins[4]).Assign(new LogicalPath("Tank.Level")).IsOK);
            Assert.True(((IExpression)pins[8]).Assign(pins[3]).IsOK);
            IDomainObject cfc = feed.GetLinkedObject(DomainObjectIds.Program.Relations.Body);
            IDomainObject partition = cfc.GetLinkedObjects(DomainObjectIds.Cfc.Relations.Partitions).Cast<IDomainObject>().Single();
            Assert.True(EsResultHelper.IsNullOrOK(partition.SetAttributes(new Dictionary<int, object>() { { DomainObjectIds.CfcPartition.Attributes.Name, "Line" } })));
            var text = new ObjectParams(DomainObjectIds.TextBlock.Type);
            text[DomainObjectIds.TextBlock.Attributes.Comment] = "Feed line";
            text[DomainObjectIds.TextBlock.Attributes.Location] = new System.Drawing.Point(40, 20);
            text[DomainObjectIds.TextBlock.Attributes.PartitionId] = partition.GetAttribute(DomainObjectIds.CfcPartition.Attributes.Id);
            Assert.True(cfc.CreateChild(text).IsOK);
            string file = Path.Combine(Exchange.Folder, "Types-" + Guid.NewGuid().ToString("N") + ".zip");
            Assert.Equal("Feed/S1:Scale IN=0.0<S2.OUT OUT=>S2.IN task ;Feed/S2:Scale IN=0.0<S1.OUT OUT=>Level>S1.IN>L1.X task ;Feed/S3:Scale IN=0.0<symbol Tank.Level OUT=0.0 task ;Feed/S4:Scale IN=0.0 OUT=0.0 task ;Feed/L1:Limit X=0.0<S2.OUT Y=0.0 task ", Blocks(plc));
            Assert.Equal(CommandReturnCodes.Success, Openness("CompleteExport", plc, "xmlFilePath", file));
            object imported = null;
            var shown = new List<string>();
            Exchange.Answering(() => imported = Openness("Import", copy, "xmlFilePath", file), dialog => { shown.Add(dialog.Text); dialog.Close(); });
            Assert.Equal(CommandReturnCodes.Success, imported);
            Assert.Empty(shown);
            Assert.Equal("Scale:IN Input " + IecDataType.REAL + ",OUT Output " + IecDataType.REAL + ";Limit:X Input " + IecDataType.REAL + ",Y Output " + IecDataType.REAL + ";Feed:Setpoint Input " + IecDataType.REAL, Types(copy));
            Assert.Equal(Blocks(plc), Blocks(copy));
            Assert.Equal(CommandReturnCodes.Success, Openness("Import", copy, "xmlFilePath", file));
            Assert.Equal(Blocks(plc), Blocks(copy));
            string unwired = Path.Combine(Exchange.Folder, "Unwired-" + Guid.NewGuid().ToString("N") + ".zip");
            File.Copy(file, unwired);
            // S2 written first; S1's connection moved from S2's input to S4's (both sides); S2's operand made a connection to S2's input
            EditData(unwired, data =>
            {
                XElement[] written = data.Descendants("Object").Where(o => (string)o.Attribute("Type") == "Block").ToArray();
                XElement moved = written[1].Descendants("Object").Single(o => (string)o.Attribute("Type") == "InputAssignment");
                moved.Remove();
                written[3].Element("Object").Add(moved);
                written[0].Descendants("Attribute").Single(a => (string)a.Attribute("Value") == "/Feed.S2.IN").SetAttributeValue("Value", "/Feed.S4.IN");
                written[1].Element("Object").Add(new XElement(moved.Name, moved.Attributes(), Attribute("Source", "/Feed.S2.OUT")));
                written[1].Descendants("Object").Single(o => o.Elements("Attribute").Any(a => (string)a.Attribute("Value") == "Level")).ReplaceNodes(Attribute("Sink", "/Feed.S2.IN"));
                written[1].Remove();
                written[0].AddBeforeSelf(written[1]);
            });
            Assert.Equal(CommandReturnCodes.Success, Openness("Import", copy, "xmlFilePath", unwired, "deleteAtTarget", 1L));
            Assert.Equal("Feed/S1:Scale IN=0.0<S2.OUT OUT=>S4.IN task ;Feed/S2:Scale IN=0.0<S2.OUT OUT=>S1.IN>L1.X>S2.IN task ;Feed/S3:Scale IN=0.0<symbol Tank.Level OUT=0.0 task ;Feed/S4:Scale IN=0.0<S1.OUT OUT=0.0 task ;Feed/L1:Limit X=0.0<S2.OUT Y=0.0 task ", Blocks(copy));
            ICoreObject selected = Controller("PLC_P");
            string selection = Path.Combine(Exchange.Folder, "Selected-" + Guid.NewGuid().ToString("N") + ".zip");
            Assert.Equal(CommandReturnCodes.Success, Openness("SelectiveExport", plc, "xmlFilePath", selection, "selectedObjects", new[] { "Feed" }));
            Assert.Equal(CommandReturnCodes.Success, Openness("Import", selected, "xmlFilePath", selection));
            Assert.Equal(Types(copy), Types(selected));
            Assert.Equal(Blocks(plc), Blocks(selected));
            foreach (ICoreObject target in new[] { copy, selected })
            {
                IDomainObject copied = Chart(target, "Feed").GetLinkedObject(DomainObjectIds.Program.Relations.Body);
                Assert.Equal(new[] { "Feed line at {X=40,Y=20} in Line" }, copied.GetLinkedObjects(DomainObjectIds.Cfc.Relations.TextBlocks).Cast<IDomainObject>()
                    .Select(t => t.GetAttribute(DomainObjectIds.TextBlock.Attributes.Comment) + " at " + t.GetAttribute(DomainObjectIds.TextBlock.Attributes.Location) + " in "
                        + copied.GetLinkedObjects(DomainObjectIds.Cfc.Relations.Partitions).Cast<IDomainObject>().Single(p => p.GetAttribute(DomainObjectIds.CfcPartition.Attributes.Id).Equals(t.GetAttribute(DomainObjectIds.TextBlock.Attributes.PartitionId))).Name));
            }
        }

        /// <summary>Import of an exported block with another comment and instance count (Cardinality, written after the comment): the block takes both.</summary>
        [Fact]
        public void ImportTakesABlocksInstanceCount()
        {
            ICoreObject plc = Controller("PLC_V");
            Tools.LoadFunctionChartsFrame(Exchange.Platform.WorkingContext).CreateResource(plc, "PlcTarget", null);
            var type = new OrganizationUnitParams(DomainObjectIds.FunctionBlock.Type) { IOVariables = new List<ObjectParams>() };
            type[DomainObjectIds.FunctionBlock.Attributes.Name] = "Add";
            var input = new IOVariableParams();
            input[DomainObjectIds.IOVariable.Attributes.Name] = "IN";
            input[DomainObjectIds.IOVariable.Attributes.SectionType] = SectionType.VarInput;
            input[DomainObjectIds.IOVariable.Attributes.DataType] = IecDataType.REAL;
            input[DomainObjectIds.IOVariable.Attributes.MinInstanceCount] = 2;
            input[DomainObjectIds.IOVariable.Attributes.MaxInstanceCount] = 5;
            type.IOVariables.Add(input);
            var chart = new OrganizationUnitParams(DomainObjectIds.Program.Type) { Body = new ObjectParams(DomainObjectIds.Cfc.Type) };
            chart[DomainObjectIds.Program.Attributes.Name] = "Sum";
            var block = new VariableParams(DomainObjectIds.VariableRoot.Type) { TypeObject = Declarations(plc).CreateChild(type).Object };
            block[DomainObjectIds.VariableRoot.Attributes.Name] = "A1";
            var a1 = (IVariable)Declarations(plc).CreateChild(chart).Object.GetLinkedObject(DomainObjectIds.Program.Relations.VarDeclaration).CreateChild(block).Object;
            string file = Path.Combine(Exchange.Folder, "Count-" + Guid.NewGuid().ToString("N") + ".zip");
            Assert.Equal(CommandReturnCodes.Success, Openness("CompleteExport", plc, "xmlFilePath", file));
            EditData(file, data =>
            {
                foreach (XElement a in data.Descendants("Object").Single(o => (string)o.Attribute("Type") == "Block").Elements("Attribute").Where(a => (string)a.Attribute("Name") != "Name"))
                    a.SetAttributeValue("Value", (string)a.Attribute("Name") == "Comment" ? "Sum" : "3");
            });
            Assert.Equal(CommandReturnCodes.Success, Openness("Import", plc, "xmlFilePath", file));
            Assert.Equal("3 Sum", a1.GetInstanceCount(null) + " " + ((IDomainObject)a1).GetAttribute(DomainObjectIds.VariableRoot.Attributes.Comment));
        }

        /// <summary>
        /// A model whose folders take their subfolder as an invisible child: the attributes of a folder whose subfolder's
        /// gathering fails (Line_1: its Drives has no subfolder) fail too; those of Drives (no invisible child) are read.
        /// </summary>
        [Fact]
        public void AFoldersAttributesFailWhereItsInvisibleChildsFail()
        {
            ICoreObject plc = Controller("PLC_H");
            AutomationObjectReference reference = Reference(plc, "Conveyor|Belt|Line_1/Drives");
            string folder = Path.Combine(PlatformEnvironment.RootDirectory, "Data", "AutomationInterface", "AdapterDescription", "S7TIA_Subfolders");
            XDocument description = XDocument.Load(Path.Combine(folder, "..", "S7TIA", "FunctionCharts.xml"));
            description.Root.Elements("CoreObjectAdapter").Single(a => (string)a.Attribute("Name") == "FolderData").Element("Children").Add(
                new XElement("InvisibleChild", new XAttribute("RelationName", "AggregatedElements"), new XElement("IncludeType", new XAttribute("TypeName", "Siemens.Automation.DomainModel.FolderData"), new XAttribute("Adapter", "FolderData"))));
            Directory.CreateDirectory(folder);
            description.Save(Path.Combine(folder, "FunctionCharts.xml"));
            try
            {
                AutomationObjectSmartPointer root;
                IAutomationWorkingContext context = Exchange.DataExchange.OpenAutomationWorkingContextService(reference, AutomationObjectScope.WholeWorkingContext, new DataExchangeModel() { Name = "S7TIA_Subfolders", Version = "V1.0" }, 0, true, out root);
                var transaction = new Siemens.AutomationInterface.Logic.Private.AutomationTransaction();
                transaction.Begin(TransactionMode.Read);
                // Line_1, then its Drives (the core lists both below the controller)
                Assert.Equal(new[] { true, false }, Exchange.DataExchange.GetChildObjectsService(transaction, context, root, true)
                    .Where(c => Exchange.DataExchange.GetTypeNameService(transaction, context, c, true) == "FolderData").Select(f => Exchange.DataExchange.GetAttributesService(transaction, context, f, true) == null));
                transaction.Commit();
                context.Close(true);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>The controller's block types and charts, each "name:" and its interface's variables "name section data type".</summary>
        private static string Types(ICoreObject plc)
        {
            return string.Join(";", Declarations(plc).GetLinkedObjects(DomainObjectIds.Declarations.Relations.OrganizationUnits).Cast<IDomainObject>()
                .Select(t => t.Name + ":" + string.Join(",", t.GetLinkedObject(DomainObjectIds.FunctionBlock.Relations.IOVarDeclaration)
                    .GetLinkedObjects(DomainObjectIds.IOVarDeclaration.Relations.Members).Cast<IDomainObject>().Select(v => v.Name + " " + v.GetAttribute(DomainObjectIds.IOVariable.Attributes.SectionType) + " " + v.GetAttribute(DomainObjectIds.IOVariable.Attributes.DataType)))));
        }

        /// <summary>An assignment's partner: an operand by its name, a pin by its block's and its own ("block.pin"), a symbolic reference by its path ("symbol path").</summary>
        private static string Partner(IDomainObject partner)
        {
            if (partner.GetObjectType().Id == DomainObjectIds.SymbolicReference.Type)
                return "symbol " + partner.GetAttribute(DomainObjectIds.SymbolicReference.Attributes.Path);
            return (partner.GetObjectType().Id == DomainObjectIds.VariableMember.Type ? partner.GetParent().Name + "." : "") + partner.Name;
        }

        /// <summary>The controller's block type Motor (inputs IN1 BOOL, IN2 INT) and its tasks (Main unless named); its charts' declarations.</summary>
        private static IDomainObject TypeAndTask(ICoreObject plc, params string[] tasks)
        {
            IDomainObject resource = Tools.LoadFunctionChartsFrame(Exchange.Platform.WorkingContext).CreateResource(plc, "PlcTarget", null).Object;
            var type = new OrganizationUnitParams(DomainObjectIds.FunctionBlock.Type) { IOVariables = new List<ObjectParams>() };
            type[DomainObjectIds.FunctionBlock.Attributes.Name] = "Motor";
            foreach (var pin in new[] { Tuple.Create("IN1", IecDataType.BOOL), Tuple.Create("IN2", IecDataType.INT) })
            {
                var input = new IOVariableParams();
                input[DomainObjectIds.IOVariable.Attributes.Name] = pin.Item1;
                input[DomainObjectIds.IOVariable.Attributes.SectionType] = SectionType.VarInput;
                input[DomainObjectIds.IOVariable.Attributes.DataType] = pin.Item2;
                type.IOVariables.Add(input);
            }
            foreach (string name in tasks.DefaultIfEmpty("Main"))
            {
                var task = new ObjectParams(DomainObjectIds.Task.Type);
                task[DomainObjectIds.Task.Attributes.Name] = name;
                Assert.True(resource.CreateChild(task).IsOK);
            }
            Assert.True(Declarations(plc).CreateChild(type).IsOK);
            return Declarations(plc);
        }

        /// <summary>A CFC chart of that name in the declarations; its blocks' declaration.</summary>
        private static IDomainObject NewChart(IDomainObject declarations, string name)
        {
            var chart = new OrganizationUnitParams(DomainObjectIds.Program.Type) { Body = new ObjectParams(DomainObjectIds.Cfc.Type) };
            chart[DomainObjectIds.Program.Attributes.Name] = name;
            return declarations.CreateChild(chart).Object.GetLinkedObject(DomainObjectIds.Program.Relations.VarDeclaration);
        }

        /// <summary>A Motor block of that name among the chart's blocks, that task its main task.</summary>
        private static void MotorOnTask(IDomainObject declarations, IDomainObject blocks, string name, string task)
        {
            var block = new VariableParams(DomainObjectIds.VariableRoot.Type) { TypeObject = declarations.GetLinkedObjects(DomainObjectIds.Declarations.Relations.OrganizationUnits).Cast<IDomainObject>().Single(t => t.Name == "Motor") };
            block[DomainObjectIds.VariableRoot.Attributes.Name] = name;
            Assert.True(((IStatement)blocks.CreateChild(block).Object.GetLinkedObject(DomainObjectIds.VariableRoot.Relations.AssociatedStatement)).SetMainTask(MainTaskMode.UseOtherTask, task).IsOK);
        }

        /// <summary>The controller exported, the block dropped from the file, and the file imported with deletion at the target; the file.</summary>
        private static string DroppedByAnImport(ICoreObject plc, string block)
        {
            string file = Path.Combine(Exchange.Folder, block + "-" + Guid.NewGuid().ToString("N") + ".zip");
            Assert.Equal(CommandReturnCodes.Success, Openness("CompleteExport", plc, "xmlFilePath", file));
            EditData(file, data => data.Descendants("Object").Where(o => (string)o.Attribute("Name") == block).Remove());
            Assert.Equal(CommandReturnCodes.Success, Openness("Import", plc, "xmlFilePath", file, "deleteAtTarget", 1L));
            return file;
        }

        private static IDomainObject Declarations(ICoreObject plc)
        {
            return Tools.LoadFunctionChartsFrame(Exchange.Platform.WorkingContext).GetResource(plc).GetLinkedObject(DomainObjectIds.Resource.Relations.Declarations);
        }

        /// <summary>The controller's blocks, each "chart/block:type", its pins "name=value&lt;partner" (an output's "&gt;partner"; an operand, or a pin "block.pin") and its main task.</summary>
        private static string Blocks(ICoreObject plc)
        {
            return string.Join(";", ChartObjects(plc).SelectMany(chart => chart.GetLinkedObject(DomainObjectIds.Program.Relations.VarDeclaration)
                .GetLinkedObjects(DomainObjectIds.VarDeclaration.Relations.Members).Cast<IDomainObject>().Select(block => chart.Name + "/" + block.Name + ":"
                    + block.GetLinkedObject(DomainObjectIds.VariableRoot.Relations.TypeObject).Name
                    + string.Concat(block.GetLinkedObjects(DomainObjectIds.VariableRoot.Relations.Members).Cast<IDomainObject>().Select(pin => " " + pin.Name + "=" + pin.GetAttribute(DomainObjectIds.VariableMember.Attributes.Value)
                        + string.Concat(pin.GetLinkedObjects(DomainObjectIds.VariableMember.Relations.IOAssignmentsAsSink).Cast<IDomainObject>().Select(a => "<" + Partner(a.GetLinkedObject(DomainObjectIds.IOAssignment.Relations.SourceExpression))))
                        + string.Concat(pin.GetLinkedObjects(DomainObjectIds.VariableMember.Relations.IOAssignmentsAsSource).Cast<IDomainObject>().Select(a => ">" + Partner(a.GetLinkedObject(DomainObjectIds.IOAssignment.Relations.SinkExpression))))))
                    + " task " + string.Join(",", block.GetLinkedObject(DomainObjectIds.VariableRoot.Relations.AssociatedStatement).GetLinkedObjects(DomainObjectIds.Statement.Relations.AssociatedTasks).Cast<IDomainObject>().Select(t => t.Name)))));
        }

        /// <summary>A controller made as the platform makes one: a station, the controller below it.</summary>
        public static ICoreObject Controller(string name)
        {
            Exchange.Platform.Run("Common.Create Type=Siemens.Automation.ObjectFrame.DeviceData Name=Station_" + name + " @Project");
            Exchange.Platform.Run("Common.Create Type=Siemens.Automation.DomainModel.ControllerTargetData Name=" + name + " Subtype=S71500.CPU @Station_" + name);
            return Exchange.Platform.Find("Station_" + name + "/" + name);
        }

        /// <summary>An Openness command on the controller, its parameters in one list as the Openness layer hands them.</summary>
        public static object Openness(string action, ICoreObject plc, params object[] nameValues)
        {
            var parameters = new Dictionary<string, object>() { { "modelVersion", "V1.0" }, { "filter", 0L }, { "unattended", true }, { "deleteAtTarget", 0L } };
            for (int i = 0; i < nameValues.Length; i += 2)
                parameters[(string)nameValues[i]] = nameValues[i + 1];
            ICommandProcessor processor = Tools.LoadCommandProcessor(Exchange.Platform.WorkingContext);
            CommandResult result = processor.Execute(processor.CreateCommand("Siemens.Automation.AutomationInterface.Pribevex." + action, new ArrayList() { plc },
                new NameObjectCollection() { { "Parameters", parameters } })).CommandResult;
            return action.EndsWith("ChartProtection") ? result.ReturnValue : result.ReturnCode;
        }

        /// <summary>An exchange file of a controller's charts, each "name|comment|folder path".</summary>
        public static XDocument ExchangeFile(params string[] charts)
        {
            var programs = charts.Select(c => c.Split('|')).Select(c => Level("Program", c[0], "Cfc", Attribute("Name", c[0]), Attribute("Comment", c[1]), Attribute("Author", "Plant"),
                c[2].Length > 0 ? Attribute("FolderPath", c[2]) : null));
            return new XDocument(new XElement("AutomationInterface", new XAttribute("Model", "S7TIA"), new XAttribute("Version", "V1.0"),
                Level("ControllerTarget", "Charts", "", Level("Resource", "Resource", "", Level("Declarations", "Declarations", "", programs)))));
        }

        internal static XElement Level(string type, string name, string specializedType, params object[] content)
        {
            return new XElement("Object", new XAttribute("Type", type), new XAttribute("SpecializedType", specializedType), new XAttribute("Name", name), content);
        }

        internal static XElement Attribute(string name, string value)
        {
            return new XElement("Attribute", new XAttribute("Name", name), new XAttribute("Value", value));
        }

        /// <summary>The exchange file packed as the exchange commands read it (a zip with Data.xml).</summary>
        public static string ChartFile(string name, params string[] charts)
        {
            string folder = Path.Combine(Exchange.Folder, name + "-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            ExchangeFile(charts).Save(Path.Combine(folder, "Data.xml"));
            ZipFile.CreateFromDirectory(folder, folder + ".zip");
            return folder + ".zip";
        }

        /// <summary>
        /// The controller's reference, as its export file names it, after its charts were imported from a file.
        /// </summary>
        private static AutomationObjectReference Reference(ICoreObject plc, params string[] charts)
        {
            Openness("Import", plc, "xmlFilePath", ChartFile("Charts", charts));
            string file = Path.Combine(Exchange.Folder, "Reference-" + Guid.NewGuid().ToString("N"));
            Openness("CompleteExport", plc, "xmlFilePath", file + ".zip");
            ZipFile.ExtractToDirectory(file + ".zip", file);
            AutomationObjectReference reference;
            Assert.Equal(ResultCode.OK, Exchange.DataExchange.GetObjectReferenceFromXMLFileService(Path.Combine(file, "Data.xml"), true, out reference));
            return reference;
        }

        private static IEnumerable<IDomainObject> ChartObjects(ICoreObject plc)
        {
            IDomainObject resource = Tools.LoadFunctionChartsFrame(Exchange.Platform.WorkingContext).GetResource(plc);
            return resource.GetLinkedObject(DomainObjectIds.Resource.Relations.Declarations).GetLinkedObjects(DomainObjectIds.Declarations.Relations.OrderedPrograms).Cast<IDomainObject>();
        }

        private static IDomainObject Chart(ICoreObject plc, string name)
        {
            return ChartObjects(plc).Single(c => c.Name == name);
        }

        /// <summary>The controller's charts, each "name|comment|folder path", by name.</summary>
        public static string[] Charts(ICoreObject plc)
        {
            return ChartObjects(plc).Select(c => c.Name + "|" + c.GetAttribute(DomainObjectIds.Program.Attributes.Comment) + "|" + string.Join("/", ((IFolderAssociation)c).GetFolderPath()))
                .OrderBy(c => c, StringComparer.Ordinal).ToArray();
        }

        /// <summary>Edits an exchange zip's Data.xml in place.</summary>
        public static void EditData(string zip, Action<XDocument> edit)
        {
            using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Update))
            {
                ZipArchiveEntry entry = archive.Entries.Single(e => e.Name == "Data.xml");
                XDocument data;
                using (Stream stream = entry.Open())
                    data = XDocument.Load(stream);
                edit(data);
                using (Stream stream = entry.Open())
                {
                    stream.SetLength(0);
                    data.Save(stream);
                }
            }
        }

        private static XElement[] Programs(string zip)
        {
            using (ZipArchive archive = ZipFile.OpenRead(zip))
            using (Stream data = archive.Entries.Single(e => e.Name == "Data.xml").Open())
                return XDocument.Load(data).Root.Elements("Object").DescendantsAndSelf("Object").Where(o => (string)o.Attribute("Type") == "Program").ToArray();
        }

        private static string[] Attributes(XElement program)
        {
            return program.Elements("Attribute").Select(a => (string)a.Attribute("Name") + "=" + (string)a.Attribute("Value")).ToArray();
        }
    }
}
