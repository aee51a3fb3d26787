/*
 * Keeps the editor's list of drawable Connection parts in step with a connection collection,
 * building one or two parts per logical connection and registering each part with the router's
 * connection list. When event handling is on, the constructor subscribes to the collection's
 * change event, added and removed hints are applied one at a time, and Dispose unsubscribes.
 * InitConnections rebuilds everything, but only when PrepareRouting runs with InitBeforeRouting
 * set, and it starts over if the collection reports a change during the rebuild. Draw paints in
 * layered passes, and MouseMove updates hover state, the cursor and the online value display.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
	using System.Drawing;

	internal class ConnectionArray : List<Connection>, IDisposable
	{
		#region additional enum
		/// <summary>
		/// None means change events are handled normally. Listen means an InitConnections rebuild
		/// is running, so an incoming event only marks Modified. Modified makes the rebuild loop
		/// run again.
		/// </summary>
		protected enum NotifyState
		{
			None,
			Listen,
			Modified,
		};
		#endregion

		#region private members
		private WiringEditor m_Editor;
		/// <summary>
		/// Handed out by NextConnectionNumber; it starts at 1 and is set again by InitConnections
		/// and ResetNextConnectionNumber.
		/// </summary>
		private int m_NextConnectionNumber;
		private IELCollection m_Connections;
		/// <summary>
		/// Starts true; Draw paints nothing while it is set.
		/// </summary>
		private bool m_Invalid;
		private bool m_UseEventHandler;
		private NotifyState m_ConnectionState;
		/// <summary>
		/// When true, the array holds deleted connections and Draw paints every entry in one pass
		/// in the deleted style.
		/// </summary>
		private bool m_DeletedConnections;
		/// <summary>
		/// Remembers that MouseMove set the connection cursor, so the cursor is reset only once
		/// after the pointer leaves a drag end.
		/// </summary>
		private bool m_ConnectionCursorSet;
		private bool m_InitBeforeRouting = false;
		#endregion

		#region public members
		public int NextConnectionNumber
		{
			get
			{
				// Post-increment returns the current value and then advances, so reads after a
				// reset give 1, 2, 3 and so on.
				return (m_NextConnectionNumber++);
			}
		}
		public WiringEditor Editor
		{
			get { return m_Editor; }
		}
		public IELCollection Collection
		{
			get { return m_Connections; }
		}
		public bool Invalid
		{
			get { return m_Invalid; }
			set { m_Invalid = value; }
		}
		public bool InitBeforeRouting
		{
			set { m_InitBeforeRouting = value; }
		}
		#endregion

		/// <summary>
		/// The list is preallocated to the collection's estimated size, so collection must not be
		/// null.
		/// </summary>
		public ConnectionArray(WiringEditor editor, IELCollection collection, bool useEventHandler, bool deletedConnections)
			: base(collection.EstimatedSize)
		{
			m_NextConnectionNumber = 1;
			m_Editor = editor;
			m_Connections = collection;
			m_DeletedConnections = deletedConnections;
			m_Invalid = true;
			m_UseEventHandler = useEventHandler;
			m_ConnectionState = NotifyState.None;
			m_ConnectionCursorSet = false;
			if (m_UseEventHandler)
			{
				m_Connections.CollectionChangedEvent += new EventHandler<CollectionChangedEventArgs>(this.CollectionChangedEvent);
			}
		}
		#region IDisposable Members
		/// <summary>
		/// Unsubscribes first so no change event arrives while the collection and the parts are
		/// being disposed; the collection is disposed here too, so this array owns it.
		/// </summary>
		public void Dispose()
		{
			if (m_UseEventHandler)
			{
				m_Connections.CollectionChangedEvent -= new EventHandler<CollectionChangedEventArgs>(this.CollectionChangedEvent);
			}
			m_Connections.Dispose();
			Clear();
		}
		#endregion

		#region init / reset / init routing
		/// <summary>
		/// Each part is removed without updating the control and then disposed. This method hides
		/// List.Clear rather than overriding it, so a call through a List&lt;Connection&gt;
		/// reference skips this disposal.
		/// </summary>
		public void Clear()
		{
			foreach (Connection conn in this)
			{
				conn.Remove(false); // don't update control (would raise strange events)
				conn.Dispose();
			}
			base.Clear();
		}
		internal void PrepareRouting()
		{
			// The flag is cleared in both branches, so a later PrepareRouting rebuilds only if
			// InitBeforeRouting is set again.
			if (m_InitBeforeRouting)
			{
				InitConnections(m_Editor.Router.Connections);
			}
			m_InitBeforeRouting = false;
		}
		private void InitConnections(RouterConnections routerConnections)
		{
			m_ConnectionState = NotifyState.Modified;
			// Each pass sets Listen; if a change event arrives during the pass, it sets Modified
			// and the whole list, the margins and the router list are rebuilt again from scratch.
			while (m_ConnectionState == NotifyState.Modified)
			{
				m_ConnectionState = NotifyState.Listen;
				m_NextConnectionNumber = 1;
				Clear();								// remove all entries
				m_Editor.Margins.RemoveAllEntries();	// remove all margin entries
				routerConnections.Clear();				// clear router connection array as well
				foreach (IELConnection conn in m_Connections)
				{
					// AddConnection returns false only when neither end is found; such a
					// connection is disposed here.
					if ((conn != null) && (!AddConnection(conn, routerConnections, -1, false)))
					{
						conn.Dispose();
					}
				}
			}
			m_ConnectionState = NotifyState.None;
		}
		internal void ResetNumbersForRouting()
		{
			ResetNextConnectionNumber();

			foreach (Connection conn in this)
			{
				conn.ResetLinkConnections();
			}
		}
		/// <summary>
		/// Makes the next number one above the highest ConnectorNumber in use; for example, numbers
		/// 1, 4 and 2 give 5, and an empty list gives 1.
		/// </summary>
		private void ResetNextConnectionNumber()
		{
			m_NextConnectionNumber = 1;

			foreach (Connection conn in this)
			{
				if (conn.ConnectorNumber >= m_NextConnectionNumber)
				{
					m_NextConnectionNumber = conn.ConnectorNumber + 1;
				}
			}
		}
		#endregion

		#region modifying
		/// <summary>
		/// Returns false, after marking the connection invisible, only when neither end is found.
		/// One found end gives a single part with a margin on the missing side. Two ends on the
		/// same page give one part, and two ends on different pages give two linked margin parts.
		/// An index of -1 appends.
		/// </summary>
		public bool AddConnection(IELConnection connection, RouterConnections routerConnections, int index, bool autoplace)
		{
			Connection newConnection = null;
			Connection newRightConnection;
			IELObject rightObject;
			WEElement leftElement;
			WEElement rightElement;
			int leftPageNumber = 0;
			int rightPageNumber = 0;

			IELConnector leftObject = connection.GetLeftConnector();
			rightObject = connection.GetRightConnector();
			bool leftMarginEntry;
			leftElement = WEElement.FindObject(leftObject, m_Editor.Connectors, out leftMarginEntry);
			bool rightMarginEntry;
			rightElement = WEElement.FindObject(rightObject, m_Editor.Connectors, out rightMarginEntry);
			// In margin modes an end found only as a margin entry is treated as missing, so that
			// side becomes a margin.
			if (m_Editor.LogObject.MarginMode != CfcGlobals.MarginMode.WithoutMargins)
			{
				if (leftMarginEntry)
					leftElement = null;
				if (rightMarginEntry)
					rightElement = null;
			}
			if (leftElement == null)
			{
				if (rightElement == null)
				{
					// no element / condition found
					connection.VisibilityChanged(false);
					return false;
				}
				else
				{
					// right element found:
					// we are left invisible !
					// (must be an existing object)
					newConnection = new Connection(connection, this, rightElement, CfcGlobals.MarginPosition.Left);
					routerConnections.AddConnection(newConnection, index);
					AddConnection(newConnection, index);
				}
			}
			if (rightElement == null)
			{
				// we are right invisible ! 
				// (must be an existing object)
				newConnection = new Connection(connection, this, leftElement, CfcGlobals.MarginPosition.Right);
				routerConnections.AddConnection(newConnection, index);
				AddConnection(newConnection, index);
			}
			// found both branches
			if ((leftElement != null) && (rightElement != null))
			{
				if (m_Editor.LogObject.MarginMode != CfcGlobals.MarginMode.WithoutMargins)
				{
					// calc page position
					leftPageNumber = leftElement.VisibleEditorRasterLocation.X / m_Editor.LogObject.PageWidth;
					rightPageNumber = rightElement.VisibleEditorRasterLocation.X / m_Editor.LogObject.PageWidth;

					// Only when both ends share a page column is the page row compared, using Y
					// and PageHeight.
					if (leftPageNumber == rightPageNumber)
					{
						leftPageNumber = leftElement.VisibleEditorRasterLocation.Y / m_Editor.LogObject.PageHeight;
						rightPageNumber = rightElement.VisibleEditorRasterLocation.Y / m_Editor.LogObject.PageHeight;
					}
				}

				// add connection
				// has this connection to be splited?
				if (leftPageNumber == rightPageNumber)
				{
					newConnection = new Connection(connection, this, leftElement, rightElement);
					routerConnections.AddConnection(newConnection, index);
					AddConnection(newConnection, index);
					// Autoplacement runs only for unsplit connections, and the left end is tried
					// before the right.
					if (autoplace)
					{
						if (newConnection.LeftType == Connection.ConnectorType.Connector)
						{
							Editor.AutoplaceConnector(newConnection.LeftPara, newConnection, newConnection.RightPara);
						}
						else if (newConnection.RightType == Connection.ConnectorType.Connector)
						{
							Editor.AutoplaceConnector(newConnection.RightPara, newConnection, newConnection.LeftPara);
						}
					}
				}
				else
				{
					newConnection = new Connection(connection, this, leftElement, CfcGlobals.MarginPosition.Right);
					routerConnections.AddConnection(newConnection, index);
					AddConnection(newConnection, index);
					newRightConnection = new Connection(connection, this, rightElement, CfcGlobals.MarginPosition.Left);
					routerConnections.AddConnection(newRightConnection, index);
					AddConnection(newRightConnection, index);
					// Each half points to the other so that code working on one part can reach its
					// partner.
					newConnection.OtherPart = newRightConnection;
					newRightConnection.OtherPart = newConnection;
				}
			}
			connection.VisibilityChanged(true);
			return true;
		}
		private void AddConnection(Connection connection, int index)
		{
			// A negative or too large index appends; an index equal to Count inserts at the end,
			// which has the same effect.
			if ((index < 0) || (index > Count))
			{
				Add(connection);
				return;
			}
			Insert(index, connection);
		}

		/// <summary>
		/// Every part whose LogObject equals conn is removed, so both halves of a split connection
		/// go. The i-- keeps the loop on the element that moved into the freed slot, and selected
		/// parts leave the selection first.
		/// </summary>
		public void RemoveConnection(IELConnection conn, bool updateControl)
		{
			Connection aktConn = null;
			for (int i = 0; i < Count; i++)
			{
				if (this[i].LogObject.Equals(conn))
				{
					aktConn = this[i];
					if (aktConn.Selected)
					{
						m_Editor.SelectionHandler.RemoveDeletedObject(aktConn);
					}
					aktConn.Remove(updateControl);
					aktConn.Dispose();
					this.RemoveAt(i--);
				}
			}
		}
		#endregion

		#region lookup
		/// <summary>
		/// Strips a two-character "LH" prefix or otherwise one leading character, then parses the
		/// rest as the Id; for example, "LH12" gives 12 and "C7" gives 7. Text that fails to parse,
		/// or a negative value, returns null, as does an Id that matches no part.
		/// </summary>
		internal ISelectableObject FindObject(string identifier)
		{
			int myId = -1;
			ISelectableObject retVal = null;

			try
			{
				if (identifier.StartsWith("LH"))
				{
					myId = Convert.ToInt32(identifier.Substring(2));
				}
				else
				{
					myId = Convert.ToInt32(identifier.Substring(1));
				}
			}
			catch (System.FormatException) { }
			catch (System.OverflowException) { }

			if (myId < 0)
			{
				return retVal;
			}

			foreach (Connection element in this)
			{
				if (element.Id == myId)
				{
					retVal = element;
					break;
				}
			}
			return retVal;
		}
		#endregion

		#region drawing
		/// <summary>
		/// Later passes paint over earlier ones. Hover drag markers come first, then plain lines,
		/// then selected or hovered lines, then plain non-line parts, and last the highlighted
		/// non-line parts, so these end up on top.
		/// </summary>
		public void Draw(IGraphics graphics, bool dragCopy)
		{
			if (Invalid)
				return;

			if (m_DeletedConnections)
			{
				for (int i = 0; i < Count; i++)
				{
					Connection deletedConnection = this[i];
					deletedConnection.Draw(graphics, true, dragCopy);
				}
				return;
			}
			for (int i = 0; i < Count; i++)
			{
				Connection hoverConnection = this[i];
				if (hoverConnection.MouseHover != Connection.HitTestResult.NoHit)
				{
					hoverConnection.DrawDragHover(graphics);
				}
			}
			for (int i = 0; i < Count; i++)
			{
				Connection plainLine = this[i];
				if ((!plainLine.Selected) && (plainLine.MouseHover == Connection.HitTestResult.NoHit))
				{
					if (plainLine.Type == Connection.DrawType.Line)
					{
						plainLine.Draw(graphics, m_DeletedConnections, dragCopy);
					}
				}
			}
			for (int i = 0; i < Count; i++)
			{
				Connection highlightedLine = this[i];
				if (highlightedLine.Selected || (highlightedLine.MouseHover != Connection.HitTestResult.NoHit))
				{
					if (highlightedLine.Type == Connection.DrawType.Line)
					{
						highlightedLine.Draw(graphics, m_DeletedConnections, dragCopy);
					}
				}
			}
			for (int i = 0; i < Count; i++)
			{
				Connection plainOther = this[i];
				if ((!plainOther.Selected) && (plainOther.MouseHover == Connection.HitTestResult.NoHit))
				{
					if (plainOther.Type != Connection.DrawType.Line)
					{
						plainOther.Draw(graphics, m_DeletedConnections, dragCopy);
					}
				}
			}
			for (int i = 0; i < Count; i++)
			{
				Connection highlightedOther = this[i];
				if (highlightedOther.Selected || (highlightedOther.MouseHover != Connection.HitTestResult.NoHit))
				{
					if (highlightedOther.Type != Connection.DrawType.Line)
					{
						highlightedOther.Draw(graphics, m_DeletedConnections, dragCopy);
					}
				}
			}
		}
		#endregion

		#region mouse
		/// <summary>
		/// Hit-tests every part and stores the result as its hover state. The first part that is
		/// hit supplies the online value shown when the editor is online. Returns true when a drag
		/// end is under the point, even if connect mode stopped the cursor from changing.
		/// </summary>
		public bool MouseMove(Point rasterPoint)
		{

			bool showConnectionCursor = false;
			Connection dragHoverConnection = null;
			foreach (Connection conn in this)
			{
				conn.MouseHover = conn.HitTest(rasterPoint);
				if (conn.MouseHover != Connection.HitTestResult.NoHit)
				{
					if (dragHoverConnection == null)
					{
						dragHoverConnection = conn;
					}
					if ((conn.MouseHover == Connection.HitTestResult.DragLeft) ||
						(conn.MouseHover == Connection.HitTestResult.DragRight))
					{
						showConnectionCursor = true;
					}
				}
			}
			if (showConnectionCursor && (!this.Editor.ConnectModeEnabled))
			{
				m_Editor.SetCursor(EsCursors.Connection);
				m_ConnectionCursorSet = true;
			}
			else if (m_ConnectionCursorSet)
			{
				m_Editor.ResetCursor();
				m_ConnectionCursorSet = false;
			}

			if (dragHoverConnection != null)
			{
				if (m_Editor.Online)
				{
					Rectangle screenRect = Raster.RasterToScreen(dragHoverConnection.GetContainingRectangle(rasterPoint));
					this.Editor.App.ShowOnlineValue(dragHoverConnection.LogObject, screenRect);
				}
			}
			return showConnectionCursor;
		}

		internal void UpdateToolTipRectangles(out IList<Rectangle> rects)
		{
			// A fresh list is filled by each part appending its own rectangles through the ref
			// parameter.
			rects = new List<System.Drawing.Rectangle>(); 
			foreach (Connection conn in this)
			{
				conn.UpdateTooltipRectangles(ref rects);
			}
		}
		#endregion
		internal void VisibilityChanged(bool visible)
		{
			foreach (Connection conn in this)
			{
				conn.VisibilityChanged(visible);
			}
		}

		#region receive events
		/// <summary>
		/// A single selected connector is captured before any change is applied and passed to the
		/// router so it can be taken into account when connections are invalidated.
		/// </summary>
		void CollectionChangedEvent(object sender, CollectionChangedEventArgs e)
		{
			CollectionChangedEventArgs.CollectionEvent itemEvent;
			Router router;
			ISelectableObject selectionObject = null;

			if ((m_Editor.SelectionHandler.Count == 1) && (m_Editor.SelectionHandler[0].BLObject is IELConnector))
			{
				selectionObject = m_Editor.SelectionHandler[0];
			}

			m_Editor.SetCursor(EsCursors.Wait);
			// During a rebuild the event only flags Modified; InitConnections then rebuilds again
			// instead of handling the hints one by one.
			if (m_ConnectionState == NotifyState.Listen)
			{
				m_ConnectionState = NotifyState.Modified;
				return;
			}
			router = m_Editor.Router;

			// With hints, added items are appended with autoplacement and removed items are taken
			// out with a control update; other reasons are ignored. Without hints, the router is
			// only invalidated.
			if (e.HasHints)
			{
				IEnumerator arrayEnum;
				arrayEnum = e.Hints.GetEnumerator();
				while (arrayEnum.MoveNext())
				{
					itemEvent = (CollectionChangedEventArgs.CollectionEvent)arrayEnum.Current;
					switch (itemEvent.Reason)
					{
						case CollectionChangedEventArgs.Reason.Added:
							{
								AddConnection(itemEvent.Object as IELConnection, router.Connections, -1, true);
								router.InvalidateConnections(selectionObject);
							}
							break;
						case CollectionChangedEventArgs.Reason.Removed:
							{
								RemoveConnection(itemEvent.Object as IELConnection, true);
								router.InvalidateConnections(selectionObject);
							}
							break;
					}
				}
			}
			else
			{
				router.InvalidateConnections(selectionObject);
			}
			m_Editor.ResetCursor();
		}
		#endregion
	}
}
