// Stand-in for the engineering platform's Siemens.Automation.Basics.FormattedText.Model (outside host).
namespace Siemens.Automation.Basics.FormattedText.Model
{
    public partial class FormattedText { }
}
