// Stand-in for the engineering platform's Siemens.Automation.Multiuser.Merging (outside host).
namespace Siemens.Automation.Multiuser.Merging
{
    public partial interface IMergeConsolidator { }
    public partial interface IMergeLogicProvider { }
    public partial class MergeContext { }
    public partial class ObjectPair { }
}
