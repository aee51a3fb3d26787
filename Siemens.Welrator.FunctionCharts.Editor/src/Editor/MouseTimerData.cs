/*
 * Timer-driven helpers nested in the editor view. MouseTimerData holds raw mouse events in a queue
 * for the system double-click time, so a second press near the first is reported as one double
 * click instead of two presses. A real move, a timer tick, leaving the view or a new press sends
 * the queue on in order. VisibilityTimerData reports a change at once and again 50 ms after the
 * last request. SelectionTimerData keeps only the latest selection and reports it 100 ms after the
 * last request.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Editor
{
  partial class EsEditorView
  {
    #region MouseTimerData
    private class MouseTimerData : IDisposable
    {
      private EsEditorView m_View;
      private Queue<Event> m_Events;
      private Timer m_Timer;
      /// <summary>
      /// Last location seen by MouseDown or MouseMove, reset to (-1, -1) by MouseUp. A move to the
      /// same point is ignored.
      /// </summary>
      private Point m_MovePoint;

      enum Action
      {
        Down,
        Move,
        Up,
        DoubleClick,
      }

      struct Event
      {
        public Action Action;
        public MouseEventArgs EventArgs;
      }

      public MouseTimerData(EsEditorView view)
      {
        m_View = view;
        m_Events = new Queue<Event>();
        // The timer runs from construction, and each tick sends whatever is queued. Insert
        // restarts it, so queued events wait one double-click interval after the latest one.
        m_Timer = new Timer();
        m_Timer.Interval = SystemInformation.DoubleClickTime;
        m_Timer.Start();
        m_Timer.Tick += Timer_Tick;

        m_MovePoint = new Point(-1, -1);
      }

      #region IDisposable Members

      public void Dispose()
      {
        m_Timer.Stop();
        m_Timer.Dispose();
      }

      #endregion

      private void Timer_Tick(object sender, EventArgs e)
      {
        while (m_Events.Count > 0)
        {
          Event ev = m_Events.Dequeue();
          DispatchEvent(ev);
        }
      }

      void DispatchEvent(Event eve)
      {
        switch (eve.Action)
        {
          case Action.Down:
            m_View.DoMouseDown(eve.EventArgs);
            break;
          case Action.Move:
            m_View.DoMouseMove(eve.EventArgs);
            break;
          case Action.Up:
            m_View.DoMouseUp(eve.EventArgs);
            break;
        }
      }

      /// <summary>
      /// Sends the queue in order, except when an earlier queued press lies within the double-click
      /// size of this one. In that case that press, and any release after it, are dropped and
      /// DoDoubleClick takes the place of this press. For example, down at (100,100), up, then down
      /// at (102,101) with a 4x4 size gives one double click. Otherwise this press is queued.
      /// </summary>
      public void MouseDown(MouseEventArgs args)
      {
        bool isDoubleClick = false;

        m_Timer.Stop();
        m_MovePoint = args.Location;

        while (m_Events.Count > 0)
        {
          Event eve = m_Events.Dequeue();
          if (eve.Action == Action.Down)
          {
            MouseEventArgs newEventArgs = eve.EventArgs;

            if (newEventArgs != null && args != null)
            {
              isDoubleClick = CheckLocation(newEventArgs.Location, args.Location);
            }

            if (!isDoubleClick)
            {
              DispatchEvent(eve);
            }
          }
          else if (eve.Action != Action.Up || !isDoubleClick)
          {
            DispatchEvent(eve);
          }
        }

        if (isDoubleClick)
        {
          m_View.DoDoubleClick(args);
        }
        else
        {
          Insert(Action.Down, args);
        }
      }

      /// <summary>
      /// A move with a button held, or with no nearby queued press, sends the queue and is passed
      /// on at once. A buttonless move still within the double-click size of the queued press is
      /// buffered, so that press can still pair.
      /// </summary>
      public void MouseMove(MouseEventArgs args)
      {
        bool moved = false;

        if (m_MovePoint.X == args.Location.X && m_MovePoint.Y == args.Location.Y)
        {
          // Only react when mouse is really moved
          return;
        }

        m_MovePoint = args.Location;
        m_Timer.Stop();

        if (args.Button != MouseButtons.None)
        {
          moved = true;
        }
        else
        {
          // Get MouseDown Coordinate
          Point mouseDown = new Point(-1, -1);
          foreach (Event eve in m_Events)
          {
            if (eve.Action == Action.Down)
            {
              mouseDown = eve.EventArgs.Location;
              break;
            }
          }
          if (mouseDown.X < 0 || !CheckLocation(args.Location, mouseDown))
          {
            // Mouse movement detected
            moved = true;
          }
        }

        if (moved)
        {
          // Dispatch all events
          while (m_Events.Count > 0)
          {
            DispatchEvent(m_Events.Dequeue());
          }
          m_View.DoMouseMove(args);
        }
        else
        {
          // Buffer event
          Insert(Action.Move, args);
        }
      }

      /// <summary>
      /// Releases are always buffered. Resetting m_MovePoint makes the next move count as a real
      /// one.
      /// </summary>
      public void MouseUp(MouseEventArgs args)
      {
        m_Timer.Stop();
        Insert(Action.Up, args);
        m_MovePoint = new Point(-1, -1);
      }

      public void DoubleClick(EventArgs args)
      {
      }

      void Insert(Action a, MouseEventArgs args)
      {
        Event eve = new Event();
        eve.EventArgs = args;
        eve.Action = a;
        m_Events.Enqueue(eve);

        m_Timer.Start();
      }

      /// <summary>
      /// Compares each axis strictly. With a 4x4 size, points 3 apart pair and points 4 apart do
      /// not.
      /// </summary>
      bool CheckLocation(Point pt1, Point pt2)
      {
        Size doubleClickSize = SystemInformation.DoubleClickSize;
        int difference = pt1.X - pt2.X;
        if (difference < 0)
        {
          difference *= -1;
        }
        bool isDoubleClick = false;
        if (difference < doubleClickSize.Width)
        {
          difference = pt1.Y - pt2.Y;
          if (difference < 0)
          {
            difference *= -1;
          }
          if (difference < doubleClickSize.Height)
          {
            isDoubleClick = true;
          }
        }

        return isDoubleClick;
      }

      /// <summary>
      /// Clear discards the queued events, while Flush sends them.
      /// </summary>
      internal void Clear()
      {
        m_Timer.Stop();
        m_Events.Clear();
      }

      internal void Flush()
      {
        m_Timer.Stop();
        while (m_Events.Count > 0)
        {
          Event ev = m_Events.Dequeue();
          DispatchEvent(ev);
        }
      }
    }
    #endregion

    #region VisibilityTimerData
    protected class VisibilityTimerData : IDisposable
    {
      private readonly EsEditorView m_View;
      private readonly Timer m_Timer;
      private bool m_UpdateState;

      public VisibilityTimerData(EsEditorView view)
      {
        m_UpdateState = false;
        m_View = view;
        m_Timer = new Timer();
        m_Timer.Interval = 50;
        m_Timer.Tick += new EventHandler(Timer_Tick);
      }

      public void Dispose()
      {
        if (m_Timer == null)
          return;

        m_Timer.Stop();
        m_Timer.Dispose();
      }

      private void Timer_Tick(object sender, EventArgs e)
      {
        m_View.VisibilityChangedDelayed(m_UpdateState);
        if (m_Timer != null)
          m_Timer.Stop();
      }

      /// <summary>
      /// Notifies at once, then restarts a 50 ms one-shot timer that notifies again with the same
      /// flag. Repeated calls push that second notice back.
      /// </summary>
      public void Start(bool updateState, bool visible)
      {
        m_UpdateState = updateState;

        m_View.VisibilityChangedDelayed(updateState);

        m_Timer.Stop();
        m_Timer.Start();
      }
    }
    #endregion

    /// <summary>
    /// The timer is created on the first Start. Each Start replaces the pending list. The update
    /// flag stays set until the tick, so a single true request among several makes the report
    /// update the local selection. The tick stops the timer, reports, then clears the list and the
    /// flag.
    /// </summary>
    protected class SelectionTimerData : IDisposable
    {
      private EsEditorView m_View;
      private Timer m_Timer;
      private bool m_UpdateLocalSelection;
      private List<IEL> m_Objects;

      public SelectionTimerData(EsEditorView view)
      {
        m_UpdateLocalSelection = false;
        m_View = view;
        m_Timer = null;
        m_Objects = new List<IEL>();
      }

      public void Dispose()
      {
        if (m_Timer != null)
        {
          m_Timer.Stop();
          m_Timer.Dispose();
        }
      }

      private void Timer_Tick(object sender, EventArgs e)
      {
        if (m_Timer != null)
          m_Timer.Stop();

        m_View.SelectionChangedDelayed(m_Objects, m_UpdateLocalSelection);
        m_Objects.Clear();
        m_UpdateLocalSelection = false;
      }

      public void Start(List<IEL> objects, bool updateLocalSelection)
      {
        m_Objects.Clear();
        m_Objects.AddRange(objects);
        if (updateLocalSelection)
        {
          m_UpdateLocalSelection = true;
        }

        if (m_Timer == null)
        {
          m_Timer = new Timer();
          m_Timer.Interval = 100;
          m_Timer.Start();
          m_Timer.Tick += Timer_Tick;
        }
        else
        {
          m_Timer.Stop();
          m_Timer.Start();
        }
      }
    }
  }
}
