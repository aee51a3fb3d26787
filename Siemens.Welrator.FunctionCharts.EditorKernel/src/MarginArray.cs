using System;
using System.Drawing;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using static Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.EditorErrorIds;
using System.Collections.Generic;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
  /// <summary>
  /// MarginArray contains all Margins l/r per Page of the layout.
  /// Calculates and holds helper data (Margins) for routing purposes.
  /// This includes reservation of free space for the wirerouting between charts and free space for
  /// IO elements. The space is reserved inside the Margin for each chart.
  /// </summary>
  internal class MarginArray :List<Margin>, IDisposable
  {
    private WiringEditor m_Editor;
    internal MarginArray(WiringEditor editor)
    {
      m_Editor = editor;
    }

    public void Dispose()
    {
      // Disposing the array also disposes every margin it holds.
      ClearList();
    }

    /// <summary>
    /// ReadOnly
    /// </summary>
    /// <param name="margin"></param>
    public new void Add(Margin margin)
    {
      // The new keyword only hides List.Add. A call made through a List<Margin> reference still
      // adds the margin directly, without the event wiring that AddMargin does.
      throw new EsNotSupportedException(Ids.MethodInvalid, ErrorLevel.Error, true, Editor.Cfc, "MarginArray", "Add", "1", "Add");
    }

    /// <summary>
    /// add instance of margin
    /// (explicit overridable method)
    /// </summary>
    /// <param name="margin"></param>
    public virtual void AddMargin(Margin margin)
    {
      // Each margin's drag bar events are handled for the whole array, so one margin's drag bar
      // changes act on every margin.
      margin.DragBarCreated += DragBarCreated;
      margin.DragBarMoved += DragBarMoved;
      margin.DragBarRemoved += DragBarRemoved;

      base.Add(margin);
    }

    /// <summary>
    /// ReadOnly
    /// </summary>
    /// <param name="margin"></param>
    /// <returns></returns>
    public new bool Remove(Margin margin)
    {
      throw new EsNotSupportedException(Ids.MethodInvalid, ErrorLevel.Error, true, Editor.Cfc, "MarginArray", "Remove", "2", "Remove");
    }

    /// <summary>
    /// ReadOnly
    /// </summary>
    public new void Clear()
    {
      throw new EsNotSupportedException(Ids.MethodInvalid, ErrorLevel.Error, true, Editor.Cfc, "MarginArray", "Clear", "3", "Clear");
    }

    /// <summary>
    /// Clear List and releases contained margins
    /// (explicit overridable method).
    /// </summary>
    public virtual void ClearList()
    {
      // Each margin is disposed before the list is emptied. Clearing the list does not release the
      // margins.
      for (int i = 0; i < Count; i++)
      {
        this[i].Dispose();
      }

      base.Clear();
    }

    /// <summary>
    /// Stores a connection in specified position.
    /// Only connections needs to be stored in margins, i.e. margin locations
    /// are occupied by outmost endpoint of connection (margin connection). The other
    /// end of connection is related to a LE in a page, with specified x-coordinate.
    /// By definition, a connection is only represented in ONE page/margin.
    /// </summary>
    /// <param name="connection">containing margin connection</param>
    /// <param name="marginPosition">Left or Right margin</param>
    /// <param name="location">point occupied (x used)</param>
    public void SetElement(Connection connection, CfcGlobals.MarginPosition marginPosition, Point location)
    {
      Margin margin = null;
      int index = -1;

      // get page for calculation on margin
      int pageId = GetPage(location);

      for (int i=0;i<Count;i++)
      {
        margin = this[i];
        if ((pageId == margin.Page) && (marginPosition == margin.Position))
        {
          // calculate index for margin
          // The calculation of the margin entry index within the left or right margin
          // is performed by the corresponding margin object.
          index = margin.GetIndexFromRasterPosition(location.Y);
          break;
        }
      }

      // When no margin matches the page and side, index stays -1 and nothing is stored, even
      // though margin still holds the last margin scanned.
      if (margin != null && index >= 0)
      {
        // store connection in special margin
        margin.OccupyEntry(index, connection);
      }
    }

    /// <summary>
    /// Stores a connection in the overflow entries of a margin.
    /// Only a margin connection needs to be stored in a margin.
    /// </summary>
    /// <param name="connection">segments are occupied using connection.</param>
    /// <param name="marginPosition">Left or Right margin</param>
    /// <param name="location">point occupied (x used)</param>
    public void SetOverflowElement(Connection connection, CfcGlobals.MarginPosition marginPosition, Point location)
    {
      Margin margin = null;

      // get page for calculation on margin
      int pageId = GetPage(location);

      // If no margin matches the page and side, the connection is not stored anywhere.
      for (int i = 0; i < Count; i++)
      {
        margin = this[i];
        if ((pageId == margin.Page) && (marginPosition == margin.Position))
        {
          // store connection in overflow entry
          margin.OccupyOverflowEntry(connection);
          break;
        }
      }
    }

    /// <summary>
    /// Refresh margins to ensure correct position after scrolling.
    /// CONNECTIONS ARE NOT AFFECTED BY THIS.
    /// Scrolling (horizontal, i.e. from left to right at least) affects the layout only (and not the wiring),
    /// because margin connections are automatically re-calculated with each redraw.
    /// </summary>
    public void Refresh()
    {
      foreach (Margin margin in this)
      {
        margin.UpdateScroll();
      }
    }

    /// <summary>
    /// Calculate page number from location.
    /// </summary>
    /// <param name="point"></param>
    /// <returns></returns>
    private int GetPage(Point point)
    {
      // Page numbers run row by row across the layout. For example, with PageHeight 800, PageWidth
      // 600 and 3 columns, the point (1300, 900) gives row 1 and column 2, which is page 1*3+2 =
      // 5. A PageHeight or PageWidth of zero throws DivideByZeroException.
      int rows = point.Y / m_Editor.LogObject.PageHeight;
      int columns = point.X / m_Editor.LogObject.PageWidth;
      return (rows * m_Editor.LogObject.Columns) + columns;
    }

    /// <summary>
    /// Get handles to left and right margin of specified page.
    /// </summary>
    /// <param name="page">specified page</param>
    /// <param name="leftMargin">left margin of page</param>
    /// <param name="rightMargin">right margin of page</param>
    public void GetMarginsOfPage(int page, out Margin leftMargin, out Margin rightMargin)
    {
      leftMargin = null;
      rightMargin = null;

      foreach (Margin margin in this)
      {
        if (margin.Page == page)
        {
          if (margin.Position == CfcGlobals.MarginPosition.Left)
            leftMargin = margin;
          else
            rightMargin = margin;

          // both margins found
          if (leftMargin != null && rightMargin != null)
            break;
        }
      }
    }

    /// <summary>
    /// Remove entries in margins if connectors are removed.
    /// </summary>
    public void RemoveAllEntries()
    {
      foreach (Margin margin in this)
      {
        margin.RemoveAllEntries();
      }
    }

    /// <summary>
    /// Find entry 
    /// </summary>
    /// <param name="searchObj"></param>
    /// <returns></returns>
    internal MarginEntry FindEntry(IELConnector searchObj)
    {
      MarginEntry foundEntry = null;

      // All margins are searched, and a later match replaces an earlier one. The break statements
      // only leave the current entry list.
      foreach (Margin margin in this)
      {
        // find in normal entries first
        foreach( MarginEntry entry in margin.Entries)
        {
          if (entry.ContainsConnector(searchObj))
          {
            foundEntry = entry;
            break;
          }
        }
        // find in overflow entries then
        foreach (MarginEntry entry in margin.OverflowEntries)
        {
          if (entry.ContainsConnector(searchObj))
          {
            foundEntry = entry;
            break;
          }
        }
      }

      return foundEntry;
    }



    /// <summary>
    /// Margin.DragBarCreated Handler.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void DragBarCreated(object sender, EventArgs e)
    {
      // Create list of DragBarParams
      List<DragBarParams> dragBarParams = new List<DragBarParams>();
      // The column number is the margin's index in this list, so the order in which margins were
      // added decides which column each drag bar gets.
      int column = 0;
      foreach (Margin margin in this)
      {
        dragBarParams.Add(margin.GetDragBarParams(column++));
      }

      // This method creates the dragbars - one for each column.
      // Create a bar using application
      List<IDragBar> dragBars = m_Editor.App.GetDragBars(dragBarParams);
      // A null result leaves every margin without a drag bar.
      if (dragBars != null)
      {
        foreach (IDragBar dragBar in dragBars)
        {
          // add to related margin
          ((Margin)(dragBar.Margin)).SetDragBar(dragBar);
        }
      }
      
    }

    /// <summary>
    /// Margin.DragBarMoved Handler.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void DragBarMoved(object sender, DragBarMovedEventArgs e)
    {
      // The same size is applied to every margin, not only to the sender, so all margins keep one
      // common width.
      foreach (Margin margin in this)
      {
        margin.MoveDragBar(e.Size);
      }
    }

    /// <summary>
    /// Margin.DragBarRemoved Handler.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void DragBarRemoved(object sender, EventArgs e)
    {
      foreach (Margin margin in this)
      {
        margin.RemoveDragBar();
      }
    }

    /// <summary>
    /// Used to initialize margin and columns width after construction of engineering system.
    /// </summary>
    /// <param name="left"></param>
    /// <param name="right"></param>
    internal void SizeChanged(int left, int right)
    {
      foreach (Margin margin in this)
      {
        // Margins are resized first, because the control placement, connection start points and
        // rerouting below all depend on the new margin sizes.
        margin.SizeChanged(left, right);
      }

      // set location of both out of view ios
      m_Editor.AutoplaceControls();

      // set connection start point which were not initialized due to missing margin sizes
      m_Editor.InitConnections();
      
      // reroute invalid connections
      m_Editor.Router.Invalidate();
    }


  }
}
