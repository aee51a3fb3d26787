using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using static Siemens.Welrator.FunctionCharts.EditorKernel.WEElementFactory;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    /// <summary>
    /// Layout object wrapping an edit box input control.
    /// </summary>
    internal class LayoutEditBox : LayoutInput
    {
        #region Construction/Disposing

        // Default Constructor
        public LayoutEditBox(WEElementInternalData data)
            : base(data)
        {
        }

        #endregion Construction/Disposing

        #region Public Methods

        // GetControlType
        // Returns type of wrapped control
        public override ControlType GetControlType()
        {
            // Comment boxes derive from this class, so they report the edit box control kind too.
            return ControlType.EditBox;
        }

        #endregion Public Methods

    }
}
