// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame.NameService (outside host).
namespace Siemens.Automation.ObjectFrame.NameService
{
    public partial interface INameService { }
    public partial class NameServiceResult { }
}
