// Stand-in for the engineering platform's Siemens.Automation.Multiuser.AutoMark (outside host).
namespace Siemens.Automation.Multiuser.AutoMark
{
    public partial interface IActiveAutoMarkCommandProvider { }
}
