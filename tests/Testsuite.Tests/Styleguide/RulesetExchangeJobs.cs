using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PlatformHost;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Conversion;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.ImportExport;
using Siemens.Welrator.Testsuite.Common.Resources.Enums;
using Siemens.Welrator.Testsuite.Model;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.Openness.CommonUtilities;
using Siemens.Welrator.Testsuite.Styleguide.Storage;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic;
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.CommandHandlingLogic.Import;
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.CommandHanldingLogic;
using Xunit;

namespace Testsuite.Tests.Styleguide
{
    /// <summary>
    /// Styleguide jobs: rulesets pasted, imported, exported and upgraded keep their rules (074 writes them into
    /// the ruleset's Rules blob).
    /// </summary>
    public class RulesetExchangeJobs
    {
        /// <summary>A copied ruleset is pasted with its rule.</summary>
        [Fact]
        public void PastedRulesetKeepsItsRules()
        {
            var (host, _) = RulesetWithARule("Styleguide");
            Assert.Contains("result: Success", host.Run("Common.Copy @NewRuleset_1"));
            Assert.Contains("NewRuleset_2 (TestsuiteData)", host.Run("Common.Paste @Styleguide"));
            Assert.Equal("Tag names", Assert.Single(((IBrowsable)host.Browsable(host.Find("NewRuleset_2"))).GetService<IRulesetDO>().Rules).Name);
        }

        /// <summary>
        /// The project upgrade of an older project's ruleset (subtype Testsuite): 067's upgrade hook hands it to 074's hook (registered as Ruleset.ConvertInstance),
        /// which gives its name rule a match type and raises its schema version.
        /// </summary>
        [Fact]
        public void ProjectUpgradeGivesARulesetsNameRuleAMatchType()
        {
            var (host, _) = RulesetWithARule("Styleguide", "ApplicationTest");
            var hook = (IConvertInstanceHook)host.WorkingContext.DlcManager.Load("Siemens.Welrator.Testsuite.Model.Upgrade.TestSuiteBLFactory");
            // 067 hands on the objects of subtype Testsuite, which an older project's ruleset carries
            ((ICoreAttributes)host.Find("NewRuleset_1").GetAttributeSet(typeof(ICoreAttributes))).Subtype = "Testsuite";
            Assert.True(hook.OnConvert(host.Find("NewRuleset_1"), new ConvertInfo()));
            var attributes = (IGenericAttributeSet)host.Find("NewRuleset_1").GetAttributeSet(typeof(ITestsuiteExpandoAttributes));
            var rule = Assert.Single(ConvertUtility.GetRuleDetails((CoreBlob)attributes.GetAttribute("Rules")).Elements("Rule"));
            Assert.Contains(rule.Elements("Attribute"), attribute => (string)attribute.Attribute("Name") == "MatchType" && (string)attribute.Attribute("Value") == "CaseInsensitive");
            Assert.Contains("18.1.1", attributes.GetAttribute("MetaInfo").ToString());
        }

