using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PlatformHost;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Conversion;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Testsuite.Base.UIL.Component.BrowsingExtension.Internal;
using Siemens.Welrator.Testsuite.Model;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.Storage;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable;
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic;
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.CommandHanldingLogic;
using Xunit;

namespace Testsuite.Tests.Styleguide
{
    /// <summary>
    /// Issue 23's styleguide jobs: rulesets pasted, imported, exported and upgraded keep their rules (074 writes them into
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
            Assert.Contains("NewRuleset_2 (TestsuiteData)", host.Run("Common.Paste @Rules"));
            Assert.Equal("Tag names", Assert.Single(((IBrowsable)host.Browsable(host.Find("NewRuleset_2"))).GetService<IRulesetDO>().Rules).Name);
        }

        /// <summary>
        /// The project upgrade of a ruleset: 067's upgrade hook hands it to 074's hook (registered as Ruleset.ConvertInstance),
        /// which gives its name rule a match type and raises its schema version.
        /// </summary>
        [Fact]
        public void ProjectUpgradeGivesARulesetsNameRuleAMatchType()
        {
            var (host, _) = RulesetWithARule("Styleguide", "ApplicationTest");
            var hook = (IConvertInstanceHook)host.WorkingContext.DlcManager.Load("Siemens.Welrator.Testsuite.Model.Upgrade.TestSuiteBLFactory");
            Assert.True(hook.OnConvert(host.Find("NewRuleset_1"), new ConvertInfo()));
            var attributes = (IGenericAttributeSet)host.Find("NewRuleset_1").GetAttributeSet(typeof(ITestsuiteExpandoAttributes));
            var rule = Assert.Single(ConvertUtility.GetRuleDetails((CoreBlob)attributes.GetAttribute("Rules")).Elements("Rule"));
            Assert.Contains(rule.Elements("Attribute"), attribute => (string)attribute.Attribute("Name") == "MatchType" && (string)attribute.Attribute("Value") == "CaseInsensitive");
            Assert.Contains("18.1.1", attributes.GetAttribute("MetaInfo").ToString());
        }

        /// <summary>A styleguide folder Rules with a ruleset NewRuleset_1 holding a name rule, made behind the licence.</summary>
        private static (Host Host, IBrowsable Ruleset) RulesetWithARule(params string[] addIns)
        {
            Host host = Host.Start(AppDomain.CurrentDomain.BaseDirectory, Path.Combine(Path.GetTempPath(), "Testsuite.Tests", Path.GetRandomFileName(), "Project"), addIns);
            host.Run("Common.Create Type=Siemens.Automation.DomainModel.FolderData Name=Rules Subtype=StyleguideFolder @Project");
            var folder = (IBrowsable)host.Find("Rules");
            var session = StyleguideManager.GetSessionInstance(host.WorkingContext);
            var collection = (RulesetCollection)host.WorkingContext.DlcManager.Load("RulesetBrowsingExtension").GetService<IBaseBrowsingExtension>().GetAdditionalChildren(folder, new[] { "AggregatedElements" }, null, null, null);
            var ruleset = collection.Add(new RulesetCreateHandler().CreateRuleset(new Dictionary<string, object> { ["CreateCoreFolder"] = string.Empty }, folder, session), folder, true).Single();
            new RuleCreateHandler().CreateRuleBrowsable("Tag names", "NameContainsRule", ruleset, session);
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
