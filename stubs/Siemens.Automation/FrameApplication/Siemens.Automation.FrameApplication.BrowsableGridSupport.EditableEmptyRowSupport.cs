// Stand-in for the engineering platform's Siemens.Automation.FrameApplication.BrowsableGridSupport.EditableEmptyRowSupport (outside host).
namespace Siemens.Automation.FrameApplication.BrowsableGridSupport.EditableEmptyRowSupport
{
    public partial interface IEditableEmptyRowSupport { }
}