        /// <summary>
        /// 052's Openness import and export as they run after the licence check and the access check (File/Directory
        /// .GetAccessControl, which Mono doesn't support on Linux): a file's ruleset is imported with its rule; the path
        /// validator's checks before the access check pass a new file in a folder not made yet with the code the export
        /// goes on with, the export writes the ruleset with its rule, and a second export to that file is refused.
        /// </summary>
        [Fact]
        public void OpennessImportAndExportCarryTheRulesetWithItsRules()
        {
            Host host = Start("Styleguide");
            var session = StyleguideManager.GetSessionInstance(host.WorkingContext);
            var feedback = (IFeedbackService)host.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService");
            var import = new OpennessRulesetImport(session, new ProgressWindow(feedback), FileLoadOptions.StopProcessing, RulesetLoadOptions.None);
            Assert.True(import.ImportRuleset(new List<string> { Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Styleguide", "Data", "Naming.xml") }, (IBrowsable)host.Find("Styleguide"), false, out List<IBrowsable> imported), import.ExceptionMessage);
            var ruleset = Assert.Single(imported);
            Assert.Equal("Short names", Assert.Single(ruleset.GetService<IRulesetDO>().Rules).Name);

            string path = Path.Combine(host.Project.ProjectPath, "Exports", "Naming rules.xml");
            var validator = new PathValidator();
            foreach (var check in new Func<string, CommandResult>[] { validator.DriveValidation, validator.BlankFileNameValidation, validator.CreateMissingDrive, validator.DuplicateFileValidation })
            {
                Assert.Equal(CommandReturnCodes.NotExecuted, check(path).ReturnCode);
            }
            var payload = new ImportExportPayload(ImportExportDialogModes.SaveFileDialog, string.Empty) { FilePath = new List<string> { path } };
            Assert.Equal(Status.Success, new ExportRulesetHandler().ExecuteExportRulesetWorkflow(new List<IBrowsable> { ruleset }, payload, session.WorkflowManager, true));
            Assert.Contains("<Rule Name='Short names' Type='NameLengthRule'", File.ReadAllText(path));
            Assert.Equal(CommandReturnCodes.CancelCommand, validator.DuplicateFileValidation(path).ReturnCode);
        }

        /// <summary>
        /// The project tree's import (033 ImportRuleset, Styleguide/import.txt) first asks whether rulesets of the same name
        /// are overwritten: declined, nothing is imported; confirmed, its file dialog takes the rulesets file, whose ruleset is
        /// imported with its rules; the project tree's export (033 ExportRuleset) writes it to the file its dialog takes.
        /// </summary>
        [Fact]
        public void ProjectTreeImportAnsweredAtItsPromptKeepsTheRules()
        {
            Host host = Start("Styleguide");
            host.Run("confirm Cancel");
            string declined = host.Run("Application.Styleguide.ImportRuleset @Styleguide");
            Assert.True(declined.Contains("feedback: answer: Cancel") && !declined.Contains("dialog: "), declined);
            host.Run("confirm OK");
            host.Run("answer " + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Styleguide", "Rulesets.xml"));
            Assert.Contains("Block names (TestsuiteData)", host.Run("Application.Styleguide.ImportRuleset @Styleguide"));
            Assert.Equal(new[] { "At most 24 characters", "No Temp in names" }, ((IBrowsable)host.Browsable(host.Find("Block names"))).GetService<IRulesetDO>().Rules.Select(rule => rule.Name));
            string file = Path.Combine(host.Project.ProjectPath, "Exported.xml");
            host.Run("answer " + file);
            Assert.Contains("ExportCompleted", host.Run("Testsuite.Styleguide.ExportRuleset \"@Block names\""));
            Assert.Contains("<Rule Name='No Temp in names' Type='NameContainsRule'", File.ReadAllText(file));
        }

        /// <summary>PlatformHost with a styleguide folder Styleguide.</summary>
        private static Host Start(params string[] addIns)
        {
            Host host = Host.Start(AppDomain.CurrentDomain.BaseDirectory, Path.Combine(Path.GetTempPath(), "Testsuite.Tests", Path.GetRandomFileName(), "Project"), addIns);
            host.Run("Common.Create Type=Siemens.Automation.DomainModel.FolderData Name=Styleguide Subtype=StyleguideFolder @Project");
            return host;
        }

        /// <summary>A styleguide folder Styleguide with a ruleset NewRuleset_1 holding a name rule, made behind the licence.</summary>
        private static (Host Host, IBrowsable Ruleset) RulesetWithARule(params string[] addIns)
        {
            Host host = Start(addIns);
            IBrowsable ruleset = RunRulesetJobs.NewRuleset(host);
            new RuleCreateHandler().CreateRuleBrowsable("Tag names", "NameContainsRule", ruleset, StyleguideManager.GetSessionInstance(host.WorkingContext));
            return (host, ruleset);
        }

        /// <summary>What the platform hands a conversion hook: a project of revision 0 upgraded to revision 10.</summary>
        private sealed class ConvertInfo : IConvertInfo
        {
            public int GetAlreadyPassedHookCycle(ICoreObject coreObject) => 0;
            public IConvertStates GetConvertStates() => null;
            public Version GetOldVersion(IObjectTypeInfo objectType) => new Version(18, 0, 0, 0);
            public Version GetNewVersion(IObjectTypeInfo objectType) => new Version(18, 0, 0, 10);
            public void Output(MessageType messageType, Siemens.Automation.Basics.MultiLanguageString message) { }
        }
    }
}
