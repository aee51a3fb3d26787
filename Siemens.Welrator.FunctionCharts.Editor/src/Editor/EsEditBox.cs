/*
 * Edits one property in a text box on the parent's control, reading and writing the property
 * adapter directly. Closing validates changed text and saves it if valid. Invalid text shows a
 * rollout tip and keeps the box open on the first attempt; a second attempt without further typing
 * closes it unsaved. Editing the text hides the tip and re-arms that first attempt. m_Disposing
 * makes disposal run once and blocks Close after it starts.
 */
namespace Siemens.Welrator.FunctionCharts.Editor
{
	using System;
	using System.Windows.Forms;
	using System.Drawing;
	using Siemens.Automation.Basics.DataBinding;
	using Siemens.Automation.Basics.Browsing.TypeConverting;
	using Siemens.Automation.FrameApplication.ObjectPicker;
	using Siemens.Automation.UI.Controls;
	using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

	internal class EsEditBox : Siemens.Automation.UI.Controls.TextBox, IEsInputControl
	{
		private IEL m_EditObject;
		private IPropertyAdapter m_PropertyAdapter;
		private RolloutInfo m_RolloutInfo = null;

		private IEsInputControlParent m_Parent;
		private string m_StartValue;
		private bool m_Valid;
		private bool m_DisposeEditObject;
		/// <summary>
		/// Cleared after an invalid close kept the box open, and set again by every text change.
		/// While it is false, the next invalid close goes ahead and disposes.
		/// </summary>
		private bool m_FirstDisposeAttempt;
		/// <summary>
		/// Set at the start of Dispose(bool). Later Dispose and Close calls then do nothing, which
		/// stops parent notification and edit-object disposal from repeating.
		/// </summary>
		private bool m_Disposing;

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
		public EsEditBox(IEsInputControlParent parent, IPropertyContainer container, IPropertyAdapter propertyAdapter, IEL editObject, EsInputControlStyle style, bool disposeEditObject)
		{
			AccessibleName = "FCP_TextBox";
			m_EditObject = editObject;

			m_Parent = parent;
			m_Parent.Control.Controls.Add(this);

			m_Valid = false;
			m_DisposeEditObject = disposeEditObject;

			m_FirstDisposeAttempt = true;
			m_Disposing = false;

			if (style.Font != null)
			{
				Font = new Font(style.Font.Name, style.Font.Size, style.Font.FontStyle);
			}

			// Only fully opaque colours are applied. Color.Transparent has alpha 0 and leaves the
			// control's default.
			if (style.BackColor.A == 0xFF)
			{
				BackColor = style.BackColor;
			}

			if (style.TextColor.A == 0xFF)
			{
				// if BackColor and TextColor are identical, set the TextColor to Black for readability
				if (BackColor.ToArgb() == style.TextColor.ToArgb())
				{
					ForeColor = Color.Black;
				}
				else
				{
					ForeColor = style.TextColor;
				}
			}

			// Set text layout (multiline, left-aligned, wordwrap) if style is set
			if (style.Format != null)
			{
				// The box becomes multiline unless the format carries NoWrap.
				Multiline = ((style.Format.FormatFlags & StringFormatFlags.NoWrap) == 0);
				switch (style.Format.Alignment)
				{
					case StringAlignment.Center:
						TextAlign = HorizontalAlignment.Center;
						break;

					case StringAlignment.Far:
						// Far maps to Right in left-to-right layout and to Left in right-to-left
						// layout; Near is mirrored the same way below.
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

			m_PropertyAdapter = propertyAdapter;

			m_Valid = true;
			m_StartValue = propertyAdapter.PropertyValue.ToString();
		}

		#endregion
		#region Control's Methods and Events

		protected override void Dispose(bool disposing)
		{
			if (!m_Disposing)
			{
				m_Disposing = true;

				if (m_DisposeEditObject)
				{
					((IDisposable)m_EditObject).Dispose();
				}

				// The parent is told before the base control is disposed.
				m_Parent.InputControlClosed();
				base.Dispose(disposing);
			}
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			// Losing focus closes with validation and keeps the box on invalid text, subject to
			// the first-attempt rule in Close.
			Close(true, true);
		}
		#endregion
		#region IEsInputControl Members

		public void Close(bool validateAndSave, bool keepIfInvalid)
		{
			if (m_Disposing)
			{
				return;
			}

			bool isValid = true;

			if (validateAndSave && Text != m_StartValue)
			{
				m_RolloutInfo = new RolloutInfo();
				m_RolloutInfo.AutoShow = true;
				IPropertyValidateValue validateValue = m_PropertyAdapter.GetService(typeof(IPropertyValidateValue)) as IPropertyValidateValue;
				isValid = validateValue.ValidateValue(Text, null, null, m_RolloutInfo);

				if (isValid)
				{
					m_PropertyAdapter.PropertyValue = Text;
				}
				else if (keepIfInvalid)
				{
					m_RolloutInfo.ShowRollOutTip(this);
				}
			}

			// Example: the user types invalid text and presses Return. The tip shows, the flag
			// turns false and the box stays open. Pressing Return again without typing validates
			// again, fails, and this time falls through to base.Dispose, closing without saving.
			if (!isValid && keepIfInvalid && m_FirstDisposeAttempt)
			{
				m_FirstDisposeAttempt = false;
				return;
			}

			base.Dispose();
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);

			// Any edit hides the error tip and drops it, so AutoShow cannot bring it back.
			if (m_RolloutInfo != null)
			{
				m_RolloutInfo.AutoShow = false;
				m_RolloutInfo.HideRollOutTip();
				m_RolloutInfo = null;
			}

			m_FirstDisposeAttempt = true;
		}
		#endregion
		#region Keyboard Eventhandling

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Handles the keys in the textbox
			Keys keyData = e.KeyCode;
			// Return and Escape are not passed to the base handler. Every other key is.
			switch (keyData)
			{
				case Keys.Return:
					Close(true, true);
					break;
				case Keys.Escape:
					Dispose();
					break;
				default:
					base.OnKeyDown(e);
					break;
			}
		}
		#endregion
		#region IEsInputControl Members

		public void Init()
		{
			Focus();
			// Focus is taken before the text is set, and all text is then selected so typing
			// replaces it.
			Text = m_StartValue;
			SelectAll();
		}

		public void OnExternalKeyDown(KeyPressEventArgs e)
		{
			char input = e.KeyChar;
			// Backspace or Return arriving from outside empties the box instead of inserting that
			// character.
			if (input == (char)Keys.Back || input == (char)Keys.Return)
			{
				Text = "";
			}
			else
			{
				Text = e.KeyChar.ToString();
				Select(1, 0);
			}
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
