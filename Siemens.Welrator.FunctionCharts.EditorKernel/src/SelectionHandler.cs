/*
 * Keeps the editor's current selection as a list of selectable objects and turns mouse events into
 * selection changes. When nothing else is selected, the view itself is kept as the only entry, so
 * most clearing paths put it back. A left press records the hit objects in m_LastObjects and
 * starts a 100 ms timer. Those objects are added in stage 1 and finished in stage 2, triggered by
 * mouse up, by movement (which may start a drag), or by enough timer ticks. Each change is
 * reported to the view through SelectionChanged unless EventsSuspended is set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    /// <summary>
    /// The throwing Remove and Clear hide rather than override the list's methods. A call made
    /// through a List&lt;ISelectableObject&gt; reference still reaches the list's own methods,
    /// which neither deselect objects nor raise changes.
    /// </summary>
    internal class SelectionHandler : List<ISelectableObject>, IDisposable
    {
        #region Public Members

        public enum DragAction
        {
            None = 0,
            Control = 1,
            Connection = 2
        };

        /// <summary>
        /// Offset of the latest mouse move from the last press point; it is reset to zero on every
        /// press and release.
        /// </summary>
        public Size MouseMoveSize
        {
            get { return m_MouseMoveSize; }
        }

        public BaseEditor View
        {
            get { return m_View; }
        }

        /// <summary>
        /// While true, OnSelectionChanged stays silent, so the list changes without notifying the
        /// view.
        /// </summary>
        public bool EventsSuspended { get; set; }

        #region Constructor

        /// <summary>
        /// The timer starts disabled, and its Tag holds the tick count once a left press enables
        /// it. The view is added last as the initial empty-selection entry, going through the same
        /// Add checks as any other object.
        /// </summary>
        public SelectionHandler(BaseEditor view, bool allowMultiSelection)
        {
            m_View = view;
            m_MultiselectionAllowed = allowMultiSelection;

            m_LastObjects = new List<ISelectableObject>();
            m_TimerMonitorObj = false;
            m_MouseDownPoint = new Point(0, 0);
            m_MouseMoveSize = new Size(0, 0);
            m_MouseTimer = new System.Windows.Forms.Timer();
            m_MouseTimer.Interval = 100;
            m_MouseTimer.Tick += new System.EventHandler(EventMouseTimer);
            m_MouseTimer.Enabled = false;
            this.Add(m_View);
        }
        #endregion

        #region Public Functions

        public void Dispose()
        {
            if (m_MouseTimer != null)
            {
                m_MouseTimer.Tick -= new System.EventHandler(EventMouseTimer);
                m_MouseTimer.Dispose();
                m_MouseTimer = null;
            }
        }

        /// <summary>
        /// Always throws. Removal goes through Remove(obj, refresh), Keep or RemoveDeletedObject,
        /// which deselect objects and clear resize handles.
        /// </summary>
        public new bool Remove(ISelectableObject obj)
        {
            //
            // necessary for compatibility reasons only, throw system exception
            //
            throw new EsNotSupportedException(EditorErrorIds.Ids.MethodInvalid,
                EditorErrorIds.ErrorLevel.Error, true, EditorErrorIds.Editor.Undef,
                "SelectionManager", "Remove", "1", new object[] { "Remove" });
        }

        /// <summary>
        /// Always throws. ClearSelection puts the view back after clearing; Reset empties the list
        /// without deselecting the objects.
        /// </summary>
        public new void Clear()
        {
            //
            // necessary for compatibility reasons only, throw system exception
            //
            throw new EsNotSupportedException(EditorErrorIds.Ids.MethodInvalid,
                EditorErrorIds.ErrorLevel.Error, true, EditorErrorIds.Editor.Undef,
                "SelectionManager", "Clear", "2", new object[] { "Clear" });
        }

        /// <summary>
        /// Linear search that returns the first entry whose BLObject equals obj, or null when none
        /// does.
        /// </summary>
        public ISelectableObject ContainsBLObject(IEL obj)
        {
            ISelectableObject containedObj = null;

            foreach (ISelectableObject s in this)
            {
                if ((s != null) && (s.BLObject != null) && obj.Equals(s.BLObject))
                {
                    containedObj = s;
                    break;
                }
            }

            return containedObj;
        }

        /// <summary>
        /// Setting stage 2 makes any later Select call skip both stages, so a pending click can no
        /// longer add m_LastObjects or start a drag. The tick count is reset only if the timer was
        /// running.
        /// </summary>
        public void StopTimer()
        {
            // Locking not used in this case as MouseDown triggers
            // the select procedure.
            m_SelectStage = 2;			// Aktueller Status des Selektiervorgangs
            if (m_MouseTimer.Enabled)
            {
                m_MouseTimer.Enabled = false;
                m_MouseTimer.Tag = 0;
            }
        }

        /// <summary>
        /// Collects an image of each movable entry that is a BaseControl, positioned at its
        /// Location; entries without an image are skipped. Out-of-memory and null-argument failures
        /// are rethrown as EsGeneralException with codes 1 and 2.
        /// </summary>
        public DragImages MakeDragImages(Rectangle rect)
        {
            Image bmp;
            BaseControl cc;
            DragImages dis;

            try
            {
                dis = new DragImages();

                for (int i = 0; i < this.Count; i++)
                {
                    cc = this[i] as BaseControl;
                    if (cc != null && this[i].Movable)
                    {
                        bmp = cc.GetImage();
                        if (bmp != null)
                        {
                            //Bitmap.Clone kills transparency!
                            dis.Add(new DragImage(bmp, cc.Location));
                        }
                    }
                }
            }
            catch(OutOfMemoryException exc)
            {
                throw new EsGeneralException(false, EditorErrorIds.Editor.Undef,
                    "SelectionManager", "MakeDragImage", "1", exc);
            }
            catch(ArgumentNullException exc)
            {
                throw new EsGeneralException(false, EditorErrorIds.Editor.Undef,
                    "SelectionManager", "MakeDragImage", "2", exc);
            }

            return dis;
        }

        /// <summary>
        /// Stopping the timer first keeps a pending click from adding its own objects afterwards.
        /// Null entries are skipped. Each added object raises a change with false, and one final
        /// change with true follows.
        /// </summary>
        public void AddRange(List<ISelectableObject> c)
        {
            StopTimer();
            m_Keys = Keys.None;
            foreach (ISelectableObject s in c)
            {
                if (s != null)
                {
                    Add(s, false);
                }
            }
            OnSelectionChanged(true);
        }

        /// <summary>
        /// Makes the selection equal to c. If c's first object shares no MultiSelectionCombination
        /// bit with the current first entry (e.g. 0b01 and 0b10), everything is replaced.
        /// Otherwise, entries missing from c are removed and entries already selected are dropped
        /// from c itself before the rest is added, so the caller's list is modified.
        /// </summary>
        public void InsertRange(List<ISelectableObject> c)
        {
            m_Keys = Keys.None;

            if (c.Count > 0 && this.Count > 0 &&
                ((c[0].MultiSelectionCombination & this[0].MultiSelectionCombination) == 0))
            {
                Clear(false);
                AddRange(c);
            }
            else
            {
                ISelectableObject obj;
                int i;

                for (i = 0; i < this.Count; i++)
                {
                    obj = this[i];
                    if (c.Contains(obj))
                    {
                        c.Remove(obj);
                    }
                    else
                    {
                        // The post-decrement keeps i on the same slot, which holds the next entry
                        // after the removal.
                        Remove(this[i--], false, true);
                    }
                }
                AddRange(c);
            }
        }

        public int Add(ISelectableObject selObject)
        {
            return Add(selObject, true);
        }

        /// <summary>
        /// Empties the list without deselecting or refreshing the objects and without putting the
        /// view back; resize handles are cleared through the view first.
        /// </summary>
        public void Reset(bool changeLocalSelection)
        {
            m_Keys = Keys.None;

            m_View.ClearResizeControls(null);
            base.Clear();
            OnSelectionChanged(changeLocalSelection);
        }

        /// <summary>
        /// Drops the object's resize handles and removes it without raising a change. Only when the
        /// list becomes empty does Clear(true) put the view back and notify. With refresh set, the
        /// object is told afterwards that it is deselected.
        /// </summary>
        public virtual void Remove(ISelectableObject selObject, bool refresh)
        {
            if (selObject is IResizeableObject)
            {
                m_View.ClearResizeControls(selObject as IResizeableObject);
            }

            base.Remove(selObject);

            if (this.Count == 0)
            {
                Clear(true);
            }
            if (refresh)
            {
                selObject.Select(false, new Point(0, 0), Keys.None);
            }
        }

        /// <summary>
        /// If the object's BLObject is gone or deleted, the whole selection is cleared. Otherwise
        /// only this object is deselected, repainted and stripped of resize handles. In both cases
        /// the object is removed and the view is offered to Add, which applies the usual type and
        /// combination rules.
        /// </summary>
        public void RemoveDeletedObject(ISelectableObject selObject)
        {
            Boolean clearAll;

            if (selObject.BLObject == null || selObject.BLObject.IsDeleted)
            {
                Clear(false);
                clearAll = true;
            }
            else
            {
                selObject.BLObject.GetSelectionObject();
                selObject.Select(false, m_MouseDownPoint, Keys.None);
                selObject.RefreshObject();
                clearAll = false;
            }

            if (clearAll)
            {
                foreach (ISelectableObject tmpObj in this)
                {
                    if (tmpObj is IResizeableObject)
                    {
                        m_View.ClearResizeControls(tmpObj as IResizeableObject);
                    }
                }
            }
            else if (selObject is IResizeableObject)
            {
                m_View.ClearResizeControls(selObject as IResizeableObject);
            }

            base.Remove(selObject);

            Add(m_View);
        }

        /// <summary>
        /// Deselects every entry and leaves the view as the only one.
        /// </summary>
        public virtual void ClearSelection()
        {
            this.Clear(true);
        }

        /// <summary>
        /// Removes every entry except selObject; each removal deselects the entry and raises a
        /// change. If selObject isn't in the list, all entries go. The post-decrement keeps the
        /// index on the slot the next entry moves into.
        /// </summary>
        public virtual void Keep(ISelectableObject selObject)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i] != selObject)
                {
                    Remove(this[i--], false, true);
                }
            }
        }

        /// <summary>
        /// Ends a move: repaints each entry and clears the dragging flag on entries that are
        /// controls.
        /// </summary>
        public void EndMoving()
        {
            BaseControl cc;

            foreach (ISelectableObject s in this)
            {
                s.RefreshObject();

                cc = s as BaseControl;
                if (cc != null)
                {
                    cc.IsDraging = false;
                }
            }
        }

        /// <summary>
        /// Union of all selection rectangles, widened by 2 to the right and bottom. For example,
        /// (10,10,20,20) and (40,5,10,10) give left 10, top 5, right 50, bottom 30, so the result
        /// is (10,5,42,27). An empty list gives an empty rectangle.
        /// </summary>
        public Rectangle GetBoundingRectangle()
        {
            if (this.Count < 1)
            {
                return new Rectangle();
            }

            Rectangle rect = this[0].SelectionRectangle;
            int left, top, right, bottom;

            left = rect.Left;
            top = rect.Top;
            right = rect.Right;
            bottom = rect.Bottom;

            for (int i = 1; i < this.Count; i++)
            {
                rect = this[i].SelectionRectangle;
                if (left > rect.Left)
                {
                    left = rect.Left;
                }

                if (top > rect.Top)
                {
                    top = rect.Top;
                }

                if (right < rect.Right)
                {
                    right = rect.Right;
                }

                if (bottom < rect.Bottom)
                {
                    bottom = rect.Bottom;
                }
            }

            right += 2;
            bottom += 2;

            return new Rectangle(left, top, right - left, bottom - top);
        }

        /// <summary>
        /// Only the Ctrl bit counts as the add/toggle modifier; Shift or Alt alone return false.
        /// </summary>
        internal Boolean AddModifierPressed(Keys keys)
        {
            return ((keys & Keys.Control) != 0);
        }

        /// <summary>
        /// The BLObject of every entry in list order, including the view when it is the entry.
        /// </summary>
        internal List<IEL> GetSelection()
        {
            List<IEL> selObjs;

            selObjs = new List<IEL>();
            foreach (ISelectableObject obj in this)
            {
                selObjs.Add(obj.BLObject);
            }

            return selObjs;
        } 

        /// <summary>
        /// Control ids of the entries whose BLObject isn't deleted.
        /// </summary>
        internal List<String> GetSelectedControlIds()
        {
            List<String> selObjs;

            selObjs = new List<String>();
            foreach (ISelectableObject obj in this)
            {
                if (obj.BLObject.IsDeleted == false)
                {
                    selObjs.Add(obj.CtrlId);
                }
            }

            return selObjs;
        }

        /// <summary>
        /// Restores a selection from BLObjects. A null list, or one with no live object, leaves the
        /// current selection as it is. Otherwise the selection is cleared and each live object is
        /// mapped through the view to its on-screen object. Objects the view can't find, or that
        /// lack a BLObject, are skipped; if none remain, the view becomes the selection.
        /// </summary>
        internal void SetSelection(List<IEL> selObjs)
        {
            ISelectableObject obj;
            bool nonDeletedExists;

            nonDeletedExists = false;
            m_Keys = Keys.None;

            if (selObjs == null)
            {
                return;
            }

            foreach (IEL tmpObj in selObjs)
            {
                if ((tmpObj != null) && (tmpObj.IsDeleted == false))
                {
                    nonDeletedExists = true;
                    break;
                }
            }

            if (nonDeletedExists == false)
            {
                return;
            }

            Clear(false);

            foreach (IEL blObj in selObjs)
            {
                if ((blObj != null) && (blObj.IsDeleted == false))
                {
                    obj = m_View.FindSelectableObject(blObj);
                    if ((obj != null) && (obj.BLObject != null))
                    {
                        Add(obj, false);
                    }
                }
            }

            if (this.Count == 0)
            {
                Add(m_View);

                OnSelectionChanged(true);
            }
        }

        /// <summary>
        /// Re-adding the first entry with multiselection off makes Add clear the list first, so the
        /// selection collapses to that one object.
        /// </summary>
        internal void DisableMultiselection()
        {
            this.m_MultiselectionAllowed = false;

            if (this.Count > 0)
            {
                Add(this[0]);
            }
        }

        internal void EnableMultiselection()
        {
            this.m_MultiselectionAllowed = true;
        }

        /// <summary>
        /// Resets the press origin to (0,0), the point handed to the objects' Select calls and to
        /// drag starts.
        /// </summary>
        internal void ResetMouseDown()
        {
            this.m_MouseDownPoint = new Point();
        }
        #endregion

        #region MouseDown handler

        /// <summary>
        /// Makes the hit object the only pending one, notes the press point and zeroes the move
        /// offset before dispatching by button; the handler's result becomes e.Handled.
        /// </summary>
        public void MouseDown(ISelectableObject selObject, ExtendedMouseEventArgs e)
        {
            if (selObject == null)
            {
                return;
            }

            m_LastObjects.Clear();
            m_LastObjects.Add(selObject);

            m_MouseDownPoint.X = e.X;
            m_MouseDownPoint.Y = e.Y;
            m_MouseMoveSize.Width = 0;
            m_MouseMoveSize.Height = 0;

            switch (e.Button)
            {
                case MouseButtons.Left:
                    e.Handled = LeftMouseDown(selObject, e.Keys);
                    break;
                case MouseButtons.Right:
                    e.Handled = RightMouseDown(selObject, e.Keys);
                    break;
                case MouseButtons.Middle:
                    e.Handled = MiddleMouseDown(selObject, e.Keys);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Works like the single-object version, but every non-null object is queued and dispatched
        /// in turn. e.Handled is true if any handler returned true.
        /// </summary>
        public void MouseDown(List<ISelectableObject> selObjects, ExtendedMouseEventArgs e)
        {
            if (selObjects == null || selObjects.Count == 0)
            {
                return;
            }

            m_MouseDownPoint.X = e.X;
            m_MouseDownPoint.Y = e.Y;
            m_MouseMoveSize.Width = 0;
            m_MouseMoveSize.Height = 0;

            m_LastObjects.Clear();
            e.Handled = false;

            foreach (ISelectableObject s in selObjects)
            {
                if (s == null)
                {
                    continue;
                }

                m_LastObjects.Add(s);

                switch (e.Button)
                {
                    case MouseButtons.Left:
                        e.Handled |= LeftMouseDown(s, e.Keys);
                        break;
                    case MouseButtons.Right:
                        e.Handled |= RightMouseDown(s, e.Keys);
                        break;
                    case MouseButtons.Middle:
                        e.Handled |= MiddleMouseDown(s, e.Keys);
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion

        #region MouseUp handler

        /// <summary>
        /// After the button handler runs, dragging ends and the move offset is reset, whichever
        /// button was released.
        /// </summary>
        public void MouseUp(ISelectableObject selObject, ExtendedMouseEventArgs e)
        {
            if (selObject == null)
            {
                return;
            }

            switch (e.Button)
            {
                case MouseButtons.Left:
                    e.Handled = LeftMouseUp(selObject, e.Keys);
                    break;
                case MouseButtons.Right:
                    e.Handled = RightMouseUp(selObject, e.Keys);
                    break;
                case MouseButtons.Middle:
                    e.Handled = MiddleMouseUp(selObject, e.Keys);
                    break;
                default:
                    break;
            }

            m_View.Draging = false;
            m_MouseMoveSize.Width = 0;
            m_MouseMoveSize.Height = 0;
        }

        public void MouseUp(List<ISelectableObject> selObjects, ExtendedMouseEventArgs e)
        {
            if (selObjects == null || selObjects.Count == 0)
            {
                return;
            }

            foreach (ISelectableObject s in selObjects)
            {
                if (s == null)
                {
                    continue;
                }

                switch (e.Button)
                {
                    case MouseButtons.Left:
                        e.Handled |= LeftMouseUp(s, e.Keys);
                        break;
                    case MouseButtons.Right:
                        e.Handled |= RightMouseUp(s, e.Keys);
                        break;
                    case MouseButtons.Middle:
                        e.Handled |= MiddleMouseUp(s, e.Keys);
                        break;
                    default:
                        break;
                }
            }

            m_View.Draging = false;
            m_MouseMoveSize.Width = 0;
            m_MouseMoveSize.Height = 0;
        }
        #endregion

        #region MouseMove handler

        /// <summary>
        /// The offset is the current position minus the press point. Pressed at (100,50) and now at
        /// (103,50) gives (3,0), which is non-zero, so a left-button move triggers Select(Move). A
        /// move with none of the handled buttons clears the view's dragging flag.
        /// </summary>
        public void MouseMove(ISelectableObject selObject, ExtendedMouseEventArgs e)
        {
            m_MouseMoveSize.Width = e.X - m_MouseDownPoint.X;
            m_MouseMoveSize.Height = e.Y - m_MouseDownPoint.Y;

            switch (e.Button)
            {
                case MouseButtons.Left:
                    e.Handled = LeftMouseMove(selObject, e.X, e.Y, e.Keys);
                    break;
                case MouseButtons.Right:
                    e.Handled = RightMouseMove(selObject, e.Keys);
                    break;
                case MouseButtons.Middle:
                    e.Handled = MiddleMouseMove(selObject, e.Keys);
                    break;
                default:
                    m_View.Draging = false;
                    break;
            }
        }

        public void MouseMove(List<ISelectableObject> selObjects, ExtendedMouseEventArgs e)
        {
            if (selObjects == null || selObjects.Count == 0)
            {
                return;
            }

            m_MouseMoveSize.Width = e.X - m_MouseDownPoint.X;
            m_MouseMoveSize.Height = e.Y - m_MouseDownPoint.Y;

            foreach (ISelectableObject s in selObjects)
            {
                if (s == null)
                {
                    continue;
                }

                switch (e.Button)
                {
                    case MouseButtons.Left:
                        e.Handled |= LeftMouseMove(s, e.X, e.Y, e.Keys);
                        break;
                    case MouseButtons.Right:
                        e.Handled |= RightMouseMove(s, e.Keys);
                        break;
                    case MouseButtons.Middle:
                        e.Handled |= MiddleMouseMove(s, e.Keys);
                        break;
                    default:
                        m_View.Draging = false;
                        break;
                }
            }
        }
        #endregion

        #endregion

        #region Private Members

        private BaseEditor m_View;
        /// <summary>
        /// Objects hit by the latest press that are still waiting to be added in stage 1.
        /// </summary>
        private List<ISelectableObject> m_LastObjects;
        /// <summary>
        /// Lock object that Select holds while it runs; both timer ticks and mouse events take it.
        /// </summary>
        private object m_TimerMonitorObj;
        private Point m_MouseDownPoint;
        private Size m_MouseMoveSize;
        private System.Windows.Forms.Timer m_MouseTimer;
        /// <summary>
        /// Progress of the current click: 0 pending, 1 objects added, 2 finished. Stage 2 blocks
        /// further processing until the next left press sets it back to 0.
        /// </summary>
        private int m_SelectStage;
        private bool m_MultiselectionAllowed;
        /// <summary>
        /// Modifier keys of the latest mouse event, passed on to each object's Select call.
        /// </summary>
        private Keys m_Keys;

        /// <summary>
        /// What triggered Select: timer calls wait for tick thresholds, movement may start a drag,
        /// and the default (mouse up) repaints the entries.
        /// </summary>
        enum Caller { Timer, Move, Default };

        /// <summary>
        /// With keepChart set and only the view selected, this just raises a change. Otherwise it
        /// deselects and repaints each entry whose BLObject is live, removes resize handles, resets
        /// the cursor and empties the list; keepChart then puts the view back as the only entry.
        /// </summary>
        private void Clear(bool keepChart)
        {
            m_Keys = Keys.None;

            if (keepChart && this.Count == 1 && this[0].Equals(m_View))
            {
                OnSelectionChanged(true);
            }
            else
            {
                foreach (ISelectableObject s in this)
                {
                    if (s.BLObject != null && s.BLObject.IsDeleted == false)
                    {
                        s.Select(false, m_MouseDownPoint, m_Keys);
                        s.RefreshObject();
                    }

                    if (s is IResizeableObject)
                    {
                        m_View.ClearResizeControls(s as IResizeableObject);
                    }
                }
                m_View.ResetCursor();
                base.Clear();
                if (keepChart)
                {
                    Add(m_View);
                }
                OnSelectionChanged(true);
            }
        }

        /// <summary>
        /// Passes the flag through to the view unchanged, unless EventsSuspended is set.
        /// </summary>
        private void OnSelectionChanged(bool updateLocalselection)
        {
            if (this.EventsSuspended == false)
            {
                m_View.SelectionChanged(updateLocalselection);
            }
        }

        /// <summary>
        /// Decides on a left press whether the click should select later. Without Ctrl, clicking an
        /// object outside the selection clears it first. With Ctrl on an already selected object,
        /// the timer isn't started, so the release can remove that object instead. In the other
        /// cases the timer starts from tick 0. Always reports the event as handled.
        /// </summary>
        private bool LeftMouseDown(ISelectableObject sender, Keys keys)
        {
            bool contained;
            bool maintainSelection;

            maintainSelection = true;
            m_SelectStage = 0;
            contained = Contains(sender);
            m_Keys = keys;

            if (!AddModifierPressed(keys))
            {
                if (!contained)
                {
                    Clear(false);
                }
            }
            else if (contained)
            {
                maintainSelection = false;
            }

            if (maintainSelection == true)
            {
                m_MouseTimer.Tag = 0;
                m_MouseTimer.Enabled = true;
            }

            return true;
        }

        /// <summary>
        /// On release, Ctrl on a selected object toggles it off; every other case runs
        /// Select(Default), which adds the pending objects and repaints the selection. Stage and
        /// pending list are then reset for the next click, and an empty selection gets the view
        /// back.
        /// </summary>
        private bool LeftMouseUp(ISelectableObject sender, Keys keys)
        {
            m_Keys = keys;
            if (AddModifierPressed(keys))
            {
                if (this.Contains(sender))
                {
                    Remove(sender, false, true);
                    this.m_LastObjects.Remove(sender);
                }
                else
                {
                    Select(Caller.Default);
                }
            }
            else
            {
                Select(Caller.Default);
            }

            m_SelectStage = 0;
            m_LastObjects.Clear();

            if (this.Count == 0)
            {
                Clear(true);
            }
            return true;
        }

        /// <summary>
        /// Any movement away from the press point finishes the pending selection through
        /// Select(Move), which may start a drag. The pending list is then emptied, so later moves
        /// add nothing.
        /// </summary>
        private bool LeftMouseMove(ISelectableObject sender, int x, int y, Keys keys)
        {
            m_Keys = keys;
            if ((m_MouseMoveSize.Width != 0) || (m_MouseMoveSize.Height != 0))
            {
                Select(Caller.Move);
                m_LastObjects.Clear();
            }
            return true;
        }

        /// <summary>
        /// A right press on a selected object keeps the selection unchanged; on any other object it
        /// behaves like a left press.
        /// </summary>
        private bool RightMouseDown(ISelectableObject sender, Keys keys)
        {
            // Don't deSelect if clicking on right mouse button
            if (Contains(sender))
            {
                return true;
            }
            //else select
            return LeftMouseDown(sender, keys);
        }

        /// <summary>
        /// Completes the selection only when the object isn't selected yet. After a right press on
        /// an unselected object, that object is still pending, so this release adds it through
        /// LeftMouseUp.
        /// </summary>
        private bool RightMouseUp(ISelectableObject sender, Keys keys)
        {
            return (Contains(sender)==false) ? LeftMouseUp(sender, keys) : false;
        }

        private bool RightMouseMove(ISelectableObject sender, Keys keys)
        {
            m_Keys = keys;
            return false;
        }

        /// <summary>
        /// Middle-button events only record the modifier keys and report themselves unhandled.
        /// </summary>
        private bool MiddleMouseDown(ISelectableObject sender, Keys keys)
        {
            m_Keys = keys;
            return false;
        }

        private bool MiddleMouseUp(ISelectableObject sender, Keys keys)
        {
            m_Keys = keys;
            return false;
        }

        private bool MiddleMouseMove(ISelectableObject sender, Keys keys)
        {
            m_Keys = keys;
            return false;
        }

        /// <summary>
        /// Deselects and repaints the object before removing it. If its BLObject is deleted,
        /// Clear(true) brings the view back and the method returns early. Otherwise, a list emptied
        /// with keepChart set gets the view back, and a change is raised with refresh as its flag,
        /// so the view may be notified twice.
        /// </summary>
        private void Remove(
            ISelectableObject selObject, 
            bool keepChart,
            bool refresh)
        {
            selObject.Select(false, m_MouseDownPoint, m_Keys);
            selObject.RefreshObject();
            if (selObject is IResizeableObject)
            {
                m_View.ClearResizeControls(selObject as IResizeableObject);
            }

            base.Remove(selObject);

            if ((selObject.BLObject != null) && (selObject.BLObject.IsDeleted))
            {
                Clear(true);
                return;
            }

            if ((this.Count == 0) && (keepChart == true))
            {
                this.Clear(true);
            }

            OnSelectionChanged(refresh);
        }

        /// <summary>
        /// Ticks come about every 100 ms and Tag counts them. A held press without movement adds
        /// the pending objects after 11 ticks, finishes stage 2 after 21, and stops the timer after
        /// 26; a mouse up or move passes all thresholds at once. If the lock isn't obtained within
        /// a second, the call does nothing.
        /// </summary>
        private void Select(Caller caller)
        {
            if (!System.Threading.Monitor.TryEnter(m_TimerMonitorObj, 1000))
            {
                return;
            }

            if (caller != Caller.Timer || (int)m_MouseTimer.Tag > 10)
            {
                if (m_SelectStage == 0)
                {
                    SelectStage1(caller);
                }
            }
            if (caller != Caller.Timer || (int)m_MouseTimer.Tag > 20)
            {
                if (m_SelectStage == 1)
                {
                    SelectStage2(caller);
                }
            }
            if (m_MouseTimer.Enabled && (caller != Caller.Timer ||
                (int)m_MouseTimer.Tag > 25))
            {
                m_MouseTimer.Enabled = false;
                m_MouseTimer.Tag = 0;
            }

            System.Threading.Monitor.Exit(m_TimerMonitorObj);
        }

        /// <summary>
        /// Adds pending objects that aren't selected yet through the public Add, then moves to
        /// stage 1. With nothing pending the stage stays 0, so stage 2 can't run for this click.
        /// </summary>
        private void SelectStage1(Caller caller)
        {
            if (m_SelectStage >= 1)
            {
                return;
            }

            if (m_LastObjects.Count > 0)
            {
                foreach (ISelectableObject o in m_LastObjects)
                {
                    if (!Contains(o))
                    {
                        Add(o);
                    }
                }
                m_LastObjects.Clear();

                m_SelectStage = 1;
            }
        }

        /// <summary>
        /// For a mouse up, repaints all entries. For a move, starts a drag from the press point
        /// when the first entry is not the view and is movable or draggable. A timer call only
        /// marks completion. An empty list gets the view back.
        /// </summary>
        private void SelectStage2(Caller caller)
        {
            if (m_SelectStage >= 2)
            {
                return;
            }

            if (caller == Caller.Default)
            {
                foreach (ISelectableObject s in this)
                {
                    s.RefreshObject();
                }
            }
            else if (caller == Caller.Move && this.Count > 0 && this[0] != m_View)
            {
                if (this[0].Movable || this[0].CanDrag)
                {
                    m_View.StartDragInternal(m_MouseDownPoint, m_Keys);
                }
            }

            m_SelectStage = 2;

            if (this.Count == 0)
            {
                Add(m_View);
            }
        }

        /// <summary>
        /// Ticks that arrive after the timer is disabled are ignored.
        /// </summary>
        private void EventMouseTimer(object sender, EventArgs e)
        {
            if (m_MouseTimer.Enabled == false)
            {
                return;
            }

            m_MouseTimer.Tag = (int)m_MouseTimer.Tag + 1;
            Select(Caller.Timer);
        }

        /// <summary>
        /// Rejects null objects, unselectable ones and those without a BLObject, returning -1. With
        /// multiselection on, a new object whose Type differs from the first entry's, or which
        /// shares no MultiSelectionCombination bit with it, replaces the selection. With
        /// multiselection off, the list is always cleared first. The object is marked selected and
        /// repainted even when already present, but it is appended, and a change raised, only if it
        /// is new.
        /// </summary>
        private int Add(ISelectableObject selObject, bool updateLocalSelection)
        {
            int index = -1;

            if (selObject == null || !selObject.Selectable || selObject.BLObject == null)
            {
                return -1;
            }

            if (selObject.Connectable == false)
            {
                // If the object is not connectable, then the crossCursor
                // has to be reset as another object might have been selected
                // before.
                m_View.ResetCursor();
            }

            if (m_MultiselectionAllowed)
            {
                if ((this.Count > 0) && (this.Contains(selObject) == false))
                {
                    if ((this[0].Type != selObject.Type) ||
                        ((this[0].MultiSelectionCombination & selObject.MultiSelectionCombination) == 0))
                    {
                        Clear(false);
                    }
                }
            }
            else
            {
                Clear(false);
            }
            Boolean duplicateEntry = false;
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i] == selObject)
                {
                    duplicateEntry = true;
                    break;
                }
            }
            selObject.Select(true, m_MouseDownPoint, m_Keys);
            selObject.RefreshObject();

            if (duplicateEntry == false)
            {
                base.Add(selObject);
                OnSelectionChanged(updateLocalSelection);
            }

            return index;
        }
        #endregion
    }
}
