// Stand-in for the engineering platform's Siemens.Automation.Basics.Constants (outside host): the command argument
// that switches the input validation of a property change off.
namespace Siemens.Automation.Basics.Constants
{
    public static partial class InputValidationConstants
    {
        public const string RequiresInputValidationCommandArgsKey = "RequiresInputValidation";
    }
}

// Stand-in for Siemens.Automation.Basics.DataBinding (outside host): a change notice that asks the display to show the
// value again.
namespace Siemens.Automation.Basics.DataBinding
{
    public partial class PropertyAdapterUpdateEventArgs
    {
        public PropertyAdapterUpdateEventArgs(bool updateDisplay) : this(null, PropertyChangedReason.Unspecified, updateDisplay, false) { }
    }
}
