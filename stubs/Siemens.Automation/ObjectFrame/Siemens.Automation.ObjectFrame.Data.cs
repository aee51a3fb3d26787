// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame.Data (outside host).
namespace Siemens.Automation.ObjectFrame.Data
{
    public partial interface IStructureData { }
}
