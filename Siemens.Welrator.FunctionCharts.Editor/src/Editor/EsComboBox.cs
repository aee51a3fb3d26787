/*
 * Edits one property in a combo box placed on the parent's control, bound to the property adapter
 * through a ComboBoxFacade. The text at construction is kept as the start value, and closing
 * validates and saves only text that differs from it. Committing a selection closes the box after
 * a short timer, and losing focus closes it too. Enter validates and keeps the box open on invalid
 * text, and Escape discards the edit. Closing ends in Dispose, which releases the facade and tells
 * the parent once.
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

	internal class EsComboBox : Siemens.Automation.UI.Controls.ComboBox, IEsInputControl
	{
		private IEL m_EditObject;
		private ComboBoxFacade m_Facade;
		private IEsInputControlParent m_Parent;
		/// <summary>
		/// Text of the property value at construction. CloseInternal compares Text with it, so
		/// unchanged text is neither validated nor saved.
		/// </summary>
		private string m_StartValue;
		private bool m_Valid;
		/// <summary>
		/// When true, Dispose also disposes the edit object, so ownership passes to this control;
		/// the object must then implement IDisposable or the cast throws.
		/// </summary>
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
		public EsComboBox(IEsInputControlParent parent, IPropertyContainer container, IPropertyAdapter propertyAdapter, IEL editObject, EsInputControlStyle style, bool disposeEditObject)
		{
			AccessibleName = "FCP_ComboBox";

			m_EditObject = editObject;

			m_Parent = parent;
			m_Parent.Control.Controls.Add(this);

			m_Valid = false;
			m_DisposeEditObject = disposeEditObject;
			LostFocus += Control_LostFocus;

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

			m_Facade = new ComboBoxFacade(this);

			if (m_Facade != null)
			{
				m_Facade.Adapter = propertyAdapter;
				m_Valid = true;
			}

			// ToString is called on the current property value, so a null PropertyValue throws
			// here.
			m_StartValue = propertyAdapter.PropertyValue.ToString();

			DropDownStyle = style.ComboBoxStyle;
		}

		#endregion
		#region Control's Methods and Events

		/// <summary>
		/// Setting m_Facade to null marks the control as closed. CloseInternal returns early on a
		/// null facade, and the parent is notified only on the first pass through this block.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (m_DisposeEditObject)
			{
				((IDisposable)m_EditObject).Dispose();
			}

			if (m_Facade != null)
			{
				LostFocus -= Control_LostFocus;
				m_Facade.Dispose();

				m_Parent.InputControlClosed();
				m_Facade = null;
			}

			base.Dispose(disposing);
		}

		protected override void OnSelectionChangeCommitted(EventArgs e)
		{
			base.OnSelectionChangeCommitted(e);

			// Closing is deferred to the tick of a 200 ms timer rather than done inside the commit
			// handler. The tick disposes its own timer and then closes with validation.
			Timer timer = new Timer();
			timer.Interval = 200; // In milliseconds
			timer.Tick += new EventHandler(this.timer_Tick);
			timer.Start();
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			Timer timer = sender as Timer;
			if (timer != null)
			{
				timer.Dispose();
			}

			Close(true, true);
		}

		private void Control_LostFocus(object sender, EventArgs e)
		{
			// Invalid text keeps the box open only while focus stays inside the parent. If focus
			// leaves the parent, invalid text is dropped and the box closes.
			Close(true, m_Parent.ContainsFocus);
		}
		#endregion
		#region IEsInputControl Members

		public void Close(bool validateAndSave, bool keepIfInvalid)
		{
			CloseInternal(validateAndSave, keepIfInvalid, true);
		}

		/// <summary>
		/// displayRollout is false when called from the Return handler. A simulated Return would
		/// otherwise re-enter OnKeyDown and loop.
		/// </summary>
		private void CloseInternal(bool validateAndSave, bool keepIfInvalid, bool displayRollout)
		{
			if (m_Facade == null)
			{
				// Already closed
				return;
			}

			if (validateAndSave && Text != m_StartValue)
			{
				RolloutInfo errorInfo = new RolloutInfo();
				IPropertyValidateValue validateValue = m_Facade.Adapter.GetService(typeof(IPropertyValidateValue)) as IPropertyValidateValue;
				bool isValid = validateValue.ValidateValue(Text, null, null, errorInfo);

				// When the text is invalid and keepIfInvalid is false, nothing is saved and
				// control falls through to closing, which discards the edit.
				if (!isValid && keepIfInvalid)
				{
					if (displayRollout)
					{
						// Simulate a ReturnKey-Press to get a rollout window with error information
						KeyEventArgs keyEventArgs = new KeyEventArgs(Keys.Return);
						OnKeyDown(keyEventArgs);
					}

					// Keep editbox open
					return;
				}
				else if (isValid)
				{
					// Save new value
					m_Facade.Adapter.PropertyValue = Text;
				}
			}

			// base.Dispose() runs the Dispose(bool) override above, which releases the facade and
			// notifies the parent.
			base.Dispose();
		}
		#endregion
		#region Keyboard Eventhandling

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			Keys keyData = e.KeyCode;
			switch (keyData)
			{
				case Keys.Return:
					CloseInternal(true, true, false);
					break;
				case Keys.Escape:
					// Escape disposes directly, skipping validation, so the edited text is
					// discarded.
					Dispose();
					break;
			}
		}
		#endregion
		#region IEsInputControl Members

		public void Init()
		{
			// The text is loaded from the adapter's current value and fully selected, so the first
			// keystroke replaces it.
			Text = m_Facade.Adapter.PropertyValue.ToString();
			SelectAll();
		}

		public void OnExternalKeyDown(KeyPressEventArgs e)
		{
			// A key typed before this control had focus becomes the whole text, and Select(1, 0)
			// puts the caret after that single character.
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
