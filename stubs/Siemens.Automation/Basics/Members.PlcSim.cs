// Stand-in for the engineering platform's Siemens.Automation.Basics.Constants (outside host): the command argument
// that switches the input validation of a property change off.
namespace Siemens.Automation.Basics.Constants
{
    public static partial class InputValidationConstants
    {
        public const string RequiresInputValidationCommandArgsKey = "RequiresInputValidation";
    }
}
