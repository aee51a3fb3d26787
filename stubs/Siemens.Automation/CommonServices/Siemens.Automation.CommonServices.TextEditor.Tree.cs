// Stand-in for the engineering platform's Siemens.Automation.CommonServices.TextEditor.Tree (outside host).
namespace Siemens.Automation.CommonServices.TextEditor.Tree
{
    public partial interface IPLITree { }
    public partial class PLIConstTypes { }
    public partial class PLINode : global::Siemens.Automation.CommonServices.TextEditor.IPLINode { }
    public partial class Tree { }
}
