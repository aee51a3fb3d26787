#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
  /// <summary>
  /// The ExtendedDragEventArgs class contains information about drag events.
  /// </summary>
  public class ExtendedDragEventArgs : EventArgs
  {
    private DragDropEffects m_AllowedEffects;
    private IDataObject m_Data;
    private DragDropEffects m_Effect;
    private int m_KeyState;
    private Point m_Location;
    private Keys m_Keys;


    /// <summary>
    /// Returns the allowed drag drop effects for the drag.
    /// </summary>
    public DragDropEffects AllowedEffect
    {
      get
      {
        return m_AllowedEffects;
      }
    }

    /// <summary>
    /// Returns the data associated with the drop.
    /// </summary>
    public IDataObject Data
    {
      get
      {
        return m_Data;
      }
    }

    /// <summary>
    /// Provides the effects of a drag-and-drop operation to the drag source and gets or sets the target drop effect in a drag-and-drop operation.
    /// </summary>
    public DragDropEffects Effect
    {
      get
      {
        return m_Effect;
      }
      // Effect is the only writable value. Nothing here checks it against AllowedEffect.
      set
      {
        m_Effect = value;
      }
    }

    /// <summary>
    /// Returns the current state of the <b>Shift</b>, <b>Ctrl</b>, and <b>Alt</b> keys, as well as the state of the mouse buttons.
    /// </summary>
    public int KeyState
    {
      get
      {
        // These are the raw key and mouse state flags as Windows Forms delivers them. Keys holds
        // the separately supplied key value.
        return m_KeyState;
      }
    }
    public int X
    {
      get
      {
        return m_Location.X;
      }
    }
    public int Y
    {
      get
      {
        return m_Location.Y;
      }
    }
    /// <summary>
    /// Provides the point in the screen location where the drop event occured .
    /// </summary>
    public Point Location
    {
      get
      {
        return m_Location;
      }
    }
    public Keys Keys
    {
      get
      {
        return m_Keys;
      }
    }

    /// <summary>
    /// Copy constructor
    /// </summary>
    /// <param name="e">The data to copy</param>
    /// <param name="pt">the actual cursor location</param>
    /// <param name="keys">The pressed keys</param>
    public ExtendedDragEventArgs(DragEventArgs e, Point pt, Keys keys)
      : this(pt.X, pt.Y, e.AllowedEffect, e.Data, e.Effect, e.KeyState, keys)
    {
    }

    /// <summary>
    /// Complete constructor
    /// </summary>
    /// <param name="x">The X location</param>
    /// <param name="y">The Y location</param>
    /// <param name="allowedEffects">The allowed <see cref="DragDropEffects"/></param>
    /// <param name="data">The <see cref="IDataObject"/> that stores the data</param>
    /// <param name="effect">The actual <see cref="DragDropEffects"/></param>
    /// <param name="keyState">The status of the keys</param>
    /// <param name="keys">The pressed keys</param>
    public ExtendedDragEventArgs(int x, int y, DragDropEffects allowedEffects, System.Windows.Forms.IDataObject data, DragDropEffects effect, int keyState, Keys keys)
    {
      // The copy constructor takes the position from pt, not from the DragEventArgs, which reports
      // screen coordinates. The caller therefore chooses the coordinate space.
      m_Location = new Point(x, y);
      m_AllowedEffects = allowedEffects;
      m_Data = data;
      m_Effect = effect;
      m_KeyState = keyState;
      m_Keys = keys;
    }

    /// <summary>
    /// sets the zoom
    /// </summary>
    /// <param name="zoomFactor">scale factor</param>
    internal void SetZoom(float zoomFactor)
    {
      // This works as in ExtendedMouseEventArgs. The position is divided by the zoom and
      // truncated, so (90, 45) at zoom 1.5 becomes (60, 30).
      m_Location = new Point((int)(m_Location.X / zoomFactor), (int)(m_Location.Y / zoomFactor));
    }

    /// <summary>
    /// Reset keys 
    /// </summary>
    internal void ResetKeys()
    {
      // Only Keys is cleared. KeyState keeps its flags.
      m_Keys = Keys.None;
    }
  }
}
