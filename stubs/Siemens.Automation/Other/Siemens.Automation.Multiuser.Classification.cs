// Stand-in for the engineering platform's Siemens.Automation.Multiuser.Classification (outside host).
namespace Siemens.Automation.Multiuser.Classification
{
    public partial interface IObjectClassification { }
}
