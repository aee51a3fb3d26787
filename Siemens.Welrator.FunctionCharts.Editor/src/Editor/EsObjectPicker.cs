/*
 * Shows a property as read-only text and, when the adapter offers an object picker context, adds a
 * dropdown that opens an ObjectPickerDialog. An OK selection goes into the container's picker
 * adapter, the container saves it to the underlying property, and the box closes. Text the user
 * changed is validated and saved through a TextBoxFacade on close. Dispose releases the facade,
 * any open dialog and optionally the edit object, then notifies the parent.
 */
namespace Siemens.Welrator.FunctionCharts.Editor
{
	using System;
	using System.Windows.Forms;
	using System.Drawing;
	using Siemens.Automation.Basics;
	using Siemens.Automation.Basics.Browsing;
	using Siemens.Automation.Basics.DataBinding;
	using Siemens.Automation.Basics.Browsing.TypeConverting;
	using Siemens.Automation.FrameApplication.ObjectPicker;
	using Siemens.Automation.UI.Controls;
	using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

	internal class EsObjectPicker : Siemens.Automation.UI.Controls.TextBox, IEsInputControl
	{
		private IEL m_EditObject;
		private IEsInputControlParent m_Parent;
		private ObjectPickerPropertyContainer m_Container;
		private TextBoxFacade m_Facade;
		/// <summary>
		/// Non-null while the picker dialog is open. OnDropDown uses it to toggle the dialog, and
		/// the FormClosing handler clears it.
		/// </summary>
		private ObjectPickerDialog m_PickerDropDown = null;
		private string m_DropDownHeader;
		private bool m_Valid;
		private bool m_DisposeEditObject;

		#region Properties

		public IEL EditObject
		{
			get { return m_EditObject; }
		}

		public bool IsValid
		{
			get { return m_Valid; }
		}

		#endregion

		#region Constructor
		public EsObjectPicker(IEsInputControlParent parent, ObjectPickerPropertyContainer container, IPropertyAdapter propertyAdapter,
			IEL editObject, EsInputControlStyle style, bool disposeEditObject, string dropDownHeader)
		{

			AccessibleName = "FCP_TextBox";
			m_EditObject = editObject;
			m_Parent = parent;
			m_DisposeEditObject = disposeEditObject;
			m_Parent.Control.Controls.Add(this);
			// Index 0 puts this control at the front of the parent's z-order, above its siblings.
			m_Parent.Control.Controls.SetChildIndex(this, 0);

			if (style.Font != null)
			{
				Font = new Font(style.Font.Name, style.Font.Size, style.Font.FontStyle);
			}

			if (style.BackColor != Color.Transparent)
			{
				BackColor = style.BackColor;
			}

			if (style.TextColor != Color.Transparent)
			{
				ForeColor = style.TextColor;
			}

			// Set text alignment if style is set
			if (style.Format != null)
			{
				switch (style.Format.Alignment)
				{
					case StringAlignment.Center:
						TextAlign = HorizontalAlignment.Center;
						break;

					case StringAlignment.Far:
						if (RightToLeft == RightToLeft.No)
						{
							TextAlign = HorizontalAlignment.Right;
						}
						else
						{
							TextAlign = HorizontalAlignment.Left;
						}

						break;

					case StringAlignment.Near:
						if (RightToLeft == RightToLeft.No)
						{
							TextAlign = HorizontalAlignment.Left;
						}
						else
						{
							TextAlign = HorizontalAlignment.Right;
						}

						break;
				}
			}

			m_Facade = new TextBoxFacade(this);

			if (m_Facade != null)
			{
				m_Valid = true;
				m_Facade.Adapter = propertyAdapter;
			}

			m_PickerDropDown = null;
			m_DropDownHeader = dropDownHeader;
			m_Container = container;

			IObjectPickerContext objectPicker = propertyAdapter.GetService(typeof(IObjectPickerContext)) as IObjectPickerContext;
			// A dropdown is offered only when the adapter provides an IObjectPickerContext and
			// that context also returns one from its own GetService; otherwise the text is shown
			// without a dropdown.
			if (objectPicker == null || objectPicker.GetService(typeof(IObjectPickerContext)) == null)
			{
				// no FCEditor no DropDown
				TypeEditorStyle = TextBoxEditorStyle.ReadOnlyText; // show only text
			}
			else
			{
				// with FCEditor you have a dropdown
				TypeEditorStyle = TextBoxEditorStyle.ReadOnlyTextAndDropDown;
			}
		}

