// Stand-in for the engineering platform's Siemens.Automation.Features (outside host).
namespace Siemens.Automation.Features
{
    public partial class FeatureSet { }
}
