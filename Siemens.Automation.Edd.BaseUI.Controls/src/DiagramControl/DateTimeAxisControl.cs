/*
 * Maps a DateTime range onto the pixels of a horizontal or vertical chart axis, and lets the user
 * change that range in several ways: two date-time pickers with lock boxes, mouse drags, zoom
 * calls, and a 300 ms timer that moves the window along the clock. Most committed changes go
 * through m_min and m_max into CalculateAxisParameters. That method picks a tick spacing from
 * m_SectionMultiplier, has CalculateBeginEndValue place the first and last labelled values, and
 * fills the base class's tick, grid and label lists through CalculateAxisLabels or its vertical
 * twin. During a drag, MouseMove works on parallel temp_* fields and the zoom_* methods, which
 * fill the same lists and paint at once; MouseUp then commits the result through MinValue,
 * MaxValue or SetMinMaxValue. Committed and previewed ranges are reported to listeners with
 * AxisViewChanged as DateTime ticks, and mouse events and the chart type are passed on to a linked
 * DateTimeAxisControl.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using Siemens.Automation.Edd.BaseUI.Controls.DiagramControl;

namespace Siemens.Automation.Edd.BaseUI.Controls.DiagramControl
{
	/// <summary>
	/// Inherits margins, picker and lock-box controls, tick and label lists, zoom state and
	/// AxisViewChanged raising from AxisControl. The base is given a 0..0 numeric range in Linear
	/// mode, while the real range is kept here as DateTime values and reported outward as tick
	/// counts.
	/// </summary>
	public class DateTimeAxisControl : AxisControl
	{
		#region member
		/// <summary>
		/// Lower end of the committed range. Horizontal axes draw it at the left margin. Vertical
		/// axes draw it at the bottom, because they map later times upward. The MinValue setter
		/// refuses values at or above m_max.
		/// </summary>
		internal DateTime m_min;
		/// <summary>
		/// Upper end of the committed range, drawn at the right margin on horizontal axes and at
		/// the top margin on vertical ones. The MaxValue setter refuses values at or below m_min.
		/// </summary>
		internal DateTime m_max;
		/// <summary>
		/// Candidate distances between labelled ticks, in ascending order. The constructor fills it
		/// with 28 entries from 50 ms to 20000 days, and m_increaseIndex selects the current one.
		/// </summary>
		internal TimeSpan[] m_SectionMultiplier;
		/// <summary>
		/// Runs parallel to m_SectionMultiplier. The entry at the chosen index becomes nextBigTick,
		/// and the little-tick spacing is the labelled spacing divided by entry + 1. For the
		/// 10-minute entry (index 11, value 1), a 100 px section gets a little tick every 50 px. A
		/// value of 0 makes the little spacing equal the big one, so no little tick fits between
		/// two labels.
		/// </summary>
		internal int[] m_DateTimeSectionTicks = new int[28] { 1, 1, 1, 0, 9, 9, 4, 4, 2, 1, 1, 1, 2, 3, 5, 11, 1, 1, 6, 0, 0, 11, 6, 6, 6, 6, 6, 6 };
		/// <summary>
		/// Index into m_SectionMultiplier of the current spacing; it starts at the 1-second entry.
		/// CalculateAxisParameters begins its search from the previous result and stores the new
		/// one here, so small range changes need only a few steps.
		/// </summary>
		internal int m_increaseIndex = 3;
		/// <summary>
		/// Exclusive upper bound for the spacing index; it equals the length of both spacing
		/// tables.
		/// </summary>
		private static int max_increaseIndex = 28;
		/// <summary>
		/// Spacing between labelled ticks chosen by CalculateAxisParameters. It is normally a table
		/// entry. When the search leaves the valid DateTime range, it becomes a multiple of 7 days,
		/// starting at 14 days.
		/// </summary>
		internal TimeSpan m_increaseValue;
		/// <summary>
		/// First and last labelled values inside the range, set by CalculateBeginEndValue. The
		/// label loops run from m_beginValue to m_endValue in steps of m_increaseValue.
		/// </summary>
		internal DateTime m_beginValue;
		internal DateTime m_endValue;
		/// <summary>
		/// Length of the committed range, recomputed after each change of m_min or m_max. The timer
		/// keeps the moving window at this length, and ZoomIn and ZoomOut move each end by a tenth
		/// of it.
		/// </summary>
		internal TimeSpan m_axisRange;
		/// <summary>
		/// Preview state of a drag. MouseMove writes temp_min and temp_max,
		/// zoom_calculateAxisParameters derives the rest, and none of it touches the committed
		/// range. MouseUp reads temp_valueInc to decide whether the drag is committed.
		/// </summary>
		internal TimeSpan temp_valueInc;
		internal DateTime temp_beginValue;
		internal DateTime temp_endValue;
		internal DateTime temp_min;
		internal DateTime temp_max;
		/// <summary>
		/// Pixels per millisecond of the committed range, used by GetPositionAtValue and by the
		/// label-fitting checks in CalculateBeginEndValue. GetDateTimeValueAtPosition uses the
		/// inverse, m_valuePerPixel.
		/// </summary>
		internal double m_pixelPerMillisecond;
		internal double temp_pixelPerMillisecond;
		/// <summary>
		/// A default DateTime means no split. Any other value switches the chart to Sweep and makes
		/// the value-to-pixel mapping of horizontal axes wrap around at this time.
		/// </summary>
		internal DateTime m_splitTime;
		/// <summary>
		/// Copied into AxisViewChangedEventArgs.UpdateNow. MouseUp sets it while committing a drag,
		/// so the resulting event asks listeners for an immediate update, and clears it afterwards.
		/// </summary>
		internal bool m_needsUpdate;
		internal ChartType m_chartType;
		/// <summary>
		/// Created by InitMoveTimer with a 300 ms interval. Its tick handler moves the range in
		/// Strip, Sweep and Scope modes. The ChartType setter stops it for Static mode.
		/// </summary>
		internal Timer m_moveTimer;
		/// <summary>
		/// Offset added to the current local time on each timer tick, so the moving window can
		/// follow a clock other than the local one. InitMoveTimer sets it to zero.
		/// </summary>
		internal TimeSpan m_moveTimerDifference;
		#endregion

		#region properties
		public TimeSpan MoveTimerDifference
		{
			get { return m_moveTimerDifference; }
			set
			{
				m_moveTimerDifference = value;
			}
		}

		public TimeSpan AxisRange
		{
			get { return m_axisRange; }
		}

		public DateTime MinValue
		{
			get { return m_min; }
			// The order of steps matters. First, a lock in Static mode replaces the value with the
			// current minimum. Next, a running drag blocks the call. Only after the clamp and the
			// crossing check are the field, picker, spacing and listeners updated.
			set
			{
				if ((m_lockMin.Checked) && (m_chartType == ChartType.Static))
				{
					value = m_min;
				}
				// While a drag is in progress the setter ignores the call. That is why MouseUp
				// resets m_zoomingMode to Empty before it assigns the new minimum.
				if (m_zoomingMode != Zooming.Empty)// Max was not moved, erased pens if inverted
				{
					return;
				}
				// The lower clamp is the picker's own minimum, so the picker can display the
				// stored value.
				if (value <= DateTimePicker.MinimumDateTime)
				{
					value = DateTimePicker.MinimumDateTime;
				}
				// A value that would reach or cross m_max is dropped, and the picker is set back
				// to the stored minimum so it does not keep showing the rejected date.
				if (value >= m_max)
				{
					(m_MinValueTextBox as DateTimePicker).Value = m_min;
					return;
				}
				m_min = value;
				m_axisRange = m_max - m_min;
				(m_MinValueTextBox as DateTimePicker).Value = m_min;
				if (m_position == Positioning.Left || m_position == Positioning.Right)
				{
					// Vertical axes use the control height and horizontal ones the width, minus a
					// margin at each end. The call also rebuilds ticks and labels.
					CalculateAxisParameters(this.Height - 2 * LegendBuffer, m_min, m_max);
				}
				else
				{
					CalculateAxisParameters(this.Width - 2 * LegendBuffer, m_min, m_max);
				}
				// If the chosen spacing is below 500 ms (the 50 or 100 ms entries), the setter
				// calls itself with a minimum one second earlier. Each nested call raises its own
				// AxisViewChanged.
				if (m_increaseValue < new TimeSpan(0, 0, 0, 0, 500))
				{
					MinValue = MinValue.AddSeconds(-1);
				}
				if (this.Parent != null)
				{
					// The event carries both ends as DateTime ticks converted to double, plus the
					// parent's Tag. It is raised only when the control has a parent.
					AxisViewChangedEventArgs evt = new AxisViewChangedEventArgs(Convert.ToDouble(m_min.Ticks), Convert.ToDouble(m_max.Ticks), this.Parent.Tag);
					evt.UpdateNow = m_needsUpdate;
					OnAxisViewChanged(evt);
				}
				this.Invalidate();
			}
		}

		public DateTime MaxValue
		{
			get { return m_max; }
			set
			{
				// Mirrors MinValue: Static-mode lock, drag block, clamp, crossing check,
				// recalculation, event. The upper clamp is 1 January 3000 rather than the picker
				// maximum.
				if ((m_lockMax.Checked) && (m_chartType == ChartType.Static))
				{
					value = m_max;
				}
				if (m_zoomingMode != Zooming.Empty)// Max was not moved, erased pens if inverted
				{
					return;
				}
				if (value >= new DateTime(3000, 1, 1))
				{
					value = new DateTime(3000, 1, 1);
				}
				// A value at or below m_min is dropped, and the picker shows the stored maximum
				// again.
				if (value <= m_min)
				{
					(m_MaxValueTextBox as DateTimePicker).Value = m_max;
					return;
				}
				m_max = value;
				m_axisRange = m_max - m_min;
				(m_MaxValueTextBox as DateTimePicker).Value = m_max;
				if (m_position == Positioning.Left || m_position == Positioning.Right)
				{
					CalculateAxisParameters(this.Height - 2 * LegendBuffer, m_min, m_max);
				}
				else
				{
					CalculateAxisParameters(this.Width - 2 * LegendBuffer, m_min, m_max);
				}
				// Widens the range by one second at the top end through a recursive call whenever
				// the resulting spacing is below 500 ms.
				if (m_increaseValue < new TimeSpan(0, 0, 0, 0, 500))
				{
					MaxValue = MaxValue.AddSeconds(1);
				}
				if (this.Parent != null)
				{
					AxisViewChangedEventArgs evt = new AxisViewChangedEventArgs(Convert.ToDouble(m_min.Ticks), Convert.ToDouble(m_max.Ticks), this.Parent.Tag);
					evt.UpdateNow = m_needsUpdate;
					OnAxisViewChanged(evt);
				}
				this.Invalidate();
			}
		}

		public DateTime SplitTime
		{
			get { return m_splitTime; }
			// Only a non-default split time changes the chart type. Assigning a default DateTime
			// clears the split but leaves the type as it is.
			set
			{
				m_splitTime = value;
				if (m_splitTime != new DateTime())
				{
					ChartType = ChartType.Sweep;
				}
			}
		}
		internal delegate void ChartTypeChangedEventHandler(object sender, ChartTypeChangedEventArgs e);

		/// <summary>
		/// Raised at the end of the ChartType setter with the new type, after the linked axis has
		/// been given the same type.
		/// </summary>
		internal event ChartTypeChangedEventHandler ChartTypeChanged;

		public ChartType ChartType
		{
			get { return m_chartType; }
			// The value is stored before the timer check. With no timer (before InitMoveTimer or
			// after DisposeMoveTimer), the type changes without touching the lock boxes, pickers,
			// zoom mode, linked axis or event.
			set
			{
				m_chartType = value;
				if (m_moveTimer == null)
				{
					return;
				}
				switch (m_chartType)
				{
					// Strip: the maximum follows the clock, so it is locked and its picker is
					// disabled. Only the minimum can be edited, and the default drag mode is
					// MaxFixed.
					case ChartType.Strip:
						{
							m_lockMax.Enabled = false;
							m_lockMin.Enabled = false;
							m_lockMin.Checked = false;
							m_lockMax.Checked = true;
							m_MaxValueTextBox.Enabled = false;
							m_MinValueTextBox.Enabled = true;
							m_standardZoomMode = Zooming.MaxFixed;
							m_moveTimer.Start();
							m_moveTimer.Enabled = true;
							break;
						}
					// Sweep: the timer drives both ends, so both are locked. A standard zoom mode
					// of Empty makes MouseMove show the no-drag cursor.
					case ChartType.Sweep:
						{
							m_lockMax.Enabled = false;
							m_lockMin.Enabled = false;
							m_lockMin.Checked = true;
							m_lockMax.Checked = true;
							m_MaxValueTextBox.Enabled = false;
							m_MinValueTextBox.Enabled = false;
							m_standardZoomMode = Zooming.Empty;
							m_moveTimer.Start();
							m_moveTimer.Enabled = true;
							break;
						}
					// Scope: both ends can be edited and the default drag scrolls. The timer still
					// runs and jumps the window forward once the clock passes the maximum.
					case ChartType.Scope:
						{
							m_lockMax.Enabled = true;
							m_lockMin.Enabled = true;
							m_lockMin.Checked = false;
							m_lockMax.Checked = false;
							m_MaxValueTextBox.Enabled = true;
							m_MinValueTextBox.Enabled = true;
							m_standardZoomMode = Zooming.Scroll;
							m_moveTimer.Start();
							m_moveTimer.Enabled = true;
							break;
						}
					// Static: the timer is stopped, so the range changes through the pickers,
					// mouse, zoom calls and setters.
					case ChartType.Static:
						{
							m_moveTimer.Stop();
							m_moveTimer.Enabled = true;
							m_lockMax.Enabled = true;
							m_lockMin.Enabled = true;
							m_lockMin.Checked = false;
							m_lockMax.Checked = false;
							m_MaxValueTextBox.Enabled = true;
							m_MinValueTextBox.Enabled = true;
							m_standardZoomMode = Zooming.Scroll;
							m_needsUpdate = true;
							m_needsUpdate = false;
							break;
						}
				}
				// Passing the type on keeps a linked axis in the same mode. The cast expects the
				// linked axis to be a DateTimeAxisControl.
				if (m_linkedAxis != null)
				{
					(m_linkedAxis as DateTimeAxisControl).ChartType = this.ChartType;
				}
				if (ChartTypeChanged != null)
				{
					ChartTypeChanged(this, new ChartTypeChangedEventArgs(value));
				}
			}
		}
		#endregion

		#region constructor
		/// <summary>
		/// Creates a default axis at the bottom, named after the base instance counter, covering
		/// ten minutes from the current local time.
		/// </summary>
		public DateTimeAxisControl()
			: this("AxisControl_" + static_InstanceCount, Positioning.Bottom, "AxisControl_" + static_InstanceCount, true, DateTime.UtcNow.ToLocalTime(), new TimeSpan(0, 10, 0), "", Extension.Medium)
		{
		}

		public DateTimeAxisControl(string id, Positioning position, string Label)
			: this(id, position, Label, true, DateTime.UtcNow.ToLocalTime(), new TimeSpan(0, 10, 0), "", Extension.Medium)
		{
		}
		/// <summary>
		/// Converts a start and a length into a start and an end; for example, min 08:00 with a
		/// 10-minute length gives max 08:10.
		/// </summary>
		public DateTimeAxisControl(string id, Positioning position, string label, bool displayLabel, DateTime min, TimeSpan length, string help, Extension extension)
			: this(id, position, label, displayLabel, min, min.Add(length), help, extension)
		{
		}

		/// <summary>
		/// The base gets a placeholder numeric range, and the DateTime range lives in m_min and
		/// m_max. The pickers must already exist at this point. They are written only when they
		/// lack focus, so text being typed is not overwritten.
		/// </summary>
		public DateTimeAxisControl(string id, Positioning position, string label, bool displayLabel, DateTime min, DateTime max, string help, Extension extension)
			: base(id, position, label, displayLabel, 0, 0, "", help, extension, Mode.Linear)
		{
			// Entries must stay in ascending order and match the count of m_DateTimeSectionTicks
			// and max_increaseIndex, because the spacing search steps through them by index.
			m_SectionMultiplier = new TimeSpan[] {	new TimeSpan(0, 0, 0, 0, 50),
													new TimeSpan(0, 0, 0, 0, 100),
													new TimeSpan(0, 0, 0, 0, 500),
													new TimeSpan(0, 0, 0, 1, 0), 
													new TimeSpan(0, 0, 0, 2, 0),  
													new TimeSpan(0, 0, 0, 5, 0),  
													new TimeSpan(0, 0, 0, 10, 0),  
													new TimeSpan(0, 0, 0, 30, 0),  
													new TimeSpan(0, 0, 1, 0, 0),  
													new TimeSpan(0, 0, 2, 0, 0),  
													new TimeSpan(0, 0, 5, 0, 0),  
													new TimeSpan(0, 0, 10, 0, 0),  
													new TimeSpan(0, 0, 30, 0, 0),  
													new TimeSpan(0, 1, 0, 0, 0),  
													new TimeSpan(0, 6, 0, 0, 0),  
													new TimeSpan(0, 12, 0, 0, 0),  
													new TimeSpan(1, 0, 0, 0, 0),   
													new TimeSpan(2, 0, 0, 0, 0),    
													new TimeSpan(7, 0, 0, 0, 0),    
													new TimeSpan(30, 0, 0, 0, 0),   
													new TimeSpan(60, 0, 0, 0, 0),  
													new TimeSpan(365, 0, 0, 0, 0),   
													new TimeSpan(500, 0, 0, 0, 0),   
													new TimeSpan(1000, 0, 0, 0, 0),  
													new TimeSpan(2000, 0, 0, 0, 0),   
													new TimeSpan(5000, 0, 0, 0, 0), 
													new TimeSpan(10000, 0, 0, 0, 0),   
													new TimeSpan(20000, 0, 0, 0, 0)}; 
			// Both ends are clamped to what the pickers accept. The ends are not compared here;
			// equal ends are widened by a day when CalculateAxisParameters next runs.
			if (min < DateTimePicker.MinimumDateTime)
			{
				min = DateTimePicker.MinimumDateTime;
			}
			if (max > DateTimePicker.MaximumDateTime)
			{
				max = DateTimePicker.MaximumDateTime;
			}
			m_min = min;
			m_max = max;
			m_axisRange = m_max - m_min;
			if (!m_MinValueTextBox.Focused)
			{
				(m_MinValueTextBox as DateTimePicker).Value = m_min;
			}
			if (!m_MaxValueTextBox.Focused)
			{
				(m_MaxValueTextBox as DateTimePicker).Value = m_max;
			}
			// Called last, so the chart starts in Static mode with the timer not running.
			InitMoveTimer();
		}
		#endregion
		#region methods
		/// <summary>
		/// Creates the two pickers and formats them as the culture's long time followed by its
		/// short date. A value is committed when a picker loses focus or its drop-down closes. Only
		/// the minimum's handlers also refresh the range text in Label.
		/// </summary>
		protected override void InitValueBoxes()
		{
			m_MinValueTextBox = new FlatstyleDateTimePicker();
			m_MinValueTextBox.AccessibleRole = AccessibleRole.ComboBox;
			m_MinValueTextBox.AccessibleName = "DiagramControl.AxisControl.Maximum";
			m_MinValueTextBox.AccessibleDescription = "DateTimePicker to enter Maximum";
			m_MaxValueTextBox = new FlatstyleDateTimePicker();
			m_MaxValueTextBox.AccessibleRole = AccessibleRole.ComboBox;
			m_MaxValueTextBox.AccessibleName = "DiagramControl.AxisControl.Maximum";
			m_MaxValueTextBox.AccessibleDescription = "DateTimePicker to enter Maximum";

			(m_MinValueTextBox as DateTimePicker).Format = DateTimePickerFormat.Custom;
			(m_MinValueTextBox as DateTimePicker).CustomFormat = CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern + " " + CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
			m_MinValueTextBox.Cursor = Cursors.IBeam;
			// Both LostFocus and CloseUp commit. A value rejected by the MinValue setter is
			// written back into the picker by the setter itself.
			m_MinValueTextBox.LostFocus += new EventHandler((a, c) =>
			{
				this.MinValue = (m_MinValueTextBox as DateTimePicker).Value;
				zoom_setLabelAxisRange();
			});
			(m_MinValueTextBox as DateTimePicker).CloseUp += new EventHandler((a, c) =>
				{
					MinValue = (m_MinValueTextBox as DateTimePicker).Value;
					zoom_setLabelAxisRange();
				});

			(m_MaxValueTextBox as DateTimePicker).Format = DateTimePickerFormat.Custom;
			(m_MaxValueTextBox as DateTimePicker).CustomFormat = CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern + " " + CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
			m_MaxValueTextBox.Cursor = Cursors.IBeam;
			m_MaxValueTextBox.LostFocus += new EventHandler((a, c) =>
				{
					MaxValue = (m_MaxValueTextBox as DateTimePicker).Value;
				});
			(m_MaxValueTextBox as DateTimePicker).CloseUp += new EventHandler((a, c) =>
				{
					MaxValue = (m_MaxValueTextBox as DateTimePicker).Value;
				});

			this.Controls.Add(m_MinValueTextBox);
			this.Controls.Add(m_MaxValueTextBox);
			SetValueBoxesSize(this.Font);
			if (m_position == Positioning.Top || m_position == Positioning.Bottom)
			{
				// For top and bottom axes, the margin at each end is half the width of a sample
				// label, so a label centred on the first or last tick still fits inside the
				// control.
				m_legendBuffer = TextRenderer.MeasureText("88.88 88:88", this.Font).Width / 2;
				m_minimalLegendBuffer = m_legendBuffer;
			}
			else if (m_position == Positioning.Left || m_position == Positioning.Right)
			{
				// For side axes, the margin is half a text line plus the lock-box height.
				// CalculateDesign later sets it to 0 for left and right axes.
				m_legendBuffer = (this.Font.Height) / 2 + m_lockMin.Height;
			}
			m_lockMin.Location = new Point(m_MinValueTextBox.Right, (int)(m_MaxValueTextBox.Font.Height * 1.7));
			m_lockMax.Location = new Point(this.Width - m_lockMin.Size.Width - m_legendBuffer - m_MaxValueTextBox.Width, (int)(m_MaxValueTextBox.Font.Height * 1.7));

			m_MinValueTextBox.Location = new Point(m_legendBuffer, (int)(m_MaxValueTextBox.Font.Height * 1.7));
			m_MinValueTextBox.Location = new Point(m_legendBuffer, this.Height - m_MinValueTextBox.Height);
			m_MaxValueTextBox.Location = new Point(this.Width - m_MaxValueTextBox.Width - m_legendBuffer + 2, (int)(m_MaxValueTextBox.Font.Height * 1.7));
			m_MaxValueTextBox.Location = new Point(this.Width - m_MaxValueTextBox.Width - m_legendBuffer, this.Height - m_MaxValueTextBox.Height);

			m_MaxValueTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			m_MaxValueTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			m_MinValueTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left;
			m_MinValueTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			// Checking a lock box disables the matching picker, and unchecking it enables the
			// picker again.
			m_lockMax.CheckedChanged += new EventHandler((sender, e) =>
				{
					m_MaxValueTextBox.Enabled = !m_lockMax.Checked;
				});
			m_lockMin.CheckedChanged += new EventHandler((sender, e) =>
				{
					m_MinValueTextBox.Enabled = !m_lockMin.Checked;
				});
			this.Controls.Add(m_MinValueTextBox);
			this.Controls.Add(m_MaxValueTextBox);
		}

		/// <summary>
		/// Creates the timer only once; later calls return at once. The timer is not started here,
		/// because the ChartType setter starts it. m_chartType is written directly, so none of the
		/// setter's side effects run.
		/// </summary>
		protected void InitMoveTimer()
		{
			if (m_moveTimer != null)
			{
				return;
			}
			m_moveTimer = new Timer();
			m_moveTimer.Interval = 300;
			m_moveTimerDifference = new TimeSpan(0);
			m_moveTimer.Tick += new EventHandler(m_moveTimer_Tick);
			m_chartType = ChartType.Static;

		}

		/// <summary>
		/// Disposes the timer and switches back to Static through the field. Afterwards the
		/// ChartType setter stores new types without configuring anything, and a second call does
		/// nothing.
		/// </summary>
		internal void DisposeMoveTimer()
		{
			if (m_moveTimer == null)
			{
				return;
			}
			m_chartType = ChartType.Static;
			m_moveTimer.Dispose();
			m_moveTimer = null;
		}

		/// <summary>
		/// CalculateDesign runs first because it sets the margins and tick positions that
		/// CalculateAxisParameters and the label builders read.
		/// </summary>
		protected override void AxisControl_SizeChanged(object sender, System.EventArgs e)
		{
			CalculateDesign();
			CalculateAxisParameters();
			this.Invalidate();
		}

		/// <summary>
		/// Pins the lock boxes at 22 x 22 px, resizes the pickers to the new text width, and
		/// recalculates the control's own size. Assigning a changed Size raises SizeChanged, which
		/// redoes the layout and the ticks.
		/// </summary>
		protected override void AxisControl_FontChanged(object sender, EventArgs e)
		{
			m_Font_Bold = new Font(this.Font, FontStyle.Bold);
			m_lockMax.MaximumSize = new Size(22, 22);
			m_lockMax.MinimumSize = new Size(22, 22);
			m_lockMax.Size = new Size(22, 22);
			m_lockMin.MaximumSize = new Size(22, 22);
			m_lockMin.MinimumSize = new Size(22, 22);
			m_lockMin.Size = new Size(22, 22);
			SetValueBoxesSize(m_MaxValueTextBox.Font);
			m_MaxValueTextBox.Location = new Point(this.Width - m_MaxValueTextBox.Width - m_legendBuffer, (int)(m_MaxValueTextBox.Font.Height * 1.7));
			m_MinValueTextBox.Location = new Point(m_legendBuffer, (int)(m_MaxValueTextBox.Font.Height * 1.7));
			this.Size = CalculateSize(this.Font);
			this.Invalidate();
		}

		/// <summary>
		/// The event is forwarded to the linked axis first, so both axes preview the same drag.
		/// Without a drag the method only chooses a cursor. During a drag it turns the press point
		/// and the current point into a preview range, recomputes the preview ticks and paints them
		/// at once.
		/// </summary>
		protected override void AxisControl_MouseMove(object sender, MouseEventArgs e)
		{
			if (m_linkedAxis != null)
			{
				if (m_linkedAxis is DateTimeAxisControl)
				{
					(m_linkedAxis as DateTimeAxisControl).AxisControl_MouseMove(this, e);
				}
			}
			// The cursor shows what a drag would do. With one end fixed, the pan arrow points
			// toward the free end; a split cursor means scrolling; No means dragging is off.
			if (m_zoomingMode == Zooming.Empty)
			{
				switch (m_position)
				{
					case Positioning.Top:
					case Positioning.Bottom:
						switch (m_standardZoomMode)
						{
							case Zooming.Empty:
								Cursor = Cursors.No;
								break;
							case Zooming.MaxFixed:
								this.Cursor = Cursors.PanWest;
								break;
							case Zooming.MinFixed:
								this.Cursor = Cursors.PanEast;
								break;
							case Zooming.Scroll:
								this.Cursor = Cursors.VSplit;
								break;
						}
						break;
					case Positioning.Left:
					case Positioning.Right:
						switch (m_standardZoomMode)
						{
							case Zooming.Empty:
								Cursor = Cursors.No;
								break;
							case Zooming.MaxFixed:
								this.Cursor = Cursors.PanSouth;
								break;
							case Zooming.MinFixed:
								this.Cursor = Cursors.PanNorth;
								break;
							case Zooming.Scroll:
								this.Cursor = Cursors.HSplit;
								break;
						}
						break;
				}
			}
			else
			{
				m_zoomPosition = e.Location;
				// The pointer has not moved since the press, so the preview would equal the
				// current range.
				if (m_zoomPosition == m_zoomStart)
				{
					return;
				}
				DateTime beginDate, endDate;
				double fenster, length;
				TimeSpan range;
				double minDifference;
				double changedSize;
				if (m_zoomingMode == Zooming.Scroll)
				{
					if (m_position == Positioning.Top || m_position == Positioning.Bottom)
					{
						beginDate = GetDateTimeValueAtPosition(m_zoomStart.X);
						endDate = GetDateTimeValueAtPosition(m_zoomPosition.X);
						// The span is the value under the press point minus the value under the
						// pointer. Shifting both ends by it moves the content with the pointer.
						// Pressing at 10:00 and moving to where 10:05 is drawn gives -5 minutes,
						// so the range moves five minutes earlier.
						TimeSpan scrollSpan = beginDate - endDate;
						try
						{
							// An ArgumentException here comes from DateTime arithmetic leaving the
							// valid range, and that preview step is then skipped.
							temp_min = m_min + scrollSpan;
							temp_max = m_max + scrollSpan;
							zoom_calculateAxisParameters(this.Width - 2 * LegendBuffer, temp_min, temp_max);
							zoom_Paint();
						}
						catch (ArgumentException)
						{
							return;
						}
					}
					else
					{
						beginDate = GetDateTimeValueAtPosition(m_zoomStart.Y);
						endDate = GetDateTimeValueAtPosition(m_zoomPosition.Y);
						TimeSpan scrollSpan = beginDate - endDate;
						try
						{
							temp_min = m_min + scrollSpan;
							// The vertical scroll preview keeps both ends between the picker
							// minimum and 1 January 3000.
							if (temp_min < DateTimePicker.MinimumDateTime)
							{
								temp_min = DateTimePicker.MinimumDateTime;
							}
							temp_max = m_max + scrollSpan;
							if (temp_max > new DateTime(3000, 1, 1))
							{
								temp_max = new DateTime(3000, 1, 1);
							}
							zoom_calculateAxisParameters(this.Height - 2 * LegendBuffer, temp_min, temp_max);
							zoom_PaintVertical();
						}
						catch (ArgumentException)
						{
							return;
						}
					}
				}
				else
					if (m_zoomingMode == Zooming.MaxFixed)
					{
						// MaxFixed keeps m_max and rescales so the value under the press point
						// lands under the pointer. Example: width 600, margin 50, max 13:00,
						// pressed on 12:00, pointer at x 250. Then fenster is 300 px and length
						// 200 px; the 60-minute range gives 12 s per px and 40 minutes, so the
						// preview runs from 11:20 to 13:00.
						if (m_position == Positioning.Top || m_position == Positioning.Bottom)
						{
							beginDate = GetDateTimeValueAtPosition(m_zoomStart.X);
							// Pixels from the pointer to the right end, kept at least 1 so the
							// division stays finite when the pointer reaches or passes that end.
							fenster = Math.Max(1, this.Width - m_zoomPosition.X - m_legendBuffer);
							length = m_zoomPosition.X - m_legendBuffer;
							range = m_max.Subtract(beginDate);
							minDifference = range.TotalMilliseconds / fenster;
							changedSize = minDifference * length;
							try
							{
								temp_min = beginDate.AddMilliseconds(-changedSize);
								if (temp_min < DateTimePicker.MinimumDateTime)
								{
									temp_min = DateTimePicker.MinimumDateTime;
								}
								temp_max = m_max;
								zoom_calculateAxisParameters(this.Width - 2 * LegendBuffer, temp_min, temp_max);
								zoom_Paint();
							}
							catch (ArgumentException)
							{
								return;
							}
						}
						else
						{
							// Vertical axes have the maximum at the top. So fenster counts pixels
							// from the top margin to the pointer, and length counts pixels from
							// the pointer to the bottom margin.
							beginDate = GetDateTimeValueAtPosition(m_zoomStart.Y);
							fenster = Math.Max(1, m_zoomPosition.Y - m_legendBuffer);
							length = this.Height - m_zoomPosition.Y - m_legendBuffer;
							range = m_max.Subtract(beginDate);
							minDifference = range.TotalMilliseconds / fenster;
							changedSize = minDifference * length;
							try
							{
								temp_min = beginDate.AddMilliseconds(-changedSize);
								if (temp_min < DateTimePicker.MinimumDateTime)
								{
									temp_min = DateTimePicker.MinimumDateTime;
								}
								temp_max = m_max;
								zoom_calculateAxisParameters(this.Height - 2 * LegendBuffer, temp_min, temp_max);
								zoom_PaintVertical();
							}
							catch (ArgumentException)
							{
								return;
							}
						}
					}
					else
						if (m_zoomingMode == Zooming.MinFixed)
						{
							// MinFixed mirrors MaxFixed. The range from m_min to the pressed value
							// is spread over the pixels left of the pointer. That scale then
							// extends the maximum over the pixels to its right, capped at 1
							// January 3000.
							if (m_position == Positioning.Top || m_position == Positioning.Bottom)
							{
								beginDate = GetDateTimeValueAtPosition(m_zoomStart.X);
								length = this.Width - m_zoomPosition.X - m_legendBuffer;
								fenster = Math.Max(1, m_zoomPosition.X - m_legendBuffer);
								range = beginDate - m_min;
								minDifference = range.TotalMilliseconds / fenster;
								changedSize = minDifference * length;
								try
								{
									temp_max = beginDate.AddMilliseconds(changedSize);
									if (temp_max > new DateTime(3000, 1, 1))
									{
										temp_max = new DateTime(3000, 1, 1);
									}
									temp_min = m_min;
									zoom_calculateAxisParameters(this.Width - 2 * LegendBuffer, temp_min, temp_max);
									zoom_Paint();
								}
								catch (ArgumentException)
								{
									return;
								}
							}
							else
							{
								beginDate = GetDateTimeValueAtPosition(m_zoomStart.Y);
								length = m_zoomPosition.Y - m_legendBuffer;
								fenster = Math.Max(1, this.Height - m_zoomPosition.Y - m_legendBuffer);
								range = beginDate - m_min;
								minDifference = range.TotalMilliseconds / fenster;
								changedSize = minDifference * length;
								try
								{
									temp_max = beginDate.AddMilliseconds(changedSize);
									if (temp_max > new DateTime(3000, 1, 1))
									{
										temp_max = new DateTime(3000, 1, 1);
									}
									temp_min = m_min;
									zoom_calculateAxisParameters(this.Height - 2 * LegendBuffer, temp_min, temp_max);
									zoom_PaintVertical();
								}
								catch (ArgumentException)
								{
									return;
								}
							}
						}
			}
		}

		/// <summary>
		/// Commits a drag. The linked axis is handled first, then the mode decides which setter
		/// receives the new end or shift. m_zoomingMode is reset to Empty before each setter call,
		/// because the setters ignore changes during a drag.
		/// </summary>
		protected override void AxisControl_MouseUp(object sender, MouseEventArgs e)
		{
			if (m_linkedAxis != null)
			{
				if (m_linkedAxis is DateTimeAxisControl)
				{
					(m_linkedAxis as DateTimeAxisControl).AxisControl_MouseUp(this, e);
				}
			}
			// A click without a drag only clears the press point and restores the cursor.
			if (m_zoomingMode == Zooming.Empty)
			{
				m_zoomStart = PointF.Empty;
				Cursor = Cursors.Default;
				return;
			}
			// temp_valueInc is the spacing of the last preview and stays zero until a preview has
			// been computed. Below one second the drag is discarded, and only a repaint is
			// requested.
			if (temp_valueInc.TotalSeconds < 1)
			{
				m_zoomStart = PointF.Empty;
				m_zoomingMode = Zooming.Empty;
				this.Invalidate();
				return;
			}
			this.Cursor = Cursors.Default;
			// Makes the AxisViewChanged raised by the setter carry UpdateNow = true; it is cleared
			// again after a successful commit.
			m_needsUpdate = true;
			DateTime beginDate, endDate;
			double fenster, length;
			TimeSpan range;
			double minDifference;
			double changedSize;
			if (m_zoomingMode == Zooming.MaxFixed)
			{
				// Applies the MaxFixed preview formula to the release point, then hands the result
				// to the MinValue setter with its clamps and checks.
				PointF mPoint = e.Location;
				if (m_position == Positioning.Top || m_position == Positioning.Bottom)
				{
					beginDate = GetDateTimeValueAtPosition(m_zoomStart.X);
					fenster = Math.Max(1, this.Width - mPoint.X - m_legendBuffer);
					length = mPoint.X - m_legendBuffer;
					range = m_max - beginDate;
					minDifference = range.TotalMilliseconds / fenster;
					changedSize = minDifference * length;
					try
					{
						m_zoomStart = PointF.Empty;
						m_zoomingMode = Zooming.Empty;
						MinValue = beginDate.AddMilliseconds(-changedSize);
						zoom_setLabelAxisRange();
						m_needsUpdate = false;
					}
					catch (ArgumentException)
					{
						m_zoomStart = PointF.Empty;
						m_zoomingMode = Zooming.Empty;
						return;
					}
				}
				else
					if (m_position == Positioning.Left || m_position == Positioning.Right)
					{
						beginDate = GetDateTimeValueAtPosition(m_zoomStart.Y);
						fenster = Math.Max(1, mPoint.Y - m_legendBuffer);
						length = this.Height - mPoint.Y - m_legendBuffer;
						range = m_max - beginDate;
						minDifference = range.TotalMilliseconds / fenster;
						changedSize = minDifference * length;
						try
						{
							m_zoomStart = PointF.Empty;
							m_zoomingMode = Zooming.Empty;
							MinValue = beginDate.AddMilliseconds(-changedSize);
							zoom_setLabelAxisRange();
							m_needsUpdate = false;
						}
						catch (ArgumentException)
						{
							m_zoomStart = PointF.Empty;
							m_zoomingMode = Zooming.Empty;
							return;
						}
					}
			}
			else
				if (m_zoomingMode == Zooming.MinFixed)
				{
					// Apart from the inner ArgumentException handling, a NotSupportedException
					// from this branch is written to the trace instead of escaping the mouse
					// handler.
					try
					{
						PointF mPoint = e.Location;
						if (m_position == Positioning.Top || m_position == Positioning.Bottom)
						{
							beginDate = GetDateTimeValueAtPosition(m_zoomStart.X);
							length = this.Width - mPoint.X - m_legendBuffer;
							fenster = Math.Max(1, mPoint.X - m_legendBuffer);
							range = beginDate - m_min;
							minDifference = range.TotalMilliseconds / fenster;
							changedSize = minDifference * length;
							try
							{
								m_zoomStart = PointF.Empty;
								m_zoomingMode = Zooming.Empty;
								MaxValue = beginDate.AddMilliseconds(changedSize);
								zoom_setLabelAxisRange();
								m_needsUpdate = false;
							}
							catch (ArgumentException)
							{
								m_zoomStart = PointF.Empty;
								m_zoomingMode = Zooming.Empty;
								return;
							}
						}
						else
						{
							beginDate = GetDateTimeValueAtPosition(m_zoomStart.Y);
							length = mPoint.Y - m_legendBuffer;
							fenster = Math.Max(1, this.Height - mPoint.Y - m_legendBuffer);
							range = beginDate.Subtract(m_min);
							minDifference = range.TotalMilliseconds / fenster;
							changedSize = minDifference * length;
							try
							{
								m_zoomStart = PointF.Empty;
								m_zoomingMode = Zooming.Empty;
								MaxValue = beginDate.AddMilliseconds(changedSize);
								zoom_setLabelAxisRange();
								m_needsUpdate = false;
							}
							catch (ArgumentException)
							{
								m_zoomStart = PointF.Empty;
								m_zoomingMode = Zooming.Empty;
								return;
							}
						}
					}
					catch (NotSupportedException s)
					{
						System.Diagnostics.Trace.WriteLine("CurveDiagramControl.dll - Method MouseUp:" + s.Message);
					}
				}
				else
					if (m_zoomingMode == Zooming.Scroll)
					{
						// Scrolling shifts both ends by the span between the press and release
						// values through SetMinMaxValue, which keeps locked ends in place in
						// Static mode.
						PointF mPoint = e.Location;
						m_zoomingMode = Zooming.Empty;
						if (m_position == Positioning.Top || m_position == Positioning.Bottom)
						{
							beginDate = GetDateTimeValueAtPosition(m_zoomStart.X);
							endDate = GetDateTimeValueAtPosition(mPoint.X);
							TimeSpan scrollSpan = beginDate - endDate;
							SetMinMaxValue(m_min + scrollSpan, m_max + scrollSpan);
							zoom_setLabelAxisRange();
						}
						else
						{
							beginDate = GetDateTimeValueAtPosition(m_zoomStart.Y);
							endDate = GetDateTimeValueAtPosition(mPoint.Y);
							TimeSpan scrollSpan = beginDate - endDate;
							SetMinMaxValue(m_min + scrollSpan, m_max + scrollSpan);
							zoom_setLabelAxisRange();
							m_needsUpdate = false;
						}
						m_zoomStart = PointF.Empty;
						return;
					}
		}

		/// <summary>
		/// Places tick lines, label and title positions, and the picker and lock-box row for the
		/// axis side. Big ticks are half a font height long and little ticks half that. Top axes
		/// remove the pickers and lock boxes. Side axes drop the end margins to 0 and put the max
		/// picker at the top and the min picker at the bottom, each with its lock box beside it.
		/// </summary>
		protected override void CalculateDesign()
		{
			m_tickSize = new Size(this.Font.Height / 2, 2);
			if (m_position == Positioning.Top)
			{
				this.Controls.Remove(m_MaxValueTextBox);
				this.Controls.Remove(m_MinValueTextBox);
				this.Controls.Remove(m_lockMax);
				this.Controls.Remove(m_lockMin);
				// Top axis: ticks rise from the bottom edge, and the labels sit above them.
				m_legendPosition = this.Height - m_tickSize.Width - this.Font.Height;
				m_ticBeginPosition = this.Height;
				m_ticEndPosition = this.Height - m_tickSize.Width;
				m_littleTicEndPosition = this.Height - m_tickSize.Width / 2;
				m_titlePosition = 0;
				m_minimalLegendBuffer = m_legendBuffer;

			}
			if (m_position == Positioning.Bottom)
			{
				// Bottom axis: ticks hang from the top edge with labels below them, and the title
				// sits two text lines down. The pickers and lock boxes form a row 1.7 text lines
				// down, at both ends.
				m_legendPosition = m_tickSize.Width;
				m_ticBeginPosition = 0;
				m_ticEndPosition = m_tickSize.Width;
				m_littleTicEndPosition = m_tickSize.Width / 2;
				m_titlePosition = this.Font.Height * 2;
				SetValueBoxesSize(this.Font);
				m_minimalLegendBuffer = m_legendBuffer;

				m_lockMin.Location = new Point(m_legendBuffer + m_MinValueTextBox.Width, (int)(this.Font.Height * 1.7));
				m_lockMin.Anchor = AnchorStyles.Top | AnchorStyles.Left;
				m_MinValueTextBox.Location = new Point(m_legendBuffer, (int)(this.Font.Height * 1.7));
				m_MinValueTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
				m_lockMax.Location = new Point(this.Width - m_lockMax.Width - m_MaxValueTextBox.Width - m_legendBuffer, (int)(this.Font.Height * 1.7));
				m_lockMax.Anchor = AnchorStyles.Top | AnchorStyles.Right;
				m_MaxValueTextBox.Location = new Point(this.Width - m_MaxValueTextBox.Width - m_legendBuffer, (int)(this.Font.Height * 1.7));
				m_MaxValueTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			}
			if (m_position == Positioning.Left)
			{
				m_legendPosition = this.Width - m_tickSize.Width;
				m_ticBeginPosition = this.Width;
				m_ticEndPosition = this.Width - m_tickSize.Width;
				m_littleTicEndPosition = this.Width - m_tickSize.Width / 2;
				m_MaxValueTextBox.Height = m_lockMax.Height;
				SetValueBoxesSize(this.Font);
				m_legendBuffer = 0;
				m_MaxValueTextBox.Location = new Point(this.Width - m_tickSize.Width - m_MaxValueTextBox.Width, m_legendBuffer);
				m_MaxValueTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left;
				m_lockMax.Location = new Point(m_MaxValueTextBox.Left - m_lockMax.Width, m_legendBuffer);
				m_lockMax.Anchor = AnchorStyles.Top | AnchorStyles.Left;
				m_MinValueTextBox.Location = new Point(this.Width - m_tickSize.Width - m_MinValueTextBox.Width, this.Height - m_MinValueTextBox.Height - m_legendBuffer);
				m_MinValueTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
				m_lockMin.Location = new Point(m_MinValueTextBox.Left - m_lockMax.Width, this.Height - m_lockMin.Height - m_legendBuffer);
				m_lockMin.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
				m_titlePosition = m_MaxValueTextBox.Left - m_lockMax.Width / 2;
			}
			if (m_position == Positioning.Right)
			{
				m_legendPosition = m_tickSize.Width;
				m_ticBeginPosition = 0;
				m_ticEndPosition = m_tickSize.Width;
				m_littleTicEndPosition = m_tickSize.Width / 2;
				SetValueBoxesSize(this.Font);
				m_legendBuffer = 0;
				m_MaxValueTextBox.Location = new Point(m_tickSize.Width, m_legendBuffer);
				m_MaxValueTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
				m_lockMax.Location = new Point(m_MaxValueTextBox.Right, m_legendBuffer);
				m_lockMax.Anchor = AnchorStyles.Top | AnchorStyles.Right;
				m_MinValueTextBox.Location = new Point(m_tickSize.Width, this.Height - m_MinValueTextBox.Height - m_legendBuffer);
				m_MinValueTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
				m_lockMin.Location = new Point(m_MinValueTextBox.Right, this.Height - m_lockMin.Height - m_legendBuffer);
				m_lockMin.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
				m_titlePosition = m_MaxValueTextBox.Right - this.Font.Height + m_lockMax.Width / 2;
			}
		}
		#region mouseEvents

		/// <summary>
		/// This empty override makes double clicks do nothing. Because the base method is not
		/// called, the DoubleClick event is not raised.
		/// </summary>
		protected override void OnDoubleClick(EventArgs e)
		{
		}

		/// <summary>
		/// In Sweep mode m_zoomingMode is forced back to Empty after the base handler, so no drag
		/// runs and the cursor shows No. The press is then passed on to the linked axis.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (m_chartType == ChartType.Sweep)
			{
				m_zoomingMode = Zooming.Empty;
				Cursor = Cursors.No;
			}
			if (m_linkedAxis != null)
			{
				if (m_linkedAxis is DateTimeAxisControl)
				{
					(m_linkedAxis as DateTimeAxisControl).OnMouseDown(e);
				}
			}
		}

		/// <summary>
		/// Disposes the move timer before the base disposal. DisposeMoveTimer does the same without
		/// disposing the control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (m_moveTimer != null)
			{
				m_moveTimer.Dispose();
				m_moveTimer = null;
			}
			base.Dispose(disposing);


		}
		#endregion

		/// <summary>
		/// Widens the range by a tenth of its length at each end; for example, 10:00 to 11:00
		/// becomes 09:54 to 11:06. Sweep mode ignores the call, and in Static mode a locked end
		/// stays where it is.
		/// </summary>
		public override void ZoomOut()
		{
			if (m_chartType == ChartType.Sweep)
			{
				return;
			}
			SetMinMaxValue(m_min.AddMilliseconds(-m_axisRange.TotalMilliseconds / 10), m_max.AddMilliseconds(m_axisRange.TotalMilliseconds / 10));
			zoom_setLabelAxisRange();
		}

		/// <summary>
		/// Narrows the range by a tenth at each end; for example, 10:00 to 11:00 becomes 10:06 to
		/// 10:54.
		/// </summary>
		public override void ZoomIn()
		{
			if (m_chartType == ChartType.Sweep)
			{
				return;
			}
			SetMinMaxValue(m_min.AddMilliseconds(m_axisRange.TotalMilliseconds / 10), m_max.AddMilliseconds(-m_axisRange.TotalMilliseconds / 10));
			zoom_setLabelAxisRange();
		}

		/// <summary>
		/// Computes the size the axis needs. Top and bottom axes are two text lines plus a picker
		/// row high. They are as wide as two pickers, two lock boxes, the label and both margins,
		/// or as the extension value times 40 px plus the margins if that is larger. Side axes are
		/// one picker plus tick and lock width wide. They are as tall as the bold label with its
		/// unit, or two text lines plus the extension length.
		/// </summary>
		internal override Size CalculateSize(Font font)
		{
			Size retSize = new Size();
			int height2 = (int)m_extension * 40;
			if (m_position == Positioning.Top || m_position == Positioning.Bottom)
			{
				retSize.Height = font.Height * 2 + Math.Max(m_lockMax.Height, font.Height + 4);
				retSize.Width = Math.Max((TextRenderer.MeasureText((m_MinValueTextBox as DateTimePicker).MaxDate.ToString(), this.Font).Width + this.Font.Height) * 2 + 2 * m_lockMax.Width + TextRenderer.MeasureText(m_label, this.Font).Width + m_legendBuffer * 2, height2 + m_legendBuffer * 2);
			}
			if (m_position == Positioning.Left || m_position == Positioning.Right)
			{
				retSize.Width = TextRenderer.MeasureText((m_MinValueTextBox as DateTimePicker).MaxDate.ToString(), this.Font).Width + this.Font.Height + (font.Height / 2) + 24; ;
				retSize.Height = Math.Max(TextRenderer.MeasureText(m_label + "  " + m_constantUnit, new Font(font, FontStyle.Bold)).Width,
																2 * font.Height + height2);
			}

			m_tickSize = new Size(this.Font.Height / 2, 2);
			return retSize;
		}

		/// <summary>
		/// Numeric view for the base class: the DateTime under the pixel, returned as a tick count.
		/// </summary>
		internal override double GetValueAtPosition(float pixel)
		{
			return Convert.ToDouble(GetDateTimeValueAtPosition(pixel).Ticks);
		}

		/// <summary>
		/// Numeric entry point that takes tick counts. Negative values and values beyond long are
		/// ignored; the rest go through the MinValue setter with all its checks.
		/// </summary>
		public override void SetMinValue(double minValueTicks)
		{
			if (minValueTicks < 0 || minValueTicks > long.MaxValue)
			{
				return;
			}
			MinValue = new DateTime(Convert.ToInt64(minValueTicks));
		}

		/// <summary>
		/// Converts tick counts and forwards them to the DateTime overload; out-of-range input is
		/// dropped without notice.
		/// </summary>
		public override void SetMinMaxValue(double minValue, double maxValue)
		{
			if (minValue < 0 || maxValue < 0 || minValue > long.MaxValue || maxValue > long.MaxValue)
			{
				return;
			}
			SetMinMaxValue(new DateTime(Convert.ToInt64(minValue)), new DateTime(Convert.ToInt64(maxValue)));
		}


		public override void SetMaxValue(double maxValueTicks)
		{
			if (maxValueTicks < 0 || maxValueTicks > long.MaxValue)
			{
				return;
			}
			MaxValue = new DateTime(Convert.ToInt64(maxValueTicks));
		}

		/// <summary>
		/// Shifts the whole range by timespan, keeping its length and the current spacing. No new
		/// spacing is searched; only the labelled values and labels are recomputed. The event
		/// carries the shift in pixels: on a 600 px axis showing 60 s, a 5 s shift gives 50 px.
		/// </summary>
		public void SetMinMaxValue(TimeSpan timespan)
		{
			DateTime newMin, newMax;
			newMin = m_min + timespan;
			newMax = m_max + timespan;
			// The shift is rejected when an end would reach the picker limits, or while a drag is
			// running.
			if ((newMin <= (m_MinValueTextBox as DateTimePicker).MinDate) || (newMax >= (m_MaxValueTextBox as DateTimePicker).MaxDate))
			{
				return;
			}
			if (m_zoomingMode != Zooming.Empty)// Max was not moved, erased pens if inverted
			{
				return;
			}
			m_max = newMax;
			m_min = newMin;
			m_axisRange = m_max - m_min;
			// m_axisUpToDate is true only while the pickers are being written.
			m_axisUpToDate = true;
			if (!m_MinValueTextBox.Focused)
			{
				(m_MinValueTextBox as DateTimePicker).Value = m_min;
			}
			if (!m_MaxValueTextBox.Focused)
			{
				(m_MaxValueTextBox as DateTimePicker).Value = m_max;
			}
			m_axisUpToDate = false;
			CalculateBeginEndValue(m_min, m_max, m_increaseValue, out m_beginValue, out m_endValue);
			if (m_position == Positioning.Left || m_position == Positioning.Right)
			{
				CalculateAxisLabelsVertical();
			}
			else
			{
				CalculateAxisLabels();
			}
			if (m_zoomingMode == Zooming.Empty)
			{
				OnAxisViewChanged(new AxisViewChangedEventArgs(Convert.ToDouble(m_min.Ticks), Convert.ToDouble(m_max.Ticks), null, m_pixelPerMillisecond * timespan.TotalMilliseconds));
				this.Invalidate();
			}

		}

		/// <summary>
		/// Sets both ends at once; scrolling, zooming and the Strip and Scope timer use it.
		/// Unchanged input returns immediately, and both ends are checked against the minimum
		/// picker's MinDate and MaxDate. In Static mode a locked end keeps its value. The caller
		/// has to pass a minimum below the maximum, because this overload does not compare them.
		/// </summary>
		public void SetMinMaxValue(DateTime l_minValue, DateTime l_maxValue)
		{
			if (m_min == l_minValue && m_max == l_maxValue)
			{
				return;
			}
			if (l_minValue <= (m_MinValueTextBox as DateTimePicker).MinDate || l_maxValue >= (m_MinValueTextBox as DateTimePicker).MaxDate)
			{
				return;
			}
			if (!m_lockMax.Checked || m_chartType != ChartType.Static)
			{
				m_max = l_maxValue;
			}
			if (!m_lockMin.Checked || m_chartType != ChartType.Static)
			{
				m_min = l_minValue;
			}
			m_axisRange = m_max - m_min;
			if (!m_MinValueTextBox.Focused)
			{
				(m_MinValueTextBox as DateTimePicker).Value = m_min;
			}
			if (!m_MaxValueTextBox.Focused)
			{
				(m_MaxValueTextBox as DateTimePicker).Value = m_max;
			}
			if (m_position == Positioning.Left || m_position == Positioning.Right)
			{
				CalculateAxisParameters(this.Height - 2 * LegendBuffer, m_min, m_max);
			}
			else
			{
				CalculateAxisParameters(this.Width - 2 * LegendBuffer, m_min, m_max);
			}
			// When the spacing stays below 500 ms, the MaxValue setter extends the requested
			// maximum by a second. That setter raises its own event before the one below.
			if (m_increaseValue < new TimeSpan(0, 0, 0, 0, 500))
			{
				MaxValue = l_maxValue.AddSeconds(1);
			}
			// Listeners are notified only when no drag is running.
			if (m_zoomingMode == Zooming.Empty)
			{
				if (this.Parent != null)
				{
					AxisViewChangedEventArgs evt = new AxisViewChangedEventArgs(Convert.ToDouble(m_min.Ticks), Convert.ToDouble(m_max.Ticks), this.Parent.Tag);
					evt.UpdateNow = m_needsUpdate;
					OnAxisViewChanged(evt);
				}
				this.Invalidate();
			}
		}

		/// <summary>
		/// Sweep-mode variant called by the timer. It refuses changes during a drag, unchanged
		/// input, and ends outside the picker limits, and it ignores the lock boxes. Otherwise it
		/// updates like the two-value overload. The split position comes from m_splitTime.
		/// </summary>
		public void SetMinMaxValue(DateTime l_minValue, DateTime l_maxValue, DateTime split)
		{
			if (m_zoomingMode != Zooming.Empty)// Max was not moved, erased pens if inverted
			{
				return;
			}
			if (m_min == l_minValue && m_max == l_maxValue)
			{
				return;
			}
			if (l_minValue <= (m_MinValueTextBox as DateTimePicker).MinDate || l_maxValue >= (m_MaxValueTextBox as DateTimePicker).MaxDate)
			{
				return;
			}
			m_max = l_maxValue;
			m_min = l_minValue;

			m_axisRange = m_max - m_min;
			if (!m_MinValueTextBox.Focused)
			{
				(m_MinValueTextBox as DateTimePicker).Value = m_min;
			}
			if (!m_MaxValueTextBox.Focused)
			{
				(m_MaxValueTextBox as DateTimePicker).Value = m_max;
			}

			if (m_position == Positioning.Left || m_position == Positioning.Right)
			{
				CalculateAxisParameters(this.Height - 2 * LegendBuffer, m_min, m_max);
			}
			else
			{
				CalculateAxisParameters(this.Width - 2 * LegendBuffer, m_min, m_max);
			}
			if (m_increaseValue < new TimeSpan(0, 0, 0, 0, 500))
			{
				MaxValue = l_maxValue.AddSeconds(1);
			}
			if (this.Parent != null)
			{
				AxisViewChangedEventArgs evt = new AxisViewChangedEventArgs(Convert.ToDouble(m_min.Ticks), Convert.ToDouble(m_max.Ticks), this.Parent.Tag);
				evt.UpdateNow = m_needsUpdate;
				OnAxisViewChanged(evt);
			}
			this.Invalidate();
		}

		public void SetMinValue(DateTime dt)
		{
			MinValue = dt;
		}

		public void SetMaxValue(DateTime dt)
		{
			MaxValue = dt;
		}

		public string GetValueStringAtPosition(float pixel)
		{
			return DateTimeToString(GetDateTimeValueAtPosition(pixel), m_increaseValue);
		}

		/// <summary>
		/// Inverse of GetPositionAtValue. Horizontal axes use m_min plus (pixel - margin) × ms per
		/// pixel: with a margin of 50 and 1000 ms per pixel, pixel 170 gives m_min + 2 minutes.
		/// Vertical axes count down from m_max. An infinite pixel returns a default DateTime.
		/// </summary>
		public DateTime GetDateTimeValueAtPosition(float pixel)
		{
			if (float.IsInfinity(pixel))
			{
				return new DateTime();
			}
			DateTime ret;
			if (m_position == Positioning.Top || m_position == Positioning.Bottom)
			{
				ret = m_min.AddMilliseconds((pixel - m_legendBuffer) * m_valuePerPixel);
			}
			else
			{
				ret = m_max.AddMilliseconds(-(pixel - m_legendBuffer) * m_valuePerPixel);
			}
			// With a split on a horizontal axis, pixels right of where m_min is drawn count back
			// from the split time at the right end. Pixels up to that point count forward from the
			// split time at the left margin.
			if (m_splitTime != new DateTime())
			{
				if (m_position == Positioning.Top || m_position == Positioning.Bottom)
				{
					if (pixel > GetPositionAtValue(m_min))
					{
						ret = m_splitTime.AddMilliseconds(-((this.Width - pixel - m_legendBuffer) * m_valuePerPixel));
					}
					else
					{
						ret = m_splitTime.AddMilliseconds((pixel - m_legendBuffer) * m_valuePerPixel);
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Maps a value to its pixel: horizontal axes from the left margin, vertical ones downward
		/// from m_max at the top margin. A default DateTime returns -1 as a no-value marker, and
		/// any other position returns 0.
		/// </summary>
		public float GetPositionAtValue(DateTime date)
		{
			if (date == new DateTime())
			{
				return -1;
			}
			// Sweep wrap-around: values before the split move forward by m_max minus the split,
			// and values from the split on restart at m_min. With 10:00 to 10:10 and a split at
			// 10:07, 10:08 is drawn where 10:01 would be, and 10:05 where 10:08 would be.
			if (m_splitTime != new DateTime())
			{
				if (m_position == Positioning.Top || m_position == Positioning.Bottom)
				{
					TimeSpan dif = m_max.Subtract(m_splitTime);
					if (date < m_splitTime)
					{
						date = date.Add(dif);
					}
					else
					{
						date = m_min.Add(date.Subtract(m_splitTime));
					}
				}
			}
			if (m_position == Positioning.Top || m_position == Positioning.Bottom)
			{
				return (float)(date.Subtract(m_min).TotalMilliseconds * m_pixelPerMillisecond + m_legendBuffer);
			}
			if (m_position == Positioning.Left || m_position == Positioning.Right)
			{
				return (float)(m_max.Subtract(date).TotalMilliseconds * m_pixelPerMillisecond + m_legendBuffer);
			}
			return 0;
		}

		/// <summary>
		/// Both pickers get the width of the picker's MaxDate text plus one text height, so they
		/// stay equally wide.
		/// </summary>
		private void SetValueBoxesSize(Font font)
		{
			m_MinValueTextBox.Width = TextRenderer.MeasureText((m_MinValueTextBox as DateTimePicker).MaxDate.ToString(), font).Width + font.Height;
			m_MaxValueTextBox.Width = m_MinValueTextBox.Width;
		}

		/// <summary>
		/// The label format follows the spacing. A day or more gives the short date. More than 5
		/// hours gives day and month, such as '2.3. ', followed by the short time. One to five
		/// hours, or whole minutes, give the short time. Seconds give the long time, and below one
		/// second the text is 'seconds, milliseconds', such as '12, 450'.
		/// </summary>
		protected string DateTimeToString(DateTime dt, TimeSpan l_inc)
		{
			if (l_inc.TotalSeconds >= 1)
			{
				if (l_inc.TotalMinutes >= 1)
				{
					if (l_inc.TotalHours >= 1)
					{
						if (l_inc.TotalDays >= 1)
						{
							return dt.ToShortDateString();
						}
						else
							if (l_inc.TotalHours > 5)
							{
								return dt.Day.ToString() + "." + dt.Month.ToString() + ". " + dt.ToShortTimeString();
							}
							else
							{
								return dt.ToShortTimeString();
							}
					}
					else
						if (l_inc.Minutes >= 1)
						{
							return dt.ToShortTimeString();
						}
				}
				else
				{
					return dt.ToLongTimeString();
				}
			}
			return dt.Second.ToString() + ", " + dt.Millisecond.ToString();
		}

		/// <summary>
		/// Finds the first and last labelled values for a range and spacing, with one branch per
		/// unit (day, hour, minute, second, millisecond). The start is cut to that unit, moved one
		/// unit up, then rounded up to a multiple of the spacing's count within the unit; the end
		/// is cut and rounded down the same way. Both then move inward by whole spacings while half
		/// a label would stick out past an axis end. m_pixelPerMillisecond must match the range
		/// before the call.
		/// </summary>
		protected void CalculateBeginEndValue(DateTime l_min, DateTime l_max, TimeSpan l_valueInc, out DateTime l_beginValue, out DateTime l_endValue)
		{
			l_beginValue = l_min;
			l_endValue = l_max;
			double l_legendLength = LegendBuffer * 3;
			double l_distanceToBeginValue = LegendBuffer;
			int restInt;
			if (l_valueInc.TotalSeconds >= 1)
			{
				if (l_valueInc.TotalMinutes >= 1)
				{
					if (l_valueInc.TotalHours >= 1)
					{
						if (l_valueInc.TotalDays >= 1)
						{
							// Day spacings start at the midnight after l_min. A 365-day spacing
							// moves the start to the 1st of the following month. Other multi-day
							// spacings round the day of month up; for a 7-day spacing and the
							// 10th, the remainder is 3, so the first label is the 14th.
							l_beginValue = new DateTime((l_min.Date).Year, (l_min.Date).Month, (l_min.Date).Day).AddDays(1);
							if (l_valueInc.Days != 1)
							{
								if (l_valueInc.Days == 365)//jahrweise
								{
									l_beginValue = new DateTime(l_beginValue.Month == 12 ? l_beginValue.Year + 1 : l_beginValue.Year, l_beginValue.Month == 12 ? 1 : l_beginValue.Month + 1, 1);
								}
								else
								{
									Math.DivRem(l_beginValue.Day, l_valueInc.Days, out restInt);
									if (restInt != 0)
									{
										l_beginValue = l_beginValue.AddDays(l_valueInc.Days - restInt);
									}
								}
							}

							l_distanceToBeginValue = l_beginValue.Subtract(l_min).TotalMilliseconds * m_pixelPerMillisecond + LegendBuffer;
							if (m_position == Positioning.Left || m_position == Positioning.Right)
							{
								l_legendLength = this.Font.Height / 2;
							}
							else
							{
								l_legendLength = TextRenderer.MeasureText(DateTimeToString(l_beginValue, l_valueInc), this.Font).Width;
							}
							// Half the label width (half a text line on side axes) must fit
							// between the left edge and the label. If it does not, the first label
							// moves one spacing further in.
							while (l_legendLength / 2 > l_distanceToBeginValue)
							{
								l_beginValue = l_beginValue.Add(l_valueInc);
								l_distanceToBeginValue = l_beginValue.Subtract(l_min).TotalMilliseconds * m_pixelPerMillisecond + LegendBuffer;
								if (m_position == Positioning.Left || m_position == Positioning.Right)
								{
									l_legendLength = this.Font.Height / 2;
								}
								else
								{
									l_legendLength = TextRenderer.MeasureText(DateTimeToString(l_beginValue, l_valueInc), this.Font).Width;
								}
							}
							//###berechnung des Endes###

							l_endValue = new DateTime((l_max.Date).Year, (l_max.Date).Month, (l_max.Date).Day);
							if (l_valueInc.Days != 1)
							{
								// For a 365-day spacing, the end is found by stepping from the
								// start while the next step stays below m_max.
								if (l_valueInc.Days == 365)//jahrweise
								{
									l_endValue = l_beginValue;
									while (l_endValue.Add(l_valueInc) < m_max)
									{
										l_endValue = l_endValue.Add(l_valueInc);
									}
								}
								else
								{
									Math.DivRem(l_endValue.Day, l_valueInc.Days, out restInt);
									l_endValue = l_endValue.AddDays(0 - restInt);
								}
							}

							l_distanceToBeginValue = l_max.Subtract(l_endValue).TotalMilliseconds * m_pixelPerMillisecond + LegendBuffer;
							if (m_position == Positioning.Left || m_position == Positioning.Right)
							{
								l_legendLength = this.Font.Height / 2;
							}
							else
							{
								l_legendLength = TextRenderer.MeasureText(DateTimeToString(l_endValue, l_valueInc), this.Font).Width;
							}
							while (l_legendLength / 2 > l_distanceToBeginValue)
							{
								l_endValue = l_endValue.Subtract(l_valueInc);
								l_distanceToBeginValue = l_max.Subtract(l_endValue).TotalMilliseconds * m_pixelPerMillisecond + LegendBuffer;
								if (m_position == Positioning.Left || m_position == Positioning.Right)
								{
									l_legendLength = this.Font.Height / 2;
								}
								else
								{
									l_legendLength = TextRenderer.MeasureText(DateTimeToString(l_endValue, l_valueInc), this.Font).Width;
								}
							}
							return;
						}
						// Hour spacings take the next whole hour after l_min and round it up to a
						// multiple of the spacing's hours within the day.
						l_beginValue = (new DateTime((l_min.Date).Year, (l_min.Date).Month, (l_min.Date).Day, l_min.Hour, 0, 0)).AddHours(1);
						if (l_valueInc.Hours != 1)
						{
							Math.DivRem(l_beginValue.Hour, l_valueInc.Hours, out restInt);
							if (restInt != 0)
							{
								l_beginValue = l_beginValue.AddHours(l_valueInc.Hours - restInt);
							}
						}
						l_distanceToBeginValue = l_beginValue.Subtract(l_min).TotalMilliseconds * m_pixelPerMillisecond + LegendBuffer;
						if (m_position == Positioning.Left || m_position == Positioning.Right)
						{
							l_legendLength = this.Font.Height / 2;
						}
						else
						{
							l_legendLength = TextRenderer.MeasureText(DateTimeToString(l_beginValue, l_valueInc), this.Font).Width;
						}
						while (l_legendLength / 2 > l_distanceToBeginValue)
						{
							l_beginValue = l_beginValue.Add(l_valueInc);
							l_distanceToBeginValue = l_beginValue.Subtract(l_min).TotalMilliseconds * m_pixelPerMillisecond + LegendBuffer;
							if (m_position == Positioning.Left || m_position == Positioning.Right)
							{
								l_legendLength = this.Font.Height / 2;
							}
							else
							{
								l_legendLength = TextRenderer.MeasureText(DateTimeToString(l_beginValue, l_valueInc), this.Font).Width;
							}
						}
						//###berechnung des Endes###
						l_endValue = new DateTime((l_max.Date).Year, (l_max.Date).Month, (l_max.Date).Day, l_max.Hour, 0, 0);
						if (l_valueInc.Hours != 1)
						{
							Math.DivRem(l_endValue.Hour, l_valueInc.Hours, out restInt);
							l_endValue = l_endValue.AddHours(0 - restInt);
						}
						l_distanceToBeginValue = l_max.Subtract(l_endValue).TotalMilliseconds * m_pixelPerMillisecond + LegendBuffer;
						if (m_position == Positioning.Left || m_position == Positioning.Right)
						{
							l_legendLength = this.Font.Height / 2;
						}
						else
						{
							l_legendLength = TextRenderer.MeasureText(DateTimeToString(l_endValue, l_valueInc), this.Font).Width;
						}
						while (l_legendLength / 2 > l_distanceToBeginValue)
						{
							l_endValue = l_endValue.Subtract(l_valueInc);
							l_distanceToBeginValue = l_max.Subtract(l_endValue).TotalMilliseconds * m_pixelPerMillisecond + LegendBuffer;
							if (m_position == Positioning.Left || m_position == Positioning.Right)
							{
								l_legendLength = this.Font.Height / 2;
							}
							else
							{
								l_legendLength = TextRenderer.MeasureText(DateTimeToString(l_endValue, l_valueInc), this.Font).Width;
							}
						}
						return;
					}
					// Minute example with a 10-minute spacing: min 10:23:40 is cut to 10:23 and
					// moved to 10:24; the remainder is 4, so the first label is 10:30. Max
					// 11:07:15 becomes 11:07; the remainder is 7, so the last label is 11:00. A
					// minimum of exactly 10:20:00 also starts at 10:30, because a whole unit is
					// added before rounding.
					l_beginValue = (new DateTime((l_min.Date).Year, (l_min.Date).Month, (l_min.Date).Day, l_min.Hour, l_min.Minute, 0)).AddMinutes(1);
					if (l_valueInc.Minutes != 1)
					{
						Math.DivRem(l_beginValue.Minute, l_valueInc.Minutes, out restInt);
						if (restInt != 0)
						{
							l_beginValue = l_beginValue.AddMinutes(l_valueInc.Minutes - restInt);
						}
					}
					l_distanceToBeginValue = l_beginValue.Subtract(l_min).TotalMilliseconds * m_pixelPerMillisecond + LegendBuffer;
					if (m_position == Positioning.Left || m_position == Positioning.Right)
					{
						l_legendLength = this.Font.Height / 2;
					}
					else
					{
						l_legendLength = TextRenderer.MeasureText(DateTimeToString(l_beginValue, l_valueInc), this.Font).Width;
					}
					while (l_legendLength / 2 > l_distanceToBeginValue)
					{
						l_beginValue = l_beginValue.Add(l_valueInc);
						l_distanceToBeginValue = l_beginValue.Subtract(l_min).TotalMilliseconds * m_pixelPerMillisecond + LegendBuffer;
						if (m_position == Positioning.Left || m_position == Positioning.Right)
						{
							l_legendLength = this.Font.Height / 2;
						}
						else
						{
							l_legendLength = TextRenderer.MeasureText(DateTimeToString(l_beginValue, l_valueInc), this.Font).Width;
						}
					}
					//###berechnung des Endes###
					l_endValue = new DateTime((l_max.Date).Year, (l_max.Date).Month, (l_max.Date).Day, l_max.Hour, l_max.Minute, 0);
					if (l_valueInc.Minutes != 1)
					{
						Math.DivRem(l_endValue.Minute, l_valueInc.Minutes, out restInt);
						l_endValue = l_endValue.AddMinutes(0 - restInt);
					}
					l_distanceToBeginValue = l_max.Subtract(l_endValue).TotalMilliseconds * m_pixelPerMillisecond + LegendBuffer;
					if (m_position == Positioning.Left || m_position == Positioning.Right)
					{
						l_legendLength = this.Font.Height / 2;
					}
					else
					{
						l_legendLength = TextRenderer.MeasureText(DateTimeToString(l_endValue, l_valueInc), this.Font).Width;
					}
					while (l_legendLength / 2 > l_distanceToBeginValue)
					{
						l_endValue = l_endValue.Subtract(l_valueInc);
						l_distanceToBeginValue = l_max.Subtract(l_endValue).TotalMilliseconds * m_pixelPerMillisecond + LegendBuffer;
						if (m_position == Positioning.Left || m_position == Positioning.Right)
						{
							l_legendLength = this.Font.Height / 2;
						}
						else
						{
							l_legendLength = TextRenderer.MeasureText(DateTimeToString(l_endValue, l_valueInc), this.Font).Width;
						}
					}
					return;
				}
				// Second spacings follow the same scheme on the seconds within the minute.
				l_beginValue = (new DateTime((l_min.Date).Year, (l_min.Date).Month, (l_min.Date).Day, l_min.Hour, l_min.Minute, l_min.Second)).AddSeconds(1);
				if (l_valueInc.Seconds != 1)
				{
					Math.DivRem(l_beginValue.Second, l_valueInc.Seconds, out restInt);
					if (restInt != 0)
					{
						l_beginValue = l_beginValue.AddSeconds(l_valueInc.Seconds - restInt);
					}
				}
				l_distanceToBeginValue = l_beginValue.Subtract(l_min).TotalMilliseconds * m_pixelPerMillisecond + LegendBuffer;
				if (m_position == Positioning.Left || m_position == Positioning.Right)
				{
					l_legendLength = this.Font.Height / 2;
				}
				else
				{
					l_legendLength = TextRenderer.MeasureText(DateTimeToString(l_beginValue, l_valueInc), this.Font).Width;
				}
				while (l_legendLength / 2 > l_distanceToBeginValue)
				{
					l_beginValue = l_beginValue.Add(l_valueInc);
					l_distanceToBeginValue = l_beginValue.Subtract(l_min).TotalMilliseconds * m_pixelPerMillisecond + LegendBuffer;
					if (m_position == Positioning.Left || m_position == Positioning.Right)
					{
						l_legendLength = this.Font.Height / 2;
					}
					else
					{
						l_legendLength = TextRenderer.MeasureText(DateTimeToString(l_beginValue, l_valueInc), this.Font).Width;
					}
				}
				//###berechnung des Endes###
				l_endValue = new DateTime((l_max.Date).Year, (l_max.Date).Month, (l_max.Date).Day, l_max.Hour, l_max.Minute, l_max.Second);
				if (l_valueInc.Seconds != 1)
				{
					Math.DivRem(l_endValue.Second, l_valueInc.Seconds, out restInt);
					l_endValue = l_endValue.AddSeconds(0 - restInt);
				}
				l_distanceToBeginValue = l_max.Subtract(l_endValue).TotalMilliseconds * m_pixelPerMillisecond + LegendBuffer;
				if (m_position == Positioning.Left || m_position == Positioning.Right)
				{
					l_legendLength = this.Font.Height / 2;
				}
				else
				{
					l_legendLength = TextRenderer.MeasureText(DateTimeToString(l_endValue, l_valueInc), this.Font).Width;
				}
				while (l_legendLength / 2 > l_distanceToBeginValue)
				{
					l_endValue = l_endValue.Subtract(l_valueInc);
					l_distanceToBeginValue = l_max.Subtract(l_endValue).TotalMilliseconds * m_pixelPerMillisecond + LegendBuffer;
					if (m_position == Positioning.Left || m_position == Positioning.Right)
					{
						l_legendLength = this.Font.Height / 2;
					}
					else
					{
						l_legendLength = TextRenderer.MeasureText(DateTimeToString(l_endValue, l_valueInc), this.Font).Width;
					}
				}
				return;
			}
			// Millisecond spacings follow the same scheme on the millisecond part. The end is cut
			// to whole seconds, which is a multiple of each millisecond spacing in the table.
			l_beginValue = (new DateTime((l_min.Date).Year, (l_min.Date).Month, (l_min.Date).Day, l_min.Hour, l_min.Minute, l_min.Second, l_min.Millisecond)).AddMilliseconds(1);
			if (l_valueInc.Milliseconds != 1)
			{
				Math.DivRem(l_beginValue.Millisecond, l_valueInc.Milliseconds, out restInt);
				if (restInt != 0)
				{
					l_beginValue = l_beginValue.AddMilliseconds(l_valueInc.Milliseconds - restInt);
				}
			}
			l_distanceToBeginValue = l_beginValue.Subtract(l_min).TotalMilliseconds * m_pixelPerMillisecond + LegendBuffer;
			if (m_position == Positioning.Left || m_position == Positioning.Right)
			{
				l_legendLength = this.Font.Height / 2;
			}
			else
			{
				l_legendLength = TextRenderer.MeasureText(DateTimeToString(l_beginValue, l_valueInc), this.Font).Width;
			}
			while (l_legendLength / 2 > l_distanceToBeginValue)
			{
				l_beginValue = l_beginValue.Add(l_valueInc);
				l_distanceToBeginValue = l_beginValue.Subtract(l_min).TotalMilliseconds * m_pixelPerMillisecond + LegendBuffer;
				if (m_position == Positioning.Left || m_position == Positioning.Right)
				{
					l_legendLength = this.Font.Height / 2;
				}
				else
				{
					l_legendLength = TextRenderer.MeasureText(DateTimeToString(l_beginValue, l_valueInc), this.Font).Width;
				}
			}
			//###berechnung des Endes###
			l_endValue = new DateTime((l_max.Date).Year, (l_max.Date).Month, (l_max.Date).Day, l_max.Hour, l_max.Minute, l_max.Second);
			if (l_valueInc.Milliseconds != 1)
			{
				Math.DivRem(l_endValue.Millisecond, l_valueInc.Milliseconds, out restInt);
				l_endValue = l_endValue.AddMilliseconds(0 - restInt);
			}
			l_distanceToBeginValue = l_max.Subtract(l_endValue).TotalMilliseconds * m_pixelPerMillisecond + LegendBuffer;
			if (m_position == Positioning.Left || m_position == Positioning.Right)
			{
				l_legendLength = this.Font.Height / 2;
			}
			else
			{
				l_legendLength = TextRenderer.MeasureText(DateTimeToString(l_endValue, l_valueInc), this.Font).Width;
			}
			while (l_legendLength / 2 > l_distanceToBeginValue)
			{
				l_endValue = l_endValue.Subtract(l_valueInc);
				l_distanceToBeginValue = l_max.Subtract(l_endValue).TotalMilliseconds * m_pixelPerMillisecond + LegendBuffer;
				if (m_position == Positioning.Left || m_position == Positioning.Right)
				{
					l_legendLength = this.Font.Height / 2;
				}
				else
				{
					l_legendLength = TextRenderer.MeasureText(DateTimeToString(l_endValue, l_valueInc), this.Font).Width;
				}
			}
		}

		/// <summary>
		/// The axis length in pixels is the control's extent along the axis minus the margin at
		/// both ends.
		/// </summary>
		protected override void CalculateAxisParameters()
		{
			if (m_position == Positioning.Left || m_position == Positioning.Right)
			{
				CalculateAxisParameters(this.Height - 2 * LegendBuffer, m_min, m_max);
			}
			else
			{
				CalculateAxisParameters(this.Width - 2 * LegendBuffer, m_min, m_max);
			}
		}

		/// <summary>
		/// Chooses the spacing, scale and tick sizes for the committed range and rebuilds the
		/// labels. The search works on m_min, m_max and m_axisRange and starts at the previous
		/// m_increaseIndex. Example: 600 px for one hour and labels about 60 px wide give a minimal
		/// length of 72 px. Starting at 1 s, sections grow from 0.17 and 0.33 px up to 50 px, until
		/// 10 minutes gives 100 px. That entry yields a little tick every 50 px.
		/// </summary>
		protected void CalculateAxisParameters(double l_LengthInPixel, DateTime l_min, DateTime l_max)
		{
			// Equal ends would leave a zero-length range as divisor, so the maximum is moved one
			// day up and the pickers are refreshed.
			if (m_min.CompareTo(m_max) == 0)
			{
				m_min = m_min.AddDays(0);
				m_max = m_max.AddDays(1);
				m_axisRange = m_max - m_min;
				if (!m_MinValueTextBox.Focused)
				{
					(m_MinValueTextBox as DateTimePicker).Value = m_min;
				}
				if (!m_MaxValueTextBox.Focused)
				{
					(m_MaxValueTextBox as DateTimePicker).Value = m_max;
				}
				Trace.WriteLine("Minimum und Maximum wurden jeweils um eine Minute verringert/erhöht, denn sie waren gleich");
			}
			if (l_min.CompareTo(l_max) == 0)
			{
				l_min = l_min.AddDays(0);
				l_max = l_max.AddDays(1);

				m_axisRange = m_max - m_min;
				if (!m_MinValueTextBox.Focused)
				{
					(m_MinValueTextBox as DateTimePicker).Value = m_min;
				}
				if (!m_MaxValueTextBox.Focused)
				{
					(m_MaxValueTextBox as DateTimePicker).Value = m_max;
				}
			}
			// Axes shorter than 20 px keep their previous spacing and labels.
			if (l_LengthInPixel < 20)
			{
				return;
			}
			m_increaseValue = m_SectionMultiplier[m_increaseIndex];
			m_pixelPerMillisecond = l_LengthInPixel / m_axisRange.TotalMilliseconds;
			CalculateBeginEndValue(m_min, m_max, m_increaseValue, out m_beginValue, out m_endValue);
			double minimalLength = CalculateMinimalLength(m_beginValue, m_endValue, m_increaseValue);
			double maxLength = l_LengthInPixel / 4;
			double sectionsize = m_increaseValue.TotalMilliseconds * m_pixelPerMillisecond;
			int nextBigTick = m_DateTimeSectionTicks[m_increaseIndex];
			// Sections narrower than a label move the search to larger spacings until one fits or
			// the table ends. If rounding dates in CalculateBeginEndValue leaves the DateTime
			// range, the index steps back and spacings of 14, 21, 28 days and so on are tried
			// instead.
			if (sectionsize < minimalLength)//Wert größer als möglich
			{
				while (sectionsize < minimalLength)
				{
					try
					{
						m_increaseIndex++;
						if (m_increaseIndex >= max_increaseIndex)
						{
							m_increaseIndex--;
							break;
						}
						m_increaseValue = m_SectionMultiplier[m_increaseIndex];
						nextBigTick = m_DateTimeSectionTicks[m_increaseIndex];
						CalculateBeginEndValue(m_min, m_max, m_increaseValue, out m_beginValue, out m_endValue);
						m_pixelPerMillisecond = l_LengthInPixel / m_axisRange.TotalMilliseconds;
						sectionsize = m_increaseValue.TotalMilliseconds * m_pixelPerMillisecond;
					}
					catch (ArgumentException)
					{
						m_increaseIndex--;
						int weekMultiplicator = 1;
						while (sectionsize < minimalLength)
						{
							weekMultiplicator++;
							m_increaseValue = new TimeSpan(weekMultiplicator * 7, 0, 0, 0);
							nextBigTick = 6;
							m_pixelPerMillisecond = l_LengthInPixel / m_axisRange.TotalMilliseconds;
							CalculateBeginEndValue(m_min, m_max, m_increaseValue, out m_beginValue, out m_endValue);
							minimalLength = CalculateMinimalLength(m_beginValue, m_endValue, m_increaseValue);
							sectionsize = m_increaseValue.TotalMilliseconds * m_pixelPerMillisecond;
						}
					}
				}
			}
			else
				while (sectionsize > maxLength && m_increaseIndex > 0)//Wert kleiner als nötig
				{
					// Sections wider than a quarter of the axis send the search to smaller
					// spacings. The limit becomes three times the label length if that is larger.
					// If a step makes sections too narrow, the index goes back up and the limit is
					// set just above that section, so the loop stops.
					m_increaseIndex--;
					m_increaseValue = m_SectionMultiplier[m_increaseIndex];
					nextBigTick = m_DateTimeSectionTicks[m_increaseIndex];
					minimalLength = CalculateMinimalLength(m_beginValue, m_endValue, m_increaseValue);
					m_pixelPerMillisecond = l_LengthInPixel / m_axisRange.TotalMilliseconds;
					maxLength = Math.Max(minimalLength * 3, l_LengthInPixel / 4);
					sectionsize = m_increaseValue.TotalMilliseconds * m_pixelPerMillisecond;
					CalculateBeginEndValue(m_min, m_max, m_increaseValue, out m_beginValue, out m_endValue);
					if (sectionsize < minimalLength)//Wert zu groß, wieder verkleinern.
					{
						m_increaseIndex++;
						if (m_increaseIndex >= max_increaseIndex)
						{
							m_increaseIndex--;
							break;
						}
						m_increaseValue = m_SectionMultiplier[m_increaseIndex];
						nextBigTick = m_DateTimeSectionTicks[m_increaseIndex];
						m_pixelPerMillisecond = l_LengthInPixel / m_axisRange.TotalMilliseconds;
						CalculateBeginEndValue(m_min, m_max, m_increaseValue, out m_beginValue, out m_endValue);
						sectionsize = m_pixelPerMillisecond * m_increaseValue.TotalMilliseconds;
						maxLength = sectionsize + 1;
					}
				}
			// Final scale values, read by the label builders and by GetDateTimeValueAtPosition.
			// Little ticks split each section into table entry + 1 parts.
			m_valuePerPixel = m_axisRange.TotalMilliseconds / l_LengthInPixel;
			m_pixelPerTick = m_increaseValue.TotalMilliseconds * m_pixelPerMillisecond;
			m_pixelPerLittleTick = m_pixelPerTick / (nextBigTick + 1);
			if (m_position == Positioning.Left || m_position == Positioning.Right)
			{
				CalculateAxisLabelsVertical();
			}
			else
			{
				CalculateAxisLabels();
			}
		}

		/// <summary>
		/// Space a label needs: 1.2 times the wider of the first and last labels on horizontal
		/// axes, and two text lines on vertical ones.
		/// </summary>
		private double CalculateMinimalLength(DateTime beginValue, DateTime endValue, TimeSpan increaseValue)
		{
			double minimalLength;
			if (m_position == Positioning.Left || m_position == Positioning.Right)
			{
				minimalLength = this.Font.Height * 2;
			}
			else
			{
				string s1 = DateTimeToString(beginValue, increaseValue);
				string s2 = DateTimeToString(endValue, increaseValue);
				minimalLength = Math.Max(TextRenderer.MeasureText(s1, this.Font).Width,
												TextRenderer.MeasureText(s2, this.Font).Width) * 1.2F;
			}
			return minimalLength;
		}

		/// <summary>
		/// Rebuilds the horizontal tick, grid and label lists for the committed range. m_grid gets
		/// positions relative to the left margin, and each labelled value gets a big tick and its
		/// label. Little ticks fill the sections, the gap from the first label back to m_min, and
		/// the gap after the last label up to m_max. Returns the number of labels.
		/// </summary>
		protected override int CalculateAxisLabels()
		{
			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Far;
			sf.Alignment = StringAlignment.Center;
			m_linesBigUnits = new List<UnitLine>();
			m_linesLittleUnits = new List<UnitLine>();
			m_legendStrings = new List<string>();
			m_legendPositionArray = new List<PointF>();
			m_grid = null;
			m_grid = new List<float>();
			PointF p1, p2;
			DateTime helper = m_beginValue;
			double position = GetPositionAtValue(helper);
			// In split mode an unlabelled big tick marks the split. Little ticks past the right
			// end wrap to the left, because values after the split are drawn from the start again.
			if (m_splitTime != new DateTime())
			{
				double splitPosition = GetPositionAtValue(m_splitTime);
				m_grid.Add((float)splitPosition - m_legendBuffer);
				m_linesBigUnits.Add(new UnitLine(new PointF((float)splitPosition, m_ticBeginPosition), new PointF((float)splitPosition, m_ticEndPosition)));

				m_legendPositionArray.Add(new PointF((float)splitPosition, Math.Max(m_legendPosition, 0)));
				m_legendStrings.Add("");
				int number = 1;
				double positionalterTick = position - (number) * m_pixelPerLittleTick;
				if (m_splitTime < m_beginValue)
				{
					positionalterTick = GetPositionAtValue(helper.Add(AxisRange));
					while (positionalterTick > this.Width - m_legendBuffer)
					{
						number++;
						positionalterTick = position - (number) * m_pixelPerLittleTick;
					}
					while (positionalterTick > GetPositionAtValue(m_min))
					{
						p1 = new PointF((float)positionalterTick, m_ticBeginPosition);
						p2 = new PointF((float)positionalterTick, m_littleTicEndPosition);
						m_linesLittleUnits.Add(new UnitLine(p1, p2));
						number++;
						positionalterTick = position - (number) * m_pixelPerLittleTick;
					}

					positionalterTick = GetPositionAtValue(helper);
					while (positionalterTick > m_legendBuffer)
					{
						p1 = new PointF((float)positionalterTick, m_ticBeginPosition);
						p2 = new PointF((float)positionalterTick, m_littleTicEndPosition);
						m_linesLittleUnits.Add(new UnitLine(p1, p2));
						number++;
						positionalterTick = position - (number) * m_pixelPerLittleTick;
					}
				}
				else
				{
					while (positionalterTick > GetPositionAtValue(m_min))
					{
						p1 = new PointF((float)positionalterTick, m_ticBeginPosition);
						p2 = new PointF((float)positionalterTick, m_littleTicEndPosition);
						m_linesLittleUnits.Add(new UnitLine(p1, p2));
						number++;
						positionalterTick = position - (number) * m_pixelPerLittleTick;
					}
				}
				number = 1;
				int counter = 0;
				while (helper <= m_endValue)
				{
					m_grid.Add((float)position - m_legendBuffer);
					m_linesBigUnits.Add(new UnitLine(new PointF((float)position, m_ticBeginPosition), new PointF((float)position, m_ticEndPosition)));
					m_legendPositionArray.Add(new PointF((float)position, Math.Max(m_legendPosition, 0)));

					m_legendStrings.Add(DateTimeToString(helper, m_increaseValue));
					int alternatingNumber = 1;
					positionalterTick = position + alternatingNumber * m_pixelPerLittleTick;
					while ((positionalterTick < position + m_pixelPerTick) && (helper != m_endValue))
					{
						if (positionalterTick > this.Width - m_legendBuffer)
						{
							positionalterTick = m_legendBuffer + (positionalterTick - (this.Width - m_legendBuffer));
						}
						p1 = new PointF((float)positionalterTick, m_ticBeginPosition);
						p2 = new PointF((float)positionalterTick, m_littleTicEndPosition);
						m_linesLittleUnits.Add(new UnitLine(p1, p2));
						alternatingNumber++;
						positionalterTick = position + alternatingNumber * m_pixelPerLittleTick;
					}
					if (helper == m_endValue)
					{
						positionalterTick = position + (number) * m_pixelPerLittleTick;
						while (positionalterTick < GetPositionAtValue(m_max))
						{
							p1 = new PointF((float)positionalterTick, m_ticBeginPosition);
							p2 = new PointF((float)positionalterTick, m_littleTicEndPosition);
							m_linesLittleUnits.Add(new UnitLine(p1, p2));
							number++;
							positionalterTick = position + (number) * m_pixelPerLittleTick;
						}
					}
					helper += m_increaseValue;
					position = GetPositionAtValue(helper);
					counter++;
				}
			}
			else
			{
				int number = 1;
				double alternatingPositionTick = position - (number) * m_pixelPerLittleTick;
				while (alternatingPositionTick > GetPositionAtValue(m_min))
				{
					p1 = new PointF((float)alternatingPositionTick, m_ticBeginPosition);
					p2 = new PointF((float)alternatingPositionTick, m_littleTicEndPosition);
					m_linesLittleUnits.Add(new UnitLine(p1, p2));
					number++;
					alternatingPositionTick = position - (number) * m_pixelPerLittleTick;
				}

				number = 1;
				int counter = 0;
				// A section gets little ticks only if another labelled value follows it. After the
				// last label they run on to the position of m_max, using a separate counter.
				while (helper <= m_endValue)
				{
					m_grid.Add((float)position - m_legendBuffer);
					m_linesBigUnits.Add(new UnitLine(new PointF((float)position, m_ticBeginPosition), new PointF((float)position, m_ticEndPosition)));
					m_legendPositionArray.Add(new PointF((float)position, Math.Max(m_legendPosition, 0)));

					m_legendStrings.Add(DateTimeToString(helper, m_increaseValue));
					int alternatingNumber = 1;
					alternatingPositionTick = position + alternatingNumber * m_pixelPerLittleTick;
					if (helper.Add(m_increaseValue) <= m_endValue)
					{
						while (alternatingPositionTick < position + m_pixelPerTick)
						{
							p1 = new PointF((float)alternatingPositionTick, m_ticBeginPosition);
							p2 = new PointF((float)alternatingPositionTick, m_littleTicEndPosition);
							m_linesLittleUnits.Add(new UnitLine(p1, p2));
							alternatingNumber++;
							alternatingPositionTick = position + alternatingNumber * m_pixelPerLittleTick;
						}
					}
					else
					{
						alternatingPositionTick = position + number * m_pixelPerLittleTick;
						while (alternatingPositionTick < GetPositionAtValue(m_max))
						{
							p1 = new PointF((float)alternatingPositionTick, m_ticBeginPosition);
							p2 = new PointF((float)alternatingPositionTick, m_littleTicEndPosition);
							m_linesLittleUnits.Add(new UnitLine(p1, p2));
							number++;
							alternatingPositionTick = position + (number) * m_pixelPerLittleTick;
						}
					}
					helper += m_increaseValue;
					position = GetPositionAtValue(helper);
					counter++;
				}
			}
			return m_legendStrings.Count;
		}

		/// <summary>
		/// Vertical version, where later values lie higher. Little ticks run down from the first
		/// label to the control's bottom edge, upward within each section, and after the last label
		/// up to the top edge.
		/// </summary>
		protected override int CalculateAxisLabelsVertical()
		{
			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Far;
			sf.Alignment = StringAlignment.Center;
			m_linesBigUnits = new List<UnitLine>();
			m_linesLittleUnits = new List<UnitLine>();
			m_legendStrings = new List<string>();
			m_legendPositionArray = new List<PointF>();
			m_grid = null;
			m_grid = new List<float>();
			PointF p1, p2;
			DateTime helper = m_beginValue;
			double position = GetPositionAtValue(helper);
			int number = 1;
			double alternatingPositionTick = position + number * m_pixelPerLittleTick;

			while (alternatingPositionTick < this.Height)
			{
				p1 = new PointF(m_ticBeginPosition, (float)alternatingPositionTick);
				p2 = new PointF(m_littleTicEndPosition, (float)alternatingPositionTick);
				m_linesLittleUnits.Add(new UnitLine(p1, p2));
				number++;
				alternatingPositionTick = position + (number) * m_pixelPerLittleTick;
			}

			number = 1;
			int counter = 0;
			while (helper <= m_endValue)
			{
				m_grid.Add((float)position - m_legendBuffer);
				m_linesBigUnits.Add(new UnitLine(new PointF(m_ticBeginPosition, (float)position), new PointF(m_ticEndPosition, (float)position)));
				m_legendPositionArray.Add(new PointF(Math.Max(m_legendPosition, 0), (float)position));


				m_legendStrings.Add(DateTimeToString(helper, m_increaseValue));
				int alternatingNumber = 1;
				if (helper != m_endValue)
				{
					alternatingPositionTick = position - alternatingNumber * m_pixelPerLittleTick;
					while (alternatingPositionTick > position - m_pixelPerTick)
					{
						p1 = new PointF(m_ticBeginPosition, (float)alternatingPositionTick);
						p2 = new PointF(m_littleTicEndPosition, (float)alternatingPositionTick);
						m_linesLittleUnits.Add(new UnitLine(p1, p2));
						alternatingNumber++;
						alternatingPositionTick = position - alternatingNumber * m_pixelPerLittleTick;
					}
				}
				else
				{
					alternatingPositionTick = position - number * m_pixelPerLittleTick;
					while (alternatingPositionTick > 0)
					{
						p1 = new PointF(m_ticBeginPosition, (float)alternatingPositionTick);
						p2 = new PointF(m_littleTicEndPosition, (float)alternatingPositionTick);
						m_linesLittleUnits.Add(new UnitLine(p1, p2));
						number++;
						alternatingPositionTick = position - (number) * m_pixelPerLittleTick;
					}

				}
				helper += m_increaseValue;
				position = GetPositionAtValue(helper);
				counter++;
			}

			return m_legendStrings.Count;
		}
		#endregion
		#region zoom/scroll methods
		/// <summary>
		/// Preview counterpart of GetPositionAtValue. It uses temp_min, temp_max and
		/// temp_pixelPerMillisecond, so the committed scale stays untouched. In split mode, values
		/// before the split move forward and values from it on move back, both by temp_max minus
		/// the split.
		/// </summary>
		private double temp_getPositionAtValue(DateTime date)
		{
			if (m_splitTime != new DateTime())
			{
				if (m_position == Positioning.Top || m_position == Positioning.Bottom)
				{
					TimeSpan dif = temp_max.Subtract(m_splitTime);
					if (date < m_splitTime)
					{
						date = date.Add(dif);

					}
					else
					{
						date = date.Subtract(dif);

					}
				}
			}
			if (m_position == Positioning.Top || m_position == Positioning.Bottom)
			{
				return (date.Subtract(temp_min).TotalMilliseconds * temp_pixelPerMillisecond + m_legendBuffer);
			}
			else
				if (m_position == Positioning.Left || m_position == Positioning.Right)
				{
					return (temp_max.Subtract(date).TotalMilliseconds * temp_pixelPerMillisecond + m_legendBuffer);
				}
			return 0;
		}

		/// <summary>
		/// Writes the range length into Label using the largest non-zero unit: 1 day 3 h 20 min
		/// gives '1d:3h:20m', 90 s gives '1m:30s', and 2.5 s gives '2s.500ms'.
		/// </summary>
		public void zoom_setLabelAxisRange()
		{
			if (m_axisRange.Days > 0)
			{
				Label = String.Format("{0}d:{1}h:{2}m", m_axisRange.Days, m_axisRange.Hours, m_axisRange.Minutes);
				return;
			}
			if (m_axisRange.Hours > 0)
			{
				Label = String.Format("{0}h:{1}m", m_axisRange.Hours, m_axisRange.Minutes);
				return;
			}
			if (m_axisRange.Minutes > 0)
			{
				Label = String.Format("{0}m:{1}s", m_axisRange.Minutes, m_axisRange.Seconds, m_axisRange.Milliseconds);
				return;
			}
			Label = String.Format("{0}s.{1}ms", m_axisRange.Seconds, m_axisRange.Milliseconds);
		}

		/// <summary>
		/// Preview spacing search for a drag. It starts at m_increaseIndex but moves a local index,
		/// so the committed spacing is unchanged. Results go to temp_valueInc, temp_beginValue,
		/// temp_endValue and the m_zoom* fields. Begin and end values are computed from temp_min
		/// and temp_max, so callers set these to the same values they pass.
		/// </summary>
		protected void zoom_calculateAxisParameters(double l_LengthInPixel, DateTime l_min, DateTime l_max)
		{
			// Empty, too short or inverted preview ranges leave the previous preview in place.
			if (temp_min == temp_max)
			{
				return;
			}
			if (l_LengthInPixel < 20)
			{
				return;
			}
			if (l_min >= l_max)
			{
				return;
			}
			TimeSpan axisRange = l_max.Subtract(l_min);
			int index = m_increaseIndex;
			temp_valueInc = m_SectionMultiplier[index];
			temp_pixelPerMillisecond = l_LengthInPixel / axisRange.TotalMilliseconds;
			double sectionsize = temp_valueInc.TotalMilliseconds * temp_pixelPerMillisecond;
			CalculateBeginEndValue(temp_min, temp_max, temp_valueInc, out temp_beginValue, out temp_endValue);
			double minimalLength = CalculateMinimalLength(temp_beginValue, temp_endValue, temp_valueInc);
			// The limit for stepping down starts at three times the label length and becomes the
			// whole axis length after the first step.
			double minimalLengthResult = minimalLength * 3;
			int nextBigTick = m_DateTimeSectionTicks[index];
			if (sectionsize < minimalLength)
			{
				while (sectionsize < minimalLength)
				{
					try
					{
						index++;
						if (index >= max_increaseIndex)
						{
							index--;
							break;
						}
						temp_valueInc = m_SectionMultiplier[index];
						nextBigTick = m_DateTimeSectionTicks[index];
						temp_pixelPerMillisecond = l_LengthInPixel / axisRange.TotalMilliseconds;
						sectionsize = temp_valueInc.TotalMilliseconds * temp_pixelPerMillisecond;
						CalculateBeginEndValue(temp_min, temp_max, temp_valueInc, out temp_beginValue, out temp_endValue);
						minimalLength = CalculateMinimalLength(temp_beginValue, temp_endValue, temp_valueInc);
					}
					catch (ArgumentException)
					{
						index--;
						int weekMultiplicator = 1;
						while (sectionsize < minimalLength)
						{
							weekMultiplicator++;
							temp_valueInc = new TimeSpan(weekMultiplicator * 7, 0, 0, 0);
							nextBigTick = 6;
							temp_pixelPerMillisecond = l_LengthInPixel / axisRange.TotalMilliseconds;
							sectionsize = temp_valueInc.TotalMilliseconds * temp_pixelPerMillisecond;
							CalculateBeginEndValue(temp_min, temp_max, temp_valueInc, out temp_beginValue, out temp_endValue);
							minimalLength = CalculateMinimalLength(temp_beginValue, temp_endValue, temp_valueInc);
						}
					}
				}
			}
			else
				while (sectionsize > minimalLengthResult && index > 0)
				{
					index--;
					temp_valueInc = m_SectionMultiplier[index];
					nextBigTick = m_DateTimeSectionTicks[index];
					minimalLength = CalculateMinimalLength(temp_beginValue, temp_endValue, temp_valueInc);
					CalculateBeginEndValue(temp_min, temp_max, temp_valueInc, out temp_beginValue, out temp_endValue);

					temp_pixelPerMillisecond = l_LengthInPixel / axisRange.TotalMilliseconds;
					minimalLengthResult = l_LengthInPixel;
					sectionsize = temp_valueInc.TotalMilliseconds * temp_pixelPerMillisecond;
					if (sectionsize < minimalLength)
					{
						index++;
						temp_valueInc = m_SectionMultiplier[index];
						nextBigTick = m_DateTimeSectionTicks[index];

						sectionsize = m_pixelPerMillisecond * temp_valueInc.TotalMilliseconds;
						CalculateBeginEndValue(temp_min, temp_max, temp_valueInc, out temp_beginValue, out temp_endValue);
						temp_pixelPerMillisecond = l_LengthInPixel / axisRange.TotalMilliseconds;
						minimalLengthResult = sectionsize + 1;
					}
				}
			m_zoomValuePerPixel = axisRange.TotalMilliseconds / l_LengthInPixel;
			m_zoomPixelPerTick = temp_valueInc.TotalMilliseconds * temp_pixelPerMillisecond;
			m_zoomPixelPerLittleTick = m_zoomPixelPerTick / (nextBigTick + 1);
			// The little-tick spacing of the preview is capped at 1000 px.
			if (m_zoomPixelPerLittleTick > 1000)
			{
				m_zoomPixelPerLittleTick = 1000;
			}
			if (m_position == Positioning.Top || m_position == Positioning.Bottom)
			{
				zoom_calculateAxisLabels();
			}
			else
				if (m_position == Positioning.Left || m_position == Positioning.Right)
				{
					zoom_calculateAxisLabelsVertical();
				}
		}

		/// <summary>
		/// Fills the shared tick, grid and label lists with the preview, so they hold preview data
		/// until the committed range recomputes them. Little ticks run from the first label back to
		/// the left margin, and after the last label to the right margin.
		/// </summary>
		protected int zoom_calculateAxisLabels()
		{
			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Far;
			sf.Alignment = StringAlignment.Center;
			m_linesBigUnits = new List<UnitLine>();
			m_linesLittleUnits = new List<UnitLine>();
			m_legendStrings = new List<string>();
			m_legendPositionArray = new List<PointF>();
			m_grid = null;
			m_grid = new List<float>();
			PointF p1, p2;
			DateTime helper = temp_beginValue;
			double position = temp_getPositionAtValue(temp_beginValue);
			int number = 1;
			double alternatingPositionTick = position - number * m_zoomPixelPerLittleTick;

			while (alternatingPositionTick > (m_legendBuffer))
			{
				p1 = new PointF((float)alternatingPositionTick, m_ticBeginPosition);
				p2 = new PointF((float)alternatingPositionTick, m_littleTicEndPosition);
				m_linesLittleUnits.Add(new UnitLine(p1, p2));
				number++;
				alternatingPositionTick = position - (number) * m_zoomPixelPerLittleTick;
			}

			number = 1;
			int counter = 0;
			while (helper <= temp_endValue)
			{
				m_grid.Add((float)position - m_legendBuffer);
				m_linesBigUnits.Add(new UnitLine(new PointF((float)position, m_ticBeginPosition), new PointF((float)position, m_ticEndPosition)));
				m_legendPositionArray.Add(new PointF((float)position, Math.Max(m_legendPosition, 0)));


				m_legendStrings.Add(DateTimeToString(helper, temp_valueInc));
				int alternatingNumber = 1;
				if (helper.Add(temp_valueInc) <= temp_endValue)
				{
					alternatingPositionTick = position + alternatingNumber * m_zoomPixelPerLittleTick;
					while (alternatingPositionTick < position + m_zoomPixelPerTick)
					{
						p1 = new PointF((float)alternatingPositionTick, m_ticBeginPosition);
						p2 = new PointF((float)alternatingPositionTick, m_littleTicEndPosition);
						m_linesLittleUnits.Add(new UnitLine(p1, p2));
						alternatingNumber++;
						alternatingPositionTick = position + alternatingNumber * m_zoomPixelPerLittleTick;
					}
				}
				else
				{
					alternatingPositionTick = position + number * m_zoomPixelPerLittleTick;
					while (alternatingPositionTick < this.Width - m_legendBuffer)
					{
						p1 = new PointF((float)alternatingPositionTick, m_ticBeginPosition);
						p2 = new PointF((float)alternatingPositionTick, m_littleTicEndPosition);
						m_linesLittleUnits.Add(new UnitLine(p1, p2));
						number++;
						alternatingPositionTick = position + (number) * m_zoomPixelPerLittleTick;
					}
				}


				helper += temp_valueInc;
				position = temp_getPositionAtValue(helper);
				counter++;
			}


			return m_legendStrings.Count;
		}

		/// <summary>
		/// Vertical preview: little ticks run down from the first label to the bottom margin,
		/// upward inside each section, and after the last label up to the top margin.
		/// </summary>
		protected int zoom_calculateAxisLabelsVertical()
		{
			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Far;
			sf.Alignment = StringAlignment.Center;
			m_linesBigUnits = new List<UnitLine>();
			m_linesLittleUnits = new List<UnitLine>();
			m_legendStrings = new List<string>();
			m_legendPositionArray = new List<PointF>();
			m_grid = null;
			m_grid = new List<float>();
			PointF p1, p2;
			DateTime helper = temp_beginValue;
			double position = temp_getPositionAtValue(temp_beginValue);
			int number = 1;
			double alternatingPositionTick = position + number * m_zoomPixelPerLittleTick;

			while (alternatingPositionTick < this.Height - m_legendBuffer)
			{
				p1 = new PointF(m_ticBeginPosition, (float)alternatingPositionTick);
				p2 = new PointF(m_littleTicEndPosition, (float)alternatingPositionTick);
				m_linesLittleUnits.Add(new UnitLine(p1, p2));
				number++;
				alternatingPositionTick = position + (number) * m_zoomPixelPerLittleTick;
			}

			number = 1;
			int counter = 0;
			while (helper <= temp_endValue)
			{
				m_grid.Add((float)position - m_legendBuffer);
				m_linesBigUnits.Add(new UnitLine(new PointF(m_ticBeginPosition, (float)position), new PointF(m_ticEndPosition, (float)position)));
				m_legendPositionArray.Add(new PointF(Math.Max(m_legendPosition, 0), (float)position));


				m_legendStrings.Add(DateTimeToString(helper, temp_valueInc));
				int alternatingNumber = 1;
				if (helper != temp_endValue)
				{
					alternatingPositionTick = position - alternatingNumber * m_zoomPixelPerLittleTick;
					while (alternatingPositionTick > position - m_zoomPixelPerTick)
					{
						p1 = new PointF(m_ticBeginPosition, (float)alternatingPositionTick);
						p2 = new PointF(m_littleTicEndPosition, (float)alternatingPositionTick);
						m_linesLittleUnits.Add(new UnitLine(p1, p2));
						alternatingNumber++;
						alternatingPositionTick = position - alternatingNumber * m_zoomPixelPerLittleTick;
					}
				}
				else
				{
					alternatingPositionTick = position - number * m_zoomPixelPerLittleTick;
					while (alternatingPositionTick > m_legendBuffer)
					{
						p1 = new PointF(m_ticBeginPosition, (float)alternatingPositionTick);
						p2 = new PointF(m_littleTicEndPosition, (float)alternatingPositionTick);
						m_linesLittleUnits.Add(new UnitLine(p1, p2));
						number++;
						alternatingPositionTick = position - (number) * m_zoomPixelPerLittleTick;
					}

				}




				helper += temp_valueInc;
				position = temp_getPositionAtValue(helper);
				counter++;
			}


			return m_legendStrings.Count;
		}

		/// <summary>
		/// Paints the preview at once through CreateGraphics instead of waiting for a paint
		/// message. It clears the control, draws the title between the picker areas, then the
		/// little ticks, big ticks and labels. Listeners receive the preview's first and last
		/// labelled values with UpdateNow set to false.
		/// </summary>
		protected void zoom_Paint()
		{
			Graphics g = this.CreateGraphics();
			g.Clear(this.BackColor);
			Brush brush = new SolidBrush(this.ForeColor);
			StringFormat sf = new StringFormat();
			if (m_labelOnOff == true)
			{
				string s = m_label;
				sf.Alignment = StringAlignment.Center;
				sf.LineAlignment = StringAlignment.Center;
				g.DrawString(s, this.Font, brush, new RectangleF(m_legendBuffer + m_lockMax.Width + m_MinValueTextBox.Width, m_titlePosition, this.Width - 2 * (m_legendBuffer + m_lockMax.Width + m_MinValueTextBox.Width), this.Font.Height), sf);
			}
			sf.LineAlignment = StringAlignment.Near;
			sf.Alignment = StringAlignment.Center;
			for (int i = 0; i < m_linesLittleUnits.Count; ++i)
			{
				g.DrawLine(m_littleLegendPen, m_linesLittleUnits[i].Begin, m_linesLittleUnits[i].End);
			}
			for (int i = 0; i < m_linesBigUnits.Count; ++i)
			{
				g.DrawLine(m_legendPen, m_linesBigUnits[i].Begin, m_linesBigUnits[i].End);
			}
			for (int i = 0; i < m_legendStrings.Count; ++i)
			{
				g.DrawString(m_legendStrings[i], this.Font, brush, m_legendPositionArray[i], sf);
			}
			g.Dispose();
			if (this.Parent != null)
			{
				AxisViewChangedEventArgs evt = new AxisViewChangedEventArgs(Convert.ToDouble(temp_beginValue.Ticks), Convert.ToDouble(temp_endValue.Ticks), this.Parent.Tag);
				evt.UpdateNow = false;
				OnAxisViewChanged(evt);
			}
		}

		protected void zoom_PaintVertical()
		{
			Graphics g = this.CreateGraphics();
			g.Clear(this.BackColor);
			Brush brush = new SolidBrush(this.ForeColor);
			// The title runs from bottom to top: the origin moves to the bottom-left corner and
			// drawing turns by -90 degrees. The previous transform is restored before the ticks
			// and labels are drawn.
			Matrix matrixTop = new Matrix(), last = g.Transform;
			matrixTop.Translate(0.0F, this.Height);
			matrixTop.RotateAt(-90.0f, new PointF(0.0f, 0.0f));
			g.Transform = matrixTop;

			StringFormat sf = new StringFormat();
			if (m_labelOnOff == true)
			{
				string s = m_label;
				sf.Alignment = StringAlignment.Center;
				sf.LineAlignment = StringAlignment.Center;
				g.DrawString(s, this.Font, brush, new RectangleF(m_legendBuffer, m_titlePosition, this.Height - 2 * m_legendBuffer, this.Font.Height), sf);
			}
			g.Transform = last;
			sf.LineAlignment = StringAlignment.Center;
			// Labels on a left axis end at the ticks; on a right axis they start there.
			if (m_position == Positioning.Left)
			{
				sf.Alignment = StringAlignment.Far;
			}
			if (m_position == Positioning.Right)
			{
				sf.Alignment = StringAlignment.Near;
			}
			for (int i = 0; i < m_linesLittleUnits.Count; ++i)
			{
				g.DrawLine(m_littleLegendPen, m_linesLittleUnits[i].Begin, m_linesLittleUnits[i].End);

			}
			for (int i = 0; i < m_linesBigUnits.Count; ++i)
			{
				g.DrawLine(m_legendPen, m_linesBigUnits[i].Begin, m_linesBigUnits[i].End);
			}
			for (int i = 0; i < m_legendStrings.Count; ++i)
			{
				g.DrawString(m_legendStrings[i], this.Font, brush, m_legendPositionArray[i], sf);
			}
			g.Dispose();
		}
		#endregion

		/// <summary>
		/// Moves the window on each tick, but only while the control has a parent and is visible.
		/// The target time is the current local time plus m_moveTimerDifference.
		/// </summary>
		void m_moveTimer_Tick(object sender, EventArgs e)
		{
			if (this.Parent == null)
			{
				return;
			}
			if (this.Visible == false)
			{
				return;
			}
			DateTime timerValue;
			DateTime tmpDate;
			tmpDate = DateTime.UtcNow.ToLocalTime();
			timerValue = tmpDate.Add(this.m_moveTimerDifference);
			switch (this.ChartType)
			{
				// Sweep: once the target passes split + range, the split jumps one range length
				// forward. For example, with a 10-minute range, a split at 10:00 and a target of
				// 10:10:30, the split becomes 10:10. The window is then set to end at the target
				// time.
				case ChartType.Sweep:
					tmpDate = this.SplitTime;
					DateTime resultSplit = tmpDate.Add(this.AxisRange);
					if (timerValue > resultSplit)
					{
						this.SplitTime = resultSplit;
					}
					this.SetMinMaxValue(timerValue.Subtract(this.AxisRange), timerValue, this.SplitTime);
					break;
				// Strip: the window is set to end at the target time, keeping its length.
				case ChartType.Strip:
					this.SetMinMaxValue(timerValue.Subtract(this.AxisRange), timerValue);
					break;
				// Scope: the window stays put until the target passes the maximum. It then jumps
				// so that it starts at the target, page by page.
				case ChartType.Scope:
					if (timerValue > MaxValue)
					{
				this.SetMinMaxValue(timerValue, timerValue.Add(this.AxisRange));
					}
					break;
				case ChartType.Static://nothing to do here
					break;
			}

		}
	}
}
