// Stand-in for the engineering platform's Siemens.Automation.Basics.Collections (outside host).
namespace Siemens.Automation.Basics.Collections
{
    public partial class NaturalOrderStringComparer { }
}
