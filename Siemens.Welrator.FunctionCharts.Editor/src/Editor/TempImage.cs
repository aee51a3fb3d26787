/*
 * Keeps a bitmap of the visible area for EsEditorView's paint path. SetImage renders it through
 * the view's DrawToBitmap, and DrawImage paints it at the scroll offset when the kernel draws
 * nothing. A timer tick disposes the bitmap, and DrawImage then does nothing until SetImage runs
 * again. ReentranceTimerData carries the callback and object that PreventReentrance stores on a
 * timer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Editor
{
  partial class EsEditorView
  {
    #region TempImage
    /// <summary>
    /// Snapshot of the last drawn visible area, discarded 2 s after the last save or draw.
    /// </summary>
    class TempImage : IDisposable
    {
      private Image m_Image;
      private bool m_IsValid;
      private Timer m_Timer;
      private bool m_Drawing;

      public TempImage()
      {
        m_Image = null;
        m_IsValid = false;

        m_Timer = new Timer();
        m_Timer.Interval = 2000;
        m_Timer.Tick += Timer_Tick;

        m_Drawing = false;
      }

      public void Dispose()
      {
        m_Timer.Dispose();
        m_Timer = null;

        if (m_Image != null)
        {
          m_Image.Dispose();
        }
        m_Image = null;
        m_IsValid = false;
      }

      internal void SetImage(EsEditorView view, Rectangle rectangle)
      {
        // DrawToBitmap repaints through DoPaint, which calls SaveLastImage again; m_Drawing makes
        // that nested call return. m_Timer is null after Dispose.
        if (m_Drawing)
          return;

        if (m_Timer == null)
          return;

        m_Timer.Stop();
        m_Drawing = true;

        if (m_Image != null)
        {
          m_Image.Dispose();
        }
        m_Image = view.DrawToBitmap(rectangle, false);
        // DrawImage checks this flag. Only Timer_Tick or Dispose sets it back to false.
        m_IsValid = true;

        m_Timer.Start();
        m_Drawing = false;
      }

      public void DrawImage(Graphics g, int x, int y)
      {
        if (!m_IsValid)
          return;

        // The timer is stopped during the draw and restarted afterwards, so the expiry countdown
        // starts again once the draw ends.
        m_Timer.Stop();
        m_Drawing = true;

        g.DrawImage(m_Image, x, y);

        m_Drawing = false;
        m_Timer.Start();
      }

      void Timer_Tick(object sender, EventArgs e)
      {
        // Stopping the timer here makes each expiry fire only once. Only SetImage or DrawImage
        // starts it again.
        m_Timer.Stop();
        if (m_Image != null)
        {
          m_Image.Dispose();
          m_Image = null;
          m_IsValid = false;
        }
      }
    }
    #endregion

    /// <summary>
    /// PreventReentrance stores this in a timer's Tag, and ReentranceTimerTick unboxes it. Each
    /// call stores a new boxed copy, which replaces the pending callback.
    /// </summary>
    struct ReentranceTimerData
    {
      public ReentranceCallback Callback;
      public Object Object;
    }
  }
}
