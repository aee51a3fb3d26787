// Stand-in for the engineering platform (outside host): the members the test suite parts call.
namespace Siemens.Automation.Basics.Licensing
{
    /// <summary>Result codes of a licence grant.</summary>
    public enum eLicenseMsgError
    {
        ERR_SUCCEEDED = 0,
        ERR_NO_LICENSE = 1,
    }
}

namespace Siemens.Automation.Basics
{
    /// <summary>A control shown inside a feedback message cell; the cell loads it as a DLC.</summary>
    public partial interface IMessageCellUIControl : IDlc
    {
    }
}
