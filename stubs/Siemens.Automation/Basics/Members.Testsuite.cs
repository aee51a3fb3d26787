// Stand-in for the engineering platform (outside host): the members the test suite parts call; a service the platform
// makes itself (the open project, ITiaProject) kept in the working context, where the resolver hands it out.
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

namespace Siemens.Automation.Basics
{
    public partial class DlcManager
    {
        /// <summary>Keeps a service the platform made itself under its id; the resolver hands it out by its type.</summary>
        public void AddService(string id, object service) => m_Services[id] = service;
        internal System.Collections.Generic.IEnumerable<object> Services => m_Services.Values;
    }
}
