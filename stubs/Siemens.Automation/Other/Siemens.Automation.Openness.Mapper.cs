// Stand-in for the engineering platform's Siemens.Automation.Openness.Mapper (outside host).
namespace Siemens.Automation.Openness.Mapper
{
    public partial interface IBrowsableProvider { }
}
