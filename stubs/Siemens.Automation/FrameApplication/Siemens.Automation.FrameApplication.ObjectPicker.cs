// Stand-in for the engineering platform's Siemens.Automation.FrameApplication.ObjectPicker (outside host).
namespace Siemens.Automation.FrameApplication.ObjectPicker
{
    public partial interface IObjectPickerContext { }
    public partial interface IObjectPickerState { }
    public partial class ObjectPickerContext { }
    public partial class ObjectPickerDialog { }
    public partial class ObjectPickerPropertyAdapter { }
    public partial class ObjectPickerUITypeEditor { }
}
