using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Siemens.Welrator.Testsuite.Styleguide.BL.Workflows.ImportExport;
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess.Import;
using Siemens.Welrator.Testsuite.Styleguide.Common.Constants;
using Siemens.Welrator.Testsuite.Styleguide.Services;
using Siemens.Welrator.Testsuite.Styleguide.Services.RuleEngine;
using Siemens.Welrator.Testsuite.Styleguide.Storage.Upgrade;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.PropertyValidator;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.UI.Controls;
using Xunit;

namespace Testsuite.Tests.Styleguide
{
    /// <summary>
    /// Styleguide jobs: the registration through PlatformHost (behind the licence), a rule's configuration
    /// checked by the rule engine, the import of rulesets from XML and the project upgrade of rulesets (074).
    /// </summary>
    public class StyleguideJobs
    {
        private static readonly string s_Data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Styleguide", "Data");

        /// <summary>The add-in's commands are registered; creating a ruleset is refused without a licence.</summary>
        [Fact]
        public void CreateRulesetIsRegisteredAndRefusedWithoutLicence()
        {
            var host = PlatformHost.Host.Start(AppDomain.CurrentDomain.BaseDirectory, Path.Combine(Path.GetTempPath(), "Testsuite.Tests", Guid.NewGuid().ToString(), "Project"), "Styleguide");
            string output = host.Run("Application.Styleguide.CreateRuleset @Project");
            Assert.DoesNotContain("unknown command", output);
            Assert.True(output.Contains("result: Failed"), output);
            // An Openness run is refused with the licence error
            output = host.Run("Testsuite.Styleguide.Openness.RunRuleset @Project");
            Assert.True(output.Contains("exception:"), output);
        }

        /// <summary>
        /// In the normal start (every registration read) a ruleset is deleted by the styleguide's target, registered for
        /// rulesets, not by the function charts' chart commands, registered for every type in a file read before.
        /// </summary>
        [Fact]
        public void RulesetIsDeletedWithEveryRegistrationRead()
        {
            var host = PlatformHost.Host.Start(AppDomain.CurrentDomain.BaseDirectory, Path.Combine(Path.GetTempPath(), "Testsuite.Tests", Guid.NewGuid().ToString(), "Project"));
            host.Run("Common.Create Type=Siemens.Automation.DomainModel.FolderData Name=Styleguide Subtype=StyleguideFolder @Project");
            RunRulesetJobs.NewRuleset(host);
            string output = host.Run("Common.Delete @NewRuleset_1");
            Assert.True(output.Contains("result: Success") && host.Find("NewRuleset_1") == null, output);
        }

        /// <summary>Configuring a rule; a value that is no length is reported as an invalid property.</summary>
        [Fact]
        public void ValidateRuleReportsAnInvalidRuleValue()
        {
            Dictionary<string, object> Rule(string value) => new Dictionary<string, object>
            {
                [ConstantsProperty.Name] = "Short names", [ConstantsProperty.Type] = "NameLengthRule", [ConstantsProperty.Enabled] = "True",
                [ConstantsProperty.ViolationCondition] = RuleConditionConstants.GreaterThan, [ConstantsProperty.Value] = value,
            };
            Assert.DoesNotContain(ConstantsProperty.Value, new RuleEngine().ValidateRule(Rule("10")).InvalidProperties);
            Assert.Contains(ConstantsProperty.Value, new RuleEngine().ValidateRule(Rule("ten")).InvalidProperties);
        }

        /// <summary>Renaming a rule; an empty or blank name is refused with its message.</summary>
        [Fact]
        public void RuleNameValidatorRefusesEmptyNames()
        {
            var info = new RolloutInfo();
            Assert.True(new RuleNameValidator().ValidateValue("Short names", null, System.Globalization.CultureInfo.InvariantCulture, info));
            Assert.False(new RuleNameValidator().ValidateValue("   ", null, System.Globalization.CultureInfo.InvariantCulture, info));
            Assert.Equal(ErrorState.UserInputError, info.ErrorState);
            Assert.False(string.IsNullOrEmpty(info.ErrorDescription));
        }

        /// <summary>Rulesets and their rules are read from an XML file; a file that doesn't parse is reported.</summary>
        [Fact]
        public void ImportReadsRulesetsAndReportsAFileThatDoesNotParse()
        {
            var read = new XRulesetImport(new RuleEngine()).ProcessFileContent(Path.Combine(s_Data, "Naming.xml"), true);
            var ruleset = read.Select(info => info.XRuleset).Single(r => r != null);
            Assert.Equal("Naming", ruleset.RulesetName);
            Assert.Equal("NameLengthRule", Assert.Single(ruleset.Rules).RuleAttributes["Type"]);

            var broken = Assert.Single(new XRulesetImport(new RuleEngine()).ProcessFileContent(Path.Combine(s_Data, "NotXml.xml"), true));
            Assert.Null(broken.XRuleset);
            Assert.Equal(SchemaStatus.Invalid, broken.ElementInformation.SchemaInformation.SchemaStatus);
        }

        /// <summary>The project upgrade gives name rules a match type and raises the schema version.</summary>
        [Fact]
        public void UpgradeAddsMatchTypeToNameRules()
        {
            var ruleset = XElement.Parse("<RuleSet><Rule><Attribute Name='Type' Value='NameContainsRule'/></Rule><Rule><Attribute Name='Type' Value='NameLengthRule'/></Rule></RuleSet>");
            var upgrade = new UpgradeUtility();
            upgrade.UpdateRulesInformation(ruleset);
            var rules = ruleset.Elements("Rule").ToList();
            Assert.Equal("CaseInsensitive", rules[0].Elements("Attribute").Single(a => (string)a.Attribute("Name") == "MatchType").Attribute("Value").Value);
            Assert.Single(rules[1].Elements("Attribute"));
            Assert.Contains("18.1.1", upgrade.UpdateMetaInformation("<Meta><Attribute key='SchemaVersion' value='17.0'/></Meta>"));
        }
    }
}
