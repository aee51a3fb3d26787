/*
 * Draws and manages one side margin (left or right) of a chart page in the wiring editor. Its size
 * comes from the editor's log object: margin width and page height. Connections occupy margin
 * entries by row index. Connections that get no row go into overflow entries, which are shown a
 * page at a time with up/down navigate buttons that UpdateScroll creates and disposes. Pressing
 * near the inner edge raises drag bar events; the drag bar itself arrives through SetDragBar, and
 * on release the new width is written back to the log object before the editor re-lays out and
 * re-routes. Painting depends on the margin mode, and a drop of connections from the same chart is
 * pasted with a left or right margin position tag.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using Siemens.Welrator.FunctionCharts.EditorKernel.Test;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
	internal class Margin : WEControl
	{
		#region Member
		internal const int PrintConnectorSize = 9;
		//------------------------------------------------------------
		private CfcGlobals.MarginPosition m_Position;
		private int m_Page;
		/// <summary>
		/// Set true in the constructor and false only as the last step of Dispose, so Valid still
		/// reads true while base.Dispose runs.
		/// </summary>
		private bool m_Valid;
		/// <summary>
		/// The margin never creates a drag bar itself; it only receives one through SetDragBar.
		/// Mouse move and mouse up use a non-null value here to tell that a resize drag is in
		/// progress.
		/// </summary>
		private IDragBar m_DragBar;
		/// <summary>
		/// Regular entries, found by MarginEntry.Index; several connections can share one entry.
		/// Null in WithoutMargins mode, so SizeChanged, OccupyEntry, RemoveAllEntries, UpdateScroll
		/// and DrawOverflowBorder would throw if called in that mode.
		/// </summary>
		private List<MarginEntry> m_Entries;
		/// <summary>
		/// Overflow entries; each entry's Index equals its position in this list, because
		/// OccupyOverflowEntry uses the current count as the new index.
		/// </summary>
		private List<MarginEntry> m_OverflowEntries;
		/// <summary>
		/// 0 shows the regular entries; a value n &gt; 0 shows the overflow entries from
		/// (n-1)*entriesPerPage up to n*entriesPerPage-1.
		/// </summary>
		private int m_OverflowPage;
		/// <summary>
		/// Both navigate buttons are non-null only while scrolling in their direction is possible;
		/// UpdateScroll creates and disposes them.
		/// </summary>
		private EsNavigateButton m_ButtonUp;
		private EsNavigateButton m_ButtonDown;
		/// <summary>
		/// Last cursor requested through SetCursor. Arrow means no override; any other value means
		/// the editor cursor was changed and must be reset before the next change.
		/// </summary>
		private EsCursors m_Cursor;

		#endregion


		#region Properties
		/// <summary>
		/// which page of the margin is this
		/// </summary>
		public int Page
		{
			get { return m_Page; }
			set { m_Page = value; }
		}

		/// <summary>
		/// left or right
		/// </summary>
		public CfcGlobals.MarginPosition Position
		{
			get { return m_Position; }
		}

		protected WiringEditor ParentEditor
		{
			get { return m_ParentEditor as WiringEditor; }
		}

		public CfcGlobals.MarginMode MarginMode
		{
			get
			{
				// Read live from the log object each time. A mode change after construction
				// therefore affects hit testing and mouse handling, but not BackColor or whether
				// m_Entries exists.
				return ParentEditor.LogObject.MarginMode;
			}
		}

		/// <summary>
		/// display area for entries in the left and right margin
		/// this property has a valid result only for margins of the first page
		/// </summary>
		public List<MarginEntry> Entries
		{
			get { return m_Entries; }
		}

		/// <summary>
		/// display area for entries in the left and right margin
		/// this property has a valid result only for margins of the first page
		/// </summary>
		public List<MarginEntry> OverflowEntries
		{
			get { return m_OverflowEntries; }
		}

		public int OverflowPage
		{
			get { return m_OverflowPage; }
		}

		/// <summary>
		/// drag bar of the margin, if it is activated 
		/// margins without a drag bar return null
		/// </summary>
		public IDragBar DragBar
		{
			get { return m_DragBar; }
		}

		/// <summary>
		/// Returns true if object is still valid (not disposed)
		/// </summary>
		public bool Valid
		{
			get { return m_Valid; }
		}

		public EsNavigateButton ButtonUp
		{
			get { return m_ButtonUp; }
		}

		public EsNavigateButton ButtonDown
		{
			get { return m_ButtonDown; }
		}
		#endregion

		#region Events
		public event System.EventHandler DragBarCreated;
		public event System.EventHandler<DragBarMovedEventArgs> DragBarMoved;
		public event System.EventHandler DragBarRemoved;
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the Margin class.
		/// </summary>
		/// <param name="marginPosition"></param>
		/// <param name="editor">Reference to the parent WiringEditor object</param>
		public Margin(CfcGlobals.MarginPosition marginPosition, WiringEditor editor, int xPos, int yPos, int page)
		: base(editor)
		{
			m_Position = marginPosition;
			m_Page = page;
			m_Valid = true;
			m_OverflowPage = 0;
			m_DragBar = null;
			m_OverflowEntries = new List<MarginEntry>();
			m_ButtonUp = null;
			m_ButtonDown = null;
			m_Cursor = EsCursors.Arrow;
			// For the left margin xPos is the left edge. For the right margin xPos is the right
			// edge, so the location moves left by the margin width: xPos 100 with MarginSizeRight
			// 8 gives X 92 and width 8. Height is always the full page height.
			if (m_Position == CfcGlobals.MarginPosition.Left)
			{
				m_RasterLocation = new Point(xPos, yPos);
				m_RasterSize = new Size(ParentEditor.LogObject.MarginSizeLeft, ParentEditor.LogObject.PageHeight);
			}
			else // m_Position == CfcGlobals.MarginPosition.Right
			{
				m_RasterLocation = new Point(xPos - ParentEditor.LogObject.MarginSizeRight, yPos);
				m_RasterSize = new Size(ParentEditor.LogObject.MarginSizeRight, ParentEditor.LogObject.PageHeight);
			}
			// The mode fixes the back color and whether a regular entry list exists;
			// WithoutMargins leaves m_Entries null.
			switch (ParentEditor.LogObject.MarginMode)
			{
				case CfcGlobals.MarginMode.WithMargins:
					BackColor = CfcGlobals.FullMarginBackColor;
					m_Entries = new List<MarginEntry>();
					break;
				case CfcGlobals.MarginMode.FloatingMargins:
					BackColor = CfcGlobals.PartialMarginBackColor;
					m_Entries = new List<MarginEntry>();
					break;
				case CfcGlobals.MarginMode.WithoutMargins:
					BackColor = Color.Transparent;
					m_Entries = null;
					break;
			}
		}
		#endregion


		#region PostCreate
		public override void PostCreate()
		{
			// Base setup runs first, then the raster geometry set in the constructor is applied to
			// the screen.
			base.PostCreate();
			SetScreenLocationAndSize();
		}
		#endregion

		#region Dispose
		/// <summary>
		/// This method removes all events and cleans up all resources.
		/// </summary>	
		public override void Dispose()
		{
			if (m_DragBar != null)
			{
				m_DragBar.Dispose();
			}

			if (m_ButtonDown != null)
			{
				// Each click handler is removed before its button is disposed, matching the hookup
				// done in UpdateScroll.
				m_ButtonDown.Click -= new System.EventHandler(ButtonDown_Click);
				m_ButtonDown.Dispose();
			}
			if (m_ButtonUp != null)
			{
				m_ButtonUp.Click -= new System.EventHandler(ButtonUp_Click);
				m_ButtonUp.Dispose();
			}
			base.Dispose();

			m_Valid = false;
		}
		#endregion


		#region SizeChanged

		/// <summary>
		/// left and right are the new raster widths of both margins; each margin uses only its own
		/// value. The right margin keeps its right edge fixed: X 92, width 8, new width 10 gives X
		/// = 92 - 10 + 8 = 90, so the edge stays at 100.
		/// </summary>
		internal void SizeChanged(int left, int right)
		{
			switch (m_Position)
			{
				case CfcGlobals.MarginPosition.Left:
					m_RasterSize = new Size(left, RasterSize.Height);
					break;
				case CfcGlobals.MarginPosition.Right:
					m_RasterLocation = new Point(m_RasterLocation.X - right + m_RasterSize.Width, m_RasterLocation.Y);
					m_RasterSize = new Size(right, RasterSize.Height);
					break;
			}

			// the parent may now be at a different location, always reposition
			Location = Raster.RasterToScreen(RasterLocation);
			Size = Raster.RasterToScreen(RasterSize);

			// Every regular entry is resized as well.
			foreach (MarginEntry entry in m_Entries)
			{
				entry.UpdateSize(left, right);
			}
		}
		#endregion


		#region Entries
		public int GetIndexFromRasterPosition(int position)
		{
			// Converts a raster Y to an entry index relative to the margin top. In a two-line
			// margin each entry spans two rows: top+5 gives 5/2 = 2. There is no bounds check, and
			// because C# division truncates toward zero, top-1 also maps to index 0.
			int index = position - m_RasterLocation.Y;
			if (ParentEditor.LogObject.TwoLineMargin)
			{
				index /= 2;
			}
			return index;
		}

		public void OccupyEntry(int index, Connection connection)
		{
			MarginEntry entry = null;
			int rasterOffset, rasterHeight;
			bool contained = false;

			// The row offset inside the margin: in a two-line margin, index 3 becomes row 6 with
			// height 2; in a one-line margin it is row 3 with height 1.
			rasterOffset = index;
			if (ParentEditor.LogObject.TwoLineMargin)
			{
				rasterOffset *= 2; // jump over the upper line
				rasterHeight = 2;
			}
			else
			{
				rasterHeight = 1;
			}

			// A linear search by Index. A match means the row is already used, and the connection
			// joins that entry instead of creating a second one.
			foreach (MarginEntry e in m_Entries)
			{
				if (e.Index == index)
				{
					entry = e;
					contained = true;
					break;
				}
			}
			if (contained)
			{
				if (entry != null)
				{ // another connection uses this entry, increment the counter
					entry.AddConnection(connection);
					connection.MarginEntry = entry;
				}
			}
			else
			{ // create a new entry
				// New regular entries are marked non-overflow and added to ForegroundControls
				// right away so they paint on page 0.
				entry = new MarginEntry(this, ParentEditor, index, false);
				entry.PostCreate(0, rasterOffset, RasterSize.Width, rasterHeight);
				entry.AddConnection(connection);
				connection.MarginEntry = entry;
				m_Entries.Add(entry);
				ForegroundControls.AddElement(entry, false);
			}
			// If an overflow page is showing, UpdateScroll(0) switches back. It removes every
			// MarginEntry from ForegroundControls and re-adds all of m_Entries, so the entry added
			// above appears once.
			if (m_OverflowPage > 0)
			{
				UpdateScroll(0);
			}
		}

		public void OccupyOverflowEntry(Connection connection)
		{
			// The index is the current count, so overflow indices are dense from 0.
			int index = m_OverflowEntries.Count;
			int rasterOffset;
			int entriesPerPage;
			int rasterHeight;
			MarginEntry entry;
			if (ParentEditor.LogObject.TwoLineMargin)
			{
				// Entries per page are rounded half up: height 25 in a two-line margin gives
				// (int)(12.5 + 0.5) = 13. Index 14 then lands at (14 % 13) * 2 = row 2 of the
				// second overflow page.
				entriesPerPage = (int)(RasterSize.Height / 2.0 + 0.5);
				rasterOffset = (index % entriesPerPage) * 2;
				rasterHeight = 2;
			}
			else
			{
				entriesPerPage = (int)(RasterSize.Height + 0.5);
				rasterOffset = index % entriesPerPage;
				rasterHeight = 1;
			}
			// The entry is not added to ForegroundControls here; it only becomes visible when
			// UpdateScroll shows its page.
			entry = new MarginEntry(this, ParentEditor, index, true);
			entry.PostCreate(0, rasterOffset, RasterSize.Width, rasterHeight);
			entry.AddConnection(connection);
			connection.MarginEntry = entry;
			m_OverflowEntries.Add(entry);
			// While no down button exists, the buttons are re-evaluated for the unchanged page.
			// With a page number that does not change, UpdateScroll only adjusts the buttons and
			// invalidates.
			if (m_ButtonDown == null)
			{
				UpdateScroll(m_OverflowPage);
			}
		}

		/// <summary>
		/// Disposes and clears both lists. m_OverflowPage and the navigate buttons stay as they
		/// are; a later UpdateScroll with an empty overflow list disposes the buttons.
		/// </summary>
		public void RemoveAllEntries()
		{
			foreach (MarginEntry entry in m_Entries)
			{
				entry.Dispose();
			}
			m_Entries.Clear();

			foreach (MarginEntry entry in m_OverflowEntries)
			{
				entry.Dispose();
			}
			m_OverflowEntries.Clear();
		}
		#endregion


		#region HitTest

		public override bool HitTest(Point location)
		{
			// The margin takes hits only in WithMargins mode or while an overflow page is shown;
			// otherwise it returns false whatever the location.
			return (MarginMode == CfcGlobals.MarginMode.WithMargins || m_OverflowPage > 0) && base.HitTest(location);
		}

		/// <summary>
		/// fills ToolTip properties and return true if valid item is hit
		/// </summary>
		/// <param name="tooltip">Tooltip object to fill</param>
		/// <param name="location">mouse position</param>
		/// <returns>true if a control with valid tooltip is hit</returns>
		public override bool RequestToolTipInfo(IESPTooltip tooltip, Point location)
		{
			return false;
		}

		public void SetCursor(EsCursors cursor)
		{
			// The same cursor returns early, so repeated mouse moves do not reset and set the
			// editor cursor again. SizeWE to No resets and then sets; SizeWE to Arrow only resets.
			if (m_Cursor == cursor)
			{
				return;
			}
			if (m_Cursor != EsCursors.Arrow)
			{
				ParentEditor.ResetCursor();
			}
			if (cursor != EsCursors.Arrow)
			{
				ParentEditor.SetCursor(cursor);
			}
			m_Cursor = cursor;
		}

		public override void VisibilityChanged(bool updateState)
		{
			MarginEntry entry;
			// Only children currently in ForegroundControls are updated; entries of pages not
			// shown were removed from it and keep their hidden state.
			foreach (BaseControl child in m_ForegroundControls)
			{
				child.VisibilityChanged(updateState);
				entry = child as MarginEntry;
				if (entry == null)
				{
					child.Visible = Visible;
				}
				else
				{
					entry.SetVisible(Visible);
				}
			}
		}
		#endregion


		#region OnMouseDown
		protected override void OnMouseDown(ExtendedMouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (MarginMode == CfcGlobals.MarginMode.WithMargins)
			{
				// The hot zone is the 5 pixels at the inner edge: X > width-5 for the left margin
				// (width 80 gives X > 75), X < 5 for the right margin. The event is marked handled
				// even when InitialCreateDragBar returns early because resizing is not allowed.
				if (((m_Position == CfcGlobals.MarginPosition.Left) && (e.X > (Size.Width - 5))) ||
				   ((m_Position == CfcGlobals.MarginPosition.Right) && (e.X < 5)))
				{
					InitialCreateDragBar();
					e.Handled = true;
				}
			}
		}
		#endregion


		#region OnMouseMove
		protected override void OnMouseMove(ExtendedMouseEventArgs e)
		{
			base.OnMouseMove(e);

			// The cursor hint applies only while no button is pressed. Once a drag bar exists,
			// SizeWE is kept anywhere over the margin.
			if (e.Button == MouseButtons.None && MarginMode == CfcGlobals.MarginMode.WithMargins)
			{
				if (m_Position == CfcGlobals.MarginPosition.Left)
				{
					if (CfcGlobals.CanModifyMarginSizeLeft() && ((e.X > (Size.Width - 5)) || (m_DragBar != null)))
					{
						SetCursor(EsCursors.SizeWE);
					}
					else
					{
						SetCursor(EsCursors.Arrow);
					}
				}
				else
				{
					if (CfcGlobals.CanModifyMarginSizeRight() && ((e.X < 5) || (m_DragBar != null)))
					{
						SetCursor(EsCursors.SizeWE);
					}
					else
					{
						SetCursor(EsCursors.Arrow);
					}
				}
			}
			// While a drag bar exists, every move is forwarded, whether a button is pressed or
			// not.
			if (m_DragBar != null)
			{
				InitialMoveDragBar(e.Location);
				e.Handled = true;
			}
		}
		#endregion


		#region OnMouseUp
		protected override void OnMouseUp(ExtendedMouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (m_DragBar != null)
			{
				InitialRemoveDragBar(e.Location);
				e.Handled = true;
			}
		}
		#endregion
		#region OnMouseEnter
		protected override void OnMouseEnter(ExtendedMouseEventArgs e)
		{
			base.OnMouseEnter(e);
			// m_Cursor is set without touching the editor. Because No is not Arrow, the next
			// SetCursor with any other cursor, such as Arrow on leave, first resets the editor
			// cursor.
			m_Cursor = EsCursors.No;
		}
		#endregion
		#region OnMouseLeave
		protected override void OnMouseLeave(ExtendedMouseEventArgs e)
		{
			base.OnMouseLeave(e);
			SetCursor(EsCursors.Arrow);
		}
		#endregion


		#region ButtonUp_Click
		private void ButtonUp_Click(object sender, System.EventArgs e)
		{
			int newPage = 0;
			// Moves back one page; page 0 is the lower bound.
			if (m_OverflowPage > 0)
			{
				newPage = m_OverflowPage - 1;
			}
			UpdateScroll(newPage);
			Invalidate();
		}
		#endregion
		#region ButtonDown_Click
		private void ButtonDown_Click(object sender, System.EventArgs e)
		{
			int newPage = 0;
			int entriesPerPage;
			if (ParentEditor.LogObject.TwoLineMargin)
			{
				entriesPerPage = (int)(RasterSize.Height / 2.0 + 0.5);
			}
			else
			{
				entriesPerPage = (int)(RasterSize.Height + 0.5);
			}

			// Advances while earlier pages do not cover all entries. With 13 per page and 20
			// entries: page 0 goes to 1, page 1 to 2 (13 < 20), and page 2 would fall back to 0
			// (26 is not < 20). UpdateScroll removes the down button on that last page.
			if (m_OverflowPage * entriesPerPage < m_OverflowEntries.Count)
			{
				newPage = m_OverflowPage + 1;
			}
			UpdateScroll(newPage);
			Invalidate();
		}
		#endregion

		internal void UpdateScroll()
		{
			// Re-evaluates the buttons for the current page without switching pages.
			UpdateScroll(m_OverflowPage);
		}

		#region UpdateScroll
		/// <summary>
		/// decides whether to show navigate button for page scrolling
		/// </summary>
		/// <param name="newPage">index of the page on where the navigators are activated (offset 1)</param>
		protected void UpdateScroll(int newPage)
		{
			bool upperScroll = false;
			bool lowerScroll = false;
			Rectangle bounds;
			int entriesPerPage;
			if (ParentEditor.LogObject.TwoLineMargin)
			{
				entriesPerPage = (int)(RasterSize.Height / 2.0 + 0.5);
			}
			else
			{
				entriesPerPage = (int)(RasterSize.Height + 0.5);
			}

			// A page switch first removes every MarginEntry from the foreground controls and then
			// adds back the entries of the new page.
			if (newPage != m_OverflowPage)
			{
				m_OverflowPage = newPage;
				for (int index = 0; index < ForegroundControls.Count; index++)
				{
					MarginEntry entry = ForegroundControls[index] as MarginEntry;
					if (entry != null)
					{
						entry.SetVisible(false);
						// index-- makes up for the removal, so the element that moved into this
						// slot is not skipped.
						ForegroundControls.Remove(ForegroundControls[index--]);
					}
				}
				if (m_OverflowPage == 0)
				{
					for (int index = 0; index < m_Entries.Count; index++)
					{
						m_Entries[index].SetVisible(true);
						ForegroundControls.AddElement(m_Entries[index], false);
					}
				}
				else
				{
					// Page n shows a slice of the overflow list: with 13 per page, page 2 covers
					// indices 13 to 25, clamped to the count, so 20 entries show 7.
					int fromIndex = (m_OverflowPage - 1) * entriesPerPage;
					int toIndex = fromIndex + entriesPerPage;
					if (toIndex > m_OverflowEntries.Count)
					{
						toIndex = m_OverflowEntries.Count;
					}
					for (int index = fromIndex; index < toIndex; index++)
					{
						m_OverflowEntries[index].SetVisible(true);
						ForegroundControls.AddElement(m_OverflowEntries[index], false);
					}
				}
			}

			if (m_OverflowEntries.Count > 0)
			{
				// Down scrolling stays possible while m_OverflowPage*entriesPerPage < count, so
				// page 0 always gets a down button when any overflow exists. Up scrolling is
				// possible on every page above 0.
				if ((m_OverflowPage * entriesPerPage) < m_OverflowEntries.Count)
				{
					lowerScroll = true;
				}
				if (m_OverflowPage > 0)
				{
					upperScroll = true;
				}

				if (m_ButtonUp == null && upperScroll)
				{
					// The up button is a 4 by 3 rectangle centered horizontally at the top; the
					// down button mirrors it at the bottom.
					bounds = new Rectangle(RasterSize.Width / 2 - 2, 0, 4, 3);
					m_ButtonUp = new EsNavigateButton(ParentEditor, bounds, EsNavigateButton.Direction.Up, CfcGlobals.NavigateMarginColor);
					m_ButtonUp.PostCreate();
					m_ButtonUp.Click += new System.EventHandler(ButtonUp_Click);

					ForegroundControls.AddElement(m_ButtonUp, true);
				}
				else if (m_ButtonUp != null && !upperScroll)
				{
					m_ButtonUp.Click -= new System.EventHandler(ButtonUp_Click);
					m_ButtonUp.Dispose();
					m_ButtonUp = null;
				}

				if (m_ButtonDown == null && lowerScroll)
				{
					bounds = new Rectangle(RasterSize.Width / 2 - 2, RasterSize.Height - 3, 4, 3);
					m_ButtonDown = new EsNavigateButton(ParentEditor, bounds, EsNavigateButton.Direction.Down, CfcGlobals.NavigateMarginColor);
					m_ButtonDown.PostCreate();
					m_ButtonDown.Click += new System.EventHandler(ButtonDown_Click);

					ForegroundControls.AddElement(m_ButtonDown, true);
				}
				if (m_ButtonDown != null && !lowerScroll)
				{
					m_ButtonDown.Click -= new System.EventHandler(ButtonDown_Click);
					m_ButtonDown.Dispose();
					m_ButtonDown = null;
				}
			}
			else
			{ // empty overflow
				if (m_ButtonUp != null)
				{
					m_ButtonUp.Click -= new System.EventHandler(ButtonUp_Click);
					m_ButtonUp.Dispose();
					m_ButtonUp = null;
				}
				if (m_ButtonDown != null)
				{
					m_ButtonDown.Click -= new System.EventHandler(ButtonDown_Click);
					m_ButtonDown.Dispose();
					m_ButtonDown = null;
				}
			}
			// Both buttons move to the start of the child list, down first, then up, so the up
			// button ends at index 0 and the down button at 1.
			if (m_ButtonDown != null)
			{
				ForegroundControls.SetChildIndex(m_ButtonDown, 0);
			}
			if (m_ButtonUp != null)
			{
				ForegroundControls.SetChildIndex(m_ButtonUp, 0);
			}
			// The whole parent editor is invalidated, not only the margin.
			m_ParentEditor.Invalidate();
		}

		public void SetPage(int newPage)
		{
			// This guard also skips the button re-evaluation and invalidation that UpdateScroll
			// would otherwise do for an unchanged page.
			if (m_OverflowPage != newPage)
			{
				UpdateScroll(newPage);
			}
		}

		public void SetPage(MarginEntry entry)
		{
			int newPage;
			if (entry.IsOverflowEntry)
			{
				if (ParentEditor.LogObject.TwoLineMargin)
				{
					// The page is worked out from the entry index the same way OccupyOverflowEntry
					// places it. Page height 25 in a two-line margin gives 13 per page, so index
					// 14 maps to page 14/13 + 1 = 2. Regular entries map to page 0.
					newPage = (entry.Index / (int)(ParentEditor.LogObject.PageHeight / 2.0 + 0.5)) + 1;
				}
				else
				{
					newPage = (entry.Index / ParentEditor.LogObject.PageHeight) + 1;
				}
			}
			else
			{
				newPage = 0;
			}
			if (m_OverflowPage != newPage)
			{
				UpdateScroll(newPage);
			}
		}
		#endregion


		#region DragBar handling
		internal void InitialCreateDragBar()
		{
			switch (m_Position)
			{
				case CfcGlobals.MarginPosition.Left:
					// Resizing needs permission for this side; without it no DragBarCreated event
					// is raised.
					if (!CfcGlobals.CanModifyMarginSizeLeft()) return;
					break;
				case CfcGlobals.MarginPosition.Right:
					if (!CfcGlobals.CanModifyMarginSizeRight()) return;
					break;
			}
			OnDragBarCreate();
		}

		internal void InitialMoveDragBar(Point location)
		{
			int RelativeX;

			// The log object's min and max margin sizes are converted to pixels to clamp the
			// pointer.
			int PixelMaxWidth = (int)Raster.RasterXToScreen(ParentEditor.LogObject.MaxMarginSize);
			int PixelMinWidth = (int)Raster.RasterXToScreen(ParentEditor.LogObject.MinMarginSize);

			if (m_DragBar != null)
			{
				switch (m_Position)
				{
					case CfcGlobals.MarginPosition.Left:
						// For the left margin the clamped X minus the current width is the growth:
						// width 80 and X 100 give +20.
						if (location.X > PixelMaxWidth) location.X = PixelMaxWidth;
						if (location.X < PixelMinWidth) location.X = PixelMinWidth;
						RelativeX = location.X - Size.Width;
						OnLeftDragBarMove(RelativeX);
						break;
					case CfcGlobals.MarginPosition.Right:
						// For the right margin the width is measured from the right edge as
						// Size.Width - X. RelativeX = -X, so growth is positive on both sides: X
						// -20 gives +20.
						if ((Size.Width - location.X) > PixelMaxWidth) location.X = Size.Width - PixelMaxWidth;
						if ((Size.Width - location.X) < PixelMinWidth) location.X = Size.Width - PixelMinWidth;
						RelativeX = -location.X;
						OnRightDragBarMove(RelativeX);
						break;
				}
				ParentEditor.Refresh();
			}
		}

		internal void InitialRemoveDragBar(Point location)
		{
			if (m_DragBar != null)
			{
				// m_DragBar stays set here; only RemoveDragBar clears it.
				SetCursor(EsCursors.Arrow);

				int PixelMaxWidth = (int)Raster.RasterXToScreen(ParentEditor.LogObject.MaxMarginSize);
				int PixelMinWidth = (int)Raster.RasterXToScreen(ParentEditor.LogObject.MinMarginSize);

				int pixelSize;
				if (m_Position == CfcGlobals.MarginPosition.Left)
				{
					pixelSize = location.X;
					if (pixelSize > PixelMaxWidth) pixelSize = PixelMaxWidth;
					if (pixelSize < PixelMinWidth) pixelSize = PixelMinWidth;
					// The clamped pixel width is converted to raster units and rounded half up
					// before it is stored.
					ParentEditor.LogObject.MarginSizeLeft = (int)(Raster.ScreenXToRaster(pixelSize) + 0.5f);
				}
				else
				{ // m_Position == CfcGlobals.MarginPosition.Right
					pixelSize = Size.Width - location.X;
					if (pixelSize > PixelMaxWidth) pixelSize = PixelMaxWidth;
					if (pixelSize < PixelMinWidth) pixelSize = PixelMinWidth;
					ParentEditor.LogObject.MarginSizeRight = (int)(Raster.ScreenXToRaster(pixelSize) + 0.5f);
				}
				// The remove event fires after the new size is stored. Controls are then
				// re-placed, connections re-initialised and routing invalidated, so the layout
				// follows the new width.
				OnDragBarRemove();
				ParentEditor.AutoplaceControls();
				ParentEditor.InitConnections();
				ParentEditor.Router.Invalidate();
				ParentEditor.Refresh();
			}
		}

		internal void SetDragBar(IDragBar dragBar)
		{
			m_DragBar = dragBar;
		}

		internal DragBarParams GetDragBarParams(int index)
		{
			DragBarParams param = new DragBarParams();
			param.Index = index;
			param.Margin = this;
			switch (m_Position)
			{
				case CfcGlobals.MarginPosition.Left:
					// The drag bar starts at the inner edge in editor coordinates: the right edge
					// of a left margin, the left edge of a right margin.
					param.Location = new Point(EditorLocation.X + Size.Width, EditorLocation.Y);
					break;
				case CfcGlobals.MarginPosition.Right:
					param.Location = EditorLocation;
					break;
			}
			return param;
		}

		internal void MoveDragBar(int size)
		{
			if (m_DragBar == null) return;

			Point loc = m_DragBar.Location;
			switch (m_Position)
			{
				case CfcGlobals.MarginPosition.Left:
					// Only X changes, and it is scaled by the editor zoom: EditorLocation.X 0,
					// width 80, size 20 and zoom 1.5 give 150.
					loc.X = (int)((EditorLocation.X + Size.Width + size) * ParentEditor.GetZoom());
					break;
				case CfcGlobals.MarginPosition.Right:
					loc.X = (int)((EditorLocation.X - size) * ParentEditor.GetZoom());
					break;
			}
			m_DragBar.Location = loc;
		}

		internal void RemoveDragBar()
		{
			if (m_DragBar != null)
			{
				m_DragBar.Dispose();
				m_DragBar = null;
			}
		}
		#endregion


		#region helper methods
		private void OnDragBarCreate()
		{
			// Each raise method checks for subscribers first, since raising an event with none
			// would throw.
			if (DragBarCreated != null)
			{
				DragBarCreated(this, new System.EventArgs());
			}
		}
		private void OnLeftDragBarMove(int size)
		{
			if (DragBarMoved != null)
			{
				// DragBarMovedEventArgs carries the growth in pixels from InitialMoveDragBar and
				// the side.
				DragBarMoved(this, new DragBarMovedEventArgs(size, CfcGlobals.MarginPosition.Left));
			}
		}

		private void OnRightDragBarMove(int size)
		{
			if (DragBarMoved != null)
			{
				DragBarMoved(this, new DragBarMovedEventArgs(size, CfcGlobals.MarginPosition.Right));
			}
		}

		private void OnDragBarRemove()
		{
			if (DragBarRemoved != null)
			{
				DragBarRemoved(this, new System.EventArgs());
			}
		}

		/// <summary>
		/// Returns the list which will show in the dialog
		/// </summary>
		public void GetMarginOverflowEntries(List<CfcGlobals.MarginOverflowEntry> entries)
		{
			CfcGlobals.MarginOverflowEntry entry;
			// Appends to the caller's list without clearing it: one record per overflow entry in
			// list order, with the connector text and both margin text lines.
			foreach (MarginEntry me in m_OverflowEntries)
			{
				entry = new CfcGlobals.MarginOverflowEntry();
				entry.ConnectorText = me.ConnectorText;
				entry.MarginText1 = me.MarginText(1);
				entry.MarginText2 = me.MarginText(2);
				entries.Add(entry);
			}
		}
		#endregion


		#region OnPaint
		protected override void OnPaint(IGraphics graphics)
		{
			// Entry slots are painted only in WithMargins mode.
			if (ParentEditor.LogObject.MarginMode == CfcGlobals.MarginMode.WithMargins)
			{
				// Each slot's pitch is one raster row, or two in a two-line margin. rasterOneLine
				// is then shrunk by 2 pixels so the first line leaves a gap at top and bottom.
				float rasterOneLine = Raster.RasterYToScreen(1);
				float rasterTwoLines = rasterOneLine;
				if (ParentEditor.LogObject.TwoLineMargin) rasterTwoLines *= 2;
				IBrush whiteBrush;
				RectangleF topLineBounds, lowerLineBounds, rightSideBounds, bounds;
				float indicatorX;
				rasterOneLine -= 2; // top and bottom

				int childSize;
				if (ParentEditor.LogObject.TwoLineMargin)
				{
					// childSize is the slot count, using the same half-up rounding as the entries
					// per page.
					childSize = (int)(RasterSize.Height / 2.0 + 0.5);
				}
				else
				{
					childSize = (int)(RasterSize.Height + 0.5);
				}

				// The side block is 3 raster columns wide. RightMargin is its pixel offset from
				// the margin's left edge.
				int SidePixelSize = (int)Raster.RasterXToScreen(3);
				int RightMargin = Size.Width - SidePixelSize;

				IPen pen;

				// The first slot starts 1 pixel down and is its pitch minus 2 high.
				bounds = new RectangleF(0, 1, Size.Width, rasterTwoLines - 2);
				if (m_OverflowPage == 0)
				{
					whiteBrush = graphics.GetBrush(CfcGlobals.MarginEmptyColor);
					pen = graphics.GetPen(CfcGlobals.MarginSliderColor, CfcGlobals.MarginSliderStroke);
				}
				else
				{
					// On an overflow page the whole control is filled with the control back color
					// first. The slot area is then narrowed by one raster column for the border,
					// and the right margin's slots shift right past it.
					whiteBrush = graphics.GetBrush(CfcGlobals.OverflowMarginEmptyColor);
					pen = graphics.GetPen(CfcGlobals.CutConnectionLineColor, 1);
					// mark the whole control, not only the variable bounds
					IBrush backBrush = graphics.GetBrush(CfcGlobals.ControlBackColor);
					graphics.FillRectangle(backBrush, Bounds);
					backBrush.Dispose();
					// adjust the bounds to accommodate for the border between Ovf margin and functionchart
					float borderWidth = Raster.RasterXToScreen(1);
					bounds.Width -= borderWidth;
					if (m_Position == CfcGlobals.MarginPosition.Right) // shift right margin bounds to accommodate right border
					{
						bounds.X += borderWidth;
					}
					RightMargin -= (int)(borderWidth + 0.5f);
				}

				// Each slot fills a side block, a first line that leaves room for the side block,
				// and in two-line margins a full-width lower line. A 1-pixel segment-end line is
				// drawn at the block's outer pixel.
				for (int i = 0; i < childSize; ++i)
				{
					if (m_Position == CfcGlobals.MarginPosition.Left)
					{
						topLineBounds = new RectangleF(bounds.X, bounds.Y, bounds.Width - SidePixelSize, rasterOneLine);
						lowerLineBounds = new RectangleF(bounds.X, bounds.Y + rasterOneLine, bounds.Width, bounds.Height - rasterOneLine);
						rightSideBounds = new RectangleF(bounds.X + RightMargin, bounds.Y, bounds.Width - RightMargin, rasterOneLine);

						// calculate x-value of 'segment-end' indicator for the line of symbols
						indicatorX = rightSideBounds.Right - 1; // 1 pixel wide line
					}
					else // position == right
					{
						topLineBounds = new RectangleF(bounds.X + SidePixelSize, bounds.Y, bounds.Width - SidePixelSize, rasterOneLine);
						lowerLineBounds = new RectangleF(bounds.X, bounds.Y + rasterOneLine, bounds.Width, bounds.Height - rasterOneLine - 1);
						rightSideBounds = new RectangleF(bounds.X, bounds.Y, bounds.Width - RightMargin, rasterOneLine);
						// calculate x-value of 'segment-end' indicator for the line of symbols
						indicatorX = rightSideBounds.Left + 1; // 1 pixel wide line
					}

					graphics.FillRectangle(whiteBrush, rightSideBounds);
					// fill left part
					graphics.FillRectangle(whiteBrush, topLineBounds);

					// fill lower part for two line margin
					if (ParentEditor.LogObject.TwoLineMargin)
					{
						graphics.FillRectangle(whiteBrush, lowerLineBounds);
					}

					// draw segment-end line
					graphics.DrawLine(pen, indicatorX, bounds.Top, indicatorX, bounds.Bottom - 1);


					// The rectangle moves down one pitch to the next slot.
					bounds.Offset(0, rasterTwoLines); // offset one line height (position of next element already set)
				}
				// release the drawing resources
				if (whiteBrush != null) whiteBrush.Dispose();
				if (pen != null) pen.Dispose();

			}

			//draw drag bars
			if (ParentEditor.LogObject.MarginMode == CfcGlobals.MarginMode.FloatingMargins ||
				ParentEditor.LogObject.MarginMode == CfcGlobals.MarginMode.WithMargins)
			{
				// In both margin modes that show margins, a zero-width, full-height drag bar area
				// is passed to the graphics at the inner edge under a side-specific name.
				switch (Position)
				{
					case CfcGlobals.MarginPosition.Left:
						graphics.SetDragBar(Bounds.Left + Bounds.Width, Bounds.Top, 0, Bounds.Height, "leftDragBar");
						break;
					case CfcGlobals.MarginPosition.Right:
						graphics.SetDragBar(Bounds.Left, Bounds.Top, 0, Bounds.Height, "rightDragBar");
						break;
				}
			}
		}

		protected override void OnPaintDraging(IGraphics graphics)
		{
			switch (ParentEditor.LogObject.MarginMode)
			{
				case CfcGlobals.MarginMode.WithMargins:
					OnPaint(graphics);
					break;
				// Floating margins mark a one raster column strip at the outer edge in editor
				// coordinates, then paint as usual. WithoutMargins paints nothing while dragging.
				case CfcGlobals.MarginMode.FloatingMargins:
					//draw margin resize area
					int SidePixelSize = (int)Raster.RasterXToScreen(1);
					IBrush TransparentBrush = graphics.GetBrush(CfcGlobals.MarginDragOverColor);
					Rectangle bounds;

					if (m_Position == CfcGlobals.MarginPosition.Left)
						bounds = new Rectangle(EditorLocation.X, EditorLocation.Y, SidePixelSize, Size.Height);
					else
						bounds = new Rectangle(EditorLocation.X + Size.Width - SidePixelSize, EditorLocation.Y, SidePixelSize, Size.Height);

					graphics.FillRectangle(TransparentBrush, bounds);
					TransparentBrush.Dispose();
					OnPaint(graphics);
					break;
			}
		}


		protected override void OnPaintFinally(IGraphics graphics)
		{
			IPen pen = graphics.GetPen(CfcGlobals.MarginSliderColor, CfcGlobals.MarginSliderStroke);
			Point from, to;
			switch (ParentEditor.LogObject.MarginMode)
			{
				case CfcGlobals.MarginMode.WithMargins:
					// The full-height slider line sits one pixel inside the inner edge.
					if (m_Position == CfcGlobals.MarginPosition.Left)
					{
						from = new Point(0, 0);
						from.X += RasterSize.Width;
						to = from;
						to.Y += RasterSize.Height;
						from = Raster.RasterToScreen(from);
						to = Raster.RasterToScreen(to);
						from.X -= 1;
						to.X -= 1;
					}
					else // position == CfcGlobals.MarginPosition.Right
					{
						from = new Point(0, 0);
						to = from;
						to.Y += RasterSize.Height;
						from = Raster.RasterToScreen(from);
						to = Raster.RasterToScreen(to);
						from.X += 1;
						to.X += 1;
					}
					graphics.DrawLine(pen, from, to);
					break;
				case CfcGlobals.MarginMode.FloatingMargins:
					// In floating mode the slider is drawn only beside the entries currently in
					// ForegroundControls, that is the visible page. Each segment runs from one
					// pixel below the entry's top to its bottom, and the Y values from the raster
					// conversion are overwritten.
					from = new Point(0, 0);
					if (m_Position == CfcGlobals.MarginPosition.Left)
					{
						from.X += RasterSize.Width;
						to = from;
						from = Raster.RasterToScreen(from);
						to = Raster.RasterToScreen(to);
						from.X -= 1;
						to.X -= 1;
					}
					else // position == CfcGlobals.MarginPosition.Right
					{
						to = from;
						from = Raster.RasterToScreen(from);
						to = Raster.RasterToScreen(to);
						from.X += 1;
						to.X += 1;
					}
					for (int i = 0; i < ForegroundControls.Count; ++i)
					{
						if (ForegroundControls[i] is MarginEntry)
						{
							MarginEntry entry = ForegroundControls[i] as MarginEntry;
							from.Y = entry.Location.Y + 1;
							to.Y = entry.Location.Y + entry.Size.Height;
							graphics.DrawLine(pen, from, to);
						}
					}
					break;
			}
			if (pen != null) pen.Dispose();
			// The overflow border is added only while an overflow page is shown.
			if (m_OverflowPage > 0)
			{
				DrawOverflowBorder(graphics);
			}
		}

		/// <summary>
		/// draws graphical hints, that connections will be cut off on over-/underscroll
		/// </summary>
		/// <param name="graphics"></param>
		protected void DrawOverflowBorder(IGraphics graphics)
		{
			MarginEntry entry;
			IBrush brush;
			IPen pen;
			RectangleF bounds;
			float w = Raster.RasterXToScreen(1); // w is standard line width
			float lineXPos;
			// hhh is one raster row in pixels; the tick length is 0.75 raster units converted on
			// the X axis.
			float hhh = Raster.RasterYToScreen(1); // height of a line
			float lineHeight = Raster.RasterXToScreen(0.75f); // small arrow-segment
			// The inner edge strip gets a faint fill (alpha 16) in the cut-connection color.
			brush = graphics.GetBrush(Color.FromArgb(16, CfcGlobals.CutConnectionLineColor));
			pen = graphics.GetPen(CfcGlobals.CutConnectionLineColor, 2);

			if (m_Position == CfcGlobals.MarginPosition.Left)
			{
				bounds = new RectangleF(Size.Width - w, 0, w, Size.Height);
				bounds.Offset(EditorLocation);
				lineXPos = bounds.Right + 1;
			}
			else
			{
				bounds = new RectangleF(0, 0, w, Size.Height);
				bounds.Offset(EditorLocation);
				lineXPos = bounds.Left - 1;
			}
			graphics.FillRectangle(brush, bounds);

			// Ticks are drawn for the regular entries, not the page shown, just outside the strip
			// and centered on the first line of each entry whose connection draws as a line.
			for (int i = 0; i < m_Entries.Count; ++i)
			{
				entry = m_Entries[i];
				if (entry != null && entry.Connection != null && entry.Connection.Type == Connection.DrawType.Line)
				{
					float positionY = entry.EditorLocation.Y + hhh / 2;
					graphics.DrawLine(pen, lineXPos, (positionY - lineHeight / 2), lineXPos, (positionY + lineHeight / 2));
				}
			}
			brush.Dispose();
			pen.Dispose();
		}
		#endregion


		#region Drag&Drop
		/// <summary>
		/// will be called when the mouse cursor enters the drag & drop area of the control
		/// if an integrated chart can be dropped at this control, 
		/// the event handler has to set the right parameter in the ExtendedDragEventArgs
		/// </summary>
		/// <param name="e">drag event arguments</param>
		protected override void OnDragEnter(ExtendedDragEventArgs e)
		{
			IELDiagram sourceChart;
			bool isIntegratedChart = false;
			base.OnDragEnter(e);
			// The default is to refuse. Only data that carries this same editor's chart by
			// reference and a line point string is accepted, as Move, or as Copy with Ctrl held.
			e.Effect = DragDropEffects.None;
			//get source chart
			sourceChart = e.Data.GetData(CommonGlobals.ClipboardFormatChart) as IELDiagram;
			if (sourceChart != null && sourceChart == ParentEditor.LogObject &&
			   e.Data.GetData(CommonGlobals.ClipboardLinePoints) as string != null)
			{
				isIntegratedChart = true;
			}
			if (isIntegratedChart)
			{
				if ((e.Keys & Keys.Control) == 0)
				{
					e.Effect = DragDropEffects.Move;
				}
				else
				{
					e.Effect = DragDropEffects.Copy;
				}
			}
		}


		/// <summary>
		/// will be called when the mouse cursor moves within the drag & drop area of the control
		/// if an integrated chart can be dropped at this control, 
		/// the event handler has to set the right parameter in the ExtendedDragEventArgs
		/// </summary>
		/// <param name="e">drag event arguments</param>
		protected override void OnDragOver(ExtendedDragEventArgs e)
		{
			IELDiagram sourceChart;
			string connectionPointStringData;
			System.Drawing.Point[] returnPoints = null;
			e.Effect = DragDropEffects.None;
			//get source chart
			sourceChart = e.Data.GetData(CommonGlobals.ClipboardFormatChart) as IELDiagram;
			connectionPointStringData = e.Data.GetData(CommonGlobals.ClipboardLinePoints) as string;
			object posObject = e.Data.GetData(CommonGlobals.ClipboardDragConnectionPosition);
			CfcGlobals.DragConnectionPosition conPos;
			// Without a connection position string the method returns with the effect still None,
			// and nothing is visualised. Enum.Parse throws on a name the enum does not define.
			if (posObject is string)
			{
				conPos = (CfcGlobals.DragConnectionPosition)System.Enum.Parse(typeof(CfcGlobals.DragConnectionPosition), (posObject as string));
			}
			else { return; }
			if (connectionPointStringData != null && ParentEditor.LogObject.Equals(sourceChart))
			{
				//restore connection return points
				string[] items = connectionPointStringData.Split(';');
				if (items != null && items.Length > 1)
				{
					returnPoints = new System.Drawing.Point[System.Convert.ToInt32(items[0])];
					int i = 0, j = 1;
					while (i < returnPoints.Length)
					{
						returnPoints[i] = new System.Drawing.Point(
						  System.Convert.ToInt32(items[j]),
						  System.Convert.ToInt32(items[j + 1]));
						i++;
						j += 2;
					}
				}

				if (returnPoints == null)
				{
					returnPoints = new System.Drawing.Point[1];
					returnPoints[0] = new System.Drawing.Point(0, 0);
				}

				//viusalize them	
				ParentEditor.DragOverConnections(e.Location, returnPoints, sourceChart);
				bool ctrl = (e.Keys & Keys.Control) != 0;
				// && binds tighter than ||. Left connections link to the left margin only without
				// Ctrl; right connections link to the right margin whatever the keys.
				if (conPos == CfcGlobals.DragConnectionPosition.Left && Position == CfcGlobals.MarginPosition.Left && !ctrl || // left conns --> left margin
					conPos == CfcGlobals.DragConnectionPosition.Right && Position == CfcGlobals.MarginPosition.Right) // right conns --> right margin
				{
					e.Effect = DragDropEffects.Link;
				}
			}
		}


		/// <summary>
		/// will be called when the mouse cursor leaves the drag & drop area of the control
		/// </summary>
		/// <param name="e">drag event arguments</param>
		protected override void OnDragLeave(System.EventArgs e)
		{
			base.OnDragLeave(e);
		}


		/// <summary>
		/// will be called when a chart should the dropped on the control
		/// </summary>
		/// <param name="e">drag event arguments</param>
		protected override void OnDragDrop(ExtendedDragEventArgs e)
		{
			// The wait cursor is always reset in the finally block, even if the paste throws.
			ParentEditor.SetCursor(EsCursors.Wait);
			try
			{
				IELDiagram sourceChart = e.Data.GetData(CommonGlobals.ClipboardFormatChart) as IELDiagram;
				if (sourceChart != null && sourceChart == ParentEditor.LogObject)
				{
					CfcGlobals.DragConnectionPosition CP;
					switch (Position)
					{
						case CfcGlobals.MarginPosition.Left:
							CP = CfcGlobals.DragConnectionPosition.LeftMargin;
							break;
						case CfcGlobals.MarginPosition.Right:
							CP = CfcGlobals.DragConnectionPosition.RightMargin;
							break;
						default:
							CP = CfcGlobals.DragConnectionPosition.None;
							break;
					}
					// The drop data is tagged with this margin's side before pasting, so the paste
					// can tell where the connections were dropped. The line point data is not
					// checked here.
					e.Data.SetData(CommonGlobals.ClipboardPasteConnectionPosition, CP);
					ParentEditor.ChildDragLeave();
					ParentEditor.Paste(null, e);
					DoDragLeave(e);
					e.Effect = DragDropEffects.None;
				}
			}
			finally
			{
				ParentEditor.ResetCursor();
			}
		}
		#endregion Drag&Drop

		public override ITestObject GetAccessibleObject()
		{
			return new TestMargin(m_ParentEditor as WiringEditor, this);
		}

		protected override object DrawableCustomsObject
		{
			get
			{
				// The graphics attribute key combines page and side: page 2 on the right gives
				// "Margin-2-R".
				string s = "Margin-";
				s += Page.ToString() + "-";
				if (Position == CfcGlobals.MarginPosition.Left)
				{
					s += "L";
				}
				else
				{
					s += "R";
				}
				return ParentEditor.LogObject.GetGraphicsAttributes(s);
			}
		}
	}
}
