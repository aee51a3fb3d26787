#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{
  /// <summary>
  /// Class for Mouse Eventhandling
  /// </summary>
  public class ExtendedMouseEventArgs : EventArgs
  {
    private bool m_Handled;
    private MouseButtons m_Buttons;
    private int m_Clicks;
    private int m_Delta;
    private Point m_Location;
    private Keys m_Keys;


    /// <summary>
    /// Test/set MouseEvent handled. 
    /// </summary>
    /// <remarks>
    /// If handled no further actions will be performed within MouseEvent.
    /// Usually within subclasses MouseEvents will be handled
    /// Handled flag will be set to true to deactivate outing MouseEvents
    /// </remarks>
    public bool Handled
    {
      get
      {
        return m_Handled;
      }
      set
      {
        m_Handled = value;
      }
    }
    public MouseButtons Button
    {
      get
      {
        return m_Buttons;
      }
    }
    public int Clicks
    {
      get
      {
        return m_Clicks;
      }
    }
    public int Delta
    {
      get
      {
        return m_Delta;
      }
    }
    public Point Location
    {
      get
      {
        return m_Location;
      }
    }
    /// <summary>
    /// X and Y read Location, so they reflect any earlier SetZoom.
    /// </summary>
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
    public Keys Keys
    {
      get
      {
        return m_Keys;
      }
    }

    /// <summary>
    /// Button, clicks, position and wheel delta are copied from the Windows Forms event. The keys
    /// are supplied separately.
    /// </summary>
    public ExtendedMouseEventArgs(MouseEventArgs e, Keys keys)
      : this(e.Button, e.Clicks, e.X, e.Y, e.Delta, keys)
    {

    }

    public ExtendedMouseEventArgs(MouseButtons button, int clicks, int x, int y, int delta, Keys keys)
    {
      // Every new event starts unhandled until a handler sets Handled.
      m_Handled = false;
      m_Buttons = button;
      m_Clicks = clicks;
      m_Location = new Point(x, y);
      m_Delta = delta;
      m_Keys = keys;
    }

    /// <summary>
    /// sets the zoom
    /// </summary>
    /// <param name="zoomFactor">scale factor</param>
    internal void SetZoom(float zoomFactor)
    {
      // This converts the position from zoomed to unzoomed coordinates by dividing and truncating
      // toward zero. For example, (150, 75) at zoom 1.5 becomes (100, 50). Calling it twice
      // divides twice.
      m_Location = new Point((int)(m_Location.X / zoomFactor), (int)(m_Location.Y / zoomFactor));
    }

    /// <summary>
    /// Reset keys 
    /// </summary>
    internal void ResetKeys()
    {
      // Only Keys is cleared. Button and Clicks keep their values.
      m_Keys = Keys.None;
    }
  }
}