		#endregion
		#region Control's Methods and Events

		protected override void Dispose(bool disposing)
		{
			if (m_DisposeEditObject)
			{
				((IDisposable)m_EditObject).Dispose();
			}

			m_Facade.Dispose();

			// An open dialog is disposed with the box unless it has already been disposed.
			if (m_PickerDropDown != null && !m_PickerDropDown.IsDisposed)
			{
				m_PickerDropDown.Dispose();
			}

			base.Dispose(disposing);
			m_Parent.InputControlClosed();
		}

		protected override void OnDropDown()
		{
			// A second click on the dropdown button closes the box without saving. Dispose then
			// disposes the still-open dialog.
			if (m_PickerDropDown != null)
			{
				// User has clicked the dropdown button while the dropdown was already shown
				Close(false, false);
				return;
			}

			base.OnDropDown();
			// The dialog gets the picker context, the current value cast to IBrowsable (null if it
			// isn't one) and the working context. It is placed at the box's top-left corner in
			// screen coordinates.
			m_PickerDropDown = new ObjectPickerDialog(m_Container.PickerAdapter.ObjectPickerContext,
				m_Container.PickerAdapter.PropertyValue as IBrowsable, m_Container.WorkingContext);
			m_PickerDropDown.Location = PointToScreen(new Point(0, 0));
			m_PickerDropDown.FormClosing += new FormClosingEventHandler(PickerDropDown_FormClosing);
			if (m_DropDownHeader == null)
			{
				m_PickerDropDown.Text = "";
			}
			else
			{
				m_PickerDropDown.Text = m_DropDownHeader;
			}
			// Show is non-modal, so this method returns at once and the result arrives through
			// FormClosing.
			m_PickerDropDown.Show();
		}

		private void PickerDropDown_FormClosing(object sender, FormClosingEventArgs e)
		{
			// A result is applied only for OK with a selection. The field is cleared before Save
			// and Close, so the Dispose that Close triggers does not dispose the dialog that is
			// already closing.
			if (m_PickerDropDown != null
				&& m_PickerDropDown.Selection != null
				&& m_PickerDropDown.DialogResult == DialogResult.OK)
			{
				m_Container.PickerAdapter.PropertyValue = m_PickerDropDown.Selection;
				m_PickerDropDown = null;
				m_Container.Save();
				Close(true, true);
			}
			// On cancel or an empty selection the field is cleared and the box stays open.
			m_PickerDropDown = null;
		}

		// Handles the keys in the textbox
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			switch (e.KeyCode)
			{
				case Keys.Return:
					Close(true, true);
					break;
				case Keys.Escape:
					Close(false, false);
					break;
			}
		}
		/// <summary>
		/// Treating Return as an input key sends it to OnKeyDown instead of letting dialog key
		/// handling consume it.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			if (keyData == Keys.Return)
			{
				return true;
			}
			return base.IsInputKey(keyData);
		}
		#endregion
		#region IEsInputControl Members

		public void Close(bool validateAndSave, bool keepIfInvalid)
		{
			IPropertyValidateValue validateValue;
			bool isValid = true;

			// Validation and saving happen only when the TextBox Modified flag is set.
			if (validateAndSave && Modified)
			{
				RolloutInfo errorInfo = new RolloutInfo();
				validateValue = m_Facade.Adapter.GetService(typeof(IPropertyValidateValue)) as IPropertyValidateValue;
				isValid = validateValue.ValidateValue(Text, null, null, errorInfo);

				if (isValid)
				{
					// save new value
					m_Facade.Adapter.PropertyValue = Text;
				}
			}

			// Invalid text with keepIfInvalid leaves the box open. Every other case disposes it,
			// which runs the Dispose(bool) override.
			if (!isValid && keepIfInvalid)
			{
				// keep editbox open
				return;
			}

			base.Dispose();
		}
		#endregion
		#region IEsInputControl Members

		public void Init()
		{
			// Only focus is set; the text shown through the facade is left as it is.
			Focus();
		}

		public void OnExternalKeyDown(KeyPressEventArgs e)
		{
			Text = e.KeyChar.ToString();
			Select(1, 0);
		}
		#endregion
		#region IEsCloseable Members

		public void SetLocation(Point loc)
		{
			Location = loc;
		}

		public void SetSize(Size size)
		{
			Size = size;
		}

		public Size GetSize()
		{
			return Size;
		}
		#endregion
	}
}
