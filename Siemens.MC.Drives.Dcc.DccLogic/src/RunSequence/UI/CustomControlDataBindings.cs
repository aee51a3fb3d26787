/*
 * Customises editing and painting of run sequence grid cells. ControlFacadeExtensionFactory hands
 * out a ComboBoxFacadeExtension for combo boxes, which shows a multi-value error on the control
 * and its parent and clears it when the control validates. ParamListComboBoxCellEditor makes the
 * combo box read-only for read-only tasks and stops an edit from ending while its control shows an
 * error. ParamListComboBoxCellPainter colours cells of runtime group rows when online, turns cells
 * of other rows into plain text cells, and repaints when the shown text differs from the current
 * value.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.UI.Controls;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.Automation.UI.Theming;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.RunSequence.Browsing;
using Siemens.Welrator.ES.Interfaces;
using ComboBox = Siemens.Automation.UI.Controls.ComboBox;
using TextBox = Siemens.Automation.UI.Controls.TextBox;
using ErrorProvider = Siemens.Automation.UI.Controls.ErrorProvider;

namespace Siemens.MC.Drives.Dcc.DccLogic.RunSequence.UI
{
    // PERMANENT: DOMAIN-SPECIFIC
    internal class ComboBoxFacadeExtension : ComboBoxFacade
    {
        public ComboBoxFacadeExtension(ComboBox comboBox) : base(comboBox)
        {
        }

        /// <summary>
        /// This adds Error handling to the ComboBoxFacade of Ace.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void UpdateControlStateAfterPropertyChange(object sender, PropertyAdapterUpdateEventArgs e)
        {
            // Throws when e is null.
            Argument.VerifyNotNull(e, "e");

            var rolloutInfo = e.ErrorInfo as RolloutInfo;
            // Only multi-value errors are mirrored here; other error states are left to the base
            // handling.
            if ((rolloutInfo != null) && (rolloutInfo.ErrorState == ErrorState.MultiValue))
            {
                ErrorInfo = rolloutInfo;
                //workaround: it is sportivly to set the errorinfo to the control and updating "ErrorLayout"
                ErrorProvider.SetErrorInfo(Control, ErrorInfo);
                // Also set on the parent so the surrounding layout shows the error.
                ErrorProvider.SetErrorInfo(Control.Parent, ErrorInfo);
            }

            base.UpdateControlStateAfterPropertyChange(sender, e);
        }

        protected override void OnControlValidating(object sender, CancelEventArgs e)
        {
            // Clears a pending multi-value error once the control validates, so the marker
            // disappears after the user acts; the base validating handler is not called.
            if (ErrorInfo != null && ErrorInfo.ErrorState == ErrorState.MultiValue)
            {
                ErrorInfo.ErrorState = ErrorState.None;
                ErrorInfo.ErrorDescription = string.Empty;
                ErrorProvider.SetErrorInfo(Control, ErrorInfo);
                ErrorProvider.SetErrorInfo(Control.Parent, ErrorInfo);
            }
        }
    }
    // PERMANENT: DOMAIN-SPECIFIC
    internal class ControlFacadeExtensionFactory : ICustomFacadeFactory
    {
        /// Ctor
        private ControlFacadeExtensionFactory() { }

        /// <summary>
        /// Singleton ControlFacadeFactory.
        /// </summary>
        public static ICustomFacadeFactory Instance
        {
            get
            {
                // Created on first access and returned unchanged afterwards.
                if (s_FacadeFactory == null)
                {
                    s_FacadeFactory = new ControlFacadeExtensionFactory();
                }
                return s_FacadeFactory;
            }
        }

        /// <summary>
        /// Up-casts a Control to its specific frontend type.
        /// </summary>
        /// <param name="control">the control to up-cast.</param>
        /// <param name="propertyAdapter">an optional property adapter.</param>
        /// <returns>the new control frontend instance.</returns>
        public IControlFacade ControlFacade(
            Control control,
            IPropertyAdapter propertyAdapter)
        {
            // Text boxes get no custom facade, nor does any other control that is not a combo box;
            // only combo boxes are wrapped.
            var res = control as TextBox;
            if (res != null)
            {
                return null;
            }

            var combobox = control as ComboBox;
            return combobox != null ? new ComboBoxFacadeExtension(combobox) : null;
        }

        // PERMANENT: Typical Singleton property

        private static ICustomFacadeFactory s_FacadeFactory;
    }

    #region DriveObject Utils

    // PERMANENT: DOMAIN-SPECIFIC
    internal class ParamListComboBoxCellEditor : ComboBoxCellEditor
    {
        protected override Control CreateEditorControl()
        {
            // When the base editor is not this combo box type, null is returned.
            var comboBox = base.CreateEditorControl() as ComboBox;

            if (comboBox != null)
            {
                var task = GetTaskCoreObject();

                if (task != null)
                {
                    // A read-only task makes the combo box read-only.
                    if (task.IsReadOnly)
                    {
                        comboBox.ReadOnly = true;
                    }
                    // Hooked per created editor and removed in OnEditTerminated; removing a
                    // handler that was never added has no effect.
                    AssociatedGrid.EndEdit += AssociatedGridEndEdit;
                }
            }
            return comboBox;
        }

        public override void OnEditTerminated()
        {
            base.OnEditTerminated();
            AssociatedGrid.EndEdit -= AssociatedGridEndEdit;
            // After editing a read-only cell, the grid selection is cleared.
            if (AssociatedCell != null && AssociatedCell.CellData.CellRestriction.HasFlag(CellRestrictions.Readonly))
            {
                AssociatedGrid.ClearSelection();
            }
        }

        private void AssociatedGridEndEdit(object sender, EditEventArgs e)
        {
            var control = AssociatedCell?.Editor?.EditorControl;

            if (control != null)
            {
                var errorInfo = ErrorProvider.GetErrorInfo(control);
                if (errorInfo != null)
                {
                    // Any error state other than None sets ContinueOperation to false, stopping
                    // the grid from finishing the edit.
                    if (errorInfo.ErrorState != ErrorState.None)
                    {
                        e.ContinueOperation = false;
                    }
                }
            }
        }

        // PERMANENT: GENERIC SINGLE BACKEND: "Boilerplate to get the CoreObject of the DriveObject from the row"
        private ICoreObject GetTaskCoreObject()
        {
            // The row identifier must be a browsable exposing its domain object; otherwise null is
            // returned and the editor stays writable.
            var rowBrowsable = AssociatedGrid.ReferenceCellRowIdentifier as IBrowsable;

            var browsableDomainObject = rowBrowsable?.GetService<IDomainObject>();

            return browsableDomainObject == null
                       ? null
                       : Utilities.MapToCoreObject(browsableDomainObject);
        }
    }

    // PERMANENT: DOMAIN-SPECIFIC
    internal class ParamListComboBoxCellPainter : ComboBoxCellPainter
    {
        public override Color BackColor
        {
            get
            {
                // PERMANENT: GENERIC SINGLE BACKEND: "Boilerplate to get the DriveObject from the row"
                if (AssociatedCell != null && AssociatedCell.AssociatedRow != null)
                {
                    var runtimeGroupBrowsable = AssociatedCell.AssociatedRow.Identifier as
                                                RuntimeGroupBrowsable;

                    // Online runtime group rows use the theme's online colour; all other cells
                    // keep the base colour.
                    if (runtimeGroupBrowsable != null && runtimeGroupBrowsable.Environment != null && runtimeGroupBrowsable.Environment.IsOnline)
                    {
                        return ThemeManager.ThemeColor.OnlineCellColor;
                    }
                }

                return base.BackColor;
            }
        }

        public override System.Drawing.Graphics OnPrePaint(object sender, CellPaintEventArgs e)
        {
            var cell = AssociatedCell;
            var browsable = cell.AssociatedRow.Identifier as IBrowsable;
            // Throws when the row identifier is not a browsable.
            Result.VerifyNotNull(browsable, "browsable");

            // Runtime group rows, and cells whose painter is already of another type, paint
            // normally.
            if (browsable is RuntimeGroupBrowsable || !(cell.Painter is ParamListComboBoxCellPainter))
            {
                return base.OnPrePaint(sender, e);
            }

            // Other rows lose the editor and get a string painter that keeps the separator, so the
            // cell is shown as plain text from then on and this branch runs once per cell.
            var colborder = cell.Painter.HorizontalSeparator;
            cell.Editor = null;
            cell.Painter = new StringCellPainter()
                {
                    HorizontalSeparator = colborder
                };

            return cell.Painter.OnPrePaint(sender, e);
        }

        public override System.Drawing.Graphics OnPaint(object sender, CellPaintEventArgs e)
        {
            var text = PainterCellData as string;

            // PERMANENT: GENERIC SINGLE BACKEND: "Boilerplate to get the value into a display-able string"
            object resultValue = AssociatedCell.CellData.Content.PropertyAdapter.PropertyValue;
            // Without a value the cell paints as it is.
            if (resultValue == null)
            {
                return base.OnPaint(sender, e);
            }

            // Converts the current value with the adapter's type converter to the same type as the
            // painter's cached text.
            var actDisplayValue = AssociatedCell
                .CellData
                .Content
                .PropertyAdapter
                .TypeConverter.ConvertTo(null, null, resultValue, text.GetType()) as string;

            // When the cached text differs from the converted value, the grid is updated and the
            // cell repainted so the stale string is replaced.
            if (!text.Equals(actDisplayValue))
            {
                AssociatedGrid.Update();
                RepaintCell();
            }
            return base.OnPaint(sender, e);
        }
    }

    #endregion
}
