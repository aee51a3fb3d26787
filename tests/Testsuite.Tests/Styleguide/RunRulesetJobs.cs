using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices.ProgressService;
using Siemens.Automation.DomainModel;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Lang.API.TypeSystem;
using Siemens.Welrator.PlcLanguages.BlockLogic;
using Siemens.Welrator.Testsuite.Base.Services;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Base.UIL.Component.BrowsingExtension.Internal;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider;
using Siemens.Welrator.Testsuite.Common.TargetProvider;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable;
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic;
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.CommandHandlingLogic;
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.CommandHanldingLogic;
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.FeedbackManagement;
using Xunit;

namespace Testsuite.Tests.Styleguide
{
    /// <summary>
    /// Behind the licence: a ruleset runs on the PLC program the platform holds, as the run command runs it after a
    /// grant (029's RunRulesetHandler, 017's rule execution reading each block through 087's SPL data, 028's executor).
    /// </summary>
    public class RunRulesetJobs
    {
        /// <summary>
        /// A styleguide folder run as the run command (033) and 052's Openness RunRuleset run it after their licence check:
        /// the folder's rulesets come through the project navigator's browser, are checked, their scope is offline, and
        /// they run: a block whose name is short enough passes the ruleset's name length rule, a longer one breaks it and
        /// is the one error of the result cell (052's result wrapper counts). A rule value that is no length stops the next
        /// run with the ruleset's name.
        /// </summary>
        [Fact]
        public void RulesetRunLogsTheBlocksThatPassAndBreakTheRule()
        {
            var (host, ruleset, _) = RulesetOnTheProgram();
            // from the platform the run command asks the licence first: refused, nothing runs
            Assert.Contains("result: Failed", host.Run("Application.Styleguide.RunRuleset @Styleguide"));
            Assert.False(Directory.Exists(Path.Combine(host.Project.ProjectPath, "Logs")));
            var session = StyleguideManager.GetSessionInstance(host.WorkingContext);
            var folder = (IBrowsable)host.Find("Styleguide");
            var handler = new RunRulesetHandler(new TestsuiteLogger(), new RulesetFeedbackProvider(host.WorkingContext), TargetRepository.GetTargetRepoInstance.GetDataProvider(ProductSupport.SPL).GetUIDataProvider());
            var rulesets = handler.GetRulesetCollection(new ArrayList { folder }, host.WorkingContext);
            Assert.Same(ruleset, Assert.Single(rulesets));
            handler.SetupRootStyleguideMessageCell(folder);
            Assert.Empty(handler.ValidateRuleSets(rulesets, host.WorkingContext, folder));
            handler.RefreshRulesetScope(rulesets, host.WorkingContext);
            Assert.False(handler.CheckScopeOnlineState(rulesets));
            int step = 0;
            var progress = new Progress(null);
            handler.InitialFeedBackWindowSetup(progress, ref step);
            Assert.True(handler.ExecuteRuleSet(rulesets, progress, step, session.WorkflowManager.GetInteractiveWorkflow("Application.Styleguide.RunRuleset"), folder, host.WorkingContext));
            handler.LogExecutionFinishedResults();
            string log = File.ReadAllText(Directory.GetFiles(Path.Combine(host.Project.ProjectPath, "Logs")).Single());
            // the feedback names the block that breaks the rule; the log file has its violation and the passing block
            var feedback = Texts(handler.GetExecutionResult()).ToList();
            Assert.Contains(feedback, text => text.StartsWith("ErrorExecutionResult: Motor_Control_Block"));
            Assert.Contains("SuccessfulExecution", feedback);
            Assert.Equal(1, handler.GetExecutionResult().ErrorCount);
            Assert.Contains("Error: One or more executions failed!", log);
            Assert.Contains("Info: Evaluation Success!", log);

            ruleset.GetService<IRulesetDO>().Rules.Single().Attributes["Value"] = "ten";
            Assert.Equal(new[] { ruleset.GetService<IRulesetDO>().Name }, handler.ValidateRuleSets(rulesets, host.WorkingContext, folder));
        }

