/*
 * Shows a hover popup for one owner control, with an optional drop-down that holds longer rich
 * text. The owner's MouseMove events start the opening timer when the cursor rests. When the timer
 * ticks, it raises ToolTipInfoRequest so handlers can fill Text, then shows the popup at the
 * cursor. Showing starts the closing timer, which hides the popup unless the drop-down is open;
 * any further owner movement also hides it. The child items are built on first use by Initialize.
 * Html-like CascadingText is converted to RTF for the hosted RichTextBox.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
namespace Siemens.Automation.Edd.BaseUI.Controls.SubControls
{
	public class ExtendedToolTip : ToolStripDropDown
	{
		internal class ExtendedToolStripDropDownButton : ToolStripDropDownButton
		{
			public ExtendedToolStripDropDownButton(string s) : base(s)
			{
			}

			/// <summary>
			/// Makes the base drop-down location readable from the enclosing tooltip, which uses it
			/// to place the cascading drop-down.
			/// </summary>
			public new Point DropDownLocation
			{
				get
				{
					return base.DropDownLocation;
				}
			}
		}

		internal class ToolTipInfoEventArgs : EventArgs
		{
			private Point m_Location;

			public int X
			{
				get
				{
					return this.m_Location.X;
				}
			}

			public int Y
			{
				get
				{
					return this.m_Location.Y;
				}
			}

			/// <summary>
			/// The cursor position is captured once, in the owner's client coordinates; a null or
			/// disposed owner leaves it at (0,0).
			/// </summary>
			public ToolTipInfoEventArgs(Control toolTipOwner)
			{
				if (toolTipOwner == null || toolTipOwner.IsDisposed)
				{
					return;
				}
				this.m_Location = toolTipOwner.PointToClient(Control.MousePosition);
			}
		}

		internal delegate void ToolTipInfoRequestHandler(object sender, ExtendedToolTip.ToolTipInfoEventArgs e);

		private Control m_toolTipOwner;

		private ExtendedToolTip.ExtendedToolStripDropDownButton ToolTip;

		private ToolStripDropDown ToolTipDropDown;

		private RichTextBox CascadingTextBox;

		/// <summary>
		/// Set after the opening timer fires or after owner movement dismisses a visible popup. The
		/// next small owner move then does not restart the opening timer.
		/// </summary>
		private bool m_popUpDone;

		private bool isInitialised;

		/// <summary>
		/// Cursor position from the previous owner MouseMove, used to tell whether the mouse is
		/// resting.
		/// </summary>
		private Point m_HoverPosition;

		private Timer timerOpening;

		private Timer timerClosing;

		/// <summary>
		/// Raised just before the popup would show, so a handler can set Text or CascadingText for
		/// the cursor position. If Text is still empty afterwards, the popup does not appear.
		/// </summary>
		internal event ExtendedToolTip.ToolTipInfoRequestHandler ToolTipInfoRequest;

		/// <summary>
		/// The caption is stored on the inner drop-down button, so reading or writing it first
		/// builds the child items.
		/// </summary>
		public override string Text
		{
			get
			{
				if (!this.isInitialised)
				{
					this.Initialize();
				}
				return this.ToolTip.Text;
			}
			set
			{
				if (!this.isInitialised)
				{
					this.Initialize();
				}
				this.ToolTip.Text = value;
			}
		}

		/// <summary>
		/// Works directly on the opening timer, so it needs no initialization; the default is 1000
		/// ms.
		/// </summary>
		public int OpeningDelay
		{
			get
			{
				return this.timerOpening.Interval;
			}
			set
			{
				this.timerOpening.Interval = value;
			}
		}

		public Control ToolTipOwner
		{
			get
			{
				return this.m_toolTipOwner;
			}
			set
			{
				this.SetToolTip(value);
			}
		}

		public string CascadingText
		{
			get
			{
				if (!this.isInitialised)
				{
					this.Initialize();
				}
				return this.CascadingTextBox.Text;
			}
			set
			{
				if (!this.isInitialised)
				{
					this.Initialize();
				}
				if (value == null)
				{
					value = "";
				}
				this.CascadingTextBox.Rtf = string.Empty;
				// An empty value converts to an empty string.
				this.CascadingTextBox.Rtf = ExtendedToolTip.ConvertHtmlToRTF(value);
				// The arrow is shown only when the converted text has visible characters; for
				// example, "<b></b>" produces no text and hides the arrow.
				if (string.IsNullOrEmpty(this.CascadingTextBox.Text))
				{
					this.ToolTip.ShowDropDownArrow = false;
					return;
				}
				this.ToolTip.ShowDropDownArrow = true;
			}
		}

		public ExtendedToolTip()
		{
			// The timers are created here rather than in Initialize, so the delay properties and
			// Dispose work before any visuals exist. The closing timer fires 2000 ms after the
			// popup becomes visible.
			this.timerOpening = new Timer();
			this.timerOpening.Interval = 1000;
			this.timerOpening.Tick += new EventHandler(this.timerOpening_Tick);
			this.timerClosing = new Timer();
			this.timerClosing.Interval = 2000;
			this.timerClosing.Tick += new EventHandler(this.timerClosing_Tick);
		}

		public ExtendedToolTip(Control toolTipOwner) : this()
		{
			this.SetToolTip(toolTipOwner);
		}

		public ExtendedToolTip(Control toolTipOwner, int openDelay) : this(toolTipOwner)
		{
			if (this.timerOpening != null)
			{
				this.timerOpening.Interval = openDelay;
			}
		}

		protected override void Dispose(bool disposing)
		{
			// The timers belong to this instance; they are unhooked and released before the base
			// disposal runs.
			this.timerOpening.Tick -= new EventHandler(this.timerOpening_Tick);
			this.timerOpening.Dispose();
			this.timerClosing.Tick -= new EventHandler(this.timerClosing_Tick);
			this.timerClosing.Dispose();
			base.Dispose(disposing);
		}

		private void ToolTip_MouseDown(object sender, MouseEventArgs e)
		{
			if (!this.isInitialised)
			{
				this.Initialize();
			}
			// A click takes the owner's current font for both the caption and the cascading text.
			if (this.m_toolTipOwner != null)
			{
				if (this.ToolTip != null)
				{
					this.ToolTip.Font = this.m_toolTipOwner.Font;
					this.ToolTip.Invalidate();
				}
				if (this.CascadingTextBox != null)
				{
					this.CascadingTextBox.Font = this.m_toolTipOwner.Font;
					this.CascadingTextBox.Invalidate();
				}
			}
			// A location of (0,0) means the drop-down has not been placed yet. It is then put at
			// the button's drop-down point and keeps its current size.
			if (this.ToolTipDropDown.Bounds.Location == new Point(0, 0))
			{
				this.ToolTipDropDown.SetBounds(this.ToolTip.DropDownLocation.X, this.ToolTip.DropDownLocation.Y, this.ToolTip.DropDown.Width, this.ToolTip.DropDown.Height);
			}
			// With no cascading text, the drop-down opened by the click is closed again.
			if (string.IsNullOrEmpty(this.CascadingTextBox.Text))
			{
				this.ToolTip.DropDown.Hide();
			}
		}

		/// <summary>
		/// Builds the visuals on the info background colour. This strip holds one drop-down button
		/// carrying Text. That button's drop-down hosts a borderless, read-only RichTextBox, 300
		/// pixels tall, for CascadingText.
		/// </summary>
		private void Initialize()
		{
			this.Padding = new Padding(0);
			this.BackColor = SystemColors.Info;
			this.DropShadowEnabled = true;
			this.Visible = false;
			this.ToolTip = new ExtendedToolTip.ExtendedToolStripDropDownButton("");
			this.ToolTip.MouseEnter += new EventHandler(this.ToolTip_MouseEnter);
			this.ToolTip.MouseLeave += new EventHandler(this.ToolTip_MouseLeave);
			this.ToolTip.MouseDown += new MouseEventHandler(this.ToolTip_MouseDown);
			this.ToolTip.Margin = new Padding(0);
			this.ToolTip.Padding = new Padding(0);
			this.ToolTip.BackColor = SystemColors.Info;
			this.ToolTip.AutoToolTip = false;
			this.ToolTip.DropDownDirection = ToolStripDropDownDirection.BelowRight;
			this.ToolTip.ImageAlign = ContentAlignment.MiddleLeft;
			this.ToolTip.TextAlign = ContentAlignment.MiddleLeft;
			base.Items.Add(this.ToolTip);
			this.ToolTipDropDown = new ToolStripDropDown();
			this.ToolTipDropDown.Width = this.ToolTip.Width;
			this.ToolTipDropDown.BackColor = SystemColors.Info;
			this.ToolTip.DropDown = this.ToolTipDropDown;
			this.CascadingTextBox = new RichTextBox();
			this.CascadingTextBox.ReadOnly = true;
			this.CascadingTextBox.BackColor = SystemColors.Info;
			this.CascadingTextBox.BorderStyle = BorderStyle.None;
			this.CascadingTextBox.Size = new Size(this.ToolTip.Width, 300);
			this.CascadingTextBox.Multiline = true;
			this.CascadingTextBox.ScrollBars = RichTextBoxScrollBars.None;
			this.CascadingTextBox.Rtf = ExtendedToolTip.ConvertHtmlToRTF(string.Empty);
			ToolStripControlHost toolStripControlHost = new ToolStripControlHost(this.CascadingTextBox);
			toolStripControlHost.Size = this.CascadingTextBox.Size;
			toolStripControlHost.BackColor = SystemColors.Info;
			this.ToolTipDropDown.Items.Add(toolStripControlHost);
			if (this.ToolTip != null && this.CascadingTextBox != null)
			{
				this.isInitialised = true;
			}
		}

		/// <summary>
		/// Hooks the owner's MouseMove for hover detection and its Disposed so this popup is
		/// disposed along with it. The owner's font is copied here.
		/// </summary>
		public void SetToolTip(Control c)
		{
			this.m_toolTipOwner = c;
			this.m_toolTipOwner.Disposed += new EventHandler(this.m_toolTipOwner_Disposed);
			this.m_toolTipOwner.MouseMove += new MouseEventHandler(this.ToolTipOwner_MouseMove);
			base.Font = c.Font;
			this.Invalidate();
		}

		private void m_toolTipOwner_Disposed(object sender, EventArgs e)
		{
			base.Dispose();
		}

		private void ToolTip_MouseLeave(object sender, EventArgs e)
		{
			(sender as ToolStripDropDownButton).HideDropDown();
			// Leaving the button closes the drop-down and the popup together, and the owner is
			// invalidated so it repaints.
			this.Hide();
			if (this.m_toolTipOwner != null)
			{
				this.m_toolTipOwner.Invalidate();
			}
		}

		private void ToolTip_MouseEnter(object sender, EventArgs e)
		{
			// While the cursor is over the popup, the closing countdown is cancelled, so the popup
			// stays open.
			this.timerClosing.Enabled = false;
		}

		protected void ToolTipOwner_MouseMove(object sender, MouseEventArgs e)
		{
			// Any owner movement while the popup is shown dismisses it.
			if (this.Visible)
			{
				this.ToolTip.HideDropDown();
				this.Hide();
				this.m_popUpDone = true;
				return;
			}
			// The mouse counts as resting when both coordinates are within 4 pixels of the last
			// move. For example, moving from (100,50) to (103,54) starts the opening timer, while
			// moving to (106,50) stops it.
			if (Math.Abs(e.X - this.m_HoverPosition.X) <= 4 && Math.Abs(e.Y - this.m_HoverPosition.Y) <= 4)
			{
				// Right after a popup, one resting move is skipped and the flag is cleared, so the
				// following resting move restarts the timer.
				if (!this.m_popUpDone)
				{
					this.timerOpening.Enabled = true;
				}
				this.m_popUpDone = false;
			}
			else
			{
				this.timerOpening.Enabled = false;
				this.m_popUpDone = false;
			}
			this.m_HoverPosition = e.Location;
		}

		private void timerOpening_Tick(object sender, EventArgs e)
		{
			if (base.Disposing)
			{
				return;
			}
			// No popup opens while a mouse button is held down or after the cursor has left the
			// owner's client area.
			if (Control.MouseButtons == MouseButtons.None)
			{
				if (!this.Visible)
				{
					Point mousePosition = Control.MousePosition;
					if (!this.m_toolTipOwner.ClientRectangle.Contains(this.m_toolTipOwner.PointToClient(mousePosition)))
					{
						return;
					}
					if (!this.isInitialised)
					{
						this.Initialize();
					}
					if (this.ToolTipInfoRequest != null)
					{
						this.ToolTipInfoRequest(this, new ExtendedToolTip.ToolTipInfoEventArgs(this.m_toolTipOwner));
					}
					if (!string.IsNullOrEmpty(this.Text))
					{
						// The popup is placed 10 pixels to the right of the cursor, in screen
						// coordinates.
						this.Show(mousePosition.X + 10, mousePosition.Y);
					}
				}
			}
			// Except on the early returns above, the timer stops here and m_popUpDone is set, so
			// the popup opens at most once per resting period.
			this.timerOpening.Enabled = false;
			this.m_popUpDone = true;
		}

		private void timerClosing_Tick(object sender, EventArgs e)
		{
			// Hides only while the cascading drop-down is closed; an open drop-down keeps the
			// popup up until the mouse leaves the button. Either way, the timer stops after one
			// tick.
			if (this.Visible && !this.ToolTip.DropDown.Visible)
			{
				this.Hide();
			}
			this.timerClosing.Enabled = false;
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			// Every time the popup appears, the closing countdown starts again.
			if (this.Visible)
			{
				this.timerClosing.Enabled = true;
			}
		}

		/// <summary>
		/// Scans for '&lt;' and keeps a stack of open tags. b and i become bold and italic groups,
		/// ul becomes a group, li becomes a bulleted group ending in a paragraph, p closes with a
		/// paragraph, and br emits a break. Any other tag becomes a space. For example, "Hello
		/// &lt;b&gt;world&lt;/b&gt;" gives "{\rtf1 Hello \par {\b world}}".
		/// </summary>
		private static string ConvertHtmlToRTF(string value)
		{
			// Empty input returns an empty string, not an empty RTF document.
			if (value.Length == 0)
			{
				return string.Empty;
			}
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append("{\\rtf1 ");
			Stack<string> stack = new Stack<string>();
			Stack<string> stack2 = new Stack<string>();
			string text = value;
			bool emptyTag = false;
			while (text.Length > 0)
			{
				int tagStart = text.IndexOf('<', 0);
				if (tagStart < 0)
				{
					// No tags remain. CRLF is replaced before LF, so each CRLF produces a single
					// \par.
					text = text.Replace("\r\n", "\\par ");
					text = text.Replace("\n", "\\par ");
					stringBuilder.Append(text);
					text = string.Empty;
				}
				else
				{
					if (tagStart > 0)
					{
						string leadingText = text.Substring(0, tagStart);
						leadingText = leadingText.Replace("\r\n", "\\par ");
						leadingText = leadingText.Replace("\n", "\\par ");
						stringBuilder.Append(leadingText);
						text = text.Substring(tagStart);
						// Text right before a tag, when no tag is open, is followed by a paragraph
						// break.
						if (stack.Count == 0 && text.Length > 0)
						{
							stringBuilder.Append("\\par ");
						}
					}
					else
					{
						int tagEnd = text.IndexOf('>');
						if (tagEnd <= 0)
						{
							new FormatException("Tag is not closed");
						}
						if (text[tagStart + 1] != '/')
						{
							// Tag names are lower-cased, so <B> and <b> take the same branch.
							string tagName = text.Substring(1, tagEnd - 1).ToLower(CultureInfo.CurrentUICulture);
							text = text.Substring(tagEnd + 1);
							// A br tag (also written \br) emits a break and is never pushed, so it
							// needs no closing tag.
							if (tagName == "\\br" || tagName == "br")
							{
								stringBuilder.Append("\\par ");
							}
							else
							{
								stack.Push(tagName);
								if (!text.StartsWith("</"))
								{
									switch (tagName)
									{
									case "p":
										continue;
									case "b":
										stringBuilder.Append("{\\b ");
										continue;
									case "i":
										stringBuilder.Append("{\\i ");
										continue;
									case "ul":
										stringBuilder.Append("{");
										continue;
									case "li":
										stringBuilder.Append("{      \\bullet\\f1  ");
										continue;
									default:
										stringBuilder.Append(" ");
										continue;
									}
								}
								// A tag followed at once by its closing tag emits nothing, and
								// emptyTag makes the closing branch skip its output too.
								emptyTag = true;
							}
						}
						else
						{
							// The closing name is the text between "</" and ">", and the top of
							// the stack is popped to pair with it.
							string tagName = text.Substring(2, tagEnd - 2).ToLower(CultureInfo.CurrentUICulture);
							if (stack.Count == 0)
							{
								new FormatException("No Tag opened");
							}
							string openTag = stack.Pop();
							if (openTag != tagName)
							{
								new FormatException("StringFormat not valid, endtag unequal starttag");
							}
							if (!emptyTag)
							{
								switch (tagName)
								{
								case "p":
									stringBuilder.Append("\\par ");
									break;
								case "b":
								case "i":
								case "ul":
									stringBuilder.Append("}");
									break;
								case "li":
									stringBuilder.Append("} \\par ");
									break;
								default:
									stringBuilder.Append(" ");
									break;
								}
							}
							else
							{
								emptyTag = false;
							}
							text = text.Substring(tagEnd + 1);
						}
					}
				}
			}
			stringBuilder.Append("}");
			return stringBuilder.ToString();
		}
	}
}
