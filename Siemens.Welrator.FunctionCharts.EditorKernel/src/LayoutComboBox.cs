using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using static Siemens.Welrator.FunctionCharts.EditorKernel.WEElementFactory;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    /// <summary>
    /// Layout object wrapping a combo box input control.
    /// </summary>
    internal class LayoutComboBox : LayoutInput
    {
        #region Construction/Disposing

        // Default Constructor
        public LayoutComboBox(WEElementInternalData data)
            : base(data)
        {
        }

        #endregion Construction/Disposing

        #region Public Methods
        // GetControlType
        // Returns type of wrapped control
        public override ControlType GetControlType()
        {
            // This override is all the class adds to LayoutInput; it reports the combo box control
            // kind.
            return ControlType.ComboBox;
        }

        #endregion Public Methods

    }
}