        /// <summary>The Openness GetScope (outside the licence check) gives the ruleset's scope.</summary>
        [Fact]
        public void OpennessGetScopeGivesTheRulesetsScope()
        {
            var (host, ruleset, blocks) = RulesetOnTheProgram();
            var processor = (CommandProcessor)host.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
            var command = processor.CreateCommand("Testsuite.Styleguide.Openness.GetScope", new ArrayList { ruleset }, new NameObjectCollection());
            var scope = (IBrowsableCollection)processor.Execute(command).CommandResult.ReturnValue;
            Assert.Same(blocks, Assert.Single(scope.Cast<IBrowsable>()));
        }

        /// <summary>
        /// The Openness SetScope (an Openness call with its parameters, outside the licence check) gives a
        /// ruleset the block folder as its scope, CopyScope gives another ruleset that scope, SetProperty renames it, refusing a
        /// name taken (Styleguide/openness.txt).
        /// </summary>
        [Fact]
        public void OpennessScopeAndRenameOfARuleset()
        {
            var host = RulesetOnTheProgram().Host;
            NewRuleset(host);
            NewRuleset(host);
            string output = string.Concat(File.ReadLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Styleguide", "openness.txt")).SkipWhile(line => !line.StartsWith("action")).Select(host.Run));
            Assert.True(output.Contains("GetScope @NewRuleset_3" + Environment.NewLine + "result: Success [Program blocks]"), output);
            Assert.True(output.Contains("The object with the same name already exists") && host.Find("Naming") != null, output);
        }

        /// <summary>
        /// The ruleset editor's scope selector (the drop-down the DisplayScope command gives the editor's toolbar): the
        /// user checks the project in the object selector, which becomes the ruleset's scope in place of the block folder.
        /// </summary>
        [Fact]
        public void ScopeSelectorSavesTheScopeTheUserChecks()
        {
            var host = RulesetOnTheProgram().Host;
            var browser = host.WorkingContext.DlcResolver.Get<IGenericBrowser>("Siemens.Automation.CommonServices.GenericBrowser");
            var ruleset = browser.GetChildren((IBrowsable)host.Find("Styleguide"), new[] { "AggregatedElements" }, null, null, BrowsableCollectionBehavior.Default).Cast<IBrowsable>().First(b => b.GetBrowsableType().TypeName == "Styleguide.Browsable.Ruleset");
            var processor = (CommandProcessor)host.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
            var command = processor.CreateCommand("Testsuite.Ruleset.DisplayScope", new ArrayList { ruleset }, new NameObjectCollection());
            command.ContextObject = ruleset;
            var toolbar = new ScopeToolbar();
            new Siemens.Welrator.Testsuite.Styleguide.UIL.View.CommandHandler.SetScope(TargetRepository.GetTargetRepoInstance.GetDataProvider(ProductSupport.SPL).GetUIDataProvider()).UpdateCommandUI(command, toolbar);
            var editor = (System.Drawing.Design.UITypeEditor)toolbar.PropertyContainer[toolbar.PropertyName].TypeEditor;
            editor.EditValue(null, new DropDown(host.RootObject), null);
            Assert.Same(host.RootObject, Assert.Single(ruleset.GetService<IRulesetDO>().ExecutionScope).TargetLink);
        }

        /// <summary>
        /// The ruleset editor as the open command shows it after the grant: its grid has the columns the
        /// registration declares for the browser RulesetEditor and a row per rule, the rule's name in the Name column; the
        /// rule's row expanded shows its configuration (condition and value) in rows below it. A value, the enabled state,
        /// category and object selector entered in the cells configure the rule; a type entered gives it that type's configuration
        /// (a meta data rule's property row and object selector too).
        /// </summary>
        [Fact]
        public void RulesetEditorGridShowsTheRulesByColumn()
        {
            var (host, ruleset, _) = RulesetOnTheProgram();
            var group = ((Siemens.Automation.FrameApplication.IViewManager)host.WorkingContext.DlcManager.Load("Siemens.Automation.FrameApplication.ViewManager")).CreateEditorFrameGroup();
            group.BeginInit();
            var frame = (Siemens.Automation.FrameApplication.IViewFrame)group.Show("View.RulesetEditorView", ruleset);
            group.EndInit();
            var grid = Grids(frame.View.Control).Single();
            Assert.Equal(new[] { "Name", "Type", "ObjectSelector", "Target", "Enabled", "Category", "Comment" }, grid.Body.Columns.Cast<Siemens.Automation.UI.Controls.Grid.Column>().Select(column => column.Identifier));
            var rows = (Siemens.Automation.UI.Controls.Grid.ViewData)grid.Body.GridData;
            Assert.Equal("Short names", rows.GetCellData("Name", rows.RowFromIndex(0)).Content.PropertyAdapter.PropertyValue.ToString());
            rows.ExpandRow(rows.RowFromIndex(0));
            Assert.Equal("ViolationCondition=GreaterThan|Value=10", string.Join("|", Enumerable.Range(1, rows.GetRowCount() - 1).Select(i => rows.GetCellData("Name", rows.RowFromIndex(i)).Content.PropertyAdapter?.PropertyValue + "=" + rows.GetCellData("Type", rows.RowFromIndex(i)).Content.PropertyAdapter?.PropertyValue)));

            // The rule configured in its cells and configuration rows (071's property adapters, the UpdateRule workflow).
            var rule = ((IBrowsable)rows.RowFromIndex(0)).GetService<IRuleDO>();
            rows.GetCellData("Type", rows.RowFromIndex(2)).Content.PropertyAdapter.PropertyValue = "12";
            rows.GetCellData("Enabled", rows.RowFromIndex(0)).Content.PropertyAdapter.PropertyValue = false;
            rows.GetCellData("Category", rows.RowFromIndex(0)).Content.PropertyAdapter.PropertyValue = "Warning";
            rows.GetCellData("ObjectSelector", rows.RowFromIndex(0)).Content.PropertyAdapter.PropertyValue = "CodeBlock_FB";
            Assert.Equal("12|False|Warning|CodeBlock_FB", string.Join("|", new[] { "Value", "Enabled", "Category", "ObjectSelector" }.Select(key => rule.Attributes[key])));
            rows.GetCellData("Type", rows.RowFromIndex(0)).Content.PropertyAdapter.PropertyValue = "PrefixSuffixRule";
            rows.ExpandRow(rows.RowFromIndex(0));
            Assert.Equal("PrefixSuffixRule: Context|ViolationCondition|Value|MatchType", rule.Attributes["Type"] + ": " + string.Join("|", Enumerable.Range(1, rows.GetRowCount() - 1).Select(i => rows.GetCellData("Name", rows.RowFromIndex(i)).Content.PropertyAdapter.PropertyValue)));
            // A meta data rule's property row and object selector (071's MetaDataRule handlers).
            rows.GetCellData("Type", rows.RowFromIndex(0)).Content.PropertyAdapter.PropertyValue = "MetaDataRule";
            rows.ExpandRow(rows.RowFromIndex(0));
            rows.GetCellData("Type", rows.RowFromIndex(1)).Content.PropertyAdapter.PropertyValue = "Author";
            rows.GetCellData("ObjectSelector", rows.RowFromIndex(0)).Content.PropertyAdapter.PropertyValue = "CodeBlock_FC";
            Assert.Equal("Author|CodeBlock_FC", rule.Attributes["Property"] + "|" + rule.Attributes["ObjectSelector"]);
        }

        /// <summary>A meta data rule's value that reads like a condition name (an author named "Exist") is saved as entered.</summary>
        [Fact]
        public void MetaDataRuleValueThatReadsLikeAConditionIsSaved()
        {
            var (host, ruleset, _) = RulesetOnTheProgram();
            var group = ((Siemens.Automation.FrameApplication.IViewManager)host.WorkingContext.DlcManager.Load("Siemens.Automation.FrameApplication.ViewManager")).CreateEditorFrameGroup();
            group.BeginInit();
            var frame = (Siemens.Automation.FrameApplication.IViewFrame)group.Show("View.RulesetEditorView", ruleset);
            group.EndInit();
            var rows = (Siemens.Automation.UI.Controls.Grid.ViewData)Grids(frame.View.Control).Single().Body.GridData;
            var rule = ((IBrowsable)rows.RowFromIndex(0)).GetService<IRuleDO>();
            rows.GetCellData("Type", rows.RowFromIndex(0)).Content.PropertyAdapter.PropertyValue = "MetaDataRule";
            rows.ExpandRow(rows.RowFromIndex(0));
            rows.GetCellData("Type", rows.RowFromIndex(1)).Content.PropertyAdapter.PropertyValue = "Author";
            rows.GetCellData("Type", rows.RowFromIndex(3)).Content.PropertyAdapter.PropertyValue = "Exist";
            Assert.Equal("Author|Exist", rule.Attributes["Property"] + "|" + rule.Attributes["Value"]);
        }

        /// <summary>
        /// The ruleset editor grid's commands on the editor the open command keeps after the grant: rules inserted
        /// before and after the selected one (empty rows named by the user), the first of them renamed in its Name cell and
        /// the selected rule deleted, each through the editor's command target.
        /// An additional property added to a rule is configured in its rows; an add that fails is reported as failed, and
        /// with nothing selected the add is disabled, as are insert, rename and paste.
        /// </summary>
        [Fact]
        public void RulesetEditorGridInsertsRenamesAndDeletesRules()
        {
            var (host, ruleset, _) = RulesetOnTheProgram();
            var group = ((Siemens.Automation.FrameApplication.IViewManager)host.WorkingContext.DlcManager.Load("Siemens.Automation.FrameApplication.ViewManager")).CreateEditorFrameGroup();
            group.BeginInit();
            var frame = (Siemens.Automation.FrameApplication.IViewFrame)group.Show("View.RulesetEditorView", ruleset);
            group.EndInit();
            // the editor's view context, as 033's UIDispatcher takes it when the platform attaches it in its view context
            StyleguideManager.GetSessionInstance(host.WorkingContext).ViewWorkingContext = host.WorkingContext;
            ((IDictionary<IBrowsable, Siemens.Automation.FrameApplication.IViewFrame>)((IServiceProvider)host.WorkingContext.DlcManager.Load("UI.Styleguide.OpenRulesetEditor")).GetService(typeof(IDictionary<IBrowsable, Siemens.Automation.FrameApplication.IViewFrame>)))[ruleset] = frame;
            var grid = Grids(frame.View.Control).Single();
            var target = (ICommandTarget)frame.View.GetService(typeof(ICommandTarget));
            var processor = (CommandProcessor)host.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
            Func<string, string[], object, CommandReturnCodes> run = (id, columns, row) =>
            {
                grid.Body.SelectionManager.CreateSelection(columns, new[] { row }, true);
                var command = processor.CreateCommand(id, new ArrayList { row }, new NameObjectCollection());
                command.ContextObject = row;
                Assert.True(target.IsResponsible(command));
                target.UpdateCommandUI(command, new CommandUIUpdate());
                return target.Execute(command).ReturnCode;
            };
            var rows = grid.Body.GridData;
            var shortNames = rows.RowFromIndex(0);

            Assert.Equal(CommandReturnCodes.OK, run("Testsuite.Ruleset.InsertBefore", new[] { "Name" }, shortNames));
            ((IBrowsable)rows.RowFromIndex(0)).GetService<IPropertyContainer>()["Name"].PropertyValue = "Block names";
            var added = Enumerable.Range(0, rows.GetRowCount()).Select(rows.RowFromIndex).Cast<IBrowsable>().Single(row => row.GetService<IRuleDO>()?.Name == "Block names");
            Assert.Equal(CommandReturnCodes.CommandFinishedSuccessful, run("Application.Rename", new[] { "Name" }, added));
            grid.Body.ReferenceCell.CellData.Content.PropertyAdapter.PropertyValue = "Long names";
            Assert.Equal(CommandReturnCodes.OK, run("Testsuite.Ruleset.InsertAfter", new[] { "Name" }, shortNames));
            ((IBrowsable)rows.RowFromIndex(1)).GetService<IPropertyContainer>()["Name"].PropertyValue = "Tag names";
            Assert.Equal(CommandReturnCodes.Ok, run("Common.Delete", grid.Body.Columns.Cast<Siemens.Automation.UI.Controls.Grid.Column>().Select(column => column.Identifier).ToArray(), shortNames));

            Assert.Equal(new[] { "Long names", "Tag names" }, Enumerable.Range(0, rows.GetRowCount()).Select(i => ((IBrowsable)rows.RowFromIndex(i)).GetService<IRuleDO>().Name));

            // An additional property added to the rule shows below its configuration rows with its operator and value rows;
            // entered there, they configure it.
            Assert.Equal(CommandReturnCodes.OK, run("Testsuite.Ruleset.AddAdditionalProperty", new[] { "Name" }, rows.RowFromIndex(0)));
            var cells = (Siemens.Automation.UI.Controls.Grid.ViewData)rows;
            cells.GetCellData("Type", rows.RowFromIndex(4)).Content.PropertyAdapter.PropertyValue = "BlockType";
            cells.GetCellData("Type", rows.RowFromIndex(5)).Content.PropertyAdapter.PropertyValue = "IsNotEqual";
            cells.GetCellData("Type", rows.RowFromIndex(6)).Content.PropertyAdapter.PropertyValue = "FB";
            Assert.Equal("AdditionalProperty=BlockType;Operator=IsNotEqual;Value=FB", string.Join(";", ((IBrowsable)rows.RowFromIndex(4)).GetService<IAdditionalPropertyDO>().Attributes.Select(a => a.Key + "=" + a.Value)));

            // While the session has no working context provider (a folder loaded lazily) the other rule's session isn't found:
            // the add fails and adds nothing.
            var tagNames = Enumerable.Range(0, rows.GetRowCount()).Select(rows.RowFromIndex).Cast<IBrowsable>().Single(row => row.GetService<IRuleDO>()?.Name == "Tag names");
            var session = StyleguideManager.GetSessionInstance(host.WorkingContext);
            var provider = session.WorkingContextProvider;
            session.WorkingContextProvider = null;
            Assert.Equal(CommandReturnCodes.Failed, run("Testsuite.Ruleset.AddAdditionalProperty", new[] { "Name" }, tagNames));
            // nor while it has no view context, where its editors are looked up
            session.WorkingContextProvider = provider;
            session.ViewWorkingContext = null;
            Assert.Equal(CommandReturnCodes.Failed, run("Testsuite.Ruleset.AddAdditionalProperty", new[] { "Name" }, tagNames));
            Assert.Empty(tagNames.GetService<IRuleDO>().AdditionalProperties);
            // With nothing selected there is no rule to add to, insert at, rename or paste into: the commands are disabled.
            foreach (string id in new[] { "Testsuite.Ruleset.AddAdditionalProperty", "Testsuite.Ruleset.InsertBefore", "Testsuite.Ruleset.InsertAfter", "Application.Rename", "Common.Paste" })
            {
                var none = processor.CreateCommand(id, new ArrayList(), new NameObjectCollection());
                none.ContextObject = tagNames;
                var noneUi = new CommandUIUpdate { Enabled = true };
                target.UpdateCommandUI(none, noneUi);
                Assert.False(noneUi.Enabled, id);
            }
        }

        private static IEnumerable<Siemens.Automation.UI.Controls.Grid.Grid> Grids(System.Windows.Forms.Control control)
        {
            return control is Siemens.Automation.UI.Controls.Grid.Grid grid ? new[] { grid } : control.Controls.Cast<System.Windows.Forms.Control>().SelectMany(Grids);
        }

        private sealed class ScopeToolbar : CommandUIUpdate, Siemens.Automation.FrameApplication.ICommandUIUpdateData
        {
            public IPropertyContainer PropertyContainer { get; set; }
            public string PropertyName { get; set; }
        }

        /// <summary>The user's part in the drop-down: the object selector's node of the object checked.</summary>
        private sealed class DropDown : IServiceProvider, System.Windows.Forms.Design.IWindowsFormsEditorService
        {
            private readonly object m_Checked;
            public DropDown(object toCheck) { m_Checked = toCheck; }
            public object GetService(Type serviceType) => serviceType == typeof(System.Windows.Forms.Design.IWindowsFormsEditorService) ? this : null;
            public void CloseDropDown() { }
            public System.Windows.Forms.DialogResult ShowDialog(System.Windows.Forms.Form dialog) => System.Windows.Forms.DialogResult.Cancel;
            public void DropDownControl(System.Windows.Forms.Control control)
            {
                var tree = (System.Windows.Forms.TreeView)control.Controls[0];
                tree.Nodes.Cast<System.Windows.Forms.TreeNode>().Single(node => node.Tag == m_Checked).Checked = true;
            }
        }

        /// <summary>
        /// The PLC program (PLC_1 with a block folder of two function blocks) and a ruleset with a name length rule
        /// (length at most 10) scoped to the block folder.
        /// </summary>
        private static (PlatformHost.Host Host, IBrowsable Ruleset, ICoreObject Blocks) RulesetOnTheProgram()
        {
            var host = PlatformHost.Host.Start(AppDomain.CurrentDomain.BaseDirectory, Path.Combine(Path.GetTempPath(), "Testsuite.Tests", Guid.NewGuid().ToString(), "Project"), "Styleguide");
            var meta = host.Project.CoreMeta;
            var plc = Create(host, host.RootObject, meta.RegisterObjectType(new TypeId(0x7301), "Siemens.Automation.DomainModel.ControllerTargetData", (ObjectTypeInfo)meta.GetObjectType(CoreTarget.TypeId)), "PLC_1");
            var blocks = Create(host, plc, meta.GetObjectType(FolderData.TypeId), "Program blocks");
            var blockType = meta.RegisterObjectType(new TypeId(0x7302), "Siemens.Welrator.Lang.Model.Blocks.CodeBlockData");
            foreach (string name in new[] { "Motor_Ctrl", "Motor_Control_Block" })
            {
                var block = Create(host, blocks, blockType, name);
                ((CoreObject)block).SetBusinessLogic("Siemens.Welrator.PlcLanguages.BlockLogic", new BlockLogic(block, BlockClass.FB));
                blocks.AddLink(FolderData.AggregatedElements, block);
            }

            host.Run("Common.Create Type=Siemens.Automation.DomainModel.FolderData Name=Styleguide Subtype=StyleguideFolder @Project");
            var session = StyleguideManager.GetSessionInstance(host.WorkingContext);
            var ruleset = NewRuleset(host);
            var rule = new RuleCreateHandler().CreateRuleBrowsable("Short names", "NameLengthRule", ruleset, session);
            rule.Attributes["Value"] = "10";
            Assert.True(new SaveScopeHandler().UpdateScopeData(new BrowsableCollection(new[] { (IBrowsable)blocks }), ruleset, session));

            return (host, ruleset, blocks);
        }

        /// <summary>A ruleset created in the styleguide folder as the create command creates it after a grant.</summary>
        internal static IBrowsable NewRuleset(PlatformHost.Host host)
        {
            var folder = (IBrowsable)host.Find("Styleguide");
            var extension = host.WorkingContext.DlcManager.Load("RulesetBrowsingExtension").GetService<IBaseBrowsingExtension>();
            var collection = (RulesetCollection)extension.GetAdditionalChildren(folder, new[] { "AggregatedElements" }, null, null, null);
            var session = StyleguideManager.GetSessionInstance(host.WorkingContext);
            return Assert.Single(collection.Add(new RulesetCreateHandler().CreateRuleset(new Dictionary<string, object> { ["CreateCoreFolder"] = string.Empty }, folder, session), folder, true));
        }

        private static IEnumerable<string> Texts(Siemens.Automation.CommonServices.IMessageCell cell)
        {
            return new[] { cell.Text.ToString() }.Concat(cell.ChildrenMessage.Cast<Siemens.Automation.CommonServices.IMessageCell>().SelectMany(Texts));
        }

        private static ICoreObject Create(PlatformHost.Host host, ICoreObject parent, IObjectTypeInfo type, string name)
        {
            var created = host.Project.ProjectContext.CreateInstance(type, parent);
            ((ICoreAttributes)created.GetAttributeSet(typeof(ICoreAttributes))).Name = name;
            return created;
        }
    }
}
