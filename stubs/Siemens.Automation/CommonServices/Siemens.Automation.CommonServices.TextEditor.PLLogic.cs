// Stand-in for the engineering platform's Siemens.Automation.CommonServices.TextEditor.PLLogic (outside host).
namespace Siemens.Automation.CommonServices.TextEditor.PLLogic
{
    public partial class IntellisenseRange { }
    public partial class PLLRuleContext { }
    public partial class PLLRuleManager { }
    public partial class PLLogicBase : global::Siemens.Automation.CommonServices.TextEditor.IPLLogic { }
    public static partial class PLLogicHelper { }
}
