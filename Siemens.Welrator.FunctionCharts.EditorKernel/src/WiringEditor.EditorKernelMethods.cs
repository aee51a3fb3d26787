/*
 * Editor-kernel half of the wiring editor: Init builds the control collections, router, controls,
 * connections and page margins in a fixed order, then autoplaces and starts routing, while Dispose
 * and Deleted tear the same parts down. UpdateChart rebuilds every control under a mutex and
 * restores the previous selection from log objects. Adding, updating, moving and removing controls
 * keeps the foreground and background lists, their autoplace indices and the router in step.
 * Painting draws the grid, page borders, page numbers and tiled background, and the mouse,
 * keyboard and drag-drop handlers convert screen points to raster points before passing them to
 * the selection handler, connections or application adapter. Autoplacement is deferred through a
 * timer so several requests run as one pass.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using Siemens.Welrator.FunctionCharts.EditorKernel.Test;

using System.Collections;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    /// <summary>
    /// Interface of wiring editor functions that are called from commonloglib. 
    /// </summary>
    internal partial class WiringEditor
    {
        /// <summary>
        /// Initializes the wiring editor
        /// </summary>
        public override void Init()
        {
            // Background and foreground controls of base data are not yet set here but in base class (via property.)
            // Because they are accessed from here (i.e. will not be initialized), we have to do it here and not in base init
            m_ForegroundControls = new WEControlCollection(this, true);
            m_BackgroundControls = new WEControlCollection(this, false);

            base.Init();

            // Initialize the editor cursor to default
            ResetCursor();
            // ResetCursor may pick the active-connection cursor; the field is set to Arrow
            // regardless of that choice.
            m_ActCursor = EsCursors.Arrow;                                                                                            

            // The factory must exist before CreateControls, AddControl and SetOptions run, since
            // all of them go through it; it is built with the application's current options.
            m_ControlFactory = new WEElementFactory(this, App.GetOptions());

            // Without a child collection no controls can be built, so Init throws with code "2"
            // before the router or any control is created.
            IELCollection childCollection = LogObject.GetChildren();
            if (childCollection == null)
            {
                throw new EsGeneralException(false, EditorErrorIds.Editor.Cfc, "WiringEditor", "Init", "2");
            }

            // Both collections take the same child collection; their controls are made visible
            // only when the editor is not hidden.
            ForegroundControls.SetCollection(childCollection, !m_Hidden);
            BackgroundControls.SetCollection(childCollection, !m_Hidden);

            // create the router. No check for null necessary, because the Router constructor
            // will raise an exception if something is wrong
            m_Router = new Router(this, m_Hidden);
            // create the controls
            CreateControls(m_DisplayMode, true);

            // A missing connection collection aborts Init with code "1", after the controls
            // already exist.
            IELCollection connections = LogObject.GetConnections();
            if (connections == null)
            {
                throw new EsGeneralException(false, EditorErrorIds.Editor.Cfc, "WiringEditor", "Init", "1");
            }

            // The connection array wraps the log object's connections and is visible only for a
            // non-hidden editor.
            m_Connections = new ConnectionArray(this, connections, !m_Hidden, false);
            // SetSize must come before UpdateMargins and the visibility update, because both work
            // from the diagram size it computes from rows, columns and page size.
            SetSize();

            // Margins are appended after the chart controls, so they sit at the end of the
            // foreground collection, which AddControlToList relies on when it picks a default
            // insert index.
            UpdateMargins();

            // Called again now that m_Connections exists, so the connection array also learns the
            // application's visibility.
            VisibilityRectChanged(false);
            
            // A visible editor defers placement to the autoplace timer; a hidden one places
            // foreground and background controls at once, so their positions exist before
            // RouteForPrinting below.
            if (!m_Hidden)
            { 
                AutoplaceControls();
            }
            else
            { 
                AutoplaceForegroundControls();
                AutoplaceBackgroundControls();
            }

            // Hands the new connection array to the router and flags the endpoints for
            // recalculation before the first routing.
            InitConnections();

            if (m_Hidden)
            {
                // on hidden editor this has to be called, because there is no wmPaint before printing
                m_Router.RouteForPrinting();
            }
            else
            {
                // Routing itself starts on the next paint.
                m_Router.Invalidate();
            }

            // if there is an active connector, show it as active connector
            // BTS 144100
            WEElement connector = FindActiveConnector();
            // If connect mode points at a connector in this editor, that connector is marked
            // active again after the rebuild.
            if(connector != null)
                connector.SetActiveConnector(true);
        }

        /// <summary>
        /// Disposes all references from the editor
        /// </summary>
        public override void Dispose()
        {
            // Disposing the mutex first makes any later Wait return false, so an UpdateChart
            // callback that arrives during teardown does nothing.
            m_UpdateMutex.Dispose();

            // Removes the handlers the constructor attached; a new delegate with the same target
            // and method compares equal, so the removal matches them.
            App.ConnectMode.ActiveConnectorChanging -= new System.EventHandler<EventArgs>(ConnectMode_ActiveConnectorChanging);
            App.ConnectMode.ActiveConnectorChanged -= new System.EventHandler<EventArgs>(ConnectMode_ActiveConnectorChanged);

            // The timer is stopped and detached so a pending Tick cannot run DoAutoplace on
            // collections that are being disposed.
            if (m_AutoplaceTimer != null)
            {
                m_AutoplaceTimer.Tick -= new System.EventHandler(AutoplaceTimer_Tick);
                m_AutoplaceTimer.Dispose();
                m_AutoplaceTimer = null;
            }

            m_HighlightDataFlow = false;

            // Each part is disposed and set to null, so a later Deleted or a second Dispose skips
            // it.
            if (m_Margins != null)
            {
                m_Margins.Dispose();
                m_Margins = null;
            }

            if (m_Connections != null)
            {
                m_Connections.Dispose();
                m_Connections = null;
            }

            if (m_ControlFactory != null)
            {
                m_ControlFactory.Dispose();
                m_ControlFactory = null;
            }

            if (m_Router != null)
            {
                m_Router.Dispose();
                m_Router = null;
            }

            // The log object is released last, after base.Dispose: its ObjectChanged handler is
            // removed first so no change notification reaches a half-disposed editor.
            base.Dispose();

            if (LogObject != null)
            {
                LogObject.ObjectChanged -= new System.EventHandler<ELModificationsEventArgs>(LogObject_ObjectChanged);
                LogObject.Dispose();
                m_LogObject = null;
            }
        }

        /// <summary>
        /// After the base update, the connections learn the application's visibility, but only when
        /// an application adapter is attached.
        /// </summary>
        public override void VisibilityRectChanged(bool updateState)
        {
            base.VisibilityRectChanged(updateState);

            if (m_BaseApp != null)
                m_Connections.VisibilityChanged(m_BaseApp.IsVisible());
        }
        #region properties
        /// <summary>
        /// Setting the flag repaints at once; DrawFinally reads it to decide whether page borders
        /// are drawn even without margins.
        /// </summary>
        public bool DrawPageBorder
        {
            get { return m_DrawPageBorders; }
            set { m_DrawPageBorders = value; Invalidate(); }
        }

        /// <summary>
        /// Setting the flag repaints; OnPaint draws the raster grid only while it is true.
        /// </summary>
        public bool DrawGrid
        {
            get { return m_DrawGrid; }
            set { m_DrawGrid = value; Invalidate(); }
        }

        /// <summary>
        /// Text insertion and chart insertion exclude each other: turning this on while chart
        /// insertion is on switches chart insertion off and repaints. Turning it off leaves chart
        /// insertion alone.
        /// </summary>
        public bool InsertText
        {
            get { return m_InsertText; }
            set
            {
                m_InsertText = value;

                if ((m_InsertChart) && (m_InsertText))
                {
                    m_InsertChart = false;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Mirror of InsertText: turning chart insertion on while text insertion is on clears text
        /// insertion and repaints.
        /// </summary>
        public bool InsertChart
        {
            get { return m_InsertChart; }
            set
            {
                m_InsertChart = value;

                if ((m_InsertText) && (m_InsertChart))
                {
                    m_InsertText = false;
                    Invalidate();
                }
            }
        }


        /// <summary>
        /// True highlights the data flow of a single selected element; false clears the direction
        /// of every control and connection.
        /// </summary>
        public bool HighlightDataFlow
        {
            get { return m_HighlightDataFlow; }
            set
            {
                this.m_HighlightDataFlow = value;

                if (this.m_HighlightDataFlow)
                {
                    ShowDataFlowHighlighted();
                }
                else
                {
                    ResetHighlightDataFlow();
                }
            }
        }
        #endregion properties

        #region methodes

        /// <summary>
        /// Updates the chart by deleting all children and recreating a new graphic view.
        /// Exported for the use by the ELGraphicView (IPC Editor)
        /// </summary>
        public void UpdateChart()
        {
            // check if UpdateChart() is still running
            if (m_BaseApp.IsVisible() == true)
            {
                // The update runs only while the application is visible. Wait gives up after 500
                // ms and the update is then skipped. The callback takes the same mutex again; a
                // Mutex can be reacquired by the thread that already owns it, so a callback run at
                // once on this thread does not block.
                if (m_UpdateMutex.Wait() == false)
                {
                    return;
                }
                // The actual rebuild happens in UpdateChartReentranceCallback, which the
                // application invokes under its reentrance guard.
                m_BaseApp.PreventReentrance(ReentranceFlag.UpdateChart, this.UpdateChartReentranceCallback, null);
                m_UpdateMutex.Release();
            }            
        }

        /// <summary>
        /// Skips silently when the mutex cannot be taken within its timeout or has been disposed.
        /// </summary>
        private void UpdateChartReentranceCallback(object obj)
        {
            if (m_UpdateMutex.Wait() == false)
            {
                return;
            }

            // After Dispose or Deleted have set the connections or router to null, or when the log
            // object is deleted, no rebuild is attempted.
            if (m_Connections != null && m_Router != null && LogObject != null && !LogObject.IsDeleted)
            {
                DoUpdateChart();
            }

            m_UpdateMutex.Release();
        }

        private void DoUpdateChart()                                                                                                             
        {
            // The selection is saved as log objects, which survive the rebuild, while the controls
            // holding them are about to be replaced.
            List<IEL> selection = this.SelectionHandler.GetSelection();
            
            // Resize handles belong to a control that is about to be removed, so they are cleared
            // first.
            ClearResizeControls(m_ResizeControlOwner);
           
            // clear all lists
            m_Connections.Clear();
            // Any open input control is discarded before the controls it edits are cleared.
            CloseInputControl(false, false); // Discard, PreventRecursion
            Connectors.Clear();
            m_ForegroundControls.Clear();
            m_BackgroundControls.Clear();

            // recreate everything
            CreateControls(m_DisplayMode, false);
            SetSize();

            // Margins are rebuilt after the new controls so they stay at the end of the foreground
            // collection.
            UpdateMargins();

            // adjust the selection
            this.SelectionHandler.ClearSelection();
            
            // Each new top-level element searches itself and its children for the saved log
            // objects; a match is selected and removed from the saved list, and the inner loop
            // breaks at once so the changed list is not enumerated further. Each top-level element
            // restores at most one selected object. The outer loop stops as soon as the list is
            // empty.
            foreach (BaseControl ctrl in ForegroundControls)
            {
                WEElement weElem = ctrl as WEElement;
                if (weElem != null)
                {
                    foreach (IEL sel in selection)
                    {
                        WEElement newElement = weElem.FindControl(sel) as WEElement;
                        if (newElement != null)
                        {
                            this.SelectionHandler.Add(newElement);
                            
                            // stop if all selection objects were found
                            selection.Remove(sel);

                            break;
                        }
                    }

                    if (selection.Count < 1)
                        break;
                }
            }

            // Connections are matched the same way by their log object; only objects not found
            // among the controls are left to look for here.
            foreach (Connection conn in m_Connections)
            {
                if (selection.Count < 1)
                    break;

                foreach (IEL target in selection)
                {                                                                                                                             
                    if (target.Equals(conn.LogObject))
                    {
                        this.SelectionHandler.Add(conn);

                        // stop if all selection objects were found

                        selection.Remove(target);                        

                        break;
                    }
                }
            }

            // Whatever is still in the saved list matched neither a control nor a connection and
            // is handed to the router.
            m_Router.SetSelection(selection);

            // autoplace controls
            AutoplaceControls();

            // initialize the connections
            InitConnections();
            
            // everything is ready. Invalidate() starts the routing on Paint.

            m_Router.Invalidate();
        }

        /// <summary>
        /// Sets new options (&lt;filter&gt; element). Exported for the use by the ELGraphicView (IPC Editor)
        /// </summary>
        /// <param name="options">option list in wiring editor format</param>
        public void SetOptions(IList<string> options)
        {
            // Only options that differ from the current ones replace them, and only then is the
            // whole chart rebuilt.
            if (m_ControlFactory.CompareOptions(options) == false)
            {
                m_ControlFactory.SetOptions(options);
                UpdateChart();
            }
        }

        /// <summary>
        /// Returns a list of the LogObjects of the foreground elements and their positions on the page
        /// </summary>
        /// <returns></returns>
        public List<IELArrangeObject> GetArrangeObjects()
        {
            // Only foreground WEElements contribute; background controls are not included.
            List<IELArrangeObject> LogObjects = new List<IELArrangeObject>();

            foreach (BaseControl control in m_ForegroundControls)
            {
                WEElement elem = control as WEElement;

                if (elem != null)
                    LogObjects.Add(elem.GetArrangeObject());
            }

            return LogObjects;
        }

        /// <summary>
        /// Returns the overflow entries of the left or right margin of the page; margin page
        /// numbers are zero-based, counted row by row across the columns as built in UpdateMargins.
        /// An editor without margins yields an empty list.
        /// </summary>
        public List<CfcGlobals.MarginOverflowEntry> GetMarginOverflowEntries(CfcGlobals.MarginPosition marginPosition, int page)
        {
            Margin leftMargin;
            Margin rightMargin;

            List<CfcGlobals.MarginOverflowEntry> entries = new List<CfcGlobals.MarginOverflowEntry>();

            // Both margins are looked up, though only the one for the requested side is used
            // below.
            m_Margins.GetMarginsOfPage(page, out leftMargin, out rightMargin);

            if (marginPosition == CfcGlobals.MarginPosition.Left)
            {
                // slave editors without margins don' have a margin array
                if (leftMargin != null)
                {
                    leftMargin.GetMarginOverflowEntries(entries);
                }
            }
            else
            {
                if (rightMargin != null)
                {
                    rightMargin.GetMarginOverflowEntries(entries);
                }
            }

            return entries;
        }

        /// <summary>
        /// Page width and height are kept in raster units on the log object and converted to screen
        /// pixels here.
        /// </summary>
        public Size GetPageSize()
        {
            return Raster.RasterToScreen(new Size(LogObject.PageWidth, LogObject.PageHeight));
        }

        /// <summary>
        /// Screen-to-raster conversion for a point given in editor pixels.
        /// </summary>
        public System.Drawing.Point GetLogicLocation(System.Drawing.Point editorLocation)
        {
            return Raster.ScreenToRaster(editorLocation);
        }

        /// <summary>
        /// Screen-to-raster conversion for a size.
        /// </summary>
        public System.Drawing.Size GetLogicSize(System.Drawing.Size editorSize)
        {
            return Raster.ScreenToRaster(editorSize);
        }

        /// <summary>
        /// Raster-to-screen conversion for a point.
        /// </summary>
        public System.Drawing.Point GetEditorLocation(System.Drawing.Point location)
        {
            return Raster.RasterToScreen(location);
        }

        /// <summary>
        /// Raster-to-screen conversion for a size.
        /// </summary>
        public System.Drawing.Size GetEditorSize(System.Drawing.Size size)
        {
            return Raster.RasterToScreen(size);
        }

        /// <summary>
        /// Margin size limits are raster widths, so they are converted with the horizontal raster
        /// factor.
        /// </summary>
        public float GetMinMarginSize() {
            return Raster.RasterXToScreen(LogObject.MinMarginSize);
        }

        /// <summary>
        /// Upper margin limit, converted the same way as the lower one.
        /// </summary>
        public float GetMaxMarginSize()
        {
            return Raster.RasterXToScreen(LogObject.MaxMarginSize);
        }

        /// <summary>
        /// Sets the margins size left and right. Exported for the use by the ELGraphicView (IPC Editor)
        /// </summary>
        /// <param name="left">left margin width</param>
        /// <param name="right">right marign width</param>
        public void SetMargingSize(int left, int right)
        {
            // Only the log object is written here; the margins themselves are resized in
            // LogObject_ObjectChanged when a reported change contains "FunctionCharts.MarginSize".
            LogObject.MarginSizeLeft = left;
            LogObject.MarginSizeRight = right;
        }

        /// <summary>
        /// Drags over an object. Exported for the use by the ELGraphicView (IPC Editor)
        /// </summary>
        /// <param name="newId">id of new object</param>
        /// <param name="oldId">id of old object</param>
        /// <param name="dragEvent">dragevent arguments</param>
        public void DragOverObject(string newId, string oldId, ExtendedDragEventArgs dragEvent)
        {
            // Ids are numeric strings. A string that is not a number or does not fit an int leaves
            // id at -1 and the step is skipped; a null string converts to 0 without an exception.
            int id = -1;
            try
            {
                id = Convert.ToInt32(oldId);
            }
            catch (FormatException)
            {
            }
            catch (OverflowException)
            {
            }

            if (id >= 0)
            {
                // The object is looked up among foreground controls first and background controls
                // second; only a WEElement has its connect highlighting reset.
                ISelectableObject obj;

                obj = ForegroundControls.FindObject(id);

                if (obj == null)
                {
                    obj = BackgroundControls.FindObject(id);
                }

                WEElement weElem = obj as WEElement;

                if (weElem != null)
                {
                    weElem.ResetGlobalConnectEnable();
                }
            }

            // The same parsing is repeated for the object now under the drag, whose connectable
            // targets are searched with the drag arguments.
            id = -1;
            try
            {
                id = Convert.ToInt32(newId);
            }
            catch (FormatException)
            {
            }
            catch (OverflowException)
            {
            }

            if (id >= 0)
            {
                ISelectableObject obj;

                obj = ForegroundControls.FindObject(id);

                if (obj == null)
                {
                    obj = BackgroundControls.FindObject(id);
                }

                WEElement weElem = obj as WEElement;

                if (weElem != null)
                {
                    weElem.SearchGlobalConnectEnable(dragEvent);
                }
            }

            // Repaints so the changed connect highlighting shows.
            Refresh();
        }

        /// <summary>
        /// Changes the page to a specified value. Exported for the use by the ELGraphicView (IPC Editor)
        /// </summary>
        /// <param name="page"></param>
        public void GotoPage(int page)
        {
            // Pages are numbered from 1; ScrollToPage ignores numbers below 1 and pages past the
            // last row.
            ScrollToPage(page);
        }

        /// <summary>
        /// Must be called after the connection array or the controls have changed: it flags every
        /// endpoint for recalculation before the next routing and gives the router the current
        /// array. It returns true in every case.
        /// </summary>
        internal bool InitConnections()
        {
            bool result = true;
            m_Connections.InitBeforeRouting = true;
            m_Router.Connections.ConnectionArray = m_Connections;

            return result;
        }

        /// <summary>
        /// Flags the endpoints for recalculation without touching the router.
        /// </summary>
        public void InitBeforeRouting()
        {
            m_Connections.InitBeforeRouting = true;
        }

        /// <summary>
        /// The index is passed through to the factory, which places the new control at that list
        /// position; -1 lets AddControlToList choose.
        /// </summary>
        protected WEElement CreateControl(IELObject logObject,
            WEElement.DisplayModes displayMode, bool initLocation, int index)
        {
            return m_ControlFactory.CreateControl(logObject, displayMode, this, initLocation, index);
        }

        /// <summary>
        /// Both collections are set to Modified so the loop runs at least once; at the start of
        /// each pass they are switched to Listen before the factory builds the controls. Another
        /// pass runs only if both are found Modified again when a pass ends; afterwards both are
        /// set to None.
        /// </summary>
        protected List<WEElement> CreateControls(WEElement.DisplayModes displayMode, bool initLocation)
        {
            List<WEElement> list = null;
            int maxRight = 0;
            int maxBottom = 0;

            ForegroundControls.State = WEControlCollection.NotifyState.Modified;
            BackgroundControls.State = WEControlCollection.NotifyState.Modified;

            while (ForegroundControls.State == WEControlCollection.NotifyState.Modified &&
                BackgroundControls.State == WEControlCollection.NotifyState.Modified)
            {
                ForegroundControls.State = WEControlCollection.NotifyState.Listen;
                BackgroundControls.State = WEControlCollection.NotifyState.Listen;
                list = m_ControlFactory.CreateControls(ForegroundControls.Collection, displayMode, this, initLocation);

                if (list != null)
                {
                    // Walks the new controls from last to first and has each one update its
                    // location and size.
                    for (int i = list.Count - 1; i >= 0; i--)
                    {
                        WEElement ctrl = list[i];
                        if (ctrl != null)
                        {
                            if (ctrl.Location.X > 0 && ctrl.Location.Y > 0)
                            {
                                if (maxRight < ctrl.Bounds.Right)
                                {
                                    maxRight = ctrl.Bounds.Right;
                                }

                                if (maxBottom < ctrl.Bounds.Bottom)
                                {
                                    maxBottom = ctrl.Bounds.Bottom;
                                }
                            }

                            ctrl.UpdateLocationAndSize(true, false, -1);
                        }
                    }
                }
            }
            ForegroundControls.State = WEControlCollection.NotifyState.None;
            BackgroundControls.State = WEControlCollection.NotifyState.None;

            // Returns the list from the last pass, or null when the factory returned none.
            return list;
        }

        /// <summary>
        /// Adds a control that is passed by its log object to the graphic view's child collection and instanciates an
        /// associated WEElement
        /// </summary>
        /// <param name="newObj"></param>
        /// <param name="routerObject"></param>
        internal WEElement AddControl(IELObject newObj, bool routerObject, int index)
        {
            WEElement control = null;

            try
            {
                // A null log object is reported as an exception; any EsException raised here or by
                // the factory is logged and rethrown, so callers never get a control built from
                // null.
                if (newObj == null)
                {
                    throw new EsGeneralException(false, EditorErrorIds.Editor.Cfc, "WiringEditor", "AddControl", "1");
                }

                control = CreateControl(newObj, m_DisplayMode, true, index);
                //BTS119286
                if (control != null && m_PlaceNextVisible)
                {
                    // Marks controls created while m_PlaceNextVisible is set, so
                    // AutoplaceForegroundControls starts them at the current scroll position
                    // instead of their usual start position.
                    control.InsertedViaClipboard = true;
                }
            }
            catch (EsException ex)
            {
                this.LogException(ex);
                throw;
            }

            return control;
        }

        /// <summary>
        /// Updates the graphic representation of a control. The current WEElement will be deleted
        /// and a new one will be created. This is useful after changing the chart variant
        /// </summary>
        /// <param name="control">old WEElement</param>
        /// <param name="selObject">log object that will be selected afterwards</param>
        internal void UpdateControl(WEElement control, IELObject selObject)
        {
            try
            {
                // The update always works on the top-level control; a child is replaced together
                // with its top-level parent.
                while (control != null && control.Parent != null)
                {
                    control = control.Parent as WEElement;
                }

                if (control == null)
                {
                    return;
                }
                
                // Selection events are suspended only when the object to select afterwards is
                // already selected; the finally block turns them back on in every case.
                ISelectableObject oldObject = FindControl(selObject) as ISelectableObject;

                if (oldObject != null && this.SelectionHandler.Contains(oldObject))
                {
                    this.SelectionHandler.EventsSuspended = true;
                }

                IELObject newObj = control.LogObject;
                bool routerObject = control.IsRouterObject();
                int index;
                int autoplaceIndex;
                bool isForegroundObject;

                // The list position and autoplace slot are read before removal so the new control
                // can take the same places.
                if (m_ForegroundControls.Contains(control))
                {
                    isForegroundObject = true;
                    index = m_ForegroundControls.IndexOf(control);
                    autoplaceIndex = m_ForegroundControls.GetAutoplaceIndex(control);
                }
                else
                {
                    isForegroundObject = false;
                    index = m_BackgroundControls.IndexOf(control);
                    autoplaceIndex = m_BackgroundControls.GetAutoplaceIndex(control);
                }
                // The log object is released from the old control before it is removed, then
                // handed to a new control at the old list index.
                control.ReleaseLogObject();

                RemoveControl(control, true);

                WEElement newControl = AddControl(newObj, routerObject, index);
                newControl.UpdateLocationAndSize(true, false, index);

                // Visibility is read from the removed control and carried over to the new one
                // below.
                bool visible = control.Visible;

                // A restored autoplace slot keeps the control's place in the autoplace order; a
                // control that had none is appended as a new autoplaced control. Either way
                // placement is then scheduled.
                if (newControl.Autoplaced)
                {
                    if (autoplaceIndex >= 0)
                    {
                        if (isForegroundObject)
                        {
                            m_ForegroundControls.SetAutoplaceIndex(newControl, autoplaceIndex);
                        }
                        else
                        {
                            m_BackgroundControls.SetAutoplaceIndex(newControl, autoplaceIndex);
                        }
                    }
                    else
                    {
                        if (isForegroundObject)
                        {
                            m_ForegroundControls.AddAutoplaceControl(newControl, true);
                        }
                        else
                        {
                            m_BackgroundControls.AddAutoplaceControl(newControl, true);
                        }
                    }

                    AutoplaceControls();
                }

                if (visible != newControl.Visible)
                {
                    newControl.Visible = visible;
                    newControl.VisibilityChanged(false);
                }

                // The control for selObject has been recreated, so it is looked up again before
                // being selected.
                SelectLogObject(selObject);

                // initialize the connections
                InitConnections();

                m_Router.Invalidate();
            }
            finally
            {
                this.SelectionHandler.EventsSuspended = false;
            }
        }

        /// <summary>
        /// Moves a control since the position of the connectors changed
        /// </summary>
        /// <param name="control">old WEElement</param>
        /// <param name="selObject">log object that will be selected afterwards</param>
        internal void MoveControl(WEElement control, IELObject selObject)
        {
            // Set before the early returns, so even a call that changes nothing forces the
            // endpoints to be recalculated before the next routing.
            m_Connections.InitBeforeRouting = true;  // update connection endpoints to reflect correct left/right connection
            if (control == null || control.LogObject == null)
            {
                return;
            }

            IELObject newObj = control.LogObject;
            bool routerObject;
            int index;
            int autoplaceIndex;
            bool isForegroundObject;

            if (m_ForegroundControls.Contains(control))
            {
                isForegroundObject = true;
                index = m_ForegroundControls.IndexOf(control);
                autoplaceIndex = m_ForegroundControls.GetAutoplaceIndex(control);
            }
            else
            {
                isForegroundObject = false;
                index = m_BackgroundControls.IndexOf(control);
                autoplaceIndex = m_BackgroundControls.GetAutoplaceIndex(control);
            }

            // BTS 202274
            IELObject iel = control.LogObject;
            // The unchanged case needs all of: log location equal to the visible raster location,
            // the control being in the autoplace list, and at least one negative log coordinate.
            // For example log (-1,-1), visible (-1,-1), slot 2 returns here, while log (5,7)
            // carries on.
            Point logLocation = iel.GetAttribute<Point>("FunctionCharts.Location", false);
            Point visibleLocation = control.VisibleEditorRasterLocation;

            // check for autoplacing 
            if (logLocation.X == visibleLocation.X
                && logLocation.Y == visibleLocation.Y 
                && autoplaceIndex >= 0
                && ! (logLocation.X >= 0 && logLocation.Y >= 0))
            {
                // no changes => no need to update
                return;
            }

            // The replacement climbs to the top-level control; the list index and autoplace slot
            // above were read for the control passed in.
            while (control != null && control.Parent != null)
            {
                control = control.Parent as WEElement;
            }

            if (control == null)
            {
                return;
            }

            routerObject = control.IsRouterObject();
            control.ReleaseLogObject();

            RemoveControl(control, true);

            WEElement newControl = AddControl(newObj, routerObject, index);
            newControl.UpdateLocationAndSize(true, false, index);

            // The old autoplace slot is given back only when the new control still has a negative
            // X, that is, it has no position of its own.
            if (autoplaceIndex >= 0)
            { 
                if (newControl.Location.X < 0)
                {
                    if (isForegroundObject)
                    {
                        m_ForegroundControls.SetAutoplaceIndex(newControl, autoplaceIndex);
                    }
                    else
                    {
                        m_BackgroundControls.SetAutoplaceIndex(newControl, autoplaceIndex);
                    }
                }
            }

            // Unlike UpdateControl, the new control is made visible regardless of the old one's
            // state.
            newControl.Visible = true;

            SelectLogObject(selObject);

            // Only foreground changes trigger placement; the router is invalidated in both cases.
            if (isForegroundObject)
            {
                AutoplaceControls();
            }

            m_Router.Invalidate();
        }

        /// <summary>
        /// If a selection object if specified, the control that is associated with this object will be selected
        /// </summary>
        /// <param name="selObject"></param>
        private void SelectLogObject(IELObject selObject)
        {
            // Nothing happens for a null object or a control that cannot be selected.
            if (selObject != null)
            {
                BaseControl ctrl = FindControl(selObject);
                if (ctrl is ISelectableObject)
                {
                    this.SelectionHandler.Add(ctrl as ISelectableObject);
                }
            }
        }

        /// <summary>
        /// Creates a new WEElement object that is assoicated with the logical object given and updates the graphical layout
        /// </summary>
        /// <param name="logObject">graphical attributes will be set in this logical object</param>
        /// <param name="isForegroundObject">true, if it is an object that should be on the foreground. Forground objects
        /// are the EL Blocks, margins, and connectors, while background objects are Pictures, Lines and Texts</param>
        /// <returns>the new WEElement object instantiated</returns>
        internal WEElement NewControl(IELObject logObject, bool isForegroundObject)
        {
            WEElement control = null;

            // The foreground flag goes into AddControl's router parameter, and index -1 lets
            // AddControlToList choose the position.
            control = AddControl(logObject, isForegroundObject, -1);
            if (control != null)
            {
                // initlocation is true for pasted controls
                control.UpdateLocationAndSize(true, false, -1);

                // connections have to be initialized before routing
                m_Router.InvalidateElements();

                // Visibility is set after location and size so VisibilityChanged works on the
                // final bounds.
                control.Visible = true;
                control.VisibilityChanged(false); // updates graphic properties for new visibility rect
            }
            // The editor is repainted even when no control could be created.
            Invalidate();
            return control;
        }

        /// <summary>
        /// Removes a control from the editor. The selection of the control is removed
        /// unless it should be kept
        /// </summary>
        /// <param name="weElement">control to remove</param>
        /// <param name="keepSelection">true if the selection should be kept</param>
        protected void RemoveControl(WEElement weElement, bool keepSelection)
        {
            // The selection entry is dropped only for a selected control when keepSelection is
            // false; replacing a control keeps it so the object can be selected again afterwards.
            ISelectableObject selObject = weElement;

            if (selObject != null && selObject.Selected && !keepSelection)
            {
                this.SelectionHandler.RemoveDeletedObject(selObject);
            }

            base.RemoveControl(weElement);
        }

        /// <summary>
        /// Deletes an existing control and updates the graphical layout. Used for notification about
        /// the log module
        /// </summary>
        /// <param name="logObject">log object linked to the control</param>
        /// <param name="isForegroundObject">true if connector is foreground</param>
        internal void DeleteControl(IELObject logObject, bool isForegroundObject)
        {
            // An open input control is discarded before its control can disappear.
            CloseInputControl(false, false); // Discard, PreventRecursion

            WEElement control = FindControl(logObject) as WEElement;

            if (control != null)
            {
                RemoveControl(control, false);

                // Only foreground removal changes what the router sees, so only then are its
                // elements invalidated.
                if (isForegroundObject)
                {
                    // connections have to be initialized before routing
                    m_Router.InvalidateElements();
                }
            }
        }

        /// <summary>
        /// Adds a connector control to the list
        /// </summary>
        /// <param name="control">connector</param>
        internal void AddConnector(WEElement control)
        {
            // Connector controls collected here are where AutoplaceForegroundControls finds the
            // opposite end of a connection.
            m_Connectors.Add(control);
        }

        /// <summary>
        /// Removes a connector control to the list
        /// </summary>
        /// <param name="control">connector</param>
        internal void RemoveConnector(WEElement control)
        {
            // Removes the connector so autoplacement no longer uses it as a start point.
            m_Connectors.Remove(control);
        }

        internal void AddControlToList(WEElement control, int index)
        {
            // Background controls are appended, or inserted when an index is given.
            if (control.IsBackgroundControl == true)
            {
                if (index < 0)
                {
                    BackgroundControls.AddElement(control, true);
                }
                else
                {
                    BackgroundControls.InsertElement(control, index);
                }
            }
            else
            {
                if(index < 0)
                {
                    // Without an index a foreground control goes just before the margins, which
                    // UpdateMargins appended last. For example 12 foreground entries of which 4
                    // are margins give index 8. A negative result is clamped to 0.
                    index = ForegroundControls.Count - m_Margins.Count;
                    if(index < 0)
                    {
                        // for slave editors with no margins
                        index = 0;
                    }
                }

                ForegroundControls.InsertElement(control, index);
            }
        }
        /// <summary>
        /// This method should be called if the background flag of a control changed. It will
        /// move the control into the corresponding list and will dis/connect it from the router
        /// </summary>
        /// <param name="control">control that changed</param>
        internal void BackgroundFlagChanged(WEElement control)
        {
            // Called after IsBackgroundControl has already flipped, so the flag names the
            // collection the control moves into. The autoplace slot travels with the control.
            int autoPlaceIndex;
            if (control.IsBackgroundControl == true)
            {
                autoPlaceIndex = ForegroundControls.GetAutoplaceIndex(control);

                ForegroundControls.Remove(control);
                BackgroundControls.AddElement(control, true);

                // autoplace index is restored only through undo
                if (autoPlaceIndex >= 0)
                {
                    BackgroundControls.AddAutoplaceControl(control, autoPlaceIndex);
                }

                // Background controls are taken out of routing, and their display mode is reset to
                // the editor's mode.
                m_Router.RemoveControl(control);

                control.ActualDisplayMode = m_DisplayMode;
            }
            else
            {
                autoPlaceIndex = BackgroundControls.GetAutoplaceIndex(control);

                BackgroundControls.Remove(control);
                ForegroundControls.AddElement(control, true);

                // autoplace index is restored only through undo
                if (autoPlaceIndex >= 0)
                {
                    ForegroundControls.AddAutoplaceControl(control, autoPlaceIndex);
                }

                // Moving to the foreground makes the control a routing obstacle again.
                m_Router.AddControl(control);
            }

            // In both directions the router's element set changed, so it is invalidated.
            m_Router.InvalidateElements();
        }

        /// <summary>
        /// Updates the local margin list
        /// </summary>
        protected void UpdateMargins()
        {
            // Old margins are cleared on every call, so an editor switched to WithoutMargins is
            // left with none.
            m_Margins.ClearList();

            if (LogObject.MarginMode != CfcGlobals.MarginMode.WithoutMargins)
            {
                Margin marginObject;

                // For each row, width restarts at 0 and walks across the columns, while top moves
                // down one page height per row.
                int width;
                int top = 0;

                // Construct the margin object
                for (int rowIndex = 0; rowIndex < LogObject.Rows; rowIndex++)
                {
                    width = 0;
                    for (int colIndex = 0; colIndex < LogObject.Columns; colIndex++)
                    {

                        // Each page gets a left margin at its left edge and a right margin at its
                        // right edge, with page id row * Columns + column, counted from 0. For 2
                        // columns of width 100 and height 80, row 1 column 0 gets left x 0, right
                        // x 100, top 80, page 2.
                        marginObject = new Margin(CfcGlobals.MarginPosition.Left,
                            this, width, top, rowIndex * LogObject.Columns + colIndex);
                        // Each margin is post-created, appended to the foreground controls and
                        // registered in the margin array, in that order.
                        marginObject.PostCreate();
                        m_ForegroundControls.AddElement(marginObject, false);
                        m_Margins.AddMargin(marginObject);
                        width += LogObject.PageWidth;

                        marginObject = new Margin(CfcGlobals.MarginPosition.Right,
                            this, width, top, rowIndex * LogObject.Columns + colIndex);
                        marginObject.PostCreate();
                        m_ForegroundControls.AddElement(marginObject, false);
                        m_Margins.AddMargin(marginObject);
                    }
                    top += LogObject.PageHeight;
                }

                // Refreshes visibility so the new margins pick up the current visible rectangle.
                VisibilityRectChanged(false);
            }
        }
        
        internal bool IsActiveConnector(WEElement element)
        {
            // True only when connect mode is active in this editor's application and its active
            // connector is the element's log object.
            return Equals(App.ConnectMode.ActiveEditor, App) && Equals(App.ConnectMode.ActiveConnector, element.LogObject);
        }

        /// <summary>
        /// If a control is not in the visible area move it to the center of the screen
        /// </summary>
        /// <param name="ctrl"></param>
        internal void MoveControlToScreen(WEElement ctrl)
        {
            Point newPosition;
            Point scrollPosition = App.GetScrollPosition();
            Point scrollEnd;

            Size clientSize = App.GetParentSize();

            // The visible area runs from the scroll position to scroll position plus the parent's
            // client size.
            scrollEnd = scrollPosition;
            scrollEnd.X += clientSize.Width;
            scrollEnd.Y += clientSize.Height;

            // check if the whole control fits into the current screen
            if ((ctrl.EditorLocation.X < scrollPosition.X) ||
                ((ctrl.EditorLocation.X + ctrl.Size.Width) > scrollEnd.X) ||
                (ctrl.EditorLocation.Y < scrollPosition.Y) ||
                ((ctrl.EditorLocation.Y + ctrl.Size.Height) > scrollEnd.Y))
            {
                newPosition = ctrl.EditorLocation;
                newPosition.X -= clientSize.Width / 2;
                newPosition.Y -= clientSize.Height / 2;

                ScrollTo(newPosition);
            }
        }

        /// <summary>
        /// Invalidates the elements of the router and schedules a rerouting
        /// </summary>
        internal void InvalidateRouterElements()
        {
            // Invalidates the router's elements so it routes again.
            m_Router.InvalidateElements();
        }

        internal void RouterStarting()
        {
            // Called before routing starts so the connections are numbered afresh.
            Connections.ResetNumbersForRouting();
        }

        internal void RouterTerminated()
        {
            // After routing the margins are refreshed, tooltip areas rebuilt and data flow
            // highlighting reapplied, because these depend on the routed connections.
            Margins.Refresh();
            UpdateToolTipRectangles();
            SetRefresh(true);

            if (this.m_HighlightDataFlow == true)
            {
                ShowDataFlowHighlighted();
            }

            // we need to call this after routing, because derived connection lines
            // are not selectable until connection is ready
            Invalidate();
            // Draw order is updated last, once the routed connections are in place.
            ForegroundControls.UpdateDrawOrder();


        }

        internal override void OnPaint(IGraphics graphics, bool dragCopy)
        {
            // Grid lines are one raster step apart on screen. Counting from 1 at the origin, every
            // tenth line (1, 11, 21 and so on) is drawn dashed; among vertical lines every fifth
            // other one (6, 16 and so on) is finely dotted; the rest use the grid pen.
            if (m_DrawGrid == true)
            {
                IPen gridPen;
                float blackDotterRasterWidthX;

                // used for the dotted lines on every fifth line
                IPen smallDotterRedPen;

                // used for the dashed lines on every tenth line
                IPen largeDotterRedPen;

                // length of the grid dots
                float[] gridDotArray = { 1.0F, Raster.RasterYToScreen(1f) - 1.0F, 1.0F, Raster.RasterYToScreen(1f) - 1.0F,
                    1.0F, Raster.RasterYToScreen(1f) - 1.0F, 1.0F, (Raster.RasterYToScreen(1f) * 2) - 1.0F };

                // length of dots for multiples of 5
                float[] dotArray5 = { 1.0F, 4.0F };

                float dotterX;
                float dotterY;
                int lineCounter = 1;

                gridPen = graphics.GetPen(CfcGlobals.RasterLineColor, 1.0F, DashStyle.Custom, gridDotArray);
                smallDotterRedPen = graphics.GetPen(CfcGlobals.RasterLineColor, 1.0F, DashStyle.Custom, dotArray5);
                largeDotterRedPen = graphics.GetPen(CfcGlobals.RasterLineColor, 1.0F, DashStyle.Dash);
                
                dotterX = 0.0F;

                // Plain vertical grid lines start one raster step below the top, while dashed and
                // dotted lines start at 0.
                blackDotterRasterWidthX = (int)Raster.RasterYToScreen(1f);

                // draw the vertical lines
                while (dotterX < (m_Size.Width - 2))
                {
                    if (lineCounter % 10 == 1)
                    {
                        graphics.DrawLine(largeDotterRedPen,
                            dotterX,
                            0.0F,
                            dotterX,
                            m_Size.Height);
                    }
                    else if (lineCounter % 5 == 1)
                    {
                        graphics.DrawLine(smallDotterRedPen,
                            dotterX,
                            0.0F,
                            dotterX,
                            m_Size.Height);
                    }
                    else
                    {
                        graphics.DrawLine(
                            gridPen,
                            dotterX,
                            blackDotterRasterWidthX,
                            dotterX,
                            m_Size.Height);
                    }

                    // The next x comes from the raster conversion of the line count, truncated to
                    // whole pixels, so lines stay on whole raster positions. Lines stop two pixels
                    // before the right edge.
                    dotterX = (int)Raster.RasterXToScreen(lineCounter++);
                }

                lineCounter = 1;
                dotterY = 0.0F;

                // draw the horizontal lines
                while (dotterY < (m_Size.Height - 2))
                {
                    // Horizontal lines only tell dashed lines from grid lines; there is no dotted
                    // variant here.
                    if (lineCounter % 10 == 1)
                    {
                        graphics.DrawLine(largeDotterRedPen,
                            0.0F,
                            dotterY,
                            m_Size.Width,
                            dotterY);
                    }
                    else
                    {
                        graphics.DrawLine(
                            gridPen,
                            0.0F,
                            dotterY,
                            m_Size.Width,
                            dotterY);
                    }

                    dotterY = (int)Raster.RasterYToScreen(lineCounter++);
                }

                // All three pens are disposed once both directions are drawn.
                if (gridPen != null)
                {
                    gridPen.Dispose();
                }

                if (smallDotterRedPen != null)
                {
                    smallDotterRedPen.Dispose();
                }

                if (largeDotterRedPen != null)
                {
                    largeDotterRedPen.Dispose();
                }
            }

            // Connections are drawn before base painting, so whatever the base draws ends up on
            // top of the connection lines.
            m_Connections.Draw(graphics, dragCopy);

            base.OnPaint(graphics, dragCopy);

            // Obstacle rectangles are kept in raster units and converted to screen units before
            // being outlined in green.
            if (m_DrawObstacles && m_Autoplacer.Obstacles != null)
            {
                IPen MarginPen = graphics.GetPen(Color.Green, 1.0F);

                foreach (Rectangle rect in m_Autoplacer.Obstacles)
                {
                    Rectangle drawRect = Raster.RasterToScreen(rect);
                    graphics.DrawRectangle(MarginPen, drawRect);
                }

                if (MarginPen != null)
                {
                    MarginPen.Dispose();
                }
            }
        }

        protected override void DrawPageNumbers(IGraphics graphics, bool drawBirdEye)
        {
            StringFormat sf;
            IBrush brush;
            IFont font;
            int x, y;
            int rectMaxY;
            List<Rectangle> hatchRectangles = new List<Rectangle>();
            Rectangle viewRect;

            // Page size in screen units is used for all page boundary arithmetic below.
            Size pageSize = GetPageSize();

            CommonGlobals.FontInformation fontInfo;
            // for Bird-Eye print the whole page no scrolling or zooming is necessary
            if (drawBirdEye)
            {
                // For the bird's-eye view the whole editor counts as visible and its own font size
                // is used.
                viewRect = new Rectangle(0, 0, Width, Height);
                fontInfo = new CommonGlobals.FontInformation(
                    CfcGlobals.GetPageNumberFontName(),
                    CfcGlobals.GetPageNumberBirdEyeFontSize(), 0);
            }
            else
            {
                // Otherwise the visible rectangle comes from the scroll position and the parent
                // size, divided by the zoom factor; the scroll position is negated by dividing by
                // the negative zoom factor.
                viewRect = new Rectangle(GetScrollPosition(), App.GetParentSize());

                // adjutst according to zoom percentage
                viewRect.X = (int)(viewRect.X / -m_ZoomFactor);
                viewRect.Y = (int)(viewRect.Y / -m_ZoomFactor);
                viewRect.Width = (int)(viewRect.Width / m_ZoomFactor);
                viewRect.Height = (int)(viewRect.Height / m_ZoomFactor);

                // The visible rectangle is clipped to the editor's own width and height.
                if (viewRect.Right > Width)
                {
                    viewRect.Width = Width - viewRect.X;
                }
                if (viewRect.Bottom > Height)
                {
                    viewRect.Height = Height - viewRect.Y;
                }

                // The font size is divided by the zoom factor; the font is then requested at the
                // current zoom.
                fontInfo = new CommonGlobals.FontInformation(
                    CfcGlobals.GetPageNumberFontName(),
                    (int)(CfcGlobals.GetPageNumberFontSize() / m_ZoomFactor), 0);
            }

            x = 0;
            y = 0;

            // Search first page to the left/top of the visible area
            while (x < viewRect.Left)
            {
                x += pageSize.Width;
            }

            while (y < viewRect.Top)
            {
                y += pageSize.Height;
            }

            // Check for an exact match (border line) search next page then
            int rectMinX = viewRect.Left;
            int startMinY = viewRect.Top;

            // A view edge lying exactly on a boundary moves on to the next one, so no rectangle of
            // zero width or height appears at the start.
            if (rectMinX == x)
            {
                x += pageSize.Width;
            }

            if (startMinY == y)
            {
                y += pageSize.Height;
            }

            // Create a rectangle for every page visible in the editor area
            int startY = y;
            int rectMinY;

            // for all columns
            while (x < viewRect.Right)
            {
                y = startY;
                rectMinY = startMinY;

                while (y < viewRect.Bottom)
                {
                    // Rectangles only cover the visible part of each page, so the number is
                    // centred in the visible part rather than in the whole page.
                    hatchRectangles.Add(new Rectangle(rectMinX, rectMinY, x - rectMinX, y - rectMinY));
                    rectMinY = y;
                    y += pageSize.Height;
                }

                rectMaxY = viewRect.Bottom;
                hatchRectangles.Add(new Rectangle(rectMinX, rectMinY, x - rectMinX, rectMaxY - rectMinY));

                rectMinX = x;
                x += pageSize.Width;
            }

            y = startY;
            rectMinY = startMinY;
            // for some residual areas to the right of the last page columns
            while (y < viewRect.Bottom)
            {
                hatchRectangles.Add(new Rectangle(rectMinX, rectMinY, viewRect.Right - rectMinX, y - rectMinY));
                rectMinY = y;
                y += pageSize.Height;
            }

            rectMaxY = viewRect.Bottom;
            hatchRectangles.Add(new Rectangle(rectMinX, rectMinY, viewRect.Right - rectMinX, rectMaxY - rectMinY));

            Raster.RasterXToScreen(LogObject.PageWidth);
            Raster.RasterYToScreen(LogObject.PageHeight);

            font = graphics.GetFont(fontInfo, GetZoom());
            brush = graphics.GetBrush(CfcGlobals.PageNumberColor);
            sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;

            foreach (Rectangle rect in hatchRectangles)
            {
                // The page number comes from a rectangle's top-left corner, counted from 1 row by
                // row. With pages 100 x 80 and 3 columns, a rectangle at (150, 80) lies in row 1,
                // column 1, so page 5 is drawn.
                int pageIndexX = rect.Left / pageSize.Width;
                int pageIndexY = rect.Top / pageSize.Height;
                int pageNumberInRect = pageIndexY * LogObject.Columns + pageIndexX + 1;


                graphics.DrawString(
                    pageNumberInRect.ToString(),
                    font,
                    brush,
                    rect,
                    sf);
            }

            // free up ressources
            if (font != null)
            {
                font.Dispose();
            }
            if (brush != null)
            {
                brush.Dispose();
            }
        }

        public bool SetMarginMode(CfcGlobals.MarginMode marginMode)
        {
            // The mode is stored only when it differs; the method returns true in both cases.
            if (LogObject.MarginMode == marginMode)
            {
                return true;
            }

            LogObject.MarginMode = marginMode;
            return true;
        }

        protected override void DrawFinally(IGraphics graphics)
        {
            // The preview lines of a connection drag are drawn before base drawing finishes.
            if (m_DragConnections != null)
            {
                DrawDragConnections(graphics);
            }

            base.DrawFinally(graphics);

            // Page borders appear whenever margins are used, or when DrawPageBorder is on.
            if (LogObject.MarginMode != CfcGlobals.MarginMode.WithoutMargins || m_DrawPageBorders == true)
            {
                //Drawing page limits.
                IPen marginPen = graphics.GetPen(CfcGlobals.PageLineColor, 1.0F);

                // draw vertical lines
                float pageWidth = Raster.RasterXToScreen(LogObject.PageWidth) - 1.0f;
                for (; pageWidth < m_Size.Width; pageWidth += Raster.RasterXToScreen(LogObject.PageWidth))
                {
                    graphics.DrawLine(
                        marginPen,
                        pageWidth,
                        0.0F,
                        pageWidth,
                        m_Size.Height);
                }

                // draw horizontal lines
                float pageHeight = Raster.RasterYToScreen(LogObject.PageHeight) - 1.0f;
                // Horizontal borders follow the same rule with the page height.
                for (; pageHeight < m_Size.Height; pageHeight += Raster.RasterYToScreen(LogObject.PageHeight))
                {
                    graphics.DrawLine(
                        marginPen,
                        0.0F,
                        pageHeight,
                        m_Size.Width,
                        pageHeight);
                }

                marginPen.Dispose();
            }
        }

        /// <summary>   
        /// Draws the background image on every page of the editor
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="image"></param>
        /// <param name="imageAttr"></param>
        protected override void DrawBackground(IGraphics graphics, IImageObject image,
            ImageAttributes imageAttr)
        {
            Rectangle targetRect; // target rectangle

            // determine the target rect
            int imageWidth = (int)Raster.RasterXToScreen(LogObject.PageWidth);
            int imageHeight = (int)Raster.RasterYToScreen(LogObject.PageHeight);

            // tile the background image over all pages
            targetRect = new Rectangle(0, 0, imageWidth, imageHeight);
            for (int i = 0; i < LogObject.Rows; i++)
            {
                for (int j = 0; j < LogObject.Columns; j++)
                {
                    graphics.DrawImage(
                        image,
                        targetRect,
                        0, 0,
                        image.Size.Width, image.Size.Height,
                        GraphicsUnit.Pixel,
                        imageAttr);
                    // Moves one page to the right; after each row the rectangle returns to x 0 and
                    // moves one page height down.
                    targetRect.Offset(imageWidth, 0);
                }
                targetRect.Offset(-targetRect.X, imageHeight);
            }
          }

        protected override void OnDragEnterEditor(ExtendedDragEventArgs e)
        {
            base.OnDragEnterEditor(e);

            // While something is dragged over the editor the log object uses its local settings;
            // leaving or dropping switches back to the other settings.
            LogObject.UseLocalSettings();
        }

        protected override void OnDragLeaveEditor()
        {
            base.OnDragLeaveEditor();

            // Leaving the editor goes back to the other settings with false; dropping calls the
            // same method with true.
            LogObject.UseBLSettings(false);
        }

        internal void StartDragAllowMouseUp(Point point, Keys keys)
        {
            // avoid strange mouse click if ct2 mouse mode is set, case bts 2161
            if (Equals(App.ConnectMode.ActiveEditor, App))
            {
                this.ResetConnectMode();
            }

            // The drag is bracketed by turning the application's query-continue-drag request on
            // and then off.
            m_BaseApp.RequestQueryContinueDrag(true);
            StartDragInternal(point, keys);
            m_BaseApp.RequestQueryContinueDrag(false);
        }

        internal override bool StartDrag(Point point, Keys keys)
        {
            // Without a selection there is nothing to drag.
            if (this.SelectionHandler.Count < 1)
            {
                return false;
            }

            // avoid strange mouse click if ct2 mouse mode is set, case bts 2161
            if (Equals(App.ConnectMode.ActiveEditor, App))
            {
                this.ResetConnectMode();
            }

            // Only the first selected object decides the kind of drag.
            ISelectableObject selObject = this.SelectionHandler[0];

            if (selObject is BaseControl)
            {
                // check for allowed operations (move, copy or connect) if WEElement is part if the selection handler
                switch (selObject.GetDragAction(point, keys))
                {
                    case SelectionHandler.DragAction.Control:
                        return StartDragControl(point, keys);
                    case SelectionHandler.DragAction.Connection:
                        return this.StartDragNewConnection(selObject as WEElement, point);
                }
            }
            else if (selObject is Connection)
            {
                // Connections are dragged by their selected ends, using the whole selection.
                return this.StartDragConnections(point, keys);
            }

            return false;
        }


        protected override bool EnterDrag(DragDropEffects allowedEffects, IDataObject dataObject)
        {
            // With no data object the base class decides.
            if (dataObject == null)
            {
                return base.EnterDrag(allowedEffects, dataObject);
            }

            // Data carrying line points is a connection drag; any other data is treated as a
            // control drag.
            if (dataObject.GetDataPresent(CommonGlobals.ClipboardLinePoints))
            {
                m_BaseApp.SetDragOperation(CommonGlobals.DragOperation.Connection);
                return true;
            }
            else
            {
                m_BaseApp.SetDragOperation(CommonGlobals.DragOperation.Control);
                return true;
            }
        }

        protected override Point TransformPoint(Point point)
        {
            // Points are converted to raster units before the base class uses them.
            return Raster.ScreenToRaster(point);
        }

        private bool StartDragNewConnection(WEElement selObj, Point point)
        {
            // No drag starts while the log object is being deleted.
            if (selObj.LogObject.IsDeleted) // delete of selected control has started
            {
                // no dragdrop here
                return false;
            }

            List<IEL> collection = new List<IEL>();
            collection.Add((IEL)selObj.LogObject);

            // set the clipboard and start drag + drop
            IDataObject dataObject; ;
            DragDropEffects effects;

            if (m_BaseApp.GetClipboardObject(collection, out dataObject, out effects, Keys.None))
            {
                CfcGlobals.DragConnectionPosition connectionPosition;

                // The point string holds the count first, then x;y pairs, as OnDragOver parses it;
                // here the count is 1 and the pair is the selected element's connection point.
                string dragConnectionPoints = "1";

                // StartDrag passes the first selected object, so this is the same element as
                // selObj.
                WEElement weSelectedElement = this.SelectionHandler[0] as WEElement;
                dragConnectionPoints += ";" + weSelectedElement.GetConnectionPoint().X.ToString();
                dragConnectionPoints += ";" + weSelectedElement.GetConnectionPoint().Y.ToString();

                // Only the six margin connecting points allow a new connection; any other point
                // returns false even though the clipboard object was already built.
                switch (weSelectedElement.ConnectPoint)
                {
                    // the following connection points mean connection to the left margin
                    case WEElement.ConnectingPoint.LeftMarginTop:
                    case WEElement.ConnectingPoint.LeftMarginMiddle:
                    case WEElement.ConnectingPoint.LeftMarginBottom:
                        connectionPosition = CfcGlobals.DragConnectionPosition.Left;
                        break;

                    // the following connection points mean connection to the right margin
                    case WEElement.ConnectingPoint.RightMarginTop:
                    case WEElement.ConnectingPoint.RightMarginMiddle:
                    case WEElement.ConnectingPoint.RightMarginBottom:
                        connectionPosition = CfcGlobals.DragConnectionPosition.Right;
                        break;

                    default:
                        // no other connection points available

                        return false;
                }

                // The data object carries the points, the source chart and the side, which
                // OnDragOver and the drop target read back.
                dataObject.SetData(CommonGlobals.ClipboardLinePoints, dragConnectionPoints);
                dataObject.SetData(CommonGlobals.ClipboardFormatChart, LogObject);
                dataObject.SetData(CommonGlobals.ClipboardDragConnectionPosition, connectionPosition.ToString());

                // start dragdrop

                m_BaseApp.DoDragDrop(dataObject, effects);

                // The operation is marked as a connection drag after DoDragDrop returns.
                m_BaseApp.SetDragOperation(CommonGlobals.DragOperation.Connection);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Used to initiate a dragging operation for connections
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        protected virtual bool StartDragConnections(Point point, Keys keys)
        {
            List<IEL> collection = new List<IEL>();

            IDataObject dataObject;
            DragDropEffects effects;

            CfcGlobals.ConnectionPosition selectedEnd = CfcGlobals.ConnectionPosition.None;
            bool selectionValid = true;

            bool hasMargin = false;

            Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.CfcGlobals.DragConnectionPosition position = CfcGlobals.DragConnectionPosition.Left;

            collection = new List<IEL>();

            // The point string starts with the number of selected objects, followed by one x;y
            // pair per connection.
            string dragConnectionPoints = this.SelectionHandler.Count.ToString();

            foreach (ISelectableObject selObj in SelectionHandler)
            {
                collection.Add(selObj.BLObject);
                Connection conObj = selObj as Connection;

                Point connectionPoint;

                // check if the selected endpoints are all of the same type, else stop copying the connection
                if (conObj == null || conObj.SelectedEnd == CfcGlobals.ConnectionPosition.None ||
                        (selectedEnd != conObj.SelectedEnd && selectedEnd != CfcGlobals.ConnectionPosition.None))
                {
                    selectionValid = false;
                    break;
                }

                if (selectedEnd == CfcGlobals.ConnectionPosition.None)
                {
                    selectedEnd = conObj.SelectedEnd;
                }

                // For a connection that is not deleted, the point of its other end is recorded:
                // for a selected left end the right endpoint or its margin entry, and the other
                // way round. Two connections with left ends selected and right ends at (10,4) and
                // (10,9) give "2;10;4;10;9".
                if (selObj.BLObject.IsDeleted == false)
                {
                    if (selectedEnd == CfcGlobals.ConnectionPosition.Left)
                    {
                        if (conObj.RightType == Connection.ConnectorType.Margin)
                        {
                            connectionPoint = conObj.MarginEntry.GetConnectionPoint();
                            hasMargin = true;
                        }
                        else
                        {
                            connectionPoint = conObj.RightPara.GetConnectionPoint();
                        }
                    }
                    else
                    {
                        if (conObj.LeftType == Connection.ConnectorType.Margin)
                        {
                            connectionPoint = conObj.MarginEntry.GetConnectionPoint();
                            hasMargin = true;
                        }
                        else
                        {
                            connectionPoint = conObj.LeftPara.GetConnectionPoint();
                        }
                    }

                    dragConnectionPoints = dragConnectionPoints + ";" + connectionPoint.X.ToString();
                    dragConnectionPoints = dragConnectionPoints + ";" + connectionPoint.Y.ToString();
                }
            }

            // Margin-side ends switch the side to its margin variant, so the drop target knows the
            // fixed ends lie on a margin.
            if (selectionValid == false)
            {
                return false;
            }
            else if (selectedEnd == CfcGlobals.ConnectionPosition.Right)
            {
                if (hasMargin)
                {
                    position = CfcGlobals.DragConnectionPosition.RightMargin;
                }
                else
                {
                    position = CfcGlobals.DragConnectionPosition.Right;
                }
            }
            else if (selectedEnd == CfcGlobals.ConnectionPosition.Left)
            {
                if (hasMargin)
                {
                    position = CfcGlobals.DragConnectionPosition.LeftMargin;
                }
                else
                {
                    position = CfcGlobals.DragConnectionPosition.Left;
                }
            }
            else
            {
                return false;
            }

            // set the clipboard and start drag + drop
            if (m_BaseApp.GetClipboardObject(collection, out dataObject, out effects, keys))
            {
                dataObject.SetData(CommonGlobals.ClipboardLinePoints, dragConnectionPoints);
                dataObject.SetData(CommonGlobals.ClipboardSelectedEnd, selectedEnd.ToString());
                dataObject.SetData(CommonGlobals.ClipboardFormatChart,
                    LogObject);
                dataObject.SetData(CommonGlobals.ClipboardDragConnectionPosition, position.ToString());

                // start dragdrop
                m_BaseApp.DoDragDrop(dataObject, effects);

                m_BaseApp.SetDragOperation(CommonGlobals.DragOperation.Connection);

                return true;
            }

            return false;
        }

        public void DragOverConnections(Point start, Point[] points, IELDiagram sourceChart)
        {
            // A new preview is built on every call, so only the latest drag position is drawn.
            m_DragConnections = new DragConnections();
            m_DragConnections.SetStartPoint(start);

            // Inside the source chart lines run from the pointer to each fixed end; from another
            // chart a single line to (0,0) is drawn.
            if (sourceChart.Equals(LogObject))
            {
                foreach (Point pt in points)
                {
                    m_DragConnections.AddEndPoint(pt);
                }
            }
            else
            {
                m_DragConnections.AddEndPoint(new Point(0, 0));
            }

            Refresh();
        }


        #region RasterRelatedMethods


        /// <summary>
        /// Checks for pages what should be added to the diagram
        /// </summary>
        /// <param name="x">The x coordinate from where to check</param>
        /// <param name="y">The y coordinate from where to check</param>
        /// <returns>If page was added</returns>
        private bool CheckPages(int x, int y)
        {
            bool success = false;

            // Pages are only added when the log object allows both row and column changes.
            if (LogObject.CanModifyRows() == false || LogObject.CanModifyColumns() == false)
            {
                return false;
            }

            //Do not bother checking other sides
            if (x > this.Width)
            {
                // A point right of the editor adds a column, a point below it a row; the method
                // returns the result of the last add it attempted.
                success = AddPages(CfcGlobals.Position.Right);
            }

            if (y > this.Height)
            {
                success = AddPages(CfcGlobals.Position.Bottom);
            }

            return success;
        }

        private bool CheckPages(Point point, object sizeObj)
        {
            bool success = false;

            // Both rows and columns must be modifiable; a size object of any other type stops the
            // check.
            if(!(LogObject.CanModifyRows() && LogObject.CanModifyColumns()))
            {
                return false;
            }

            //Locate page dimensions: page size plus margins
            Size size;
            if (sizeObj is Size)
            {
                size = (Size)sizeObj;
            }
            else
            {
                return false;
            }

            // The point is moved by the part of the dragged object that lies beyond the pointer,
            // so checks use its far corner.
            point.Offset(size.Width, size.Height);
            Size pageSize = Raster.RasterToScreen(new Size(LogObject.PageWidth,
                LogObject.PageHeight));

            //Do not bother checking other sides
            if (point.X > this.Width)
            {
                success = AddPages(CfcGlobals.Position.Right);
            }

            // check only right and bottom rectangles for margin constraints
            if (point.X + RemovePageMargin.Width < (this.Width - pageSize.Width))
            {
                success = RemovePages(CfcGlobals.Position.Right);
            }

            // Rows are added or removed by the same rules with the height.
            if (point.Y > this.Height)
            {
                success = AddPages(CfcGlobals.Position.Bottom);
            }

            if (point.Y + RemovePageMargin.Height < (this.Height - pageSize.Height))
            {
                success = RemovePages(CfcGlobals.Position.Bottom);
            }

            return success;
        }

        private bool AddPages(CfcGlobals.Position position)
        {
            bool result = false;

            if (position == CfcGlobals.Position.Bottom)
            {
                // The count is compared before and after, because the log object may not accept
                // the new count; only an actual change reports success.
                int oldCount = LogObject.Rows;
                LogObject.Rows = LogObject.Rows + 1;
                result = !(LogObject.Rows == oldCount);
            }
            else if (position == CfcGlobals.Position.Right)
            {
                int oldCount = LogObject.Columns;
                LogObject.Columns = LogObject.Columns + 1;
                result = !(LogObject.Columns == oldCount);
            }

            // A changed page count resizes the editor, rebuilds the margins for the new page grid
            // and repaints.
            if (result)
            {
                SetSize();
                UpdateMargins();
                Invalidate();
            }
            return result;
        }

        private bool RemovePages(CfcGlobals.Position position)
        {
            bool result = false;
            if (position == CfcGlobals.Position.Bottom)
            {
                // Removing works like adding: success only when the count really changed, then
                // resize, rebuild margins and repaint.
                int oldCount = LogObject.Rows;
                LogObject.Rows = LogObject.Rows - 1;
                result = !(LogObject.Rows == oldCount);
            }
            else if (position == CfcGlobals.Position.Right)
            {
                int oldCount = LogObject.Columns;
                LogObject.Columns = LogObject.Columns - 1;
                result = !(LogObject.Columns == oldCount);
            }

            if (result)
            {
                SetSize();
                UpdateMargins();
                Invalidate();
            }
            return result;
        }
        #endregion RasterRelatedMethods

        private void DrawDragConnections(IGraphics graphics)
        {
            // Preview lines use a 2-pixel pen, disposed after drawing.
            IPen pen = graphics.GetPen(CfcGlobals.DragConnectionLineColor, 2.0F);

            if (m_DragConnections != null)
            {
                m_DragConnections.Draw(graphics, pen);
            }

            pen.Dispose();
        }

        internal DragDropEffects GetPasteEffects(IEL obj, ExtendedDragEventArgs e)
        {
            ExtendedDragEventArgs convArgs;

            // convert screen coordinates to raster coordinates
            Point location = e.Location;

            // first, consider zoom
            location.X = (int)(location.X / m_ZoomFactor);
            location.Y = (int)(location.Y / m_ZoomFactor);

            // then calculate raster locaion
            location = Raster.ScreenToRaster(location);

            convArgs = new ExtendedDragEventArgs(
                location.X, location.Y,
                e.AllowedEffect,
                e.Data,
                e.Effect,
                e.KeyState, e.Keys
            );

            return App.GetPasteEffects(obj, convArgs);
        }

        internal void Paste(IELObject obj, ExtendedDragEventArgs e)
        {
            ExtendedDragEventArgs convArgs;
            // convert screen coordinates to raster coordinates
            Point location = e.Location;
            // A negative location is passed on as (-1,-1) instead of being converted.
            if(location.X >= 0 && location.Y >= 0)
            {
                location = Raster.ScreenToRaster(location);
            }
            else
            {
                location = new Point(-1,-1);
            }
            // The log object switches settings before the paste.
            LogObject.UseBLSettings(true);

            convArgs = new ExtendedDragEventArgs(
                location.X, location.Y,
                e.AllowedEffect,
                e.Data,
                e.Effect,
                e.KeyState, e.Keys
            );

            App.Paste(obj, convArgs);
        }

        /// <summary>
        /// Selects the control or connection that represents the given object and scrolls it into the center
        /// </summary>
        /// <param name="obj">object to display</param>
        public override void DisplayObject(IEL obj)
        {
            IELObject logObject = obj as IELObject;

            if (logObject != null)
            {
                // An object without its own control is shown through the nearest ancestor that has
                // one.
                WEElement element = FindWiringEditorObject(logObject, this);

                // if the object has no control, search the control of its parents
                while (element == null)
                {
                    logObject = logObject.GetParent() as IELObject;
                    if (logObject == null)
                    {
                        break;
                    }

                    element = FindWiringEditorObject(logObject, this);
                }

                // Connectors placed on a margin have no control; their margin entry is selected,
                // its page shown and the editor centred on it.
                if (element == null)
                {
                    // connectors on the margin have no control of their own
                    IELConnector connector = obj as IELConnector;
                    if (connector != null)
                    {
                        MarginEntry entry = Margins.FindEntry(connector);
                        if (entry != null)
                        {
                            this.SelectionHandler.ClearSelection();
                            this.SelectionHandler.StopTimer();
                            this.SelectionHandler.Add(entry);
                            entry.ShowPage();
                            CenterEditor(Raster.RasterToScreen(entry.EditorRasterLocation));
                        }
                    }
                }
                else
                {
                    this.SelectionHandler.ClearSelection();
                    this.SelectionHandler.StopTimer();
                    this.SelectionHandler.Add(element);
                    CenterEditor(Raster.RasterToScreen(element.EditorRasterLocation));
                }
            }
            else
            {
                // A log connection can be represented by several connection objects; each one is
                // selected and the editor is centred on each in turn, so the last one ends up in
                // view.
                IELConnection connection = obj as IELConnection;
                if (connection != null)
                {
                    this.SelectionHandler.ClearSelection();
                    this.SelectionHandler.StopTimer();

                    IList<int> targetConnections = FindTargetConnections(connection, m_Connections);
                    for (int i = 0; i < targetConnections.Count; i++)
                    {
                        int index = targetConnections[i];
                        Point center = m_Connections[index].GetCenter();
                        CenterEditor(Raster.RasterToScreen(center));
                        this.SelectionHandler.Add(m_Connections[index]);
                    }
                }
            }
        }

        /// <summary>
        /// Find the WEElement which refers to the BLObject "obj"
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="parent">can be wiring editor or control if root object is found parent can
        /// be null, then "this" is set</param>
        /// <returns></returns>
        public WEElement FindWiringEditorObject(IELObject obj, Object parent)
        {
            WEElement element = null;

            // Null means this editor. An editor is searched in its foreground and then its
            // background controls, a control in its own foreground controls; any other parent
            // yields null.
            if (parent == null)
            {
                parent = this;
            }

            if (parent is WiringEditor)
            {
                element = FindWiringEditorObject(obj,
                    (parent as WiringEditor).ForegroundControls);

                // if parent is wiring editor search in the background controls, too
                if (element == null)
                {
                    element = FindWiringEditorObject(obj,
                        (parent as WiringEditor).BackgroundControls);
                }
            }
            else if (parent is BaseControl)
            {
                element = FindWiringEditorObject(obj,
                    (parent as BaseControl).ForegroundControls);
            }

            // perhaps element is not yet created, then return null
            return element;
        }

        private WEElement FindWiringEditorObject(IELObject obj, BaseControlCollection controlCollection)
        {
            WEElement elem = null;
            // elem holds the last control checked when the loop ends, so this flag decides whether
            // it is returned.
            bool wasFound = false;  // element may be empty

            for (int i = 0; i < controlCollection.Count; ++i)
            {
                elem = controlCollection[i] as WEElement;
                if (elem != null)
                {
                    // search in the foreground objects
                    if (elem.LogObject.Equals(obj) && elem.RasterWidth != 0 && elem.RasterHeight != 0)
                    {
                        wasFound = true;
                        break;
                    }

                    // search for child controls
                    elem = FindWiringEditorObject(obj, (object)elem);
                    if (elem != null && elem.RasterWidth != 0 && elem.RasterHeight != 0)
                    {
                        wasFound = true;
                        break;
                    }
                }
            }

            if (!wasFound) elem = null;
            return elem;
        }

        public override ISelectableObject FindSelectableObject(IEL obj)
        {
            ISelectableObject selObject = null;

            // Log objects are searched as controls, foreground first; log connections as
            // connection objects; any other kind gives null.
            if (obj is IELObject)
            {
                selObject = FindWiringEditorObject(obj as IELObject,
                    ForegroundControls);
                if (selObject == null)
                {
                    selObject = FindWiringEditorObject(obj as IELObject,
                        BackgroundControls);
                }
            }
            else if (obj is IELConnection)
            {
                selObject = FindConnection(obj as IELConnection);
            }

            return selObject;
        }

        private ISelectableObject FindConnection(IELConnection obj)
        {
            Connection conn = null;

            // Returns the first connection object with that log object, or null.
            foreach (Connection elem in m_Connections)
            {
                if (obj.Equals(elem.LogObject))
                {
                    conn = elem;
                    break;
                }
            }
            return conn;
        }

        public IList<int> FindTargetConnections(IELConnection logConnection, ConnectionArray connections)
        {
            // Collects the indices of every entry for the log connection, since one log connection
            // may appear several times.
            List<int> selectedLogConnections = new List<int> ();

            for (int i = 0; i < connections.Count; ++i)
            {
                if (connections[i].LogObject.Equals(logConnection))
                {
                    selectedLogConnections.Add(i);
                }
            }

            return selectedLogConnections;
        }

        protected void CenterEditor(Point location)
        {
            //Work out a top left from the center
            Point topLeft = new Point(
                (int)((location.X - (App.GetParentSize().Width / 2 / m_ZoomFactor)) * m_ZoomFactor),
                (int)((location.Y - (App.GetParentSize().Height / 2 / m_ZoomFactor)) * m_ZoomFactor)
                );
            App.SetScrollPosition(topLeft);
        }

        public void AutoplaceControls()
        {
            // Only starts the timer; several requests before it ticks lead to a single placement
            // pass.
            m_AutoplaceTimer.Enabled = true;
        }

        void AutoplaceTimer_Tick(object sender, System.EventArgs e)
        {
            if (m_AutoplaceTimer != null)
            {
                // The timer is switched off before placing, so each request runs DoAutoplace once.
                m_AutoplaceTimer.Enabled = false;
                DoAutoplace();
            }
        }

        /// <summary>
        /// Autoplace the controls
        /// </summary>
        public void DoAutoplace()
        {
            // Foreground controls are placed before background controls.
            AutoplaceForegroundControls();
            AutoplaceBackgroundControls();

            // If the first selected object is resizeable, its resize handles are rebuilt after
            // placement.
            if (this.SelectionHandler.Count > 0 && this.SelectionHandler[0] is IResizeableObject)
            {
                // refresh resize controls if the selected item was autoplaced
                SetResizeControls(this.SelectionHandler[0] as IResizeableObject);
            }
        }

        internal void AutoplaceConnector(WEElement connector, Connection connection, WEElement control)
        {
            // Connectors with either coordinate set are left alone; only those with both
            // coordinates negative are placed.
            if (connector.LogObjectLocation.X >= 0 || connector.LogObjectLocation.Y >= 0)
            {
                // no autoplacement if connector this has a position
                return;
            }

            Autoplace.Direction placeDir;
            Point startPosition;

            // get the boundaries
            IList<Rectangle> obstacles;

            Rectangle placeRect = GetAutoplaceRectangle();

            // get the target obstacles
            obstacles = m_ForegroundControls.GetAutoplaceBounds(true);
            m_Autoplacer.Obstacles = obstacles;

            placeDir = Autoplace.Direction.DownRight;
            startPosition = new Point(0, 0);

            bool wasPlaced = false;

            // A connector on the connection's left end is placed leftward from the control's
            // connector location, one on the right end rightward; with neither, the connector is
            // not moved.
            if (connection.LeftType == Connection.ConnectorType.Connector)
            {
                startPosition = control.GetAutoplaceConnectorLocation();
                placeDir = Autoplace.Direction.Left;
                wasPlaced = true;
            }
            else if (connection.RightType == Connection.ConnectorType.Connector)
            {
                startPosition = control.GetAutoplaceConnectorLocation();
                placeDir = Autoplace.Direction.Right;
                wasPlaced = true;
            }

            if (wasPlaced)
            {
                Point placePosition;

                // A failed placement puts the connector at (0,0).
                if ((AutoplaceControl(connector, placeRect, startPosition, placeDir, out placePosition)) == false)
                {
                    placePosition = new Point(0, 0);
                }

                connector.SetLeftTopPosition(placePosition);
            }
        }

        protected bool AutoplaceControl(BaseControl ctrl, Point start, Autoplace.Direction dir, out Point newPosition)
        {
            // Places within the whole diagram area.
            Rectangle placeRect = GetAutoplaceRectangle();
            return AutoplaceControl(ctrl, placeRect, start, dir, out newPosition);
        }

        protected bool AutoplaceControl(BaseControl ctrl, Rectangle rect, Point start, Autoplace.Direction dir, out Point newPosition)
        {
            bool retValue = false;
            try
            {
                newPosition = new Point(-1, -1);
                Size size = ctrl.GetAutoplaceBounds().Size;

                // The start point is clamped into the area first; with an area of 0..1000 a start
                // of (-5,1200) becomes (0,1000).
                if (start.X < rect.Left)
                {
                    start.X = rect.Left;
                }

                if (start.X > rect.Right)
                {
                    start.X = rect.Right;
                }

                if (start.Y < rect.Top)
                {
                    start.Y = rect.Top;
                }

                if (start.Y > rect.Bottom)
                {
                    start.Y = rect.Bottom;
                }

                // A found position is moved by the area's origin; GetAutoplaceRectangle starts at
                // (0,0), so for that area it stays unchanged.
                retValue = m_Autoplacer.PlaceRectangle(start, size, rect, dir, out newPosition);
                if (retValue)
                {
                    newPosition.Offset(rect.Location);
                }
            }
            catch (EsException ex)
            {
                this.LogException(ex);
                if (ex.CanContinue())
                {
                    newPosition = start;
                    retValue = false;
                }
                else
                {
                    throw;
                }
            }

            return retValue;
        }
        private void AutoplaceForegroundControls()
        {
            // Nothing is done without autoplaced foreground controls.
            if (m_ForegroundControls == null || m_ForegroundControls.GetAutoplaceControlCount() < 1)
            {
                return;
            }

            WEElement weElement;
            int insertPos;
            Point placePosition;
            Point startPosition;
            bool wasPlaced;
            IELConnector connector;
            Autoplace.Direction placeDir;

            // get the boundaries
            IList<Rectangle> obstacles;

            Rectangle placeRect = GetAutoplaceRectangle();

            // get the target obstacles
            obstacles = m_ForegroundControls.GetAutoplaceBounds(false);
            m_Autoplacer.Obstacles = obstacles;

            placeDir = Autoplace.Direction.DownRight;
            startPosition = new Point(0, 0);

            // Placement looks up connections by their log objects, copied once at the start.
            IList<IELConnection> remainingConnections = new List<IELConnection>();

            foreach (IELConnection connection in m_Connections.Collection)
            {
                remainingConnections.Add(connection);
            }

            IList<WEElement> weElements = new List<WEElement>();
            insertPos = 0;
            // Controls that already have a non-negative X go first, in their order, and unplaced
            // ones after them; [A(-1), B(5), C(-1), D(7)] becomes [B, D, A, C].
            for (int i = 0; i < m_ForegroundControls.GetAutoplaceControlCount(); i++)
            {
                weElement = m_ForegroundControls.GetAutoplaceControl(i) as WEElement;

                if (weElement != null)
                {
                    if (weElement.EditorRasterLocation.X < 0)
                    {
                        weElements.Add(weElement);
                    }
                    else
                    {
                        weElements.Insert(insertPos++, weElement);
                    }
                }
            }

            foreach (WEElement weEle in weElements)
            {
                wasPlaced = false;
                foreach (IELConnection connection in remainingConnections)
                {
                    // Checks whether the element being placed is a connection's left connector; if
                    // so it is placed leftward of the control holding the right connector.
                    connector = connection.GetLeftConnector();

                    if (connector != null && connector.Equals(weEle.LogObject))
                    {
                        // found out which element to search in m_ForegroundControls
                        foreach (WEElement connCtrl in m_Connectors)
                        {
                            if (connCtrl.LogObject.Equals(connection.GetRightConnector()))
                            {
                                startPosition = connCtrl.GetAutoplaceConnectorLocation();
                                placeDir = Autoplace.Direction.Left;
                                wasPlaced = true;
                                break;
                            }
                        }

                        // the connection of this element was found, stop searching
                        break;
                    }

                    // As the right connector the element is placed rightward of the control
                    // holding the left connector.
                    connector = connection.GetRightConnector();
                    if (connector != null && connector.Equals(weEle.LogObject))
                    {
                        foreach (WEElement connCtrl in m_Connectors)
                        {
                            if (connCtrl.LogObject.Equals(connection.GetLeftConnector()))
                            {
                                startPosition = connCtrl.GetAutoplaceConnectorLocation();
                                placeDir = Autoplace.Direction.Right;
                                wasPlaced = true;
                                break;
                            }
                        }

                        // the connection of this element was found, stop searching
                        break;
                    }
                }

                // else fall back to default placement
                if (!wasPlaced)
                {
                    placeDir = Autoplace.Direction.Right;
                    if (weEle.InsertedViaClipboard)
                    {
                        //BTS119286 position objects inserted via clipboard in the visible area
                        Point pagePosition;
                        pagePosition = App.GetScrollPosition();
                        pagePosition.Offset(1, 1);
                        startPosition = pagePosition;
                        
                    }
                    else
                    {
                        startPosition = weEle.GetAutoplaceStartPosition(placeDir, m_Autoplacer.Obstacles);
                    }


                }

                // A failed placement puts the element at (0,0).
                if ((AutoplaceControl(weEle, placeRect, startPosition, placeDir, out placePosition)) == false)
                {
                    placePosition = new Point(0, 0);
                }

                weEle.SetLeftTopPosition(placePosition);
                // Each placed element becomes an obstacle, so later elements avoid it.
                m_Autoplacer.AddObstacles(weEle.GetAutoplaceBounds());
            }
        }

        private void AutoplaceBackgroundControls()
        {
            // Nothing is done without autoplaced background controls.
            if (m_BackgroundControls == null || m_BackgroundControls.GetAutoplaceControlCount() < 1)
            {
                return;
            }

            WEElement weElement;
            Point placePosition;
            Point startPosition;

            // get the boundaries
            Rectangle marginBounds;
            IList<Rectangle> obstacles;

            Rectangle placeRect = GetAutoplaceRectangle();

            // get the target obstacles
            obstacles = m_BackgroundControls.GetAutoplaceBounds(false);
            m_Autoplacer.Obstacles = obstacles;

            // With margins, every margin's bounds are appended to the same obstacle list handed to
            // the autoplacer.
            if (LogObject.MarginMode == CfcGlobals.MarginMode.WithMargins)
            {
                foreach (Margin margin in m_Margins)
                {
                    marginBounds = margin.GetAutoplaceBounds();
                    obstacles.Add(marginBounds);
                }
            }

            // Every background element starts its search at (0,0) and moves right.
            startPosition = new Point(0, 0);

            for (int i = 0; i < m_BackgroundControls.GetAutoplaceControlCount(); i++)
            {
                weElement = m_BackgroundControls.GetAutoplaceControl(i) as WEElement;

                if (weElement != null)
                {

                    if ((this.AutoplaceControl(weElement, placeRect, startPosition, Autoplace.Direction.Right, out placePosition)) == false)
                    {
                        placePosition = new Point(0, 0);
                    }

                    weElement.SetLeftTopPosition(placePosition);
                    // As in the foreground pass, each placed element becomes an obstacle for the
                    // rest.
                    m_Autoplacer.AddObstacles(weElement.GetAutoplaceBounds());
                }
            }
        }

        public Rectangle GetAutoplaceRectangle()
        {
            // The area covers all pages in raster units, starting at the origin.
            return new Rectangle(0, 0, LogObject.Columns * LogObject.PageWidth,
                LogObject.Rows * LogObject.PageHeight);
        }

        /// <summary>
        /// Determines whether the SelectionHandler can select all children
        /// Will - through SelectionHandler - call ISelectableObject.CanSelect() for each child  
        /// </summary>
        /// <returns></returns>
        public override bool CanSelectAll()
        {
            // Select all is refused while an input control is open and needs at least one control.
            return m_InputControl == null && (this.ForegroundControls.Count > 0 || this.BackgroundControls.Count > 0);
        }

        /// <summary>
        /// Selects all children of the WiringEditor
        /// </summary>
        public override bool SelectAll()
        {
            // An open input control blocks select all; otherwise every WEElement of both
            // collections is added.
            if (m_InputControl != null)
                return false;

            foreach (WEControl elem in ForegroundControls)
            {
                if (elem is WEElement)
                {
                    this.SelectionHandler.Add(elem as WEElement);
                }
            }

            foreach (WEControl elem in BackgroundControls)
            {
                if (elem is WEElement)
                {
                    this.SelectionHandler.Add(elem as WEElement);
                }
            }

            return true;
        }

        public override void SetSelection(string id, MouseButtons button, MouseAction action, bool add)
        {
            ISelectableObject obj = null;

            // Selection is handled on move and up, never on mouse down.
            if (MouseAction.Down == action) { 
                return;
            }

            // An empty id clears the selection.
            if (id.Length == 0)
            {
                this.SelectionHandler.ClearSelection();
                return;
            }

            // Ids starting with "L" are connection ids; any other id is a control number, looked
            // up in the foreground and then the background. Non-numeric or overflowing numbers
            // leave no object.
            if (id.StartsWith("L"))
            {
                obj = m_Connections.FindObject(id);
            }
            else
            {
                int nr = -1;
                try
                {
                    nr = Convert.ToInt32(id);
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }

                if (nr >= 0)
                {
                    obj = ForegroundControls.FindObject(nr);
                    if (obj == null)
                    {
                        obj = BackgroundControls.FindObject(nr);
                    }
                }
            }

            // if right button is used do nothing for right click, selection was made
            // in child class
            if (button == MouseButtons.Right && obj != null && obj.Equals(this.SelectionHandler.ContainsBLObject(obj.BLObject)))
            {
                return;
            }

            // On a move, an empty spot clears the selection and an object that is already selected
            // is left as it is.
            if (action == MouseAction.Move)
            {
                if (obj == null)
                {
                    this.SelectionHandler.ClearSelection();
                    return;
                }
                else if (obj.Equals(this.SelectionHandler.ContainsBLObject(obj.BLObject)))
                {
                    // do nothing if the object is already selected
                    return;
                }
            }

            // if add is true the user wants a multiple selction, so do not clear selection
            if (!add)
            {
                this.SelectionHandler.ClearSelection();
            }

            if (obj != null)
            {
                if (add && this.SelectionHandler.Contains(obj))
                {
                    // control is already part of the selection, so remove it
                    this.SelectionHandler.Remove(obj, true);
                }
                else
                {
                    // add it to the selection handler
                    this.SelectionHandler.Add(obj);
                }
            }
        }

        internal override void SelectionChanged(bool updateLocalSelection)
        {
            // Nothing happens before Init has created the collections.
            if (m_ForegroundControls != null)
            {
                base.SelectionChanged(updateLocalSelection);

                // Highlighting is rebuilt for the new selection.
                if (m_HighlightDataFlow)
                {
                    ResetHighlightDataFlow();
                    ShowDataFlowHighlighted();
                }

                ForegroundControls.UpdateDrawOrder();
            }
        }


        private void ShowDataFlowHighlighted()
        {
            // Highlighting needs exactly one selected object, a top-level element that is not a
            // connector; otherwise it returns without repainting.
            if (this.SelectionHandler.Count != 1)
            {
                return;
            }

            ISelectableObject obj = this.SelectionHandler[0];
            if (obj is WEElement)
            {
                WEElement WeElement = obj as WEElement;

                // highlighting only allowed for foreground objects
                if (WeElement.Parent != null)
                {
                    return;
                }

                // no highlighting for connectors
                if (WeElement.LogObject is IELConnector)
                {
                    return;
                }

                bool hasConnections;

                // A side without connections has its direction bit cleared; an element with only
                // left connections keeps Left and loses Right.
                WeElement.HighlightLeftConnections(out hasConnections);
                if (!hasConnections)
                {
                    WeElement.DataFlowDirection &= ~WiringEditor.DataFlowDirection.Left;
                }

                WeElement.HighlightRightConnections(out hasConnections);
                if (!hasConnections)
                {
                    WeElement.DataFlowDirection &= ~WiringEditor.DataFlowDirection.Right;
                }
            }
            else
            {
                return;
            }

            Invalidate();
        }

        private void ResetHighlightDataFlow()
        {
            // Clears directions on all foreground elements and connections.
            foreach (BaseControl ctrl in m_ForegroundControls)
            {
                WEElement weElem = ctrl as WEElement;
                if (weElem != null)
                {
                    weElem.DataFlowDirection = DataFlowDirection.None;
                }
            }

            // undo highlighted connections
            foreach (Connection conn in m_Connections)
            {
                conn.DataFlowDirection = DataFlowDirection.None;
            }

            Invalidate();
        }

        internal override Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.IEsInputControl SetInputControl(
            ControlType type, string attribute, Rectangle rect,
            IReadOnlyList<IEL> logObjects, EsInputControlStyle style, String dropDownHeader)
        {
            // Opening an input control ends text or chart insertion and resets the cursor.
            if ((m_InsertText) || (m_InsertChart))
            {
                m_InsertText = false;
                m_InsertChart = false;

                ResetCursor();
            }

            return base.SetInputControl(type, attribute, rect, logObjects, style, dropDownHeader);
        }

        private void SetSize()
        {
            // The size in screen pixels is columns × page width × horizontal raster factor by rows
            // × page height × vertical raster factor.
            m_Size = new Size(LogObject.Columns * LogObject.PageWidth * CfcGlobals.RasterX,
                LogObject.Rows * LogObject.PageHeight * CfcGlobals.RasterY);

            SetAppSize();

            // Hidden editors skip the visibility update.
            if (m_Hidden == false)
            {
                VisibilityRectChanged(false);
            }
        }

        private List<ISelectableObject> GetConnectionsAtMousePosition(ExtendedMouseEventArgs e)
        {
            List<ISelectableObject> objects = new List<ISelectableObject>();

            Connection.HitTestResult res;
            Connection control;

            // Screen points are converted to raster units and truncated before hit testing.
            Point point = Point.Truncate(Raster.ScreenToRaster((PointF)e.Location));

            for (int i = 0; i < m_Connections.Count; ++i)
            {
                control = m_Connections[i];

                // Every connection under the point is returned, and each gets the end that was hit
                // marked as selected.
                if ((res = control.HitTest(point)) != Connection.HitTestResult.NoHit)
                {
                    objects.Add(control);
                    control.SelectEnd(res);
                }
            }

            return objects;
        }

        public int[] GetHeaderPositions()
        {
            int[] tmp;

            // Returns the y position of each boundary between page rows; 3 rows with page height
            // 80 give [80,160]. Without margins the array is empty.
            int rows;
            // For slave editors without margins no header should be printed.
            // Because the rightest border of the last block is the same as for
            // a Master's left margin.
            if (LogObject.MarginMode != CfcGlobals.MarginMode.WithoutMargins)
            {
                rows = LogObject.Rows - 1;
            }
            else
            {
                rows = 0;
            }

            tmp = new int[rows];
            for (int rowIndex = 0; rowIndex < rows; rowIndex++)
            {
                tmp[rowIndex] = (LogObject.PageHeight * (rowIndex + 1));
            }
                   
            return tmp;
        }

        protected override IPen GetLassoPen(IGraphics graphics)
        {
            IPen retValue = null;
            // Text insertion uses a dashed lasso; otherwise a thick lasso selects controls and a
            // thin one with Control held selects connections, as LassoReleased does.
            if (m_InsertText)
            {
                retValue = graphics.GetPen(CfcGlobals.CreateLassoColor, 1.0F, DashStyle.Dash);
            }
            else if ((this.Lasso.ModifierKeys & Keys.Control) == 0)
            {
                retValue = graphics.GetPen(CfcGlobals.SelectionLassoColor, 3.0F);
            }
            else
            {
                retValue = graphics.GetPen(CfcGlobals.SelectionLassoColor, 1.0F);
            }

            return retValue;
        }

        /// <summary>
        /// Resets the cursor of a label to the default or depends on a function
        /// i.e. connect mode
        /// </summary>
        public override void ResetCursor()
        {
            // In connect mode the active-connection cursor replaces the default one.
            if (ConnectModeEnabled)
            { 
                SetCursor(EsCursors.ActiveConnection);
            }
            else
            {
                base.ResetCursor();
            }
        }

        public override void Deleted()
        {
            // Releases the same parts as Dispose except the mutex, timer and log object.
            if (m_Margins != null)
            {
                m_Margins.Dispose();
                m_Margins = null;
            }

            if (m_Connections != null)
            {
                m_Connections.Dispose();
                m_Connections = null;
            }

            if (m_ControlFactory != null)
            {
                m_ControlFactory.Dispose();
                m_ControlFactory = null;
            }

            if (m_Router != null)
            {
                m_Router.Dispose();
                m_Router = null;
            }

            base.Deleted();
        }

        protected override bool CanDraw()
        {
            // Nothing is drawn while the log object is deleted, drawing is suspended, the router
            // is missing or the router's timer is running.
            return !m_LogObject.IsDeleted && !m_Suspend && m_Router != null && !m_Router.IsTimerActive;
        }

        protected override bool CanStartLasso()
        {
            // No lasso while chart insertion is on.
            if (this.m_InsertChart == true)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        protected override bool LassoReleased()
        {
            BaseControl ctrl;
            List<ISelectableObject> objects = new List<ISelectableObject>();

            // Hold Control key pressed to select connections
            if ((Lasso.ModifierKeys & Keys.Control) != 0)
            {
                for (int i = 0; i < m_Connections.Count; ++i)
                {
                    if (m_Connections[i].IntersectsWith(Raster.ScreenToRaster(this.Lasso.Rectangle)))
                    {
                        objects.Add(m_Connections[i]);
                    }
                }
            }
            else
            {
                objects = new List<ISelectableObject>();

                for (int i = 0; i < ForegroundControls.Count; ++i)
                {
                    ctrl = ForegroundControls[i];

                    if (ctrl is ISelectableObject &&
                        ctrl.IntersectsWith(Lasso.Rectangle, true))
                    {
                        objects.Add(ctrl as ISelectableObject);
                    }
                }

                for (int i = 0; i < BackgroundControls.Count; ++i)
                {
                    ctrl = BackgroundControls[i];

                    if (ctrl is ISelectableObject &&
                        ctrl.IntersectsWith(Lasso.Rectangle, true))
                    {
                        objects.Add(ctrl as ISelectableObject);
                    }
                }
            }

            // Returns true only when something was added to the selection.
            if (objects.Count > 0)
            {
                this.SelectionHandler.AddRange(objects);
                return true;
            }

            return false;
        }

        internal override void UpdateToolTipRectangles()
        {
            base.UpdateToolTipRectangles();

            IList<System.Drawing.Rectangle> connectionToolTipAreas;
            // Connection tooltip areas are added after the base areas.
            m_Connections.UpdateToolTipRectangles(out connectionToolTipAreas);
            m_BaseApp.AddRangeToToolTipAreas(connectionToolTipAreas);


        }
        protected override List<ISelectableObject> GetSelectableObjectsAtPosition(ExtendedMouseEventArgs e)
        {
            // Only connections count as selectable objects at a position here.
            return this.GetConnectionsAtMousePosition(e);
        }

        /// <summary>
        /// Returns the name of the editor for testing/accessibility purposes
        /// </summary>
        /// <returns></returns>
        public override string GetTestEditorName()
        {
            // Fixed name used by test and accessibility tools.
            return "WiringEditor";
        }

        /// <summary>
        /// Creates a TestObject for the WiringEditor
        /// </summary>
        /// <returns>TestObject</returns>
        public override ITestObject GetAccessibilityObject()
        {
            return new TestWiringEditor(this);
        }

        internal Rectangle ToScreen(Rectangle rect)
        {
            return Raster.RasterToScreen(rect);
        }

        protected override object DrawableCustomsObject
        {
            get
            {
                // Custom drawing data comes from the log object's graphics attributes.
                return LogObject.GetGraphicsAttributes(null);
            }
        }

        private void LogObject_ObjectChanged(object sender, ELModificationsEventArgs e)
        {
            // A margin size change only resizes the margins; any other non-empty change rebuilds
            // the whole chart.
            if (e.Contains("FunctionCharts.MarginSize"))
            {
                m_Margins.SizeChanged(LogObject.MarginSizeLeft, LogObject.MarginSizeRight);
            }
            else if (e.Modifications.Count > 0)
            {
                UpdateChart();
            }
        }
         protected override void OnMouseDown(ExtendedMouseEventArgs e)
        {

            // disable connect mode on mouse down
            if (!e.Handled && ConnectModeEnabled)
            {
                ResetConnectMode();
            }

            base.OnMouseDown(e);

            // Connections are checked only when base handling left the event unhandled.
            if (e.Handled)
            {
                return;
            }

            List<ISelectableObject> objs = GetConnectionsAtMousePosition(e);
            if (objs.Count > 0)
            {
                this.SelectionHandler.MouseDown(objs, e);

                // A right click gets a context menu: the selected log objects when the first
                // selected object is a connection, otherwise the connections under the pointer.
                if (e.Button == MouseButtons.Right)
                {
                    // context menu needs a list of the selection objects
                    ArrayList logObjects = new ArrayList();

                    if (this.SelectionHandler.Count > 0 &&
                        this.SelectionHandler[0].BLObject is IELConnection)
                    {
                        foreach (ISelectableObject elem in this.SelectionHandler)
                        {
                            logObjects.Add(elem.BLObject.GetSelectionObject());
                        }
                    }
                    else
                    {
                        foreach (ISelectableObject elem in objs)
                        {
                            logObjects.Add(elem.BLObject.GetSelectionObject());
                        }
                    }
                    ShowContextMenu(e, logObjects);
                }
            }
        }

        protected override void OnMouseUp(ExtendedMouseEventArgs e)
        {
            // Connections under the pointer receive the mouse up and mark the event handled.
            base.OnMouseUp(e);
            if (e.Handled)
            {
                return;
            }

            // object at position is a connection
            List<ISelectableObject> objs = GetConnectionsAtMousePosition(e);
            if (objs.Count > 0)
            {
                this.SelectionHandler.MouseUp(objs, e);

                e.Handled = true;
            }

            // handle chart insertion
            if (m_InsertChart)
            {
                Point cellLocation = Raster.ScreenToRaster(e.Location);

                // insert a new chart
                App.InsertChart(cellLocation);

                this.m_InsertChart = false;
                ResetCursor();
            }

            // Text insertion takes the lasso in raster units; a rectangle with zero width or
            // height inserts nothing, but insertion mode still ends.
            if ((m_InsertText) && (Lasso != null))
            {
                if (Lasso.Rectangle.Size.IsEmpty == false)
                {
                    Rectangle newSize = Raster.ScreenToRaster(Lasso.Rectangle);

                    // new size should not be 0
                    if (newSize.Size.Width > 0 && newSize.Size.Height > 0)
                    {
                        App.InsertText(newSize);
                    }

                    this.m_InsertText = false;
                    ResetCursor();
                }
            }

            // Any preview of a connection drag ends with the mouse up.
            m_DragConnections = null;
        }

        protected override void OnMouseMove(ExtendedMouseEventArgs e)
        {
            base.OnMouseMove(e);

            // Connection hover is tracked only with no button down and no control under the
            // pointer.
            if (e.Button == MouseButtons.None &&
                ForegroundControls.GetControlAtLocation(e.Location) == null)
            {
                // connection at position
                Point point = Point.Truncate(Raster.ScreenToRaster((PointF)e.Location));
                m_Connections.MouseMove(point);
            }
        }

        protected override void OnMouseEnter(ExtendedMouseEventArgs e)
        {
            base.OnMouseEnter(e);

            // The cursor shows the insertion mode, if any.
            if (m_InsertText)
            {
                SetCursor(EsCursors.Cross);
            }
            else if (m_InsertChart)
            {
                SetCursor(EsCursors.InsertChart);
            }
            else
            {
                ResetCursor();
            }
        }

        protected override void OnMouseLeave(ExtendedMouseEventArgs e)
        {
            base.OnMouseLeave(e);

            // Leaving the editor clears hover on every connection, and resets the cursor outside
            // connect mode.
            foreach (Connection conn in m_Connections)
            {
                conn.MouseHover = Connection.HitTestResult.NoHit;
            }

            if(!ConnectModeEnabled)
                ResetCursor();
        }

        protected override void OnDoubleClick(ExtendedMouseEventArgs e)
        {
            base.OnDoubleClick(e);

            SetCursor(EsCursors.Wait);
            Point point;
            Point goToPoint;

            Connection con;
            bool connectionSelected = false;

            if (e != null)
            {
                point = Point.Truncate(Raster.ScreenToRaster((PointF)e.Location));

                // Every connection hit by the double click is scrolled to its go-to target if it
                // has one and selected when not yet selected.
                for (int i = 0; i < m_Connections.Count; ++i)
                {
                    con = m_Connections[i];

                    if (con.HitTest(point) != Connection.HitTestResult.NoHit)
                    {
                        connectionSelected = true;
                        if (con.GetGotoTarget(e.Location, out goToPoint))
                        {
                            CenterEditor(goToPoint);
                        }

                        if (!con.Selected)
                        {
                            this.SelectionHandler.ClearSelection();
                            this.SelectionHandler.Add(con);
                        }
                    }
                }
            }

            // A left double click on empty space toggles between fit to screen and the zoom in use
            // before; on return the editor is centred on the click.
            if (!e.Handled && !connectionSelected && e.Button == MouseButtons.Left)
            {
                // toggle zoom between fit to screen and user zoom factor
                if(GetZoomMode() != FitZoomMode.Screen)
                {
                    m_UserZoom = m_ZoomFactor;
                    SetZoom(FitZoomMode.Screen);
                }
                else
                {
                    SetZoom(FitZoomMode.None);
                    SetZoom(m_UserZoom, false);
                    CenterEditor(e.Location);
                }

                App.UpdateZoomComboBoxes();
            }

            ResetCursor();
        }

        protected override void OnDragLeave()
        {
            // Leaving drops the connection preview and repaints.
            m_DragConnections = null;

            base.OnDragLeave();
            Refresh(); ;
        }


        public void ChildDragLeave()
        {
            // Same clean-up as OnDragLeave when a child control reports the drag leaving.
            m_DragConnections = null;

            Refresh();
        }

        protected override void OnDragEnter(ExtendedDragEventArgs e)
        {
            base.OnDragEnter(e);

            // A new drag starts without a preview.
            m_DragConnections = null;
        }

        protected override void OnDragDrop(ExtendedDragEventArgs e)
        {
            base.OnDragDrop(e);

            // The drop switches settings and pastes at the drop point.
            LogObject.UseBLSettings(true);

            m_DragConnections = null;

            Paste(LogObject, e);
        }

        protected override void OnDragOver(ExtendedDragEventArgs e)
        {
            base.OnDragOver(e);

            IELDiagram ch;
            ch = e.Data.GetData(CommonGlobals.ClipboardFormatChart) as IELDiagram;

            string strPoints;
            strPoints = e.Data.GetData(CommonGlobals.ClipboardLinePoints) as string;

            Point[] points = null;
            if (strPoints != null)
            {
                // Points are parsed only for a drag that started in this chart: "2;10;4;10;9"
                // gives (10,4) and (10,9). Otherwise a single point (0,0) is used.
                if (LogObject.Equals(ch))
                {
                    string[] strs = strPoints.Split(';');

                    if (strs != null && strs.Length > 1)
                    {
                        points = new Point[Convert.ToInt32(strs[0])];

                        int i = 0;
                        int j = 1;

                        while (i < points.Length)
                        {
                            points[i] = new Point(Convert.ToInt32(strs[j]), Convert.ToInt32(strs[j + 1]));
                            i++;
                            j += 2;
                        }
                    }
                }

                if (points == null)
                {
                    points = new Point[1];
                    points[0] = new Point(0, 0);
                }

                DragOverConnections(
                    e.Location, points, ch);

                // do not check for other operation types
                e.Effect = DragDropEffects.None;
            }

            // add extra treatment for controls
            e.Effect = GetPasteEffects(LogObject, e);

            // BTS 144237 check for page overflow, if control will be drawn outside
            // the area
            if (e.Data.GetDataPresent(CommonGlobals.ClipboardFormatSize)
                && e.Data.GetDataPresent(CommonGlobals.ClipboardMouseOffsetToObject))
            {

                string[] strs;
                string str;

                Size formatSize = new Size();
                Size mouseOffset = new Size();

                str = (e.Data.GetData(CommonGlobals.ClipboardFormatSize) as string);

                if (str != null)
                {
                    strs = str.Split(';');
                    if (strs.Length == 2)
                    {
                        formatSize.Width = Convert.ToInt32(strs[0]);
                        formatSize.Height = Convert.ToInt32(strs[1]);
                    }
                }

                str = (e.Data.GetData(CommonGlobals.ClipboardMouseOffsetToObject) as string);
                if (str != null)
                {
                    strs = str.Split(';');
                    if (strs.Length == 2)
                    {
                        mouseOffset.Width = Convert.ToInt32(strs[0]);
                        mouseOffset.Height = Convert.ToInt32(strs[1]);
                    }
                }

                CheckPages(e.Location, new Size(
                    formatSize.Width - mouseOffset.Width,
                    formatSize.Height - mouseOffset.Height));
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // A wait cursor is shown while the key is handled and reset at the end.
            SetCursor(EsCursors.Wait);

            System.Windows.Forms.Keys key = e.KeyCode;
            switch (key)
            {
                case Keys.F5:
                    {
                        // F5 rebuilds the whole chart.
                        UpdateChart(); //should be invalidate, but as this option was invers to what it's used for, we use this instead!
                        break;
                    }

                case Keys.Escape:
                    {
                        // Escape clears the selection and ends insertion and connect mode,
                        // resetting each control's connect highlighting.
                        this.SelectionHandler.ClearSelection();
                        if (m_InsertText || m_InsertChart)
                        {
                            m_InsertText = false;
                            m_InsertChart = false;
                            ResetCursor();
                        }
                        if (ConnectModeEnabled)
                        {
                            this.ResetConnectMode();
                            foreach (WEControl elem in m_ForegroundControls)
                            {
                                if (elem is WEElement)
                                {
                                    (elem as WEElement).ResetGlobalConnectEnable();
                                }
                            }
                        }
                        break;
                    }

                case Keys.A:
                    {
                        // Alt+A selects all.
                        if ((e.Modifiers & Keys.Alt) != 0)
                        {
                            SelectAll();
                        }

                        break;
                    }

                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                    {
                        if (e.Control)
                        {
                            // Ctrl+arrow moves one page: the current page becomes a zero-based row
                            // and column, is moved and clamped, and turned back into a page
                            // number. With 3 columns and 2 rows, page 5 is row 1 column 1; Left
                            // gives page 4 and Down stays at page 5.
                            int colIdx, rowIdx;
                            int newPageIndex = GetActPage();
                            newPageIndex--;
                            rowIdx = newPageIndex / LogObject.Columns;
                            colIdx = newPageIndex - (rowIdx * LogObject.Columns);
                            switch (e.KeyCode)
                            {
                                case Keys.Left:
                                    colIdx--;
                                    break;
                                case Keys.Right:
                                    colIdx++;
                                    break;
                                case Keys.Up:
                                    rowIdx--;
                                    break;
                                case Keys.Down:
                                    rowIdx++;
                                    break;
                            }

                            if (colIdx < 0) colIdx = 0;
                            if (colIdx >= LogObject.Columns) colIdx = LogObject.Columns - 1;
                            if (rowIdx < 0) rowIdx = 0;
                            if (rowIdx >= LogObject.Rows) rowIdx = LogObject.Rows - 1;

                            newPageIndex = rowIdx * LogObject.Columns + colIdx + 1;
                            ScrollToPage(newPageIndex);
                        }
                        else if (this.SelectionHandler.Count == 1 && this.SelectionHandler[0] is WEElement)
                        {
                            WEElement selectedElement = this.SelectionHandler[0] as WEElement;
                            if (selectedElement != null)
                            {
                                selectedElement.SelectNext(e.KeyCode, e.Modifiers);
                            }
                        }
                        else if (ForegroundControls.Count > 0)
                        {
                            WEElement firstVisualElement = null;

                            int index = 0;

                            this.SelectionHandler.ClearSelection();

                            // select next visual element (connection is not selectable in snap view
                            while (firstVisualElement == null && index < ForegroundControls.Count)
                            {
                                firstVisualElement = ForegroundControls[index++] as WEElement;
                            }

                            if (firstVisualElement != null)
                            {
                                this.SelectionHandler.Add(firstVisualElement);
                                MoveControlToScreen(firstVisualElement);
                            }
                        }
                        break;
                    }
            }

            // The base handler runs only for keys not yet handled.
            if (!e.Handled)
            {
                base.OnKeyDown(e);
            }

            ResetCursor();
        }

        internal void ResetConnectMode()
        {
            // Clearing the active connector ends connect mode for every editor.
            App.ConnectMode.SetActiveConnector(null, null);
        }

        /// <summary>
        /// Used only for BTS 144458 
        /// makes the affected rectangle larger
        /// </summary>
        internal void ResetActiveConnector(WEElement elem)
        {
            // at least the connection points should be updated
            Rectangle rect = new Rectangle(elem.GetEditorTopLeft(), elem.Size);
            // The area to repaint is widened by 60 pixels on each side, so the connection points
            // beside the element are repainted too.
            rect.X -= 60;
            rect.Width += 120;

            InvalidateControl(rect, false);
        }

        internal void SetActiveConnector(WEElement elem)
        {
            // at least the connection points should be updated
            Rectangle rect = new Rectangle(elem.GetEditorTopLeft(), elem.Size);
            // Same widened repaint as ResetActiveConnector.
            rect.X -= 60;
            rect.Width += 120;

            InvalidateControl(rect, false);
        }

        internal void Connect(IELConnector connector, bool resetConnectionMode)
        {
            IELConnector activeConnector = App.ConnectMode.ActiveConnector;
            // A connection is created only when both the given connector and an active connector
            // exist; connect mode is reset afterwards on request.
            if (connector != null && activeConnector != null)
            {
                App.CreateConnection(activeConnector, connector);
            }

            if (resetConnectionMode)
            {
                this.ResetConnectMode();
            }
        }

        internal void SetConnectMode(WEElement elem)
        {
            // Makes the element's connector active for this application, marks it and repaints
            // around it.
            App.ConnectMode.SetActiveConnector(App, elem.LogObject as IELConnector);
            elem.SetActiveConnector(true);

            SetActiveConnector(elem);
        }

        private void ConnectMode_ActiveConnectorChanging(object sender, EventArgs e)
        {
            // Runs before the active connector changes, so the old one is unmarked while it is
            // still the active one.
            WEElement elem = FindActiveConnector();
            if (elem != null)
            {
                // this is set before the ConnectionMode has
                // changed, so all connectable connections are updated correctly (BTS 144409)
                elem.SetActiveConnector(false);
                ResetActiveConnector(elem);
            }
        }

        private void ConnectMode_ActiveConnectorChanged(object sender, EventArgs e)
        {
            // After the change the cursor follows the new connect mode.
            ResetCursor();
        }

        private WEElement FindActiveConnector()
        {
            // Only an active connector belonging to this editor's application is searched for.
            if (!Equals(App.ConnectMode.ActiveEditor, App))
            {
                return null;
            }

            return FindWiringEditorObject(App.ConnectMode.ActiveConnector, this);
        }

        int GetActPage()
        {
            int col;
            Size size = GetPageSize();
            Point pos = GetScrollPosition();

            // An unchanged scroll position since ScrollToPage returns the page stored there.
            if (pos.X == m_LastPageScroll.X && pos.Y == m_LastPageScroll.Y)
            {
                return m_LastPage;
            }
            
            // The scroll position is negated and divided by the zoom factor to get the unzoomed
            // top-left; the page follows from it, counted from 1. At zoom 2 a scroll of (-1200,0)
            // with pages 500 wide and 3 columns gives page 2.
            pos.X *= -1;
            pos.Y *= -1;

            pos.X = (int)(pos.X / m_ZoomFactor);
            pos.Y = (int)(pos.Y / m_ZoomFactor);

            col = pos.X / size.Width;

            return (pos.Y / size.Height * LogObject.Columns + col + 1);
        }

        internal IDataObject GetConnectDataObject()
        {           
            // set the clipboard and start drag + drop
            IELObject logobject = App.ConnectMode.ActiveConnector;
            IDataObject dataObject;

            // Builds clipboard data for the active connector through its own editor; null without
            // an active connector or when no data can be built.
            if (logobject != null)
            {
                DragDropEffects effects;
                if (App.ConnectMode.ActiveEditor.GetClipboardObject(new List<IEL> { logobject }, out dataObject, out effects, Keys.None))
                {
                    return dataObject;
                }
            }

            return null;
        }


        /// <summary>
        /// Changes the current scroll position to a given page
        /// </summary>
        /// <param name="page">page to which editor should be scrolled</param>
        private void ScrollToPage(int page)
        {
            // Pages are counted from 1; rows past the last are ignored.
            if (page < 1)  // must be >= 1
            {
                return;
            }

            int row, col;
            Size size = GetPageSize();

            // With 3 columns, page 5 becomes index 4, row 1, column 1; with 500 x 400 pages at
            // zoom 1 the scroll position is (501,401).
            page--;

            row = page / LogObject.Columns;
            col = page - (row * LogObject.Columns);

            if (row < LogObject.Rows)
            {
                // Page and scroll position are stored so GetActPage can return the page without
                // recalculating.
                m_LastPage = page + 1;
                SetScrollPosition(new Point(col * (int)(size.Width * m_ZoomFactor) + 1, row * (int)(size.Height * m_ZoomFactor) + 1));
                m_LastPageScroll = GetScrollPosition();
            }
        }
        #endregion methodes

        public class DragConnections
        {
            #region Fields

            /// <summary>
            /// Pointer position the preview lines start from; (-1,-1) until it is set.
            /// </summary>
            private Point m_StartPoint;

            /// <summary>
            /// Fixed connection ends; one line is drawn to each.
            /// </summary>
            private List<Point> m_EndPoints;

            #endregion Fields

            #region Constructors

            public DragConnections()
            {
                m_StartPoint = new Point(-1, -1);
                m_EndPoints = new List<Point>();
            }

            #endregion Constructors

            #region Methods

            public void SetStartPoint(Point pt)
            {
                m_StartPoint = pt;
            }

            public void AddEndPoint(Point pt)
            {
                m_EndPoints.Add(pt);
            }

            internal void Draw(IGraphics graphics, IPen pen)
            {
                foreach (Point endPoint in m_EndPoints)
                {
                    graphics.DrawLine(pen, m_StartPoint, endPoint);
                }
            }

            #endregion Methods
        }

        /// <summary>
        /// mutex object to avoid concurrent updates
        /// </summary>
        internal class UpdateMutex : IDisposable
        {
            /// <summary>
            /// Mutex guarding chart rebuilds, waited on with a 500 ms timeout.
            /// </summary>
            private System.Threading.Mutex m_Mutex;
            /// <summary>
            /// True while this object holds the mutex, so Dispose knows whether to release it.
            /// </summary>
            private bool m_Active;
            /// <summary>
            /// Cleared by Dispose; then Wait returns false and Release no longer releases the
            /// mutex.
            /// </summary>
            private bool m_InUse;
            
            internal UpdateMutex()
            {
                m_Mutex = new System.Threading.Mutex();
                m_InUse = true;
                m_Active = false;
            }

            #region IDisposable Memebers
            public void Dispose()
            {
                m_InUse = false;
                if (m_Active == true) this.Release();
                m_Mutex.Dispose();
            }
            #endregion
            #region UpdateMutex Members

            internal bool Wait()
            {
                // Returns true only when the object is still in use and the mutex was taken within
                // 500 ms.
                if (m_InUse == true && m_Mutex.WaitOne(500, false) == true)
                {
                    m_Active = true;
                    return true;
                }

                return false;
            }

            internal void Release()
            {
                // ReleaseMutex is called only while in use; the held flag is cleared in every
                // case.
                if (m_InUse == true) m_Mutex.ReleaseMutex();
                m_Active = false;
            }

            #endregion
        }

        /// <summary>
        /// Flags: Both is the union of Left and Right, so clearing one bit of Both leaves the
        /// other.
        /// </summary>
        [Flags]
        public enum DataFlowDirection
        {
            None = 0,  // no highlighting
            Right = 1, // show direction only on right side
            Left = 2,  // show direction only on left side
            Both = 3   // set to both show direction on both sides
        }
    }
}
