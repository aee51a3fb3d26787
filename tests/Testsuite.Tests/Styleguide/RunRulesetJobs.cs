using System;
using System.Collections.Generic;
using System.IO;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Lang.API.TypeSystem;
using Siemens.Welrator.PlcLanguages.BlockLogic;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Xunit;

namespace Testsuite.Tests.Styleguide
{
    /// <summary>
    /// Job 8 behind the licence: a ruleset's rule runs on the PLC program the platform holds. 017's rule execution reads
    /// each block through 087's SPL data and 028's executor checks it.
    /// </summary>
    public class RunRulesetJobs
    {
        [Fact]
        public void NameRuleRunsOnTheBlocksOfThePlcProgram()
        {
            var host = PlatformHost.Host.Start(AppDomain.CurrentDomain.BaseDirectory, Path.Combine(Path.GetTempPath(), "Testsuite.Tests", Guid.NewGuid().ToString(), "Project"), "Styleguide");
            var meta = host.Project.CoreMeta;
            var plc = Create(host, host.RootObject, meta.RegisterObjectType(new TypeId(0x7301), "Siemens.Automation.DomainModel.ControllerTargetData", (ObjectTypeInfo)meta.GetObjectType(CoreTarget.TypeId)), "PLC_1");
            var blockType = meta.RegisterObjectType(new TypeId(0x7302), "Siemens.Welrator.Lang.Model.Blocks.CodeBlockData");
            var workflow = StyleguideManager.GetSessionInstance(host.WorkingContext).WorkflowManager.GetInteractiveWorkflow("Application.Styleguide.RunRuleset");

            IDictionary<string, object> Run(string blockName)
            {
                var block = Create(host, plc, blockType, blockName);
                ((CoreObject)block).SetBusinessLogic("Siemens.Welrator.PlcLanguages.BlockLogic", new BlockLogic(block, BlockClass.FB));
                var rule = new Dictionary<string, object>
                {
                    [ConstantsProperty.Name] = "Short names", [ConstantsProperty.Type] = "NameLengthRule", [ConstantsProperty.Enabled] = "True",
                    [ConstantsProperty.ObjectSelector] = "CodeBlock_FB_FC_OB", [ConstantsProperty.Target] = "TargetName", [ConstantsProperty.Category] = "Error",
                    [ConstantsProperty.Comment] = string.Empty, [ConstantsProperty.ViolationCondition] = "GreaterThan", [ConstantsProperty.Value] = "10",
                };
                var information = new TestsuiteInformation { Data = new Dictionary<string, object> { ["RuleConfiguration"] = rule, ["TargetElement"] = new PlatformWrapper(block) } };
                return (IDictionary<string, object>)workflow.Execute(new PlatformWrapper(plc), new List<TestsuiteInformation> { information }).Result;
            }

            var passed = Run("Motor_Ctrl");
            Assert.Equal((ExecutionErrorCode.Success, "PLC_1 - Motor_Ctrl"), (passed["ErrorCode"], passed["TargetPath"]));
            Assert.Equal(ExecutionErrorCode.LengthGreaterThan, Run("Motor_Control_Block")["ErrorCode"]);
        }

        private static ICoreObject Create(PlatformHost.Host host, ICoreObject parent, IObjectTypeInfo type, string name)
        {
            var created = host.Project.ProjectContext.CreateInstance(type, parent);
            ((ICoreAttributes)created.GetAttributeSet(typeof(ICoreAttributes))).Name = name;
            return created;
        }
    }
}
