/*
 * Declares the enumerations and interfaces that the function-chart editor kernels share with the
 * host that embeds them. IAdapterBase gathers host-side services: cursor, size and scroll
 * position, repainting, input controls, clipboard and drag-and-drop, selection, navigation,
 * tooltips, online values and logging. The internal interfaces at the end describe the kernel's
 * own drawn objects: ILayoutObjectContainer for attributes and layout, IRouterConnection and
 * IRouterControl for routed lines, and ISelectableObject for selection and dragging. Both sides
 * use the enums, so their numeric values are part of the contract.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;

namespace Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces
{ 
	#region Enumerations     
    /// <summary>
    /// Bit flags that can be combined: ReadOnly | Enabled gives 0x03, and None (0) means no bit is
    /// set. Test a single bit with (value &amp; ReadOnly) != 0 rather than with equality.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames", Justification = "Apparently Microsoft's FxCop isn't aware of custom bitwise operators.")]
    [Flags]
    public enum AttributeProperties
    {
        None = 0x00,
        ReadOnly = 0x01,
        Enabled = 0x02,
    }

    /// <summary>
    /// Members after None take consecutive values from 1, so BottomLeft is 1 and LoopTransition is
    /// 12. The first nine name the cells of a three-by-three grid, row by row from bottom-left to
    /// top-right.
    /// </summary>
    public enum ClickArea
    {
        None = 0,
        BottomLeft,
        BottomMid,
        BottomRight,
        CenterLeft,
        CenterMid,
        CenterRight,
        TopLeft,
        TopMid,
        TopRight,
        JumpTargetLeft,
        JumpTargetRight,
        LoopTransition
    }

    /// <summary>
    /// Passed to IAdapterBase.GetInputControl to choose the kind of input control. None is 0 and
    /// the others follow as 1 to 3.
    /// </summary>
    public enum ControlType
    {
        None,
        EditBox,
        ComboBox,
        ObjectPicker,
    }

    /// <summary>
    /// Values are fixed explicitly, so reordering the members does not change their numbers.
    /// </summary>
    public enum FitZoomMode
    {
        None = 0,
        Screen = 1,
        Width = 2,
        Height = 3,
        Selection = 4,
    }

    #region ELObjectLayout

    /// <summary>
    /// Each concrete kind occupies its own bit, so a kind can be tested against the two masks below
    /// with a bitwise AND.
    /// </summary>
    public enum ElementTypes
    {
        None = 0x0000,

        Step = 0x0010,
        Loop = 0x0020,
        Jump = 0x0040,
        SBranch = 0x0080,

        Transition = 0x0100,

        ABranch = 0x0400,
        JumpBranch = 0x1000,

        /// <summary>
        /// ORs the four step-like bits: 0x10 | 0x20 | 0x40 | 0x80 = 0x00F0. So (type &amp;
        /// StepType) != 0 holds for Step, Loop, Jump and SBranch.
        /// </summary>
        StepType = Step | Loop | Jump | SBranch,
        /// <summary>
        /// Covers bits 0x0100 to 0x0800, which takes in Transition (0x0100) and ABranch (0x0400).
        /// JumpBranch (0x1000) lies outside both masks.
        /// </summary>
        TransitionType = 0x0F00
    }

    /// <summary>
    /// Invalid is 0, the value a field of this type holds until it is assigned.
    /// </summary>
    public enum ELObjectLayoutType
    {
        Invalid = 0,
        BuiltIn,
        FileName,
        XmlString
    }

    public enum HelpItem
    {
        None = 0,
        Overview = 1,
        Block = 2,
        Margin = 3,
        Connection = 4,
        Text = 5,
        SfcElement = 6
    }
    #endregion ELObjectLayout

    /// <summary>
    /// Passed to IAdapterBase.SetCursor and returned by GetCursor. Members count up from Arrow = 0,
    /// so No is 16.
    /// </summary>
    public enum EsCursors
    {
        Arrow = 0,
        Wait,
        Cross,
        SizeAll,
        SizeWE,
        SizeNS,
        Connection,
        ActiveConnection,
        InsertText,
        InsertChart,
        IBeam,
        SfcSequence,
        AlternativeBranch,
        SimultaneousBranch,
        Jump,
        Loop,
        No,
    }
	#endregion Enumerations

	#region interfaces

    public interface IAdapterBase
    {
        void SetCursor(EsCursors cursor);
        EsCursors GetCursor();

        #region scroll and size management
        /// <summary>
        /// Get the visible part of the editor
        /// </summary>
        System.Drawing.Size GetParentSize();
        /// <summary>
        /// Together with SetSize below, this concerns the editor's own size, as distinct from the
        /// visible part that GetParentSize returns.
        /// </summary>
        System.Drawing.Size GetSize();            
        void SetSize(System.Drawing.Size size);             
        #endregion scroll and size management

        #region View Update
        void InvalidateView();
        /// <summary>
        /// The rectangle overload limits invalidation to that area and lets the caller choose
        /// whether child controls are invalidated too.
        /// </summary>
        void InvalidateView(System.Drawing.Rectangle rect, bool invalidateChildren);
        void Refresh();
        void SetControlIndex(object ctrl, int index);
        #endregion

        #region Resizing

        /// <summary>
        /// Builds resize controls for the given resizeable object from the list of parameters and
        /// returns them to the editor as a list.
        /// </summary>
        System.Collections.Generic.IList<IResizeControl> GetResizeControls(IEditorKernelBase editor, IResizeableObject resizeable, System.Collections.Generic.IList<ResizeControlParams> resizeControlParams);

        #endregion Resizing
        #region Visibility Management
        /// <summary>
        /// Visibility of the calling control
        /// </summary>
        bool IsFrameVisible();
        bool IsVisible();
        /// <summary>
        /// Get visible Part of the Window in the scaled metrik
        /// </summary>
        System.Drawing.RectangleF GetVisibleRect();
        #endregion Visibility Management
        float CheckZoomFactor(float zoomFactor);

        /// <summary>
        /// Asks the host for an input control of the given ControlType for one attribute of the
        /// listed objects. The list is handed over as IReadOnlyList, so the host cannot change the
        /// caller's list through it.
        /// </summary>
        IEsInputControl GetInputControl(ControlType type, string attribute, System.Collections.Generic.IReadOnlyList<IEL> logObjects, EsInputControlStyle style, string dropDownHeader);

        #region clipboard
        
        /// <summary>
        /// Returns a bool and hands back the data object and the allowed effects through out
        /// parameters. An implementation must assign both on every path, even when it returns
        /// false.
        /// </summary>
        bool GetClipboardObject(System.Collections.Generic.List<IEL> selectedObjects, out IDataObject dataObject, out DragDropEffects effects, Keys keys);
        DragDropEffects DoDragDrop(IDataObject data, DragDropEffects allowedEffects);
        /// <summary>
        /// Takes one CommonGlobals.DragOperation value naming the kind of drag: control,
        /// connection, jump target or loop target.
        /// </summary>
        void SetDragOperation(CommonGlobals.DragOperation operation);
        /// <summary>
        /// Pairs with Paste below: both take the target object and the same extended drag
        /// arguments.
        /// </summary>
        DragDropEffects GetPasteEffects(IEL obj, ExtendedDragEventArgs e);
        void Paste(IEL obj, ExtendedDragEventArgs e);
        #endregion clipboard

        #region selection
        /// <summary>
        /// Carries the selection twice, as objects and as id strings, in two separate lists.
        /// </summary>
        void SelectionChanged(System.Collections.Generic.List<IEL> els, System.Collections.Generic.List<string> ids, bool updateLocalSelection);
        #endregion selection

        void DeleteObjects(System.Collections.Generic.List<IEL> objsToDelete);

        void Goto(object obj);
        void GotoConnectionTarget(object connector);
        void Open(object obj);
        void OpenTarget(object obj);

        System.Drawing.Point GetScrollPosition();
        void SetScrollPosition(System.Drawing.Point position);

        System.Drawing.Point GetMousePosition();

        /// <summary>
        /// Text measurement is left to the host. The kernel passes a FontInformation rather than a
        /// Font and receives a floating-point SizeF.
        /// </summary>
        System.Drawing.SizeF GetTextSize(string text, CommonGlobals.FontInformation fontInformation);

        void RequestQueryContinueDrag(bool activate);

        void ShowContextMenu(System.Drawing.Point location, System.Collections.IList list);
        void ClearToolTipAreas();
        void AddRangeToToolTipAreas(System.Collections.Generic.IList<System.Drawing.Rectangle> rects);
        void RemoveToolTipArea(System.Drawing.Rectangle rect);
        /// <summary>
        /// Returns an object that identifies the shown value. Keep it, because HideOnlineValue
        /// takes it back to remove that display.
        /// </summary>
        object ShowOnlineValue(IEL logObject, System.Drawing.Rectangle screenRectangle);
        void HideOnlineValue(object adapterObj);

        /// <summary>
        /// Runs the command named by commandId on the given objects. SfcGlobals defines command id
        /// strings such as CommandSetLoopTarget.
        /// </summary>
        void Execute(object[] blObjects, string commandId);

        /// <summary>
        /// Prevents reentrance of the function call determined by flag for
        /// internal callback of the adapter.
        /// </summary>
        void PreventReentrance(ReentranceFlag flag, ReentranceCallback callback, object obj);
        object GetObject(string attribute);

        IImageObject CreateImageFromFile(System.IO.FileInfo fileInfo);
        /// <summary>
        /// A stream obtained here goes back through DisposeXmlStream, which leaves the host in
        /// charge of its lifetime.
        /// </summary>
        System.IO.Stream GetXmlStream(string fileName);
        void DisposeXmlStream(System.IO.Stream stream);
        void LogMessage(string message, EditorErrorIds.ErrorLevel errorLevel, EditorErrorIds.Editor editor);
    }

    /// <summary>
    /// Extends IDisposable, so whoever creates an instance must dispose it. It is given its object
    /// and bounds, draws through IGraphics and supplies its own tooltip text.
    /// </summary>
    public interface IAnimatedObject : IDisposable
    {
        void SetRepresentedObject(object obj);
        void SetBounds(System.Drawing.Rectangle bounds);
        void Draw(IGraphics graphics);
        string GetTooltip();
    }

    /// <summary>
    /// SetActiveConnector sets the editor and the connector as a pair. Both are exposed only
    /// read-only, through ActiveEditor and ActiveConnector.
    /// </summary>
    public interface IConnectMode
    {
        bool Enabled { get; }
        IWiringEditorAdapter ActiveEditor { get; }
        IELConnector ActiveConnector { get; }
        void SetActiveConnector(IWiringEditorAdapter editor, IELConnector connector);
        event EventHandler<EventArgs> ActiveConnectorChanging;
        event EventHandler<EventArgs> ActiveConnectorChanged;
    }

    /// <summary>
    /// Interface for a detail view of a step of a sequencer.
    /// </summary>
    public interface IDetailView : IDisposable
    {
        /// <summary>
        /// Initializes the detail view.
        /// </summary>
        /// <param name="elem">the element of the detail view</param>
        void Init(IELElement elem);

        /// <summary>
        /// Handles the mouse move event.
        /// </summary>
        /// <param name="e">mouse arguments of the event</param>
        void MouseMove(MouseEventArgs e);

        /// <summary>
        /// Handles the mouse down event.
        /// </summary>
        /// <param name="e">mouse arguments of the event</param>
        void MouseDown(MouseEventArgs e);

        /// <summary>
        /// Handles the mouse up event.
        /// </summary>
        /// <param name="e">mouse arguments of the event</param>
        void MouseUp(MouseEventArgs e);

        /// <summary>
        /// Handles the double click event.
        /// </summary>
        /// <param name="e">mouse arguments of the event</param>
        void MouseDoubleClick(MouseEventArgs e);

        /// <summary>
        /// Handles the paint event.
        /// </summary>
        /// <param name="graphics">Graphics object</param>
        void Paint(IGraphics graphics);

        /// <summary>
        /// Handles the KeyDown event.
        /// </summary>
        /// <param name="e">KeyEventArgs of the event</param>
        void KeyDown(KeyEventArgs e);

        /// <summary>
        /// Is called after the parent size has changed.
        /// </summary>
        void ParentSizeChanged();

        /// <summary>
        /// This method must be called if a edit control for a property was closed.
        /// </summary>
        void EditControlClosed();
    }

    /// <summary>
    /// Reports a minimum size and the current size separately. SetSize is the only member that
    /// changes the view.
    /// </summary>
    public interface IDetailViewApp
    {
        void Refresh();
        System.Drawing.Point GetScrollPosition();
        System.Drawing.Size GetMinSize();
        System.Drawing.Size GetActSize();
        void SetSize(System.Drawing.Size size);
    }

    public interface IDragBar : IDisposable
    {
        #region public properties

        System.Drawing.Point Location { get; set;}

        object Margin { get; }

        #endregion
    }

    public interface IDrawable
    {
        System.Drawing.Color SelectedColor { get; } 
        bool Movable { get; }
        bool Selectable { get; }

        /// <summary>
        /// Diese Eigenschaft führt eine dynamische Typumwandlung aus.
        /// </summary>
        object CustomObjects { get; }

        System.Drawing.Rectangle Bounds { get; } 
    }




	#endregion Interfaces

}


namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
    /// <summary>
    /// Attribute access mirrors IEL: GetAttribute, GetAttributeExtensions, GetAttributeProperties,
    /// ValidateAttribute, SetAttribute and GetCommandInfo. Layout members add the parent
    /// WiringEditor, the location, the frame size and the wrapped IEL objects.
    /// </summary>
    internal interface ILayoutObjectContainer
    {
        WiringEditor ParentEditor { get; }

        object GetAttribute(string name);
        string[] GetAttributeExtensions(string name);
        AttributeProperties GetAttributeProperties(string name);
        /// <summary>
        /// validation is passed by ref, so the caller must initialise it before the call and reads
        /// any changes made by the implementation afterwards.
        /// </summary>
        bool ValidateAttribute(string name, object value, ref ValidationInfo validation);
        void SetAttribute(string name, object value);
        void GetCommandInfo(string command, out CommandInfo commandInfo);

        int NameIsVisible { get; set; }

        bool CanConnect();
        bool HasProperties { get; }
        bool IsConnected { get; }

        System.Drawing.Point Location { get; }
        System.Drawing.Size FrameSize { get; }

        IEL[] BLObjects { get; }

        System.Drawing.Point GetReferenceLocation();
        System.Drawing.Color GetParentBackColor();
        IImageObject GetImage(string attributeName);
        CommonGlobals.SfcContactType GetSfcContactTypes();
        System.Collections.Generic.IList<string> GetSfcContacts();

        /// <summary>
        /// Six Invalidate overloads: the whole object, a Rectangle or a Region, each with or
        /// without the invalidateChildren flag.
        /// </summary>
        void Invalidate();
        void Invalidate(bool invalidateChildren);
        void Invalidate(System.Drawing.Rectangle rc);
        void Invalidate(System.Drawing.Rectangle rc, bool invalidateChildren);
        void Invalidate(System.Drawing.Region reg);
        void Invalidate(System.Drawing.Region reg, bool invalidateChildren);
        void LayoutChanged(LayoutObject.ChangedItem changes, LayoutObject.LayoutObjectPosition position);

        /// <summary>
        /// Both flags are out parameters, so an implementation must set each of them before
        /// returning.
        /// </summary>
        void GetForcing(out bool forcingEnabled, out bool forcingActive);
    }

    /// <summary>
    /// Each side, left and right, has a router control, a connector type and a connector.
    /// </summary>
    internal interface IRouterConnection
    {
        event System.EventHandler<System.EventArgs> RouterConnectionRemoved;
        IRouterControl LeftPara { get; }
        IRouterControl RightPara { get; }
        Connection.ConnectorType LeftType { get; }
        Connection.ConnectorType RightType { get; }
        System.Drawing.Point LinkConnector { set; }
        System.Collections.Generic.IList<System.Drawing.Point> LinkConnectors { get; }
        IELConnection LogObject { get; }
        IELConnector LeftConnector { get; }
        IELConnector RightConnector { get; }
        /// <summary>
        /// The number of points is passed separately from the array, together with the draw type.
        /// </summary>
        void UpdateLine(System.Drawing.Point[] line, int lineLength, Connection.DrawType drawType);
    }

    /// <summary>
    /// Four events report changes to the object. Only RouterObjectAddElement carries its own
    /// argument type; the others use plain EventArgs.
    /// </summary>
    internal interface IRouterControl
    {
        event System.EventHandler<RouterObjectAddElementEventArgs> RouterObjectAddElement;
        event System.EventHandler<System.EventArgs> RouterObjectMoved;
        event System.EventHandler<System.EventArgs> RouterObjectRemoved;
        event System.EventHandler<System.EventArgs> RouterObjectSizeChanged;

        WEElement.DisplayModes ActualDisplayMode { get; }
        WiringEditor ParentEditor { get; }
        System.Drawing.Point EditorRasterLocation { get; }

        void SetDisplayMode(WEElement.DisplayModes newDisplayMode);
        void SetRouterRectangle(System.Drawing.Rectangle rect);
        System.Drawing.Point GetLocation();
    }

    internal interface ISelectableObject
    {
        bool Selectable { get; }
        bool Connectable { get; }
        bool Deletable { get; }
        /// <summary>
        /// Typed as long, like the MSFlag bit constants in CommonGlobals.
        /// </summary>
        long MultiSelectionCombination { get; }
        bool Movable { get; }
        bool CanDrag { get; }
        bool Selected { get; }
        bool IsDraging { get; set; }
        /// <summary>
        /// Besides the new selected state, receives the mouse-down point and the keys pressed at
        /// that moment.
        /// </summary>
        void Select(bool selected, System.Drawing.Point mouseDown, System.Windows.Forms.Keys keys);
        IEL BLObject { get; }
        string Type { get; }
        string CtrlId { get; }
        System.Drawing.Rectangle SelectionRectangle { get; }

        HelpItem GetHelpInfo();
        void RefreshObject();
        SelectionHandler.DragAction GetDragAction(System.Drawing.Point point, System.Windows.Forms.Keys keys);
    }
}
