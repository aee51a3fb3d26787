/*
 * Stands in for the editor window that the chart editor kernel is handed: a WinForms form that
 * creates a wiring kernel for a Chart or an SFC kernel for a Sequencer, paints through it and
 * feeds it mouse and drag input. The kernel calls back through the adapter interfaces; most calls
 * are logged to Log, stored in fields or ignored, while connections, drops and selection change
 * the Chart, the Selection list or the active connector. Work the kernel defers through
 * PreventReentrance waits in m_Pending until Pump runs it, so Mouse and Drag pump afterwards and
 * tests read results only after a pump.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace FunctionCharts.Tests.Kernel
{
    /// <summary>
    /// The editor side the kernel (018) is handed by its caller (056's CfcEditor and SfcEditor): a WinForms window that
    /// hosts the wiring or SFC editor kernel, draws it, passes the mouse on and answers its adapter calls; routing and
    /// placing run on the window's timers, as in 056.
    /// </summary>
    internal sealed class ChartWindow : Form, IWiringEditorAdapter, ISfcEditorAdapter, IConnectMode
    {
        /// <summary>
        /// Deferred kernel callbacks, one per ReentranceFlag: a second request for the same flag
        /// before the next Pump pass replaces the first, so only the latest argument is used.
        /// </summary>
        private readonly Dictionary<ReentranceFlag, Action> m_Pending = new Dictionary<ReentranceFlag, Action>();
        /// <summary>
        /// The scroll offset, kept as non-negative values; GetScrollPosition hands it back negated
        /// and GetVisibleRect uses it as the visible area's corner.
        /// </summary>
        private Point m_Scroll;
        /// <summary>
        /// The canvas size as the kernel last set it through SetSize; the zoom test reads it back
        /// doubled after SetZoom(2).
        /// </summary>
        private Size m_CanvasSize;
        private EsCursors m_Cursor;
        /// <summary>
        /// Start and end of the current Drag; DoDragDrop reads the drop point and Paste the start,
        /// so both must be set before the drag begins.
        /// </summary>
        private Point m_DragFrom, m_DropAt;

        public ChartWindow(Chart chart, params string[] options)
        {
            Chart = chart;
            // Replaces the empty default list; a sequencer window keeps that empty list, which
            // GetOptions hands the kernel.
            Options = options.ToList();
            Open(EditorProvider.GetWiringEditor(this, chart, false, true));
        }

        public ChartWindow(Sequencer sequencer)
        {
            // Chart stays null and Options empty here; CreateConnection adds to Chart.Wires and so
            // works only for a window opened on a chart.
            Open(EditorProvider.GetSfcEditor(this, sequencer, false, true));
        }

        /// <summary>
        /// The constructors' call binds to this private overload rather than the adapter's
        /// Open(object), being the more specific. The kernel is stored before the Paint handler and
        /// Init use it, Init runs once the form is shown, and the closing Pump gives its deferred
        /// placing and routing 300 ms to run before callers inspect the window.
        /// </summary>
        private void Open(IEditorKernelBase kernel)
        {
            Kernel = kernel;
            ClientSize = new Size(800, 600);
            // Painting is delegated to the kernel through a DotNetGraphics wrapper around the
            // form's Graphics.
            Paint += (sender, e) => Kernel.DoDraw(new DotNetGraphics(e.Graphics, 1f));
            Show();
            Kernel.Init();
            Pump();
        }

        public Chart Chart { get; }
        public IEditorKernelBase Kernel { get; private set; }
        public IWiringEditorKernel Wiring => (IWiringEditorKernel)Kernel;
        public List<string> Options { get; } = new List<string>();
        public List<string> Log { get; } = new List<string>();
        public List<IEL> Selection { get; private set; } = new List<IEL>();

        /// <summary>Lets the window's timers and the kernel's deferred work (placing, routing, painting) run.</summary>
        public void Pump(int milliseconds = 300)
        {
            // Runs by wall time, not by count: with the default 300 ms and a 10 ms sleep per pass,
            // that is at most about 30 passes.
            var end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                // A snapshot is iterated so callbacks may register new work, which then runs on
                // the next pass; each entry is removed before it runs, so a callback that
                // re-requests its own flag is kept rather than erased.
                foreach (var pending in m_Pending.ToList())
                {
                    m_Pending.Remove(pending.Key);
                    pending.Value();
                }
                Thread.Sleep(10);
            }
        }

        public void Mouse(MouseAction action, Point location, MouseButtons button = MouseButtons.Left, Keys keys = Keys.None)
        {
            // A single click with no wheel delta, at the given window pixel coordinates.
            var e = new ExtendedMouseEventArgs(button, 1, location.X, location.Y, 0, keys);
            switch (action)
            {
                case MouseAction.Down: Kernel.DoMouseDown(e); break;
                case MouseAction.Move: Kernel.DoMouseMove(e); break;
                case MouseAction.Up: Kernel.DoMouseUp(e); break;
            }
            // Gives the kernel's deferred reaction (selection, routing, repaint) time to run
            // before the test checks it.
            Pump(100);
        }

        /// <summary>
        /// A drag with the left button from one point of the window to another, as WinForms and 056's view deliver
        /// it: mouse down, the drag start once the mouse has left the drag rectangle, then the drop sequence.
        /// </summary>
        public void Drag(Point from, Point to)
        {
            m_DragFrom = from;
            m_DropAt = to;
            Mouse(MouseAction.Down, from);
            // No mouse move is sent in between; the drag starts straight from the pressed point.
            Kernel.DoDragStart(from, Keys.None);
            Pump(100);
        }

        /// <summary>The kernel's own view of what it shows (its UI test-automation objects), by name.</summary>
        public IEnumerable<ITestObject> Shown()
        {
            ITestObject editor = Kernel.GetAccessibilityObject();
            // Null children are dropped; the sequence is lazy, so each enumeration asks the kernel
            // again and reflects its current state.
            return Enumerable.Range(0, editor.GetChildCount()).Select(editor.GetChild).Where(t => t != null);
        }

        /// <summary>
        /// Null when no shown object has that name.
        /// </summary>
        public ITestObject Shown(string name) => Shown().FirstOrDefault(t => t.Name == name);

        /// <summary>
        /// Walks block, then its parameter, then that parameter's child named Pin; a level without
        /// a match makes Child throw rather than return null.
        /// </summary>
        public ITestObject Pin(string block, string parameter) => Child(Child(Shown(block), parameter), "Pin");

        private static ITestObject Child(ITestObject parent, string name)
            => Enumerable.Range(0, parent.GetChildCount()).Select(parent.GetChild).First(c => c != null && c.Name == name);

        #region IWiringEditorAdapter

        public List<IDragBar> GetDragBars(List<DragBarParams> dragBarParams) => null;
        public IList<string> GetOptions() => Options;
        public void InsertChart(Point location) => Log.Add("InsertChart " + location);
        public void InsertText(Rectangle rect) => Log.Add("InsertText " + rect);
        /// <summary>The chart logic connects the two pins: the wire joins the chart's connections.</summary>
        public void CreateConnection(IELConnector connector1, IELConnector connector2) => Chart.Wires.Add(new Wire((Pin)connector1, (Pin)connector2));
        public void ToggleTestMode(IELConnector connector) { }
        /// <summary>
        /// Built with backslashes, so the path ends in a separator.
        /// </summary>
        public string GetLayoutSchemaPath() => AppDomain.CurrentDomain.BaseDirectory + "\\Data\\FunctionCharts\\Schemas\\";
        public void UpdateZoomComboBoxes() { }
        public IConnectMode ConnectMode => this;
        public void SetCursor(EsCursors cursor) => m_Cursor = cursor;
        public EsCursors GetCursor() => m_Cursor;
        public Size GetParentSize() => ClientSize;
        public Size GetSize() => m_CanvasSize;
        public void SetSize(Size size) => m_CanvasSize = size;
        public void InvalidateView() => Invalidate();
        public void InvalidateView(Rectangle rect, bool invalidateChildren) => Invalidate(rect, invalidateChildren);
        void IAdapterBase.Refresh() => Refresh();
        public void SetControlIndex(object ctrl, int index) { }
        public IList<IResizeControl> GetResizeControls(IEditorKernelBase editor, IResizeableObject resizeable, IList<ResizeControlParams> resizeControlParams) => new List<IResizeControl>();
        public bool IsFrameVisible() => Visible;
        bool IAdapterBase.IsVisible() => Visible;
        public RectangleF GetVisibleRect() => new RectangleF(m_Scroll, ClientSize);
        public float CheckZoomFactor(float zoomFactor) => zoomFactor;
        /// <summary>The kernel asks for the input control of a field's attribute: logged, none given.</summary>
        public IEsInputControl GetInputControl(ControlType type, string attribute, IReadOnlyList<IEL> logObjects, EsInputControlStyle style, string dropDownHeader)
        {
            Log.Add("Input " + attribute);
            return null;
        }

        /// <summary>
        /// Packs the dragged selection under the List&lt;IEL&gt; type key that GetPasteEffects and
        /// Paste read back; always offers a move and reports success.
        /// </summary>
        public bool GetClipboardObject(List<IEL> selectedObjects, out IDataObject dataObject, out DragDropEffects effects, Keys keys)
        {
            dataObject = new DataObject();
            dataObject.SetData(typeof(List<IEL>), selectedObjects);
            effects = DragDropEffects.Move;
            return true;
        }

        /// <summary>The system's drag and drop: the data is carried to the drop point and dropped there.</summary>
        public DragDropEffects DoDragDrop(IDataObject data, DragDropEffects allowedEffects)
        {
            // No data means no drop: nothing is sent to the kernel.
            if (data == null)
                return DragDropEffects.None;
            // One args object is reused for enter, over and drop at the recorded drop point, so an
            // effect the kernel sets along the way is the one returned.
            var e = new ExtendedDragEventArgs(m_DropAt.X, m_DropAt.Y, allowedEffects, data, allowedEffects, 1, Keys.None);
            Kernel.DoDragEnter(e);
            Kernel.DoDragOver(e);
            Kernel.DoDragDrop(e);
            return e.Effect;
        }

        public void SetDragOperation(CommonGlobals.DragOperation operation) { }
        /// <summary>A pin dropped (or, in connect mode, offered) on another pin connects to it; blocks move.</summary>
        public DragDropEffects GetPasteEffects(IEL obj, ExtendedDragEventArgs e)
            => obj is Pin && ((List<IEL>)e.Data.GetData(typeof(List<IEL>))).FirstOrDefault() is Pin ? DragDropEffects.Link : DragDropEffects.Move;

        /// <summary>A drop of the chart's own objects moves them by the distance dragged (in chart units).</summary>
        public void Paste(IEL obj, ExtendedDragEventArgs e)
        {
            // Start and drop are compared in chart units: a drop 4 units right and 1 down of the
            // start moves a block at (20,10) to (24,11).
            Point start = Wiring.GetLogicLocation(m_DragFrom);
            // Only El objects are moved; any other dragged object is skipped.
            foreach (El moved in ((List<IEL>)e.Data.GetData(typeof(List<IEL>))).OfType<El>())
            {
                Point location = moved.GetAttribute<Point>("FunctionCharts.Location", false);
                moved.SetAttribute("FunctionCharts.Location", new Point(location.X + e.Location.X - start.X, location.Y + e.Location.Y - start.Y));
            }
        }
        /// <summary>
        /// Copied, so later changes to the kernel's list don't reach Selection.
        /// </summary>
        public void SelectionChanged(List<IEL> els, List<string> ids, bool updateLocalSelection) => Selection = els.ToList();
        public void DeleteObjects(List<IEL> objsToDelete) => Log.Add("Delete " + string.Join(",", objsToDelete.Select(o => o.Name)));
        public void Goto(object obj) { }
        public void GotoConnectionTarget(object connector) { }
        public void Open(object obj) => Log.Add("Open " + ((IEL)obj).Name);
        public void OpenTarget(object obj) { }
        /// <summary>The canvas scrolls as a WinForms auto-scroll panel: set with the offset, read back negated.</summary>
        public Point GetScrollPosition() => new Point(-m_Scroll.X, -m_Scroll.Y);
        /// <summary>
        /// Stored as absolute values, so (-30, 40) and (30, -40) both read back as (-30, -40).
        /// </summary>
        public void SetScrollPosition(Point position) => m_Scroll = new Point(Math.Abs(position.X), Math.Abs(position.Y));
        /// <summary>
        /// Follows the real screen cursor, converted to client coordinates, not the positions sent
        /// by Mouse.
        /// </summary>
        public Point GetMousePosition() => PointToClient(Cursor.Position);

        public SizeF GetTextSize(string text, CommonGlobals.FontInformation fontInformation)
        {
            // The font is disposed after measuring; the Size from MeasureText widens to SizeF.
            using (var font = new Font(fontInformation.Name, fontInformation.Size, fontInformation.FontStyle))
                return TextRenderer.MeasureText(text, font);
        }

        public void RequestQueryContinueDrag(bool activate) { }
        public void ShowContextMenu(Point location, IList list) { }
        public void ClearToolTipAreas() { }
        public void AddRangeToToolTipAreas(IList<Rectangle> rects) { }
        public void RemoveToolTipArea(Rectangle rect) { }
        public object ShowOnlineValue(IEL logObject, Rectangle screenRectangle) => null;
        public void HideOnlineValue(object adapterObj) { }
        public void Execute(object[] blObjects, string commandId) => Log.Add("Execute " + commandId);
        /// <summary>
        /// The argument is captured now; the callback runs on the next Pump pass.
        /// </summary>
        public void PreventReentrance(ReentranceFlag flag, ReentranceCallback callback, object obj) => m_Pending[flag] = () => callback(obj);
        public object GetObject(string attribute) => null;
        public IImageObject CreateImageFromFile(FileInfo fileInfo) => null;
        /// <summary>
        /// Null for a missing file instead of an exception.
        /// </summary>
        public Stream GetXmlStream(string fileName) => File.Exists(fileName) ? File.OpenRead(fileName) : null;
        public void DisposeXmlStream(Stream stream) => stream.Dispose();
        /// <summary>
        /// Prefixes the level's name, giving lines such as "Warning: ..." that the layout tests
        /// match.
        /// </summary>
        public void LogMessage(string message, EditorErrorIds.ErrorLevel errorLevel, EditorErrorIds.Editor editor) => Log.Add(errorLevel + ": " + message);

        #endregion

        #region ISfcEditorAdapter

        public void OpenLoupe(IELElement element) => Log.Add("OpenLoupe " + element.Name);
        public IImageObject GetStateImage(SfcStateGlobals.State state) => null;

        #endregion

        #region IConnectMode

        /// <summary>
        /// Connect mode is always reported enabled.
        /// </summary>
        bool IConnectMode.Enabled => true;
        public IWiringEditorAdapter ActiveEditor { get; private set; }
        public IELConnector ActiveConnector { get; private set; }

        /// <summary>
        /// Changing fires before the fields change and Changed after, so handlers see the old
        /// connector, then the new; either event may have no handlers.
        /// </summary>
        public void SetActiveConnector(IWiringEditorAdapter editor, IELConnector connector)
        {
            ActiveConnectorChanging?.Invoke(this, EventArgs.Empty);
            ActiveEditor = editor;
            ActiveConnector = connector;
            ActiveConnectorChanged?.Invoke(this, EventArgs.Empty);
        }
        public event EventHandler<EventArgs> ActiveConnectorChanging;
        public event EventHandler<EventArgs> ActiveConnectorChanged;

        #endregion

        protected override void Dispose(bool disposing)
        {
            // The kernel is disposed only on an explicit Dispose, before the form's own resources.
            if (disposing)
                Kernel.Dispose();
            base.Dispose(disposing);
        }
    }
}
