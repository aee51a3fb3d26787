/*
 * Displays one logical chart object in the editor and keeps that display and the object in step.
 * The element works out its raster geometry from factory layout data and the object's stored
 * location and size. It draws a header, an optional body that holds child elements, and the layout
 * objects. Layout always runs from the root element: UpdateLocationAndSize climbs to the top, lays
 * out the whole tree through UpdateSize, and UpdateRealLocation then converts raster to screen and
 * writes the display location and size back to the object. Moves and resizes go the other way, as
 * FunctionCharts.Location and FunctionCharts.Size attributes, and ObjectChanged answers with a
 * move or update from the editor. The element also tracks its connections for data-flow and
 * connect-mode coloring, raises router events, and turns mouse, key and drag input into selection,
 * connecting, inline editing and paste; m_IsUpdating blocks re-entry while a layout pass runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using static Siemens.Welrator.FunctionCharts.EditorKernel.Autoplace;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using Siemens.Welrator.FunctionCharts.EditorKernel.Test;
using ITestObject = Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.ITestObject;
using Region = System.Drawing.Region;

namespace Siemens.Welrator.FunctionCharts.EditorKernel
{
	/// <summary>
	/// Serves as the layout-object container, the router control and the selectable object for one
	/// logical object. Child elements are held in Controls and reached through the private Parent
	/// property.
	/// </summary>
	internal class WEElement : WEControl, ILayoutObjectContainer, IRouterControl, ISelectableObject
	{
		#region TYPES
		/// <summary>
		/// Flags that can be combined. DrawHeader ORs Connected and ConnectedInvalid into the mode
		/// it passes to layout objects. Drawing and hit testing check Overlap by exact equality,
		/// while SetDisplayMode checks it as a bit. All does not include Invisible.
		/// </summary>
		[Flags]
		public enum DisplayModes
		{
			None = 0x00,
			Normal = 0x1,
			Overlap = 0x2,
			Connected = 0x10,
			Invisible = 0x20,
			ConnectedInvalid = 0x10000000,
			All = Normal | Overlap | Connected | ConnectedInvalid
		}

		/// <summary>
		/// Where a connector element attaches to its header or frame; None makes Connectable false.
		/// The margin values take the default branch in GetConnectionPoint and
		/// GetConnectorEditorLocation, which gives the frame corner. GetAutoplaceConnectorLocation
		/// leaves the location unchanged for them.
		/// </summary>
		public enum ConnectingPoint
		{
			None,
			TopLeft,
			CenterLeft,
			BottomLeft,
			TopCenter,
			BottomCenter,
			TopRight,
			CenterRight,
			BottomRight,
			LeftMarginTop,
			LeftMarginMiddle,
			LeftMarginBottom,
			RightMarginTop,
			RightMarginMiddle,
			RightMarginBottom
		}

		public enum InternalType
		{
			None,
			Bitmap,
			AnimatedControl,
			Picture,
			StaticText,
			EditBox,
			ComboBox,
			ObjectPicker,
			CommentBox,
			Rectangle,
			Ellipse,
			Polygon,
			Line,
			Pin,
			Button,
		}

		/// <summary>
		/// Autoplace state set by InitReferenceRectangle. Any value other than None draws the
		/// autoplace frame, stops Resize from writing a location, and lets LayoutChanged trigger an
		/// autoplace of the editor.
		/// </summary>
		private enum AutoplaceBehaviour
		{
			None,
			BLAutoplace,
			EditorAutoplace
		}
		#endregion

		#region DATA MEMBERS

		public const long MSFlagNone = 0;
		public const long MSFlagBlock = 1;
		public const long MSFlagConnection = 2;
		/// <summary>
		/// The logical object this element shows. Its ObjectChanged event drives moves, updates and
		/// repaints until ReleaseLogObject or Dispose unhooks it.
		/// </summary>
		private IELObject m_LogObject;
		private SelectionHandler m_SelectionHandler;
		/// <summary>
		/// Factory layout description applied by SetData: header, child area, router data,
		/// connecting point, colors and flags. Nearly every geometry and paint method reads it.
		/// </summary>
		private WEElementFactory.WEElementData m_ControlData;
		/// <summary>
		/// Child slots keyed by child-position name, as raster rectangles local to this element.
		/// CalculateChildLocations rebuilds them, and PositionChildren then moves each slot's free
		/// point on as children stack into it.
		/// </summary>
		private IDictionary<string, Rectangle> m_ChildLocations;
		/// <summary>
		/// Raster position of the element relative to its parent element, or to the page area for a
		/// root. UpdateRealLocation turns it into the screen Location.
		/// </summary>
		private Point m_ReferenceLocation;
		/// <summary>
		/// Raster size from factory data or stored attributes, possibly replaced by a parent slot
		/// size. It is the minimum extent of the control rectangle.
		/// </summary>
		private Size m_ReferenceSize;
		/// <summary>
		/// Raster rectangles local to the element. m_Frame bounds header and body.
		/// m_ControlRectangle also covers outer layout objects and children and can start at
		/// negative coordinates, which GetOriginLocation and GetEditorTopLeft compensate for.
		/// </summary>
		private Rectangle m_ControlRectangle, m_Frame, m_HeaderRectangle, m_BodyRectangle;
		/// <summary>
		/// True while a pending link could go to this element itself. It is checked first when
		/// choosing the header color.
		/// </summary>
		private bool m_ConnectEnable;
		/// <summary>
		/// True while some element in this element's tree accepts the pending link. Set by
		/// SearchGlobalConnectEnable and cleared by ResetGlobalConnectEnable.
		/// </summary>
		private bool m_ConnectEnableGlobal;
		/// <summary>
		/// Direction bits of the data-flow highlight. HighlightLeftConnections and
		/// HighlightRightConnections OR values in, and a value other than None makes DrawObject
		/// fill the frame.
		/// </summary>
		private WiringEditor.DataFlowDirection m_DataFlowDirection;
		private bool m_MouseHover = false;
		/// <summary>
		/// Autoplace state, recomputed on every layout pass by InitReferenceRectangle.
		/// </summary>
		private AutoplaceBehaviour m_Autoplaced;
		/// <summary>
		/// Current display mode. It sets overlap coloring, overlap hit testing and the flags handed
		/// to layout objects.
		/// </summary>
		private DisplayModes m_ActDisplayMode;
		/// <summary>
		/// The header's layout objects, split into inner and outer ones. Created in the constructor
		/// and disposed in Dispose.
		/// </summary>
		readonly private InternalLayoutObjects m_LayoutObjects;
		/// <summary>
		/// The layout input that keyboard input and F2 go to. A second click on it opens the inline
		/// editor.
		/// </summary>
		private LayoutInput m_SelectedLayoutInput;
		/// <summary>
		/// Layout object chosen from the header data, selected automatically whenever the element
		/// becomes selected.
		/// </summary>
		private LayoutObject m_ObjectToSelectWithControl;
		private int m_NameIsVisible;
		/// <summary>
		/// Connections attached directly to this element. Child elements keep their own lists, and
		/// GetConnections gathers them recursively.
		/// </summary>
		private List<Connection> m_Connections;
		/// <summary>
		/// True while at least one connection has DrawType.Invalid; ConnectionTypeChanged also
		/// counts Unknown. DrawHeader adds ConnectedInvalid for it.
		/// </summary>
		private bool m_HasInvisibleConnections;
		/// <summary>
		/// Page raster positions where a root element repeats its header. UpdateHeaderPositions
		/// fills the list, PositionChildren trims it, and DrawHeader draws it.
		/// </summary>
		private List<AdditionalHeaderPosition> m_AdditionalHeaderPositions;
		/// <summary>
		/// Cleared by UpdateRealLocation as soon as the reference location has a non-negative X.
		/// </summary>
		private bool m_InsertedViaClipboard;
		/// <summary>
		/// Background image of the child area, read in Init from the attribute named by
		/// ChildArea.BackImage.
		/// </summary>
		protected IImageObject m_Image;
		/// <summary>
		/// Handle returned by ShowOnlineValue and passed to HideOnlineValue on mouse leave.
		/// </summary>
		private object m_OnlineObject;
		/// <summary>
		/// Raster rectangle that OnPaintDraging shades while the element is dragged.
		/// </summary>
		private Rectangle m_RouterRectangle;
		/// <summary>
		/// Re-entry guard. While it is true, LayoutChanged and UpdateLocationAndSize return at
		/// once.
		/// </summary>
		private bool m_IsUpdating = false;
		/// <summary>
		/// One repeated header. Location is a page raster point. Size is the body start offset,
		/// which PositionChildren adds past that point before children continue.
		/// </summary>
		private struct AdditionalHeaderPosition
		{
			public readonly Point Location;
			public readonly int Size;

			public AdditionalHeaderPosition(Point pt, int sz)
			{
				Location = pt;
				Size = sz;
			}
		}
		#endregion

		#region CONSTRUCT/DESTRUCT
		/// <summary>
		/// WEElement default constructor.
		/// </summary>
		public WEElement()
			: base(null)
		{
			// m_LayoutObjects is readonly and built here. The logical object, data and editor are
			// attached later by Init.
			m_ParentEditor = null;
			m_IsUpdating = false;
			m_MouseHover = false;
			m_DataFlowDirection = WiringEditor.DataFlowDirection.None;
			m_Image = null;
			m_SelectedLayoutInput = null;
			m_HasInvisibleConnections = false;
			m_Autoplaced = AutoplaceBehaviour.None;
			m_LayoutObjects = new InternalLayoutObjects(this);
			m_ObjectToSelectWithControl = null;
			InitializeComponent();
		}

        /// <summary>
        /// Creates the child collection that Controls returns. Init's AddChildren and every loop
        /// over children rely on it.
        /// </summary>
        public override void PostCreate()
        {
            base.PostCreate();
			m_OnlineObject = null;
			m_ForegroundControls = new WEControlCollection(this); 
        }
        /// <summary>
        /// Binds the child collection to the logical object's children. A null collection leaves
        /// the current binding in place.
        /// </summary>
        public void SetControlCollection(IELCollection collection)
		{
			if (collection != null)
			{
				Controls.SetCollection(collection, true);
			}
		}
		#endregion

		#region COMPONENT DESIGNER STUFF
		/// <summary>
		/// Initialize all WEElement stuff.
		/// </summary>
		private void InitializeComponent()
		{
			Name = "WEElement";
			m_AdditionalHeaderPositions = new List<AdditionalHeaderPosition>();
			m_HeaderRectangle = new Rectangle();
			m_BodyRectangle = new Rectangle();
			m_SelectionHandler = null;
			m_ConnectEnable = false;
			m_ConnectEnableGlobal = false;
			m_NameIsVisible = 0;
			m_Connections = new List<Connection>();
		}
		#endregion

		/// <summary>
		/// Tear-down order matters. The element is hidden, router listeners hear of its removal
		/// while it is still intact, and it leaves active-connector, selection, connection and
		/// connector bookkeeping before layout objects, children and the logical object are
		/// released.
		/// </summary>
		public override void Dispose()
		{
			if (m_LogObject != null)
			{
				Visible = false;
			}

			// Raised before anything is released, so handlers can still read the element's data.
			OnRouterObjectRemoved();

			if (ParentEditor.IsActiveConnector(this))
			{
				ParentEditor.ResetActiveConnector(this);
			}
			
			if (m_Image != null)
			{
				m_Image.Dispose();
			}

			if (m_LayoutObjects != null)
			{
				m_LayoutObjects.Dispose();
			}

            if (m_ParentEditor.SelectionHandler.Contains(this))
            {
                m_ParentEditor.SelectionHandler.Remove(this, false);
            }

			// With updateControl false, RemoveConnection only removes from the list, so each pass
			// shrinks m_Connections by one and skips recoloring.
			while (m_Connections.Count > 0)
			{
				RemoveConnection(m_Connections[0], false);
			}

			if (Connectable)
			{
				ParentEditor.RemoveConnector(this);
			}

			if (m_ForegroundControls != null)
			{
				m_ForegroundControls.Dispose();
			}

			// Unhooked before disposal, so late ObjectChanged events no longer reach this element.
			if (m_LogObject != null)
			{
				m_LogObject.ObjectChanged -= LogObject_ObjectChanged;
				m_LogObject.Dispose();
				m_LogObject = null;
			}

			m_LogObject = null;
			base.Dispose();
		}

		#region ISelectableObject
		#region PROPERTIES
		string ISelectableObject.Type
		{
			get { return "WEElement"; }
		}

		/// <summary>
		/// Starting or ending a drag deselects every layout object, so no inner input stays
		/// selected while the element moves.
		/// </summary>
		public override bool IsDraging
		{
			get { return base.IsDraging; }
			set
			{
				base.IsDraging = value;
				foreach (LayoutObject observed in m_LayoutObjects)
				{
					observed.Selected = false;
				}
			}
		}

		IEL ISelectableObject.BLObject
		{
			get { return m_LogObject; }
		}
		#endregion PROPERTIES

		void ISelectableObject.RefreshObject()
		{
			Refresh();
		}

		public HelpItem GetHelpInfo()
		{
			return HelpItem.Block;
		}

		/// <summary>
		/// Decides what a drag starting at point does. A pin hit on a movable, draggable,
		/// connectable element that is the only selection starts a connection. Otherwise a movable
		/// element is moved, and a fixed but draggable sole selection drags a connection. Anything
		/// else gives None.
		/// </summary>
		SelectionHandler.DragAction ISelectableObject.GetDragAction(Point point, Keys keys)
		{
			if (Movable && CanDrag)
			{
				// The point arrives in editor screen coordinates and is made element-relative for
				// the hit test.
				point.Offset(-EditorLocation.X, -EditorLocation.Y);
				LayoutObject hit = GetHitLayoutObject(point);
				if (hit is LayoutPin && m_SelectionHandler.Count == 1 && CanConnect())
				{
					return SelectionHandler.DragAction.Connection;
				}
			}
			if (Movable)
			{
				return SelectionHandler.DragAction.Control;
			}
			else if (CanDrag && m_SelectionHandler.Count == 1)
			{
				return SelectionHandler.DragAction.Connection;
			}
			return SelectionHandler.DragAction.None;
		}

		#endregion ISelectableObject

		#region IRouterControl
		#region ROUTER EVENTS
		/// <summary>
		/// Router subscribers. IsRouterObject treats a subscribed RouterObjectAddElement as
		/// membership in routing.
		/// </summary>
		public event EventHandler<RouterObjectAddElementEventArgs> RouterObjectAddElement;
		public event EventHandler<EventArgs> RouterObjectMoved;
		public event EventHandler<EventArgs> RouterObjectSizeChanged;
		public event EventHandler<EventArgs> RouterObjectRemoved;

		#endregion ROUTER EVENTS

		/// <summary>
		/// Connector point in absolute raster coordinates. A free-margin connector on the right is
		/// pulled one unit left: a computed X of 40 is reported as 39.
		/// </summary>
		Point IRouterControl.GetLocation()
		{
			Point pt = GetConnectorEditorLocation();
			if ((m_ControlData.ConnectingPoint == ConnectingPoint.TopRight ||
				 m_ControlData.ConnectingPoint == ConnectingPoint.CenterRight ||
				 m_ControlData.ConnectingPoint == ConnectingPoint.BottomRight) &&
				IsFreeConnector())
			{
				pt.X -= 1;
			}
			return pt;
		}

		#region Events
		/// <summary>
		/// Background elements never announce elements, moves or size changes. Removal, in
		/// contrast, is always raised.
		/// </summary>
		private void OnRouterObjectAddElement(RouterObjectAddElementEventArgs e)
		{
			if (m_Background)
			{
				return;
			}
			if (RouterObjectAddElement != null)
			{
				RouterObjectAddElement(this, e);
			}
		}

		private void OnRouterObjectMoved()
		{
			if (m_Background)
			{
				return;
			}
			EventArgs e = EventArgs.Empty;
			if (RouterObjectMoved != null)
			{
				RouterObjectMoved(this, e);
			}
		}

		private void OnRouterObjectSizeChanged()
		{
			if (m_Background)
			{
				return;
			}
			EventArgs e = EventArgs.Empty;
			if (RouterObjectSizeChanged != null)
			{
				RouterObjectSizeChanged(this, e);
			}
		}

		private void OnRouterObjectRemoved()
		{
			EventArgs e = EventArgs.Empty;
			if (RouterObjectRemoved != null)
			{
				RouterObjectRemoved(this, e);
			}
		}
		
		/// <summary>
		/// A display mode change coming from the router never reorders the element among its
		/// siblings.
		/// </summary>
		void IRouterControl.SetDisplayMode(DisplayModes newDisplayMode)
		{
			SetDisplayMode(newDisplayMode, false);
		}
		#endregion Events
		#endregion IRouterControl

		/// <summary>
		/// Returns null when there is no logical object or it is no IEL.
		/// </summary>
		public object GetAttribute(string name)
		{
			return (LogObject as IEL)?.GetAttribute<object>(name, true);
		}

		public void GetForcing(out bool forcingEnabled, out bool forcingActive)
		{
			LogObject.GetForcing(out forcingEnabled, out forcingActive);
		}

		/// <summary>
		/// Screen location inside the editor, used by the layout objects as their origin.
		/// </summary>
		Point ILayoutObjectContainer.Location
		{
			get { return m_EditorLocation; }
		}

		/// <summary>
		/// This and the following attribute helpers forward to the logical object. Without one,
		/// writes are dropped and reads give null, AttributeProperties.None or false.
		/// </summary>
		public void SetAttribute(string name, object value)
		{
			if (LogObject != null)
			{
				LogObject.SetAttribute(name, value);
			}
		}

		public string[] GetAttributeExtensions(string name)
		{
			if (LogObject == null)
			{
				return null;
			}
			return LogObject.GetAttributeExtensions(name);
		}

		public AttributeProperties GetAttributeProperties(string name)
		{
			if (LogObject == null)
			{
				return AttributeProperties.None;
			}
			return LogObject.GetAttributeProperties(name);
		}

		public bool ValidateAttribute(string name, object value, ref ValidationInfo validation)
		{
			if (LogObject == null)
			{
				return false;
			}
			return LogObject.ValidateAttribute(name, value, ref validation);
		}

		public void GetCommandInfo(string command, out CommandInfo commandInfo)
		{
			m_LogObject.GetCommandInfo(command, out commandInfo);
		}

		public bool HasProperties
		{
			get { return LogObject.HasProperties; }
		}

		public Size FrameSize
		{
			get { return m_Frame.Size; }
		}

		/// <summary>
		/// Always a one-element array holding this element's logical object.
		/// </summary>
		public IEL[] BLObjects
		{
			get { return new IEL[] { m_LogObject }; }
		}

		/// <summary>
		/// Absolute raster location, including all parent offsets.
		/// </summary>
		public Point GetReferenceLocation()
		{
			return EditorRasterLocation;
		}

		/// <summary>
		/// Root elements have no parent element, so the editor's back color is used.
		/// </summary>
		public Color GetParentBackColor()
		{
			if (Parent == null)
			{
				return ParentEditor.BackColor;
			}
			return Parent.BackColor;
		}

		/// <summary>
		/// Both overloads ignore the region and invalidate the whole editor.
		/// </summary>
		public void Invalidate(Region reg)
		{
			ParentEditor.Invalidate();
		}

		public void Invalidate(Region reg, bool invalidateChildren)
		{
			ParentEditor.Invalidate();
		}

		#region LayoutObjects
		/// <summary>
		/// Called by layout objects when their content changes. Inside objects are re-laid within
		/// the current frame. Outer objects are re-laid too, and if one now sticks out of
		/// m_ControlRectangle the whole root tree is laid out again. If the root is autoplaced,
		/// autoplacement and routing run again instead of a plain repaint.
		/// </summary>
		public void LayoutChanged(LayoutObject.ChangedItem changes,
								  LayoutObject.LayoutObjectPosition position)
		{
			Boolean reroute = false;

			// During a layout pass, the pass itself positions the layout objects, so these
			// callbacks are ignored.
			if (m_IsUpdating)
			{
				return;
			}

			if (position == LayoutObject.LayoutObjectPosition.Inside)
			{
				m_LayoutObjects.PositionLayoutObjects(m_Frame, m_HeaderRectangle, 
													  m_BodyRectangle, position);
			}
			else
			{
				m_LayoutObjects.PositionLayoutObjects(m_Frame, m_HeaderRectangle, 
													  m_BodyRectangle, position);
				if (!LayoutsFitsInControlRect())
				{
					if (Parent != null)
					{
						UpdateParentLocationAndSize(false, true, Parent.Controls.IndexOf(this));
					}
					else
					{
						UpdateLocationAndSize(false, true, -1);
					}

					// Autoplacement is a property of the top-level element, so walk up to it.
					WEElement parent = this;

					while (parent.Parent != null)
						parent = parent.Parent;

					if (parent.m_Autoplaced != AutoplaceBehaviour.None)
					{
						reroute = true;
					}
				}
			}
			if (reroute)
			{
				ParentEditor.AutoplaceControls();
				ParentEditor.Router.Invalidate();
			}
			else
			{
				ParentEditor.Invalidate();
			}

			return;
		}
		#endregion

		public IImageObject GetImage(string attributeName)
		{
			if (LogObject != null)
			{
				return LogObject.GetImage(attributeName);
			}
			return null;
		}

		/// <summary>
		/// Elements whose logical object is not a connector report no contact types.
		/// </summary>
		public CommonGlobals.SfcContactType GetSfcContactTypes()
		{
			IELConnector connector = m_LogObject as IELConnector;
			if (connector != null)
			{
				return connector.GetSfcContactTypes();
			}
			return CommonGlobals.SfcContactType.None;
		}

		/// <summary>
		/// Return a list of contacts as formal strings.
		/// </summary>
		/// <returns>A list of specially formatted strings representing the contacts of this connector.</returns>
		public IList<string> GetSfcContacts()
		{
			IELConnector connector = m_LogObject as IELConnector;
			if (connector != null)
			{
				return connector.GetSfcContacts();
			}
			return null;
		}

		#region USED ONLY INTERNAL

		#region Initialization methods
		/// <summary>
		/// Binds the element to its logical object and factory data, then builds its subtree. The
		/// order matters: editor and level first, then the logical object (which also reads
		/// Background), then the data flags, header layout objects and finally children, so each
		/// child sees a fully set up parent. m_IsUpdating stays true throughout so callbacks do not
		/// start layout.
		/// </summary>
		internal bool Init(WEElementFactory controlFactory, WEElementFactory.WEElementData data, IELObject logObject, DisplayModes displayMode, bool initLocation, WEElement parent)
		{
			m_IsUpdating = true;
			m_ParentEditor = controlFactory.Editor;
			if (parent == null)
			{
				// Nesting depth: 0 for a root, the parent's level plus one for a child.
				Level = 0;
			}
			else
			{
				Level = parent.Level + 1;
			}

			SetLogObject(logObject);
			// Copies the stored location into DisplayLocation before any layout.
			// InitRasterLocation falls back to that value for negative coordinates.
			if (initLocation)
			{
				logObject.DisplayLocation = LogObjectLocation;
			}
			m_SelectionHandler = controlFactory.Editor.SelectionHandler;
			m_ActDisplayMode = displayMode;
			SetData(data);
			m_LayoutObjects.AddLayoutObjects(m_ControlData.Header.InternalObjects,
											 m_ControlData.Header.InternalObjectToSelectWithControl,
											 out m_ObjectToSelectWithControl);
			AddChildren(controlFactory, displayMode, initLocation);
			if (Connectable)
			{
				controlFactory.Editor.AddConnector(this);
			}
			if (m_ControlData.ChildArea != null &&
				m_ControlData.ChildArea.BackImage != null &&
				m_ControlData.ChildArea.BackImage.Length > 0)
			{
				// Read from the logical object through the attribute name given in the child area
				// data.
				m_Image = ((IEL) LogObject).GetAttribute<IImageObject>(m_ControlData.ChildArea.BackImage, true);
			}
			m_IsUpdating = false;
			// Runs after children exist. An active connector that can no longer connect ends
			// connect mode.
			if (ParentEditor.IsActiveConnector(this) && !CanConnect())
			{
				ParentEditor.ResetConnectMode();
			}
			return true;
		}

		/// <summary>
		/// Detaches without disposing. Events stop arriving and the child collection drops its
		/// binding, but the logical object stays alive for its owner.
		/// </summary>
		internal void ReleaseLogObject()
		{
			m_LogObject.ObjectChanged -= LogObject_ObjectChanged;
			m_LogObject = null;
			Controls.ReleaseCollection();
		}

		private void SetLogObject(IELObject logObject)
		{
			m_LogObject = logObject;
			m_LogObject.ObjectChanged += LogObject_ObjectChanged;

			// Background elements skip router events and use the base autoplace bounds.
			m_Background = (m_LogObject as IEL).GetAttribute<bool>("FunctionCharts.Background", false);
		}

		/// <summary>
		/// Copies behavior flags from the factory data into the base control fields and takes over
		/// the element name.
		/// </summary>
		protected bool SetData(WEElementFactory.WEElementData data)
		{
			m_ControlData = data;
			m_Movable = data.Movable;
			m_CanDrag = data.CanDrag;
			m_Selectable = data.Selectable;
			m_Deletable = data.Deletable;
			m_ResizeableFlags = data.Resizeable;
			m_MultiSelectionCombination = data.MultiSelectionFlag;
			Name = data.Name;

			return true;
		}

		/// <summary>
		/// Binds the child collection only when the data defines child positions and none is bound
		/// yet. It then clears the existing child controls and has the factory create one child
		/// element per child object, with this element as parent.
		/// </summary>
		private void AddChildren(WEElementFactory controlFactory, DisplayModes displayMode, bool initLocation)
		{
			if (Controls.Collection == null &&
				m_ControlData.ChildArea != null &&
				m_ControlData.ChildArea.ChildPositions.Count > 0)
			{
				IELCollection collection = LogObject.GetChildren();
				SetControlCollection(collection);
			}
			Controls.Clear();
			if (Controls.Collection != null)
			{
				
					controlFactory.CreateControls(Controls.Collection, displayMode, this, initLocation);
				
			}
		}

		/// <summary>
		/// Raises the router element events for this element's router data.
		/// </summary>
		internal void CreateObjectArea(ObjectArea area)
		{
			InitRouterObjects();
		}
		
		#endregion

		#region Paint Methods
		protected override void OnPaint(IGraphics graphics)
		{
			DrawObject(graphics);
		}

		/// <summary>
		/// Draws the element normally, then shades m_RouterRectangle with the drag color at alpha
		/// 125 of 255. The raster rectangle is converted to screen and made element-relative first.
		/// </summary>
		protected override void OnPaintDraging(IGraphics graphics)
		{
			IBrush grayBrush = graphics.GetBrush(
				Color.FromArgb(125, CfcGlobals.DragingColor));
			DrawObject(graphics);
			Rectangle r = Raster.RasterToScreen(m_RouterRectangle);
			r.Offset(-EditorLocation.X, -EditorLocation.Y);
			graphics.FillRectangle(grayBrush, r);
			grayBrush.Dispose();
		}

		/// <summary>
		/// The body is drawn first so the header and layout objects paint over it. Elements in an
		/// active data flow then get their whole frame filled with the color for Right, Left, or
		/// the shared color.
		/// </summary>
		protected void DrawObject(IGraphics graphics)
		{
			DrawBody(graphics);
			DrawHeader(graphics);

				if (IsInActDataFlow)
				{
					Rectangle controlRect = Raster.RasterToScreen(m_Frame);
					IBrush dataFlowBrush;
					// Left and Right together fall to the default branch and use the shared color.
					switch (DataFlowDirection)
					{
						case WiringEditor.DataFlowDirection.Right:
							dataFlowBrush = graphics.GetBrush(CfcGlobals.DataFlowRightColor);
							break;
						case WiringEditor.DataFlowDirection.Left:
							dataFlowBrush = graphics.GetBrush(CfcGlobals.DataFlowLeftColor);
							break;
						default:
							dataFlowBrush = graphics.GetBrush(CfcGlobals.DataFlowBothColor);
							break;
					}
					graphics.FillRectangle(dataFlowBrush, controlRect);
					dataFlowBrush.Dispose();
				}
		}

		/// <summary>
		/// Header color priority: connect-enable, global connect-enable, active connector,
		/// selected, hover, normal. Overlap mode replaces any non-transparent result with the
		/// overlap color.
		/// </summary>
		protected void DrawHeader(IGraphics graphics)
		{
			if (m_ControlData.Header == null)
			{
				return;
			}

			Color backColor;
			Rectangle controlRect = Raster.RasterToScreen(m_HeaderRectangle);
			if (m_ConnectEnable)
				backColor = CfcGlobals.ConnectEnableColor;
			else if (m_ConnectEnableGlobal)
				backColor = CfcGlobals.ConnectEnableGlobalColor;
			else if (ParentEditor.IsActiveConnector(this))
				backColor = CfcGlobals.ActiveConnectorColor;
			else if (Selected)
				backColor = m_ControlData.Header.SelColor;
			else if (m_MouseHover)
				backColor = CommonGlobals.MouseHoverColor;
			else
				backColor = m_ControlData.Header.NormalColor;

			if (m_ActDisplayMode == DisplayModes.Overlap)
			{
				if (backColor.ToArgb() != Color.Transparent.ToArgb())
				{
					backColor = CfcGlobals.OverlapColor;
				}
			}
			IBrush normalBrush = graphics.GetBrush(backColor);

			graphics.FillRectangle(normalBrush, controlRect);
			// Layout objects receive the display mode plus Connected and ConnectedInvalid, so pins
			// can show their connection state.
			DisplayModes flag = m_ActDisplayMode;
			if (m_Connections.Count > 0)
			{
				flag |= DisplayModes.Connected;
			}

			if (m_HasInvisibleConnections)
			{
				flag |= DisplayModes.ConnectedInvalid;
			}
			graphics.SetHoverFrame(HoverRectangle, false, false);
			foreach (LayoutObject observed in m_LayoutObjects)
			{
				observed.DoDraw(graphics, flag, controlRect, true);
			}

			// Repeated headers reuse the header rectangle at each extra position, converted from
			// page raster to element-local. For example, element at Y 50 and header position Y 300
			// give local Y 250. Only inner layout objects are redrawn there.
			if (m_ControlData.ChildArea != null && m_ControlData.ChildArea.ChildPositions != null)
			{
				for (int i = 0; i < m_AdditionalHeaderPositions.Count; i++)
				{
					Rectangle pos = controlRect;
					var location = new Point(
						m_AdditionalHeaderPositions[i].Location.X - m_ReferenceLocation.X,
						m_AdditionalHeaderPositions[i].Location.Y - m_ReferenceLocation.Y);

					pos.Location = Raster.RasterToScreen(location);
					graphics.FillRectangle(normalBrush, pos);
					foreach (LayoutObject observed in m_LayoutObjects.InnerLayoutObjects)
					{
						observed.DoDraw(graphics, flag, pos, false);
					}
				}
			}
			normalBrush.Dispose();
		}

		/// <summary>
		/// Unlike the header, selection outranks connect-enable here and the active connector is
		/// not highlighted. An empty body draws nothing.
		/// </summary>
		protected void DrawBody(IGraphics graphics)
		{
			if (m_ControlData.ChildArea == null)
			{
				return;
			}

			Color backColor;
			Rectangle controlRect = Raster.RasterToScreen(m_BodyRectangle);
			if (controlRect.IsEmpty)
			{
				return;
			}

			if (Selected)
				backColor = m_ControlData.ChildArea.SelColor;
			else if (m_ConnectEnable)
				backColor = CfcGlobals.ConnectEnableColor;
			else if (m_ConnectEnableGlobal)
				backColor = CfcGlobals.ConnectEnableGlobalColor;
			else if (m_MouseHover)
				backColor = CommonGlobals.MouseHoverColor;
			else
				backColor = m_ControlData.ChildArea.NormalColor;

			if (m_ActDisplayMode == DisplayModes.Overlap)
			{
				if (backColor.ToArgb() != Color.Transparent.ToArgb())
				{
					backColor = CfcGlobals.OverlapColor;
				}
			}
			IBrush normalBrush = graphics.GetBrush(backColor);

			graphics.FillRectangle(normalBrush, controlRect);
			if (m_Image != null)
			{
				LayoutObject.DrawImage(graphics, m_Image, controlRect, 1);
			}
			normalBrush.Dispose();
		}

		/// <summary>
		/// Drawn after the element content. Autoplaced elements get a frame in the autoplace color,
		/// and selected elements one in the selection color.
		/// </summary>
		protected override void OnPaintFinally(IGraphics graphics)
		{
			if (m_Autoplaced != AutoplaceBehaviour.None)
			{
				IPen autoplacePen;
				switch (m_Autoplaced)
				{
					case AutoplaceBehaviour.BLAutoplace:
						autoplacePen = graphics.GetPen(m_ControlData.AutoplaceColor, 
														m_ControlData.AutoplaceLineSize);
						break;
					case AutoplaceBehaviour.EditorAutoplace:
						autoplacePen = graphics.GetPen(m_ControlData.AutoplaceColor, 
														m_ControlData.AutoplaceLineSize);
						break;
					default:
						autoplacePen = null;
						break;
				}

				if (autoplacePen != null)
				{
					Rectangle autoplaceRectanlge = Raster.RasterToScreen(m_Frame);
					// With line size 6, inflate is 2. The offset and the inflate together start
					// the rectangle 4 units left of and above the frame while keeping its right
					// and bottom edges.
					int inflate = m_ControlData.AutoplaceLineSize/3;
					autoplaceRectanlge.Offset(-inflate, -inflate);
					autoplaceRectanlge.Inflate(inflate, inflate);
					graphics.DrawRectangle(autoplacePen, autoplaceRectanlge);
					autoplacePen.Dispose();
				}
			}
				
			if (Selected && m_ControlData.SelectionLineSize > 0)
			{
				IPen selectionPen = graphics.GetPen(
					m_ControlData.SelectionColor, m_ControlData.SelectionLineSize);
				Rectangle controlRect = Raster.RasterToScreen(m_Frame);
				int inflate = m_ControlData.SelectionLineSize/3;
				controlRect.Offset(-inflate, -inflate);
				controlRect.Inflate(inflate, inflate);

				graphics.DrawRectangle(selectionPen, controlRect);
				selectionPen.Dispose();
			}
		}

		#endregion

		#region Calculate control size and location
		/// <summary>
		/// Resets the local rectangles from the reference size. A header width or height of -1
		/// means the reference size. The body starts as a copy of the header, moves to
		/// ChildArea.Start and collapses to zero along the alignment axis. Example: header
		/// 0,0,-1,4, reference 20x10 and FromTop with start 4 give header 0,0,20,4 and body
		/// 0,4,20,0.
		/// </summary>
		private void InitLocationAndSize()
		{
			m_ControlRectangle = new Rectangle(new Point(0, 0), m_ReferenceSize);

			m_HeaderRectangle = m_ControlData.Header.Bounds;
			if (m_HeaderRectangle.Width == -1)
			{
				m_HeaderRectangle.Width = m_ReferenceSize.Width;
			}
			if (m_HeaderRectangle.Height == -1)
			{
				m_HeaderRectangle.Height = m_ReferenceSize.Height;
			}

			m_BodyRectangle = m_HeaderRectangle;
			if (m_ControlData.ChildArea != null)
			{
				switch (m_ControlData.ChildArea.Alignment)
				{
					case WEElementFactory.ChildAlign.FromTop:
						m_BodyRectangle.Y = m_ControlData.ChildArea.Start;
						m_BodyRectangle.Height = 0;
						break;
					case WEElementFactory.ChildAlign.FromLeft:
						m_BodyRectangle.X = m_ControlData.ChildArea.Start;
						m_BodyRectangle.Width = 0;
						break;
				}
			}
		}

		/// <summary>
		/// Full layout pass. A call on a child is sent to the root, so the tree is always laid out
		/// as a whole. A hidden root is skipped unless updateAlways or initRouterArea is set. The
		/// root rebuilds reference geometry and child slots, sizes the children recursively,
		/// decides repeated headers, stacks the children, grows body and frame around them, places
		/// layout objects and converts to screen. index is the router area position, and -1
		/// appends.
		/// </summary>
		public void UpdateLocationAndSize(bool initRouterArea, bool updateAlways, int index)
		{
			int maxChildSize = 0;

			if (m_IsUpdating)
			{
				return;
			}

			if (Parent != null)
			{
				UpdateParentLocationAndSize(initRouterArea, updateAlways, Parent.Controls.IndexOf(this));
				return;
			}

			if (!updateAlways &&
				!Visible &&
				!initRouterArea)
			{
				return;
			}

			m_IsUpdating = true;
			InitReferenceRectangle();

			if (Parent != null &&
				m_ControlData.ParentPosition.Length > 0)
			{
				GetSizeFromParentPosition();
			}
			InitLocationAndSize();
			UpdateFrame();
			CalculateChildLocations();

			foreach (WEElement child in Controls)
			{
				child.UpdateSize();
				// Only children that have more than one child themselves count toward
				// maxChildSize, which UpdateHeaderPositions compares with the editor's limits.
				if (Parent == null &&
					child.Controls.Count > 1)
				{
					switch (m_ControlData.ChildArea.Alignment)
					{
						case WEElementFactory.ChildAlign.FromTop:
							if (child.m_ControlRectangle.Size.Height > maxChildSize)
							{
								maxChildSize = child.m_ControlRectangle.Size.Height;
							}
							break;
						case WEElementFactory.ChildAlign.FromLeft:
							if (child.m_ControlRectangle.Size.Width > maxChildSize)
							{
								maxChildSize = child.m_ControlRectangle.Size.Width;
							}
							break;
					}
				}
			}

			UpdateHeaderPositions(maxChildSize);
			PositionChildren();
			UpdateFrame();
			AdaptSizeToChildren();
			m_LayoutObjects.PositionLayoutObjects(m_Frame, m_HeaderRectangle, m_BodyRectangle, 
													LayoutObject.LayoutObjectPosition.Both);
			UpdateControlRectangle();
			UpdateRealLocation();
			// Background elements get no router area.
			if (initRouterArea && !IsBackgroundControl)
			{
				InitRouterObjectArea(ParentEditor.Router.Areas, index);
			}
			m_IsUpdating = false;
		}

		/// <summary>
		/// Walks up to the top-level element and runs the full pass there, passing index through.
		/// </summary>
		private void UpdateParentLocationAndSize(bool initRouterArea, bool updateAlways, int index)
		{
			WEElement parent = this;
			while (parent.Parent != null)
				parent = parent.Parent;
			parent.UpdateLocationAndSize(initRouterArea, updateAlways, index);
		}

		/// <summary>
		/// Child part of the pass: the same steps without header repetition, screen conversion or
		/// router areas. The root's UpdateRealLocation and InitRouterObjectArea do those later for
		/// the whole tree.
		/// </summary>
		private void UpdateSize()
		{
			m_IsUpdating = true;
			InitReferenceRectangle();

			if (Parent != null &&
				m_ControlData.ParentPosition.Length > 0)
			{
				GetSizeFromParentPosition();
			}
			InitLocationAndSize();
			UpdateFrame();
			CalculateChildLocations();

			foreach (WEElement child in Controls)
			{
				child.UpdateSize();
			}
			PositionChildren();
			UpdateFrame();
			AdaptSizeToChildren();
			m_LayoutObjects.PositionLayoutObjects(m_Frame, m_HeaderRectangle, m_BodyRectangle, 
													LayoutObject.LayoutObjectPosition.Both);
			UpdateControlRectangle();
			m_IsUpdating = false;
		}
		
		/// <summary>
		/// Recomputes reference location and size and the autoplace state. A negative stored
		/// coordinate marks the element as autoplaced. A root is then clamped into the page area of
		/// columns times page width by rows times page height. Finally the element is registered
		/// with or removed from the autoplacer of its parent collection or editor.
		/// </summary>
		private void InitReferenceRectangle()
		{
			m_Autoplaced = AutoplaceBehaviour.None;
			// Factory values are the defaults. InitRasterLocation and InitRasterSize replace each
			// axis that the data marks as ValueSet or UseDBValue.
			m_ReferenceLocation = m_ControlData.Location;
			m_ReferenceSize = m_ControlData.Size;

			InitRasterLocation();
			InitRasterSize();

			if (LogObjectLocation.X < 0)
			{
				m_Autoplaced = AutoplaceBehaviour.BLAutoplace;
			}

			if (LogObjectLocation.Y < 0)
			{
				m_Autoplaced = AutoplaceBehaviour.BLAutoplace;
			}

			if (Parent == null)
			{
				int PageWidth = ParentEditor.LogObject.Columns * ParentEditor.LogObject.PageWidth;
				int maxHeight = ParentEditor.LogObject.Rows * ParentEditor.LogObject.PageHeight;
				bool corrected = false;
				Point correctedPt = new Point(m_ReferenceLocation.X, m_ReferenceLocation.Y);

				// Example: 2 columns of width 100 give 200. An element at X 190 with width 20
				// would end at 210, so it moves to 200 - 20 - 1 = 179.
				if (m_ReferenceLocation.X + m_ReferenceSize.Width > PageWidth)
				{
					correctedPt.X = PageWidth - m_ReferenceSize.Width - 1;
					corrected = true;
				}
				if (m_ReferenceLocation.Y + m_ReferenceSize.Height > maxHeight)
				{
					correctedPt.Y = maxHeight - m_ReferenceSize.Height - 1;
					corrected = true;
				}
				if (corrected)
				{
					m_ReferenceLocation = correctedPt;
				}
			}

			if (m_Autoplaced != AutoplaceBehaviour.None)
			{
				if (Parent != null)
				{
					Parent.Controls.AddAutoplaceControl(this, LogObject is IELConnector);
				}
				else if (ParentEditor != null)
				{
					ParentEditor.AddAutoplaceControl(this, LogObject is IELConnector);
				}
			}
			else
			{
				if (Parent != null)
				{
					Parent.Controls.RemoveAutoplaceControl(this);
				}
				else if (ParentEditor != null)
				{
					ParentEditor.RemoveAutoplaceControl(this);
				}
			}
		}

		/// <summary>
		/// Uses the stored location when both coordinates are non-negative, otherwise the last
		/// DisplayLocation. Axes marked UseDBValue take that point; axes marked ValueSet take the
		/// factory location.
		/// </summary>
		private void InitRasterLocation()
		{
			Point blLocation = LogObjectLocation;
			Point realPos = LogObject.DisplayLocation;

			if (blLocation.X >= 0 && blLocation.Y >= 0)
			{
				realPos = blLocation;
			}
			Size referenceParentRasterSize;
			if (Parent == null)
			{
				referenceParentRasterSize = new Size(ParentEditor.LogObject.Columns * ParentEditor.LogObject.PageWidth,
													 ParentEditor.LogObject.Rows * ParentEditor.LogObject.PageHeight);
			}
			else
			{
				referenceParentRasterSize = Parent.RasterSize;
			}

			switch (m_ControlData.SetValues.XSet)
			{
				case WEElementFactory.SetValue.ValueSet:
					m_ReferenceLocation.X = m_ControlData.Location.X;
					break;
				case WEElementFactory.SetValue.UseDBValue:
					m_ReferenceLocation.X = realPos.X;
					break;
			}
			switch (m_ControlData.SetValues.YSet)
			{
				case WEElementFactory.SetValue.ValueSet:
					m_ReferenceLocation.Y = m_ControlData.Location.Y;
					break;
				case WEElementFactory.SetValue.UseDBValue:
					m_ReferenceLocation.Y = realPos.Y;
					break;
			}
		}

		/// <summary>
		/// For UseDBValue, a negative stored size falls back to the factory size, and a size below
		/// MinSize is raised: a stored width of 3 with minimum 5 gives 5. The result also becomes
		/// m_RasterSize.
		/// </summary>
		private void InitRasterSize()
		{
			switch (m_ControlData.SetValues.WidthSet)
			{
				case WEElementFactory.SetValue.ValueSet:
					m_ReferenceSize.Width = m_ControlData.Size.Width;
					break;
				case WEElementFactory.SetValue.UseDBValue:
					if (LogObjectSize.Width < 0)
					{
						m_ReferenceSize.Width = m_ControlData.Size.Width;
					}
					else if (LogObjectSize.Width < m_ControlData.MinSize.Width)
					{
						m_ReferenceSize.Width = m_ControlData.MinSize.Width;
					}
					else
					{
						m_ReferenceSize.Width = LogObjectSize.Width;
					}
					break;
			}
			switch (m_ControlData.SetValues.HeightSet)
			{
				case WEElementFactory.SetValue.ValueSet:
					m_ReferenceSize.Height = m_ControlData.Size.Height;
					break;
				case WEElementFactory.SetValue.UseDBValue:
					if (LogObjectSize.Height < 0)
					{
						m_ReferenceSize.Height = m_ControlData.Size.Height;
					}
					else if (LogObjectSize.Height < m_ControlData.MinSize.Height)
					{
						m_ReferenceSize.Height = m_ControlData.MinSize.Height;
					}
					else
					{
						m_ReferenceSize.Height = LogObjectSize.Height;
					}
					break;
			}
			m_RasterSize = m_ReferenceSize;
		}

		/// <summary>
		/// The frame is the header, the body, or their bounding union when both exist. Header
		/// 0,0,20,4 and body 0,4,20,10 give frame 0,0,20,14. With neither, the previous frame
		/// stays.
		/// </summary>
		private void UpdateFrame()
		{
			int rects = 0; // Add header and/or body rectangle

			if (m_ControlData.Header != null)
			{
				Rectangle headerBounds = m_ControlData.Header.Bounds;
				rects |= 1;
			}
			if (m_ControlData.ChildArea != null)
			{
				rects |= 2;
			}
			switch (rects)
			{
				case 0:
					break;
				case 1:
					m_Frame = m_HeaderRectangle;
					break;
				case 2:
					m_Frame = m_BodyRectangle;
					break;
				case 3:
					if (m_BodyRectangle.X < m_HeaderRectangle.X)
					{
						m_Frame.X = m_BodyRectangle.X;
					}
					else
					{
						m_Frame.X = m_HeaderRectangle.X;
					}
					if (m_BodyRectangle.Right > m_HeaderRectangle.Right)
					{
						m_Frame.Width = m_BodyRectangle.Right - m_Frame.X;
					}	
					else
					{
						m_Frame.Width = m_HeaderRectangle.Right - m_Frame.X;
					}

					if (m_BodyRectangle.Y < m_HeaderRectangle.Y)
					{
						m_Frame.Y = m_BodyRectangle.Y;
					}
					else
					{
						m_Frame.Y = m_HeaderRectangle.Y;
					}
					if (m_BodyRectangle.Bottom > m_HeaderRectangle.Bottom)
					{
						m_Frame.Height = m_BodyRectangle.Bottom - m_Frame.Y;
					}
					else
					{
						m_Frame.Height = m_HeaderRectangle.Bottom - m_Frame.Y;
					}
					break;
			}
		}

		/// <summary>
		/// Takes the slot size from the parent's m_ChildLocations. A positive slot width sets the
		/// width (FromTop slots); otherwise a positive height sets the height (FromLeft slots). A
		/// missing slot leaves the size unchanged.
		/// </summary>
		private void GetSizeFromParentPosition()
		{
			if (Parent == null)
			{
				return;
			}
			Rectangle posRect;
			if (Parent.m_ChildLocations != null &&
				Parent.m_ChildLocations.TryGetValue(m_ControlData.ParentPosition, out posRect))
			{
				if (posRect.Width > 0)
				{
					m_ReferenceSize = new Size(posRect.Width, m_ReferenceSize.Height);
				}
				else if (posRect.Height > 0)
				{
					m_ReferenceSize = new Size(m_ReferenceSize.Width, posRect.Height);
				}
			}
		}

		/// <summary>
		/// Grows the control rectangle to cover the reference size, the current control rectangle,
		/// the frame size and every outer layout object. Outer objects may lie at negative
		/// coordinates, left of or above the frame. It only grows within a pass, because
		/// InitLocationAndSize resets it at the start.
		/// </summary>
		private void UpdateControlRectangle()
		{
			int left = 0;
			int right = m_ReferenceSize.Width;
			int top = 0;
			int bottom = m_ReferenceSize.Height;

			int iLeft = m_Frame.Left;
			int iRight = m_Frame.Right;
			int iTop = m_Frame.Top;
			int iBottom = m_Frame.Bottom;

			if (left > m_ControlRectangle.Left)
			{
				left = m_ControlRectangle.Left;
			}
			if (right < m_ControlRectangle.Right)
			{
				right = m_ControlRectangle.Right;
			}
			if (right < m_Frame.Width)
			{
				right = m_Frame.Width;
			}
			if (top > m_ControlRectangle.Top)
			{
				top = m_ControlRectangle.Top;
			}
			if (bottom < m_ControlRectangle.Bottom)
			{
				bottom = m_ControlRectangle.Bottom;
			}
			if (bottom < m_Frame.Height)
			{
				bottom = m_Frame.Height;
			}

			foreach (LayoutObject lyobj in m_LayoutObjects.OuterLayoutObjects)
			{
				if (lyobj.RasterRectangle.Left < left)
				{
					left = lyobj.RasterRectangle.Left;
				}
				if (lyobj.RasterRectangle.Right > right)
				{
					right = lyobj.RasterRectangle.Right;
				}
				if (lyobj.RasterRectangle.Top < top)
				{
					top = lyobj.RasterRectangle.Top;
				}
				if (lyobj.RasterRectangle.Bottom > bottom)
				{
					bottom = lyobj.RasterRectangle.Bottom;
				}
				if (lyobj is LayoutInput ||
					lyobj is LayoutButton ||
					lyobj.SelectWithContainer)
				{
					if (lyobj.RasterRectangle.Left < iLeft)
					{
						iLeft = lyobj.RasterRectangle.Left;
					}
					if (lyobj.RasterRectangle.Right > iRight)
					{
						iRight = lyobj.RasterRectangle.Right;
					}
					if (lyobj.RasterRectangle.Top < iTop)
					{
						iTop = lyobj.RasterRectangle.Top;
					}
					if (lyobj.RasterRectangle.Bottom > iBottom)
					{
						iBottom = lyobj.RasterRectangle.Bottom;
					}
				}
			}
			if (m_ControlRectangle.X != left ||
				m_ControlRectangle.Y != top ||
				m_ControlRectangle.Width != right - left ||
				m_ControlRectangle.Height != bottom - top)
			{
				m_ControlRectangle = new Rectangle(left, top, right - left, bottom - top);
			}
		}

		/// <summary>
		/// Sets the control rectangle to the union of reference size, frame and each child's raster
		/// bounds. It also extends the body to reach each child's frame, offset by the child's
		/// reference location. A body at Y 4 with a child frame ending at Y 30 gets height 26. The
		/// frame is then stretched to the body.
		/// </summary>
		private void AdaptSizeToChildren()
		{
			int left = 0;
			int right = m_ReferenceSize.Width;
			int top = 0;
			int bottom = m_ReferenceSize.Height;

			if (left > m_Frame.Left)
			{
				left = m_Frame.Left;
			}
			if (right < m_Frame.Right)
			{
				right = m_Frame.Right;
			}
			if (top > m_Frame.Top)
			{
				top = m_Frame.Top;
			}
			if (bottom < m_Frame.Bottom)
			{
				bottom = m_Frame.Bottom;
			}

			foreach (WEElement child in Controls)
			{
				Rectangle childBounds = child.RasterBounds;
				if (childBounds.Left < left)
				{
					left = childBounds.Left;
				}
				if (childBounds.Right > right)
				{
					right = childBounds.Right;
				}
				if (childBounds.Top < top)
				{
					top = childBounds.Top;
				}
				if (childBounds.Bottom > bottom)
				{
					bottom = childBounds.Bottom;
				}
				childBounds = child.m_Frame;
				childBounds.Offset(child.m_ReferenceLocation);
				if (childBounds.Right - m_BodyRectangle.X > m_BodyRectangle.Width)
				{
					m_BodyRectangle.Width = childBounds.Right - m_BodyRectangle.X;
				}
				if (childBounds.Bottom - m_BodyRectangle.Y > m_BodyRectangle.Height)
				{
					m_BodyRectangle.Height = childBounds.Bottom - m_BodyRectangle.Y;
				}
			}

			// For resizeable elements at least min expand size.
			if (m_ControlData.ChildArea != null &&
				m_ControlData.ChildArea.MinExpand > 0)
			{
				// FromTop children stack downward, so MinExpand holds the body height; FromLeft
				// holds the width.
				switch (m_ControlData.ChildArea.Alignment)
				{
					case WEElementFactory.ChildAlign.FromTop:
						if (m_ControlData.ChildArea.MinExpand > m_BodyRectangle.Height)
						{
							m_BodyRectangle.Height = m_ControlData.ChildArea.MinExpand;
						}
						break;
					case WEElementFactory.ChildAlign.FromLeft:
						if (m_ControlData.ChildArea.MinExpand > m_BodyRectangle.Width)
						{
							m_BodyRectangle.Width = m_ControlData.ChildArea.MinExpand;
						}
						break;
				}
			}

			if (m_BodyRectangle.Right > m_Frame.Right)
			{
				m_Frame.Width = m_BodyRectangle.Right - m_Frame.X;
			}
			if (m_BodyRectangle.Bottom > m_Frame.Bottom)
			{
				m_Frame.Height = m_BodyRectangle.Bottom - m_Frame.Y;
			}

			if (m_ControlRectangle.X != left ||
				m_ControlRectangle.Y != top ||
				m_ControlRectangle.Width != right - left ||
				m_ControlRectangle.Height != bottom - top)
			{
				m_ControlRectangle = new Rectangle(left, top, right - left, bottom - top);
			}
		}

		/// <summary>
		/// Splits the body into one slot per child position by percentage. FromLeft stacks slots
		/// top to bottom with proportional heights; FromTop places them left to right with
		/// proportional widths. Truncation, the 1-unit minimum and shares above 100 make the sum
		/// differ from the body extent, and the two loops below correct this.
		/// </summary>
		private void CalculateChildLocations()
		{
			int childSize = 0;
			int tmpSize;
			int index = 0;
			int left = 0;
			int top = 0;
			int width = 0;
			int height = 0;

			if (m_ControlData.ChildArea == null ||
				m_ControlData.ChildArea.Alignment == WEElementFactory.ChildAlign.None ||
				m_ControlData.ChildArea.ChildPositions.Count < 1)
			{
				return;
			}

			int rightBorder;
			int startIndex;
			bool indexWay;

			left = m_BodyRectangle.Left;
			top = m_BodyRectangle.Top;
			width = m_BodyRectangle.Width;
			height = m_BodyRectangle.Height;

			m_ChildLocations = new Dictionary<string, Rectangle>();

			Rectangle location = new Rectangle();
			location.X = left;
			location.Y = top;

			List<Rectangle> locations = new List<Rectangle>();
			switch (m_ControlData.ChildArea.Alignment)
			{
				case WEElementFactory.ChildAlign.FromLeft:
					for (int i = 0; i < m_ControlData.ChildArea.ChildPositions.Count; i++)
					{
						location.Y = top;
						location.Height = (int)
							((m_ControlData.ChildArea.ChildPositions[i].ProportionalSize/100f)*height);
						// A zero share still gets one unit, so every slot has some extent.
						if (location.Height == 0)
						{
							location.Height = 1;
						}
						locations.Add(location);
						top = location.Bottom;
						childSize += location.Height;
					}

					index = 1;
					rightBorder = locations.Count - 1;
					startIndex = rightBorder;
					indexWay = false;

					// corrections
					while (childSize > height)
					{
						// Excess is removed one unit per slot, from the first slot on, skipping
						// slots of size 1, and later slots shift back. Shares of 60 and 60 percent
						// of 10 give 6 and 6; two passes leave 5 and 5 at 0 and 5.
						for (int i = 0; i < locations.Count; i++)
						{
							location = locations[i];
							if (location.Height > 1)
							{
								location.Height--;
								locations.RemoveAt(i);
								locations.Insert(i, location);
								childSize--;
								for (int j = i + 1; j < locations.Count; j++)
								{
									location = locations[j];
									location.Y--;
									locations.RemoveAt(j);
									locations.Insert(j, location);
								}
								if (childSize <= height)
								{
									break;
								}
							}
						}
					}

					// Spare units become gaps. Each unit shifts the slots from startIndex on,
					// alternating between the end and the start. Three 33 percent slots of 10 give
					// 3, 3, 3 at 0, 3 and 7.
					tmpSize = height - childSize;
					while (tmpSize != 0)
					{
						for (int i = startIndex; i < locations.Count; i++)
						{
							location = locations[i];
							location.Y++;
							locations.RemoveAt(i);
							locations.Insert(i, location);
						}
						tmpSize--;
						indexWay = !indexWay;
						if (indexWay)
						{
							startIndex = index++;
						}
						else
						{
							startIndex = rightBorder = rightBorder - 1;
						}
					}
					break;
				case WEElementFactory.ChildAlign.FromTop:
					for (int i = 0; i < m_ControlData.ChildArea.ChildPositions.Count; i++)
					{
						location.X = left;
						location.Width = (int)
							((m_ControlData.ChildArea.ChildPositions[i].ProportionalSize/100f)*width);
						if (location.Width == 0)
						{
							location.Width = 1;
						}
						locations.Add(location);
						left = location.Right;
						childSize += location.Width;
					}

					index = 1;
					rightBorder = locations.Count - 1;
					startIndex = rightBorder;
					indexWay = false;

					// corrections
					while (childSize > width)
					{
						for (int i = 0; i < locations.Count; i++)
						{
							location = locations[i];
							if (location.Width > 1)
							{
								location.Width--;
								locations.RemoveAt(i);
								locations.Insert(i, location);
								childSize--;
								for (int j = i + 1; j < locations.Count; j++)
								{
									location = locations[j];
									location.X--;
									locations.RemoveAt(j);
									locations.Insert(j, location);
								}
								if (childSize <= width)
								{
									break;
								}
							}
						}
					}

					tmpSize = width - childSize;
					while (tmpSize != 0)
					{
						for (int i = startIndex; i < locations.Count; i++)
						{
							location = locations[i];
							location.X++;
							locations.RemoveAt(i);
							locations.Insert(i, location);
						}
						tmpSize--;
						indexWay = !indexWay;
						if (indexWay)
						{
							startIndex = index++;
						}
						else
						{
							startIndex = rightBorder = rightBorder - 1;
						}
					}
					break;
				default:
					// Alignment None returned earlier, so any alignment other than FromLeft or
					// FromTop throws.
					throw new EsArgumentException(false, EditorErrorIds.Editor.Cfc, "WEElement", "CalculateChildLocations", "2");
			}
			for (int i = 0; i < m_ControlData.ChildArea.ChildPositions.Count; i++)
			{
				// Slots are stored by position name in the order of ChildPositions; a duplicate
				// name would make Add throw.
				m_ChildLocations.Add(m_ControlData.ChildArea.ChildPositions[i].Name, locations[i]);
			}
		}

		/// <summary>
		/// Places each non-deleted child at the free point of its slot, then moves that point on by
		/// the child's control height (FromTop) or width (FromLeft), so children sharing a slot
		/// stack. Children are grouped by runs of equal slot names. The most headers any run
		/// crossed is kept, and extra header positions are dropped. A child naming an unknown slot
		/// throws a fatal layout error.
		/// </summary>
		private void PositionChildren()
		{
			int currentMaxIndex = 0;
			int maxHeaders = 0;
			string currentParentPosition = "";

			if (m_ControlData.ChildArea == null || m_ControlData.ChildArea.ChildPositions.Count <= 0)
			{
				return;
			}

			foreach (WEElement childControl in Controls)
			{
				if (childControl.LogObject.IsDeleted)
					continue;
				if (currentParentPosition != childControl.m_ControlData.ParentPosition)
				{
					if (currentMaxIndex > maxHeaders)
					{
						maxHeaders = currentMaxIndex;
					}
					currentMaxIndex = 0;
					currentParentPosition = childControl.m_ControlData.ParentPosition;
				}
				Rectangle location;
				if (!m_ChildLocations.TryGetValue(childControl.m_ControlData.ParentPosition, out location))
					throw new EsArgumentException(EditorErrorIds.Ids.LayoutParentPosition, EditorErrorIds.ErrorLevel.FatalError, false,
						EditorErrorIds.Editor.Cfc, "WEElement", "PositionChildren", "1",
						childControl.m_ControlData.Name, m_ControlData.Name);

				childControl.m_ReferenceLocation = location.Location;

				switch (m_ControlData.ChildArea.Alignment)
				{
					case WEElementFactory.ChildAlign.FromTop:
						// A child that would cross the next repeated header jumps past it. For
						// example, element Y 10, slot Y 4, child height 30 and header Y 40 with
						// size 4: 10 + 4 + 30 > 40, so the child moves to 40 + 4 - 10 = 34.
						if (currentMaxIndex < m_AdditionalHeaderPositions.Count &&
							m_ReferenceLocation.Y + location.Location.Y + childControl.m_ControlRectangle.Height > m_AdditionalHeaderPositions[currentMaxIndex].Location.Y)
						{
							location.Y = m_AdditionalHeaderPositions[currentMaxIndex].Location.Y + m_AdditionalHeaderPositions[currentMaxIndex].Size - m_ReferenceLocation.Y;
							childControl.m_ReferenceLocation = location.Location;
							currentMaxIndex++;
						}
						location.Location = new Point(location.X, location.Y + childControl.m_ControlRectangle.Height);
						break;
					case WEElementFactory.ChildAlign.FromLeft:
						if (currentMaxIndex < m_AdditionalHeaderPositions.Count &&
							m_ReferenceLocation.X + location.Location.X + childControl.m_ControlRectangle.Width > m_AdditionalHeaderPositions[currentMaxIndex].Location.X)
						{
							location.X = m_AdditionalHeaderPositions[currentMaxIndex].Location.X + m_AdditionalHeaderPositions[currentMaxIndex].Size - m_ReferenceLocation.X;
							childControl.m_ReferenceLocation = location.Location;
							currentMaxIndex++;
						}
						location.Location = new Point(location.X + childControl.m_ControlRectangle.Width, location.Y);
						break;
				}
				m_ChildLocations.Remove(childControl.m_ControlData.ParentPosition);
				m_ChildLocations.Add(childControl.m_ControlData.ParentPosition, location);
			}

			if (currentMaxIndex > maxHeaders)
			{
				maxHeaders = currentMaxIndex;
			}
			while (m_AdditionalHeaderPositions.Count > maxHeaders)
			{
				m_AdditionalHeaderPositions.RemoveAt(maxHeaders);
			}
		}

		/// <summary>
		/// Converts raster geometry to screen. Location is the reference location plus the control
		/// rectangle offset, which is negative when outer objects stick out, and Size is the
		/// control size. EditorRasterLocation adds the parent's, so the parent must be done before
		/// its children, as the recursion ensures. The result is written back as display location
		/// and size, and the router hears of the change.
		/// </summary>
		private void UpdateRealLocation()
		{
			if (m_ReferenceLocation.X >= 0)
			{
				// A non-negative X means the element has a real position, so the clipboard marker
				// is cleared.
				m_InsertedViaClipboard = false;
			}
			m_EditorRasterLocation = m_ReferenceLocation;

			Rectangle realLocation = m_ControlRectangle; // control rect
			realLocation.Offset(m_ReferenceLocation);
			Location = Raster.RasterToScreen(realLocation.Location);
			Size = Raster.RasterToScreen(m_ControlRectangle.Size);

			if (Parent != null)
			{
				m_EditorRasterLocation.Offset(Parent.EditorRasterLocation);
			}

			m_EditorLocation = Raster.RasterToScreen(EditorRasterLocation);
			foreach (WEElement child in Controls)
			{
				child.UpdateRealLocation();
			}

			SetDisplayLocationAndSize();
			OnRouterObjectSizeChanged();
		}

		/// <summary>
		/// Editor location is kept up to date by UpdateRealLocation, so the base update is replaced
		/// by nothing.
		/// </summary>
		protected override void UpdateEditorLocation()
		{
		}

		/// <summary>
		/// Only roots with a child area repeat headers, and only while the largest child stays
		/// within the editor limit for the alignment. Each editor header position below (FromTop)
		/// or right of (FromLeft) the reference location becomes an entry whose Size is the body
		/// start. Element Y 10, positions 5 and 40, body Y 4: only (X, 40) with size 4 is kept.
		/// </summary>
		public void UpdateHeaderPositions(int maxChildSize)
		{	
			bool doReset = false;
			AdditionalHeaderPosition pos = new AdditionalHeaderPosition();
			int[] headerPositions = ParentEditor.GetHeaderPositions();

			if (Parent != null)
			{
				doReset = true;
			}
			else if (m_ControlData.ChildArea == null)
			{
				doReset = true;
			}
			else
			{
				switch (m_ControlData.ChildArea.Alignment)
				{
					case WEElementFactory.ChildAlign.FromTop:
						if (maxChildSize > ParentEditor.MaxChildHightForAdditionalHeaders)
						{
							doReset = true;
						}
						break;
					case WEElementFactory.ChildAlign.FromLeft:
						if (maxChildSize > ParentEditor.MaxChildWidthForAdditionalHeaders)
						{
							doReset = true;
						}
						break;
				}
			}

			if (doReset)
			{
				m_AdditionalHeaderPositions.Clear();
				return;
			}

			// Nothing to rebuild when both the editor and the element have no header positions.
			if (headerPositions.Length == 0 &&
				m_AdditionalHeaderPositions.Count == 0)
			{
				return;
			}

			m_AdditionalHeaderPositions.Clear();
			for (int i = 0; i < headerPositions.Length; i++)
			{
				var doAdd = false;
				switch (m_ControlData.ChildArea.Alignment)
				{
					case WEElementFactory.ChildAlign.FromTop:
						if (m_ReferenceLocation.Y < headerPositions[i])
						{
							pos = new AdditionalHeaderPosition(new Point(m_ReferenceLocation.X, headerPositions[i]), m_BodyRectangle.Y);
							doAdd = true;
						}
						break;
					case WEElementFactory.ChildAlign.FromLeft:
						if (m_ReferenceLocation.X < headerPositions[i])
						{
							pos = new AdditionalHeaderPosition(new Point(headerPositions[i], m_ReferenceLocation.Y), m_BodyRectangle.X);
							doAdd = true;
						}
						break;
					// An unaligned child area leaves the list cleared.
					default:
						return;
				}
				if (doAdd)
				{
					m_AdditionalHeaderPositions.Add(pos);
				}
			}
		}

		/// <summary>
		/// With ignoreInvisible set, only the frame in editor screen coordinates is tested, and
		/// touching edges count as intersecting.
		/// </summary>
		public override bool IntersectsWith(RectangleF testRect, bool ignoreInvisible)
		{
			if (ignoreInvisible)
			{
				Rectangle thisRect = ToScreen(m_Frame);
				bool isIn = true;
				if (thisRect.Location.X > testRect.Right)
				{
					isIn = false;
				}
				else if (thisRect.Location.X + thisRect.Size.Width < testRect.Left)
				{
					isIn = false;
				}
				else if (thisRect.Location.Y > testRect.Bottom)
				{
					isIn = false;
				}
				else if (thisRect.Location.Y + thisRect.Size.Height < testRect.Top)
				{
					isIn = false;
				}
				return isIn;
			}

			return base.IntersectsWith(testRect, ignoreInvisible);
		}

		/// <summary>
		/// A hit on a child returns that child, except in overlap mode, where this element is
		/// returned. For the element itself, a hit layout object counts even outside the frame;
		/// otherwise the point must lie within the frame, edges included.
		/// </summary>
		public override BaseControl GetControlAtLocation(Point location)
		{
			BaseControl found = base.GetControlAtLocation(location);
			if (found != this)
			{
				if (found != null && m_ActDisplayMode == DisplayModes.Overlap)
				{
					return this;
				}
				return found;
			}

			found = null;
			if (m_ControlData.Header != null)
			{
				Point offset = GetOriginLocation();
				var point = new Point(location.X - offset.X, location.Y - offset.Y);
				if (GetHitLayoutObject(point) != null)
				{
					found = this;
				}
				if (found != null)
				{
					return found;
				}
			}

			Rectangle controlRect = Raster.RasterToScreen(m_Frame);
			controlRect.Offset(GetOriginLocation());

			if (controlRect.X > location.X)
				return null;
			if (controlRect.X + controlRect.Width < location.X)
				return null;
			if (controlRect.Y > location.Y)
				return null;
			if (controlRect.Y + controlRect.Height < location.Y)
				return null;

			return this;
		}

		/// <summary>
		/// Makes points relative to the reference point again. A control rectangle at X -3 adds the
		/// screen width of 3 raster units.
		/// </summary>
		protected override Point GetOriginLocation()
		{
			Point location = base.GetOriginLocation();
			location.Offset((int)Raster.RasterXToScreen(-m_ControlRectangle.X), (int)Raster.RasterYToScreen(-m_ControlRectangle.Y));
			return location;
		}

		/// <summary>
		/// Opposite shift: gives the screen corner of the control rectangle, not of the reference
		/// point.
		/// </summary>
		internal override Point GetEditorTopLeft()
		{
			Point location = base.GetEditorTopLeft();
			location.Offset((int)Raster.RasterXToScreen(m_ControlRectangle.X), (int)Raster.RasterYToScreen(m_ControlRectangle.Y));
			return location;
		}

		/// <summary>
		/// Clips the proposed rectangle to the editor. X -5 with width 30 becomes X 0 with width
		/// 25, and right or bottom edges beyond the editor's width or height are pulled back.
		/// </summary>
		protected override Rectangle GetResizeRectangle(Size offset, ResizePosition position)
		{
			Rectangle newControlRectangle = base.GetResizeRectangle(offset, position);
			if (newControlRectangle.Left < 0)
			{
				newControlRectangle.Width += newControlRectangle.Left;
				newControlRectangle.X = 0;
			}
			if (newControlRectangle.Top < 0)
			{
				newControlRectangle.Height += newControlRectangle.Top;
				newControlRectangle.Y = 0;
			}
			if (newControlRectangle.Right > ParentEditor.Width)
			{
				newControlRectangle.Width = ParentEditor.Width - newControlRectangle.Left;
			}
			if (newControlRectangle.Bottom > ParentEditor.Height)
			{
				newControlRectangle.Height = ParentEditor.Height - newControlRectangle.Top;
			}
			return newControlRectangle;
		}

		public override bool CanResize()
		{
			if (LogObject == null)
			{
				return false;
			}
			return LogObject.CanResize();
		}

		/// <summary>
		/// Stores the raster rectangle as attributes, and the ObjectChanged handler reacts to them.
		/// Autoplaced elements keep their location and take only the size.
		/// </summary>
		protected override void Resize(Rectangle rect)
		{
			IELObject logObj = LogObject;
			rect = Raster.ScreenToRaster(rect);
			if (m_Autoplaced == AutoplaceBehaviour.None)
			{
				logObj.SetAttribute("FunctionCharts.Location", rect.Location);
			}
			logObj.SetAttribute("FunctionCharts.Size", rect.Size);
		}

		public void ChangeLocation(Point pt)
		{
			LogObject.SetAttribute("FunctionCharts.Location", pt);
		}

		/// <summary>
		/// Applies a corner chosen by the autoplacer without writing attributes. For non-connectors
		/// the inflation is undone, the inverse of GetAutoplaceBounds. The control offset is then
		/// subtracted, so the bounds afterwards start at location.
		/// </summary>
		internal void SetLeftTopPosition(Point location)
		{
			if (!(LogObject is IELConnector))
			{
				location.Offset(-CfcGlobals.AutoplaceInflate.X, -CfcGlobals.AutoplaceInflate.Y);
			}
			m_ReferenceLocation = location;
			m_ReferenceLocation.X -= m_ControlRectangle.X;
			m_ReferenceLocation.Y -= m_ControlRectangle.Y;
			UpdateRealLocation();
			OnRouterObjectMoved();

			if (ParentEditor.BaseApp.IsFrameVisible())
				VisibleRectChanged(ParentEditor.GetVisibleRectangle(), false);
        }

        /// <summary>
        /// Absolute raster bounds for autoplacement. For non-connectors the control rectangle is
        /// shrunk by the autoplace inflation on each side.
        /// </summary>
        public override Rectangle GetAutoplaceBounds()
		{
			Rectangle rect;
			if (!m_Background)
			{
				rect = m_ControlRectangle;
				if (!(LogObject is IELConnector))
				{
					rect.Inflate(-CfcGlobals.AutoplaceInflate.X, -CfcGlobals.AutoplaceInflate.Y);
				}
			}
			else
			{
				rect = base.GetAutoplaceBounds();
			}
			rect.Offset(m_ReferenceLocation);
			return rect;
		}

		public void SetRouterRectangle(Rectangle rect)
		{
			m_RouterRectangle = rect;
		}

		/// <summary>
		/// Absolute raster bounds of a named part: Header, ChildArea, or an outer layout object
		/// matched by attribute or name. A matching object hidden in the current display mode makes
		/// the call fail, and one with no size is treated as not found. All outputs stay -1 when
		/// nothing is found.
		/// </summary>
		public bool GetArea(string str, out int left, out int top, out int right, out int bottom)
		{
			bool found = false;

			left = -1;
			right = -1;
			top = -1;
			bottom = -1;
			Rectangle lyObjRect = new Rectangle();
			switch (str)
			{
				case "Header":
					left = EditorRasterLocation.X + m_HeaderRectangle.X;
					right = left + m_HeaderRectangle.Width;
					top = EditorRasterLocation.Y + m_HeaderRectangle.Y;
					bottom = top + m_HeaderRectangle.Height;
					found = true;
					break;
				case "ChildArea":
					left = EditorRasterLocation.X + m_BodyRectangle.X;
					right = left + m_BodyRectangle.Width;
					top = EditorRasterLocation.Y + m_BodyRectangle.Y;
					bottom = top + m_BodyRectangle.Height;
					found = true;
					break;
				default:
					DisplayModes dm = ParentEditor.DisplayMode;
					if (m_Connections.Count > 0)
					{
						dm |= DisplayModes.Connected;
					}
					foreach (LayoutObject lyObj in m_LayoutObjects.OuterLayoutObjects)
					{
						if (lyObj.Attribute == str || lyObj.Name == str)
						{
							if (!lyObj.CheckOfflineDisplay(dm))
							{
								return false;
							}
							lyObjRect = lyObj.RasterRectangle;
							if (lyObjRect.Width <= 0 || lyObjRect.Height <= 0)
							{
								break;
							}
							// The layout object's rectangle is shifted by the header location
							// before the editor location is added.
							lyObjRect.Offset(m_HeaderRectangle.Location);
							found = true;
							break;
						}
					}
					if (found)
					{
						left = lyObjRect.Left + EditorRasterLocation.X;
						right = lyObjRect.Right + EditorRasterLocation.X;
						top = lyObjRect.Top + EditorRasterLocation.Y;
						bottom = lyObjRect.Bottom + EditorRasterLocation.Y;
					}
					break;
			}
			return found;
		}

		/// <summary>
		/// DisplayLocation is RasterLocation plus the reference location, and DisplaySize is the
		/// frame size. InitRasterLocation reads DisplayLocation back for negative stored locations.
		/// </summary>
		protected void SetDisplayLocationAndSize()
		{
			Point pt = RasterLocation;
			pt.Offset(m_ReferenceLocation);
			m_LogObject.DisplayLocation = pt;
			m_LogObject.DisplaySize = m_Frame.Size;
		}

		/// <summary>
		/// Changes the left-top corner of the editor representation.
		/// Used for routing, when entering and leaving overlap mode.
		/// </summary>
		/// <param name="newPosition">The new left-top position in screen points.</param>
		internal void SetLeftTopLocation(Point newPosition)
		{
			// Subtracting the control offset turns the given corner into the reference location
			// the attribute stores. The write then moves the element through ObjectChanged.
			LogObject.SetAttribute("FunctionCharts.Location", 
				new Point(newPosition.X - m_ControlRectangle.X, newPosition.Y - m_ControlRectangle.Y));
		}

		#region RASTER
		/// <summary>
		/// Only axes marked resizeable use the factory minimum; the other axes keep the base
		/// minimum.
		/// </summary>
		protected override Size GetMinSize()
		{
			Size size = base.GetMinSize();
			if ((m_ControlData.Resizeable & ResizeableFlags.Horizontal) != 0)
			{
				size.Width = m_ControlData.MinSize.Width;
			}
			if ((m_ControlData.Resizeable & ResizeableFlags.Vertical) != 0)
			{
				size.Height = m_ControlData.MinSize.Height;
			}
			return size;
		}
		#endregion

		/// <summary>
		/// Layout objects with zero width or height are ignored in this check.
		/// </summary>
		private bool LayoutsFitsInControlRect()
		{
			foreach (LayoutObject lyObj in m_LayoutObjects.OuterLayoutObjects)
			{
				if (lyObj.RasterRectangle.Width >= 1 &&
					lyObj.RasterRectangle.Height >= 1)
				{
					if (lyObj.RasterRectangle.Left < m_ControlRectangle.Left)
					{
						return false;
					}
					if (lyObj.RasterRectangle.Right > m_ControlRectangle.Right)
					{
						return false;
					}
					if (lyObj.RasterRectangle.Top < m_ControlRectangle.Top)
					{
						return false;
					}
					if (lyObj.RasterRectangle.Bottom > m_ControlRectangle.Bottom)
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Suggests a start point for autoplacement: the element's current absolute control corner,
		/// shifted by the inflation for non-connectors and held at 1 or more, if that rectangle
		/// overlaps no obstacle. Otherwise, and for elements at negative X, it is (1,1).
		/// </summary>
		internal Point GetAutoplaceStartPosition(Autoplace.Direction dir, IList<Rectangle> obstacles)
		{
			bool found = true;
			Point result = new Point(1, 1);

			if (EditorRasterLocation.X >= 0)
			{
				Rectangle thisRect = m_ControlRectangle;
				thisRect.Offset(EditorRasterLocation);

				if (!(LogObject is IELConnector))
				{
					thisRect.Offset(CfcGlobals.AutoplaceInflate);
				}

				foreach (Rectangle obstacle in obstacles)
				{
					if (thisRect.IntersectsWith(obstacle))
					{
						found = false;
						break;
					}
				}
				if (found)
				{
					result = thisRect.Location;
					if (result.X < 1)
					{
						result.X = 1;
					}
					if (result.Y < 1)
					{
						result.Y = 1;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Name editing for a new connector opens the picker beside it: left of the element for
		/// left connecting points, right of the frame for right ones. Other points and attributes
		/// use the base rectangle.
		/// </summary>
		internal override Rectangle GetEditRectangle(string attribute)
		{
			if (attribute == "FunctionCharts.NewConnectorName")
			{
				switch (m_ControlData.ConnectingPoint)
				{
					case ConnectingPoint.TopLeft:
					case ConnectingPoint.CenterLeft:
					case ConnectingPoint.BottomLeft:
						return new Rectangle(new Point(
										EditorLocation.X - CfcGlobals.ConnectorObjectPickerSize.Width,
										EditorLocation.Y), CfcGlobals.ConnectorObjectPickerSize);
					case ConnectingPoint.TopRight:
					case ConnectingPoint.CenterRight:
					case ConnectingPoint.BottomRight:
						return new Rectangle(new Point(
										EditorLocation.X + (int)Raster.RasterXToScreen(m_Frame.Width),
										EditorLocation.Y), CfcGlobals.ConnectorObjectPickerSize);
				}
			}
			return base.GetEditRectangle(attribute);
		}

		/// <summary>
		/// Builds the tooltip region from the frame in zoomed screen coordinates; zoom 1.5 turns X
		/// 100 into 150. Offline, each layout object with its own tooltip area is cut out of the
		/// region and added to rectangles.
		/// </summary>
		protected override Region GetControlTooltipRectangle(ref IList<Rectangle> rectangles)
		{
			Rectangle controlRect = m_Frame;
			controlRect.Offset(EditorRasterLocation);
			controlRect = Raster.RasterToScreen(controlRect);
			float zoom = ParentEditor.GetZoom();
			controlRect.X = (int) (controlRect.X*zoom);
			controlRect.Y = (int) (controlRect.Y*zoom);
			controlRect.Width = (int)(controlRect.Width * zoom);
			controlRect.Height = (int)(controlRect.Height * zoom);
			Region reg = new Region(controlRect);

			if (!ParentEditor.Online)
			{
				foreach (LayoutObject lyObj in m_LayoutObjects)
				{
					if (lyObj.HasTooltipArea)
					{
						controlRect = lyObj.RasterRectangle;
						controlRect.Offset(EditorRasterLocation);
						controlRect = Raster.RasterToScreen(controlRect);
						zoom = ParentEditor.GetZoom();
						controlRect.X = (int) (controlRect.X*zoom);
						controlRect.Y = (int) (controlRect.Y*zoom);
						controlRect.Width = (int)(controlRect.Width * zoom);
						controlRect.Height = (int)(controlRect.Height * zoom);
						reg.Exclude(controlRect);
						rectangles.Add(controlRect);
					}
				}
			}
			return reg;
		}

		/// <summary>
		/// Same inflate arithmetic as in OnPaintFinally, moved to the element's editor location.
		/// </summary>
		public override Rectangle GetSelectionFrame()
		{
			Rectangle rect = Raster.RasterToScreen(m_Frame);
			rect.Offset(EditorLocation);
			int inflate = m_ControlData.SelectionLineSize / 3;
			rect.Offset(-inflate, -inflate);
			rect.Inflate(inflate, inflate);
			return rect;
		}

		/// <summary>
		/// Absolute raster to screen. The RectangleF overload also adds the reference location, and
		/// the Point overloads convert first and then add the screen editor location.
		/// </summary>
		private Rectangle ToScreen(Rectangle rect)
		{
			rect.Offset(EditorRasterLocation);
			rect = Raster.RasterToScreen(rect);
			return rect;
		}

		private RectangleF ToScreen(RectangleF rect)
		{
			rect.Offset(EditorRasterLocation);
			rect.Offset(m_ReferenceLocation);
			rect = Raster.RasterToScreen(rect);
			return rect;
		}

		private Point ToScreen(Point pt)
		{
			pt = Raster.RasterToScreen(pt);
			pt.Offset(EditorLocation);
			return pt;
		}

		private PointF ToScreen(PointF pt)
		{
			pt = Raster.RasterToScreen(pt);
			pt.X = pt.X + EditorLocation.X;
			pt.Y = pt.Y + EditorLocation.Y;
			return pt;
		}

		/// <summary>
		/// Returns the first layout object in collection order that is hit and accepts hover. The
		/// location must be element-relative screen coordinates.
		/// </summary>
		private LayoutObject GetHitLayoutObject(Point location)
		{
			LayoutObject result = null;
			foreach (LayoutObject layoutObject in m_LayoutObjects)
			{
				if (layoutObject.HitTest(location) && layoutObject.MouseHoverEnabled)
				{
					result = layoutObject;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Layout objects are told of the new selection state first. When the element is selected,
		/// the configured companion object is selected and a layout input under the mouse replaces
		/// the remembered one, and the element takes the editor focus. When it is deselected, the
		/// input memory and focus are cleared.
		/// </summary>
		protected override void SelectionChanged(Point mouseDown, Keys keys)
		{
			foreach (LayoutObject layoutObject in m_LayoutObjects)
			{
				layoutObject.ParentSelectionChanged(Selected);
			}
			if (Selected)
			{
				if (m_ObjectToSelectWithControl != null)
				{
					m_ObjectToSelectWithControl.Selected = true;
					m_SelectedLayoutInput = m_ObjectToSelectWithControl as LayoutInput;
				}

				Point pt = mouseDown;
				pt.Offset(-EditorLocation.X, -EditorLocation.Y);
				LayoutInput layoutInput = GetHitLayoutObject(pt) as LayoutInput;
				if (layoutInput != null)
				{
					if (m_SelectedLayoutInput != null && layoutInput != m_SelectedLayoutInput)
					{
						m_SelectedLayoutInput.Selected = false;
						m_SelectedLayoutInput = null;
					}
					if (!layoutInput.Selected)
					{
						layoutInput.Selected = true;
						m_SelectedLayoutInput = layoutInput;
					}
				}
				ParentEditor.FocusedControl = this;
			}
			else
			{
				m_SelectedLayoutInput = null;
				ParentEditor.FocusedControl = null;
			}
			base.SelectionChanged(mouseDown, keys);
		}

		/// <summary>
		/// True when any router data uses a free left or right margin.
		/// </summary>
		internal bool IsFreeConnector()
		{
			bool result = false;
			if (m_ControlData.RouterData == null)
			{
				return false;
			}
			foreach (WEElementFactory.WEElementRouterData routerData in m_ControlData.RouterData)
			{
				if (routerData.RoutingType == ElementArea.RoutingTypes.FreeMarginLeft ||
					routerData.RoutingType == ElementArea.RoutingTypes.FreeMarginRight)
				{
					result = true;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Only the first pin found is switched.
		/// </summary>
		internal void SetActiveConnector(bool active)
		{
			foreach (LayoutObject layoutObject in m_LayoutObjects)
			{
				LayoutPin layoutPin = layoutObject as LayoutPin;
				if (layoutPin != null)
				{
					layoutPin.SetActiveConnector(active);
					return;
				}
			}
		}
		#endregion
		#endregion

		/// <summary>
		/// Any Invalid connection sets the invisible marker. Recoloring then spreads to children
		/// and ancestors.
		/// </summary>
		internal void AddConnection(Connection connection)
		{
			if (connection.Type == Connection.DrawType.Invalid)
			{
				m_HasInvisibleConnections = true;
			}
			m_Connections.Add(connection);
			ConnectionChanged(true);
		}

		/// <summary>
		/// With updateControl false, the connection only leaves the list, as in Dispose. Otherwise,
		/// when an Invalid connection left, the marker is rebuilt from the remaining Invalid ones.
		/// Deleted logical objects are not recolored.
		/// </summary>
		internal void RemoveConnection(Connection connection, bool updateControl)
		{
			m_Connections.Remove(connection);
			if (!updateControl)
			{
				return;
			}

			if (m_LogObject.IsDeleted)
				return;

			if (connection.Type == Connection.DrawType.Invalid)
			{
				m_HasInvisibleConnections = false;
				foreach (Connection actConnection in m_Connections)
				{
					if (actConnection.Type == Connection.DrawType.Invalid)
					{
						m_HasInvisibleConnections = true;
						break;
					}
				}
			}
			ConnectionChanged(true);
		}

		/// <summary>
		/// Refreshes layout objects of visible elements. Children are called with true and parents
		/// with false, so the update covers the whole subtree and the ancestor chain without going
		/// back down. A hidden element stops the update in both directions.
		/// </summary>
		private void ConnectionChanged(bool updateChildren)
		{
			if (!Visible)
			{
				return;
			}

			foreach (LayoutObject layoutObject in m_LayoutObjects)
			{
				layoutObject.Update();
			}
			if (updateChildren)
			{
				foreach (BaseControl control in Controls)
				{
					((WEElement) control).ConnectionChanged(true);
				}
			}

			if (Parent != null)
			{
				Parent.ConnectionChanged(false);
			}
		}

		/// <summary>
		/// Rebuilds the marker only if the change can alter it: an Invalid type went away while
		/// marked, or one appeared while unmarked. Here Unknown also counts as invisible.
		/// </summary>
		internal void ConnectionTypeChanged(Connection.DrawType oldType, Connection.DrawType newType)
		{
			if ((m_HasInvisibleConnections && oldType == Connection.DrawType.Invalid) ||
				(!m_HasInvisibleConnections && newType == Connection.DrawType.Invalid))
			{
				m_HasInvisibleConnections = false;
				foreach (Connection actConnection in m_Connections)
				{
					if (actConnection.Type == Connection.DrawType.Invalid ||
						actConnection.Type == Connection.DrawType.Unknown)
					{
						m_HasInvisibleConnections = true;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Screen point of the connecting point on the header, starting from the frame corner. A
		/// 20x4 header with CenterRight adds 20 and 2. Margin points give the frame corner.
		/// </summary>
		internal Point GetConnectionPoint()
		{
			float pointX = m_Frame.Location.X;
			float pointY = m_Frame.Location.Y;

			switch (m_ControlData.ConnectingPoint)
			{
				case ConnectingPoint.TopCenter:
					pointX += (float)m_HeaderRectangle.Width/2;
					break;
				case ConnectingPoint.TopRight:
					pointX += m_HeaderRectangle.Width;
					break;
				case ConnectingPoint.CenterLeft:
					pointY += (float)m_HeaderRectangle.Height/2;
					break;
				case ConnectingPoint.CenterRight:
					pointX += m_HeaderRectangle.Width;
					pointY += (float)m_HeaderRectangle.Height/2;
					break;
				case ConnectingPoint.BottomLeft:
					pointY += m_HeaderRectangle.Height;
					break;
				case ConnectingPoint.BottomCenter:
					pointX += (float)m_HeaderRectangle.Width/2;
					pointY += m_HeaderRectangle.Height;
					break;
				case ConnectingPoint.BottomRight:
					pointX += m_HeaderRectangle.Width;
					pointY += m_HeaderRectangle.Height;
					break;
				case ConnectingPoint.TopLeft:
				default:
					break;
			}
			return Raster.RasterToScreen(m_EditorRasterLocation, pointX, pointY);
		}

		/// <summary>
		/// x and y are offsets from the control rectangle's screen corner and are hit-tested
		/// against outer pins only.
		/// </summary>
		internal bool CanStartDragConnection(int x, int y)
		{
			bool found = false;

			if (!CanConnect())
			{
				return false;
			}

			Point pt = Raster.RasterToScreen(m_ControlRectangle.Location);
			pt.Offset(x, y);

			foreach (LayoutObject layoutObject in m_LayoutObjects.OuterLayoutObjects)
			{
				if (layoutObject is LayoutPin && layoutObject.HitTest(pt))
				{
					found = true;
					break;
				}
			}
			return found;
		}

		/// <summary>
		/// Absolute raster point on the frame's top edge: left, center or right. Vertical variants
		/// do not change Y, and a center of width 5 truncates to +2.
		/// </summary>
		internal Point GetConnectorEditorLocation()
		{
			PointF point = m_Frame.Location;

			switch (m_ControlData.ConnectingPoint)
			{
				case ConnectingPoint.TopCenter:
				case ConnectingPoint.BottomCenter:
					point.X += (float) m_Frame.Width/2;
					break;
				case ConnectingPoint.TopRight:
				case ConnectingPoint.CenterRight:
				case ConnectingPoint.BottomRight:
					point.X += m_Frame.Width;
					break;
				case ConnectingPoint.TopLeft:
				case ConnectingPoint.CenterLeft:
				case ConnectingPoint.BottomLeft:
				default:
					break;
			}

			Point location = EditorRasterLocation;
			location.Offset((int)point.X, (int)point.Y);
			return location;
		}

		/// <summary>
		/// The side coordinate comes from the root's autoplace bounds, the vertical or center
		/// offset from this element's control rectangle. CenterLeft with control height 9 gives the
		/// root's left bound and Y + 4.
		/// </summary>
		internal Point GetAutoplaceConnectorLocation()
		{
			WEElement rootElement = this;
			while (rootElement.Parent != null)
			{
				rootElement = rootElement.Parent;
			}
			Rectangle offsetRect = rootElement.GetAutoplaceBounds();
			Point location = EditorRasterLocation;
			switch (m_ControlData.ConnectingPoint)
			{
				case ConnectingPoint.TopLeft:
					location.X = offsetRect.Left;
					break;
				case ConnectingPoint.CenterLeft:
					location.X = offsetRect.Left;
					location.Y += (m_ControlRectangle.Height/2);
					break;
				case ConnectingPoint.BottomLeft:
					location.X = offsetRect.Left;
					location.Y += (m_ControlRectangle.Height - 1);
					break;
				case ConnectingPoint.TopCenter:
					location.X += (m_ControlRectangle.Width/2);
					location.Y = offsetRect.Top;
					break;
				case ConnectingPoint.BottomCenter:
					location.X += (m_ControlRectangle.Width/2);
					location.Y = offsetRect.Bottom;
					break;
				case ConnectingPoint.TopRight:
					location.X = offsetRect.Right;
					break;
				case ConnectingPoint.CenterRight:
					location.X = offsetRect.Right;
					location.Y += (m_ControlRectangle.Height/2);
					break;
				case ConnectingPoint.BottomRight:
					location.X = offsetRect.Right;
					location.Y += (m_ControlRectangle.Height - 1);
					break;
			}
			return location;
		}

		/// <summary>
		/// Asks the connector with no specific partner; elements that are not connectors never
		/// connect.
		/// </summary>
		public bool CanConnect()
		{
			IELConnector connector = m_LogObject as IELConnector;
			return connector != null && connector.CanConnect(null, null, false);
		}

		/// <summary>
		/// Appends the connections of the whole subtree to connections, duplicates included.
		/// </summary>
		public void GetConnections(ref IList<Connection> connections)
		{
			foreach (Connection connection in m_Connections)
			{
				connections.Add(connection);
			}
			foreach (BaseControl child in Controls)
			{
				((WEElement) child).GetConnections(ref connections);
			}
		}

		/// <summary>
		/// Left connections are those whose RightPara is this element, gathered over the subtree.
		/// </summary>
		public void GetLeftConnections(ref IList<Connection> connections)
		{
			foreach (Connection connection in m_Connections)
			{
				if (connection.RightPara == this)
				{
					connections.Add(connection);
				}
			}
			foreach (BaseControl child in Controls)
			{
				((WEElement)child).GetLeftConnections(ref connections);
			}
		}

		/// <summary>
		/// Right connections are those whose LeftPara is this element, gathered over the subtree.
		/// </summary>
		public void GetRightConnections(ref IList<Connection> connections)
		{
			foreach (Connection connection in m_Connections)
			{
				if (connection.LeftPara == this)
				{
					connections.Add(connection);
				}
			}
			foreach (BaseControl child in Controls)
			{
				((WEElement)child).GetRightConnections(ref connections);
			}
		}

		/// <summary>
		/// Marks the upstream data flow, starting at the root, which gets the Left bit. Each left
		/// connection of its subtree not yet marked is marked and followed into its LeftPara, or
		/// through OtherPart when it has no left end. The per-connection bit stops cycles.
		/// connectionsFound reports whether the root's subtree had any left connection.
		/// </summary>
		internal void HighlightLeftConnections(out bool connectionsFound)
		{
			connectionsFound = false;
			if (Parent != null)
			{
				Parent.HighlightLeftConnections(out connectionsFound);
				return;
			}

			m_DataFlowDirection |= WiringEditor.DataFlowDirection.Left;

			IList<Connection> connections = new List<Connection>();
			GetLeftConnections(ref connections);

			foreach (Connection connection in connections)
			{
				if ((connection.DataFlowDirection & WiringEditor.DataFlowDirection.Left) == 0)
				{
					connection.DataFlowDirection |= WiringEditor.DataFlowDirection.Left;
					if (connection.LeftPara != null)
					{
						connection.LeftPara.HighlightLeftConnections(out connectionsFound);
					}
					else if (connection.OtherPart != null &&
							 connection.OtherPart.LeftPara != null &&
							 (connection.OtherPart.DataFlowDirection & WiringEditor.DataFlowDirection.Left) == 0)
					{
						connection.OtherPart.DataFlowDirection |= WiringEditor.DataFlowDirection.Left;
						connection.OtherPart.LeftPara.HighlightLeftConnections(out connectionsFound);
					}
				}
			}
			connectionsFound = connections.Count > 0;
		}

		/// <summary>
		/// Mirror of HighlightLeftConnections for the downstream direction, using RightPara and the
		/// Right bit.
		/// </summary>
		internal void HighlightRightConnections(out bool connectionsFound)
		{
			if (Parent != null)
			{
				Parent.HighlightRightConnections(out connectionsFound);
				return;
			}

			m_DataFlowDirection |= WiringEditor.DataFlowDirection.Right;

			IList<Connection> connections = new List<Connection>();
			GetRightConnections(ref connections);

			foreach (Connection connection in connections)
			{
				if ((connection.DataFlowDirection & WiringEditor.DataFlowDirection.Right) == 0)
				{
					connection.DataFlowDirection |= WiringEditor.DataFlowDirection.Right;
					if (connection.RightPara != null)
					{
						connection.RightPara.HighlightRightConnections(out connectionsFound);
					}
					else if (connection.OtherPart != null &&
							 connection.OtherPart.RightPara != null &&
							 (connection.OtherPart.DataFlowDirection & WiringEditor.DataFlowDirection.Right) == 0)
					{
						connection.OtherPart.DataFlowDirection |= WiringEditor.DataFlowDirection.Right;
						connection.OtherPart.RightPara.HighlightRightConnections(out connectionsFound);
					}
				}
			}
			connectionsFound = connections.Count > 0;
		}

		/// <summary>
		/// Marks every element in the subtree that would take the drag as a link. e.Effect is left
		/// as computed for the last element visited.
		/// </summary>
		internal bool SearchGlobalConnectEnable(ExtendedDragEventArgs e)
		{
			bool foundGlobalEnable = false;
			e.Effect = ParentEditor.GetPasteEffects(LogObject, e);
			if (e.Effect == DragDropEffects.Link)
			{
				m_ConnectEnableGlobal = true;
				foundGlobalEnable = true;
			}
			foreach (WEElement child in Controls)
			{
				foundGlobalEnable |= child.SearchGlobalConnectEnable(e);
			}
			return foundGlobalEnable;
		}

		/// <summary>
		/// Clears the global marker over the subtree and reports whether anything changed, so
		/// callers repaint only then.
		/// </summary>
		internal bool ResetGlobalConnectEnable()
		{
			bool changed = false;
			if (ConnectEnableGlobal)
			{
				ConnectEnableGlobal = false;
				changed = true;
			}
			foreach (WEElement child in Controls)
			{
				changed |= child.ResetGlobalConnectEnable();
			}
			return changed;
		}

		/// <summary>
		/// Drag highlighting always covers the whole tree, so the search runs from the root.
		/// </summary>
		private bool ParentDragEnter(ExtendedDragEventArgs e)
		{
			bool foundGlobalEnable;
			if (Parent != null)
			{
				foundGlobalEnable = Parent.ParentDragEnter(e);
			}
			else
			{
				foundGlobalEnable = SearchGlobalConnectEnable(e);
			}
			return foundGlobalEnable;
		}

		private bool ParentDragLeave()
		{
			bool changed;
			if (Parent != null)
			{
				changed = Parent.ParentDragLeave();
			}
			else
			{
				changed = ResetGlobalConnectEnable();
			}
			return changed;
		}

		/// <summary>
		/// Gets or sets whether the element was inserted via clipboard.
		/// </summary>
		public bool InsertedViaClipboard
		{
			get { return m_InsertedViaClipboard; }
			set { m_InsertedViaClipboard = value; }
		}

		/// <summary>
		/// Layout objects follow the element's visibility first, then the logical object is told,
		/// then the base state is updated.
		/// </summary>
		public override void VisibilityChanged(bool updateState)
		{
			foreach (LayoutObject observed in m_LayoutObjects)
			{
				observed.SetVisible(Visible, updateState);
			}
			m_LogObject.VisibilityChanged(Visible);

			base.VisibilityChanged(updateState);
			Invalidate(false);
		}

		/// <summary>
		/// For a root, Overlap prepares routing first. setChildIndex moves the element to index 0
		/// of its container. In overlap mode each connection is told this element cannot be
		/// connected. Children take the same mode without reordering.
		/// </summary>
		public void SetDisplayMode(DisplayModes newDisplayMode, bool setChildIndex)
		{
			m_ActDisplayMode = newDisplayMode;
			if ((m_ActDisplayMode & DisplayModes.Overlap) != 0 && Parent == null)
			{
				ParentEditor.InitBeforeRouting();
			}

			if (setChildIndex)
			{
                if (Parent == null)
                {
                    m_ParentEditor.SetChildIndex(this, 0);
                }
                else
                {
                    Parent.Controls.SetChildIndex(this, 0);
                }
			}

			if ((m_ActDisplayMode & DisplayModes.Overlap) != 0)
			{
				foreach (Connection connection in m_Connections)
				{
					connection.ElementNotConnectable(this);
				}
			}

			foreach (BaseControl child in Controls)
			{
				((WEElement)child).SetDisplayMode(m_ActDisplayMode, false);
			}

			Invalidate();
		}

		/// <summary>
		/// An element counts as routed once something subscribes to RouterObjectAddElement.
		/// </summary>
		internal bool IsRouterObject()
		{
			return RouterObjectAddElement != null;
		}

		/// <summary>
		/// Searches the given list for the element that represents the logical object.
		/// </summary>
		/// <param name="logObject">The Object which would you like to represent</param>
		/// <param name="controls">The actual BaseControl list.</param>
		/// <param name="invisible">Set when the found element has no layout objects.</param>
		public static WEElement FindObject(IELObject logObject, IList<WEElement> controls, out bool invisible)
		{
			WEElement result = null;
			invisible = false;

			// First match wins; null entries and elements without a logical object are skipped.
			foreach (WEElement thisControl in controls)
			{
				if (thisControl != null && thisControl.LogObject != null)
				{
					if (thisControl.LogObject.Equals(logObject))
					{
						if (thisControl.m_LayoutObjects.Count < 1)
						{
							invisible = true;
						}
						result = thisControl;
						break;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// A hit layout object with forced tooltip text supplies text and cascaded text. Otherwise
		/// the factory tooltip adapters add lines from the logical object and its name path.
		/// Returns whether any tooltip text resulted.
		/// </summary>
		public override bool RequestToolTipInfo(IESPTooltip tooltip, Point location)
		{

			bool fetchCascadedText = false;

			tooltip.CascadedText = "";
			location.Offset(-EditorLocation.X, -EditorLocation.Y);
			LayoutObject layoutObject = GetHitLayoutObject(location);
			if (layoutObject != null)
			{
				if (layoutObject.ToolTipText.Length > 0 &&
					layoutObject.ForceTooltip)
				{
					tooltip.TooltipText = layoutObject.ToolTipText;
					tooltip.CascadedText = layoutObject.CascadedText;
					fetchCascadedText = true;
				}
			}
			if (!fetchCascadedText &&
				m_ControlData.TooltipAdapters != null)
			{
				tooltip.AddLines(m_ControlData.TooltipAdapters, LogObject, GetPath());
			}
			return !string.IsNullOrEmpty(tooltip.TooltipText);
		}

		/// <summary>
		/// Builds the name path from the root down, separated by slashes: root A, child B and this
		/// element C give A/B/C.
		/// </summary>
		private string GetPath()
		{
			List<string> cascadedList = new List<string>();

			WEElement ctrl = Parent;
			while (ctrl != null)
			{
				cascadedList.Add((ctrl.LogObject as IEL).GetAttribute<string>("FunctionCharts.Name", true));
				ctrl = ctrl.Parent;
			}

			string path = "";
			for (int i = cascadedList.Count - 1; i >= 0; i--)
			{
				path += cascadedList[i];
				path += "/";
			}
			path += (LogObject as IEL).GetAttribute<string>("FunctionCharts.Name", true);

			return path;
		}

		internal IELArrangeObject GetArrangeObject()
		{
			return new WiringEditorArrangeObjectImplementation(this);
		}

		/// <summary>
		/// Arrow keys walk the element tree. Left and Right cycle through siblings with wraparound,
		/// where roots use the editor's top-level elements. Down enters the first child and Up goes
		/// to the parent. The new element replaces the selection and is scrolled into view.
		/// </summary>
		internal void SelectNext(Keys keys, Keys modifiers)
		{
			int index;
			WEElement nextElement = null;
			IList<BaseControl> siblings;
			switch (keys)
			{
				case Keys.Left:
					if (Parent != null)
					{
						siblings = Parent.Controls;
					}
					else
					{
						siblings = GetSiblingControlList();
					}
					// From index 0, Left wraps to the last sibling; from the last, Right wraps to
					// index 0.
					index = siblings.IndexOf(this);
					if (siblings.Count > 0)
					{
						if (index == 0)
						{
							index = siblings.Count;
						}
						index--;
						nextElement = siblings[index] as WEElement;
					}
					break;
				case Keys.Right:
					if (Parent != null)
					{
						siblings = Parent.Controls;
					}
					else
					{
						siblings = GetSiblingControlList();
					}
					if (siblings.Count > 0)
					{
						index = siblings.IndexOf(this);
						index++;
						if (index >= siblings.Count)
						{
							index = 0;
						}
						nextElement = siblings[index] as WEElement;
					}
					break;
				case Keys.Down:
					if (Controls != null && Controls.Count > 0)
					{
						nextElement = Controls[0] as WEElement;
					}
					break;
				case Keys.Up:
					if (Parent != null)
					{
						nextElement = Parent;
					}
					break;
			}
			if (nextElement != null)
			{
				ParentEditor.SelectionHandler.ClearSelection();
				ParentEditor.SelectionHandler.Add((ISelectableObject)nextElement);
				ParentEditor.MoveControlToScreen(nextElement);
			}
		}

		private IList<BaseControl> GetSiblingControlList()
		{
			IList<BaseControl> siblings = new List<BaseControl>();
			foreach (BaseControl control in ParentEditor.ForegroundControls)
			{
				if (control is WEElement)
				{
					siblings.Add(control);
				}
			}
			return siblings;
		}

		/// <summary>
		/// Checks this element first, then the base search.
		/// </summary>
		internal override BaseControl FindControl(IEL logObject)
		{
			if (LogObject.Equals(logObject))
			{
				return this;
			}
			return base.FindControl(logObject);
		}

		public override IEL GetBlObject()
		{
			return m_LogObject;
		}

		/// <summary>
		/// Disposes the child controls, lets the logical object rebuild its children and binds the
		/// collection to them again. New child elements are not created here.
		/// </summary>
		public void DisposeChildren()
		{
			m_ForegroundControls.Dispose();
			LogObject.ResetChildren();
			SetControlCollection(LogObject.GetChildren());
		}

		#region Mouse, drag and key handling
		/// <summary>
		/// Left button: a click on an element highlighted as link target completes the pending
		/// connection. Otherwise connect mode ends unless this is the active connector. A
		/// Control-click online toggles test mode, a click on the selected input opens its editor,
		/// another input becomes the selected one, buttons are clicked and pins start connect mode.
		/// Right button ends connect mode and opens the context menu.
		/// </summary>
		protected override void OnMouseDown(ExtendedMouseEventArgs e)
		{
			bool connectEnableReset = false;
			base.OnMouseDown(e);
			if (m_ConnectEnable)
			{
				m_ConnectEnable = false;
				connectEnableReset = true;
				Invalidate();
			}

			switch (e.Button)
			{
				case MouseButtons.Left:
					// connectEnableReset keeps the highlight state from before it was cleared just
					// above.
					if (connectEnableReset && ParentEditor.ConnectModeEnabled)
					{
						ParentEditor.Connect(LogObject as IELConnector, e.Keys != Keys.Control);
						ParentDragLeave();
						return;
					}
					if (!ParentEditor.IsActiveConnector(this))
					{
						ParentEditor.ResetConnectMode();
						if (m_ConnectEnable)
						{
							m_ConnectEnable = false;
						}
						if (m_ConnectEnableGlobal)
						{
							m_ConnectEnableGlobal = false;
						}
						if (ParentDragLeave())
						{
							Refresh();
						}
					}

					LayoutObject hit = GetHitLayoutObject(e.Location);
					IELConnector connector = m_LogObject as IELConnector;
					if (e.Keys == Keys.Control && ParentEditor.Online && connector != null)
					{
						ParentEditor.App.ToggleTestMode(connector);
					}
					else if (Selected && hit is LayoutInput && !ParentEditor.SelectionHandler.AddModifierPressed(e.Keys))
					{
						LayoutInput layoutInput = hit as LayoutInput;
						if (layoutInput != null && layoutInput == m_SelectedLayoutInput)
						{
							SetInputControl(m_SelectedLayoutInput, new IELObject[] { LogObject });
							m_SelectedLayoutInput = null;
						}
						else
						{
							if (m_SelectedLayoutInput != null)
							{
								m_SelectedLayoutInput.Selected = false;
							}
							m_SelectedLayoutInput = layoutInput;
							if (m_SelectedLayoutInput != null)
							{
								m_SelectedLayoutInput.Selected = true;
							}
						}
					}

					LayoutButton layoutButton = hit as LayoutButton;
					if (layoutButton != null)
					{
						layoutButton.Click();
					}
					if (hit is LayoutPin && CanConnect())
					{
						ParentEditor.SetConnectMode(this);
					}
					break;
				case MouseButtons.Right:
					Point menuLocation = e.Location;
					menuLocation.Offset(EditorLocation);
					ParentEditor.ResetConnectMode();
					if (m_ConnectEnable)
					{
						m_ConnectEnable = false;
					}
					if (m_ConnectEnableGlobal)
					{
						m_ConnectEnableGlobal = false;
					}
					ParentDragLeave();
					// The logical object is passed only when the element is not selected.
					IEL contextObject = Selected ? null : LogObject;
					ParentEditor.ShowContextMenu(menuLocation, contextObject);
					e.Handled = true;
					break;
			}
		}

		/// <summary>
		/// Runs a click through the selection handler first, then acts by SpecialBehaviour. Margin
		/// elements with connections jump to their target, and OpenObject and OpenTarget open the
		/// selection object. Otherwise a hit input is edited, or a connectable element starts
		/// dragging a connection from the click point.
		/// </summary>
		protected override void OnDoubleClick(ExtendedMouseEventArgs e)
		{
			base.OnDoubleClick(e);
			ParentEditor.SetCursor(EsCursors.Wait);
			m_SelectionHandler.MouseDown(this, e);
			m_SelectionHandler.MouseUp(this, e);
			switch (m_ControlData.SpecialBehaviour)
			{
				case WEElementFactory.SpecialBehaviour.MarginType:
					if (e.Button == MouseButtons.Left && m_Connections.Count > 0)
					{
						ParentEditor.GotoConnectionTarget(LogObject);
					}
					break;
				case WEElementFactory.SpecialBehaviour.OpenObject:
					ParentEditor.OpenObject(LogObject.GetSelectionObject());
					break;
				case WEElementFactory.SpecialBehaviour.OpenTarget:
					ParentEditor.OpenTarget(LogObject.GetSelectionObject());
					break;
				default:
					LayoutInput layoutInput = GetHitLayoutObject(e.Location) as LayoutInput;
					if (layoutInput != null)
					{
						layoutInput.Selected = true;
						SetInputControl(layoutInput, new IELObject[] { LogObject });
						m_SelectedLayoutInput = null;
					}
					else if (Connectable && CanConnect())
					{
						ParentEditor.Draging = false;
						OnMouseLeave(e);
						Point dragStart = EditorLocation;
						dragStart.Offset(e.Location);
						ParentEditor.StartDragAllowMouseUp(dragStart, e.Keys);
					}
					break;
			}
			ParentEditor.ResetCursor();
		}

		/// <summary>
		/// Online, shows the online value over the element's zoomed screen rectangle; children add
		/// their Location to the parent's editor location. In connect mode, the element and the
		/// accepting elements of its tree are highlighted when the pending data could link.
		/// Otherwise movable elements show the move cursor.
		/// </summary>
		protected override void OnMouseEnter(ExtendedMouseEventArgs e)
		{
			base.OnMouseEnter(e);
			if (ParentEditor.Online)
			{
				Point onlineLocation;
				if (Parent != null)
				{
					onlineLocation = new Point(Parent.EditorLocation.X + Location.X, Parent.EditorLocation.Y + Location.Y);
				}
				else
				{
					onlineLocation = EditorLocation;
				}
				Rectangle onlineRect = new Rectangle(onlineLocation, Size);
				float zoom = ParentEditor.GetZoom();
				onlineRect.X = (int)(onlineRect.X * zoom);
				onlineRect.Y = (int)(onlineRect.Y * zoom);
				onlineRect.Width = (int)(onlineRect.Width * zoom);
				onlineRect.Height = (int)(onlineRect.Height * zoom);
				m_OnlineObject = ParentEditor.App.ShowOnlineValue(LogObject, onlineRect);
			}

			if (ParentEditor.ConnectModeEnabled)
			{
				IDataObject connectData = ParentEditor.GetConnectDataObject();
				if (connectData != null)
				{
					ExtendedDragEventArgs dragArgs = new ExtendedDragEventArgs(e.X, e.Y, DragDropEffects.Link, connectData,
						DragDropEffects.None, 0, Keys.None);
					dragArgs.Effect = ParentEditor.GetPasteEffects(LogObject, dragArgs);
					if (!m_ConnectEnable && dragArgs.Effect == DragDropEffects.Link)
					{
						m_ConnectEnable = true;
						ParentEditor.Refresh();
					}
					if (ParentDragEnter(dragArgs))
					{
						ParentEditor.Refresh();
					}
				}
			}
			else if (m_Movable)
			{
				ParentEditor.SetCursor(EsCursors.SizeAll);
			}
		}

		/// <summary>
		/// The hit layout object gets hover unless a connection is pending, and all others lose it.
		/// The element's own hover color applies only when no layout object is hovered. It repaints
		/// only if some hover state changed.
		/// </summary>
		protected override void OnMouseHover(ExtendedMouseEventArgs e)
		{
			bool refresh = false;
			base.OnMouseHover(e);
			bool mouseHover = true;
			LayoutObject hoverObject = GetHitLayoutObject(e.Location);
			if (hoverObject != null && !ParentEditor.ConnectModeEnabled)
			{
				if (!hoverObject.MouseHover)
				{
					refresh = true;
				}
				hoverObject.MouseHover = true;
				mouseHover = false;
			}
			foreach (LayoutObject layoutObject in m_LayoutObjects)
			{
				if (layoutObject != hoverObject)
				{
					if (layoutObject.MouseHover)
					{
						refresh = true;
					}
					layoutObject.MouseHover = false;
				}
			}
			if (m_MouseHover != mouseHover)
			{
				refresh = true;
			}
			m_MouseHover = mouseHover;
			if (refresh)
			{
				Refresh();
			}
		}

		/// <summary>
		/// Hides the online value and clears hover and link highlights. In connect mode the
		/// tree-wide highlight is reset and the editor is told the drag left this element.
		/// </summary>
		protected override void OnMouseLeave(ExtendedMouseEventArgs e)
		{
			base.OnMouseLeave(e);
			bool refresh = false;
			if (m_OnlineObject != null)
			{
				ParentEditor.App.HideOnlineValue(m_OnlineObject);
			}
			if (!ParentEditor.ConnectModeEnabled)
			{
				ParentEditor.ResetCursor();
			}
			if (m_MouseHover || m_ConnectEnable)
			{
				m_MouseHover = false;
				m_ConnectEnable = false;
				refresh = true;
			}
			foreach (LayoutObject layoutObject in m_LayoutObjects)
			{
				layoutObject.MouseHover = false;
			}
			if (ParentEditor.ConnectModeEnabled)
			{
				if (m_ConnectEnableGlobal)
				{
					m_ConnectEnableGlobal = false;
					refresh = true;
				}
				refresh |= ParentDragLeave();
				ParentEditor.ChildDragLeave();
			}
			if (refresh)
			{
				Refresh();
			}
		}

		/// <summary>
		/// Location changes win over size changes, and both over background changes; only the first
		/// match is handled. Any other change refreshes the layout objects and repaints the editor.
		/// </summary>
		private void LogObject_ObjectChanged(object sender, ELModificationsEventArgs e)
		{
			IELObject selectedObject = Selected ? LogObject : null;
			if (e.Contains("FunctionCharts.Location"))
			{
				ParentEditor.MoveControl(this, selectedObject);
				return;
			}
			if (e.Contains("FunctionCharts.Size"))
			{
				ParentEditor.UpdateControl(this, selectedObject);
				return;
			}
			if (e.Contains("FunctionCharts.Background"))
			{
				m_Background = (m_LogObject as IEL).GetAttribute<bool>("FunctionCharts.Background", false);
				ParentEditor.BackgroundFlagChanged(this);
				return;
			}
			foreach (LayoutObject layoutObject in m_LayoutObjects)
			{
				layoutObject.Update();
			}
			ParentEditor.Invalidate();
		}

		private void BackgroundFlagChanged(WEElement element)
		{
			Refresh();
		}

		/// <summary>
		/// Highlights this element when the drag data could link here, then runs the tree-wide
		/// search from the root.
		/// </summary>
		protected override void OnDragEnter(ExtendedDragEventArgs e)
		{
			e.Effect = ParentEditor.GetPasteEffects(LogObject, e);
			if (!m_ConnectEnable && e.Effect == DragDropEffects.Link)
			{
				m_ConnectEnable = true;
				Refresh();
			}
			if (ParentDragEnter(e))
			{
				Refresh();
			}
		}

		protected override void OnDragLeave(EventArgs e)
		{
			if (m_ConnectEnable)
			{
				m_ConnectEnable = false;
			}
			if (m_ConnectEnableGlobal)
			{
				m_ConnectEnableGlobal = false;
			}
			ParentDragLeave();
			ParentEditor.ChildDragLeave();
		}

		/// <summary>
		/// Line points arrive as a count followed by x;y pairs, split on semicolons: 2;0;0;5;3
		/// gives (0,0) and (5,3). With fewer than two parts a single origin point is used. The
		/// final effect always comes from the paste check.
		/// </summary>
		protected override void OnDragOver(ExtendedDragEventArgs e)
		{
			IELDiagram diagram = e.Data.GetData(CommonGlobals.ClipboardFormatChart) as IELDiagram;
			string linePoints = e.Data.GetData(CommonGlobals.ClipboardLinePoints) as string;
			if (linePoints != null)
			{
				string[] parts = linePoints.Split(';');
				Point[] points;
				if (parts != null && parts.Length > 1)
				{
					points = new Point[Convert.ToInt32(parts[0])];
					for (int i = 0, j = 1; i < points.Length; i++, j += 2)
					{
						points[i] = new Point(Convert.ToInt32(parts[j]), Convert.ToInt32(parts[j + 1]));
					}
				}
				else
				{
					points = new Point[1];
					points[0] = new Point(0, 0);
				}
				ParentEditor.DragOverConnections(e.Location, points, diagram);
				e.Effect = DragDropEffects.None;
			}
			e.Effect = ParentEditor.GetPasteEffects(LogObject, e);
		}

		/// <summary>
		/// The cursor is restored in finally even when Paste throws.
		/// </summary>
		protected override void OnDragDrop(ExtendedDragEventArgs e)
		{
			ParentEditor.SetCursor(EsCursors.Wait);
			try
			{
				ParentEditor.ChildDragLeave();
				ParentEditor.Paste(LogObject, e);
				DoDragLeave(e);
				e.Effect = DragDropEffects.None;
			}
			finally
			{
				ParentEditor.ResetCursor();
			}
		}

		/// <summary>
		/// C enters connect mode for connectable elements. F2 opens and initializes the editor of
		/// the selected input.
		/// </summary>
		protected override void OnKeyUp(KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.C:
					if (CanConnect())
					{
						ParentEditor.SetConnectMode(this);
					}
					break;
				case Keys.F2:
					if (m_SelectedLayoutInput != null)
					{
						IEsInputControl inputControl = SetInputControl(m_SelectedLayoutInput, new IELObject[] { LogObject });
						if (inputControl != null)
						{
							inputControl.Init();
						}
					}
					break;
			}
		}

		/// <summary>
		/// Typed characters go to the selected input's editor; without a selected input the base
		/// handler runs.
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if (m_SelectedLayoutInput != null)
			{
				IEsInputControl inputControl = SetInputControl(m_SelectedLayoutInput, new IELObject[] { LogObject });
				if (inputControl != null)
				{
					inputControl.OnExternalKeyDown(e);
				}
			}
			else
			{
				base.OnKeyPress(e);
			}
		}
		#endregion

		#region WEElement.WiringEditorArrangeObjectImplementation
		/// <summary>
		/// Gives an arranger access to element geometry. Bounds is the control rectangle in parent
		/// raster coordinates, and Frame is the frame relative to that rectangle's corner.
		/// SetLocation writes back through SetLeftTopLocation, so passing Bounds' corner keeps the
		/// position. Sources and Sinks start empty for the caller to fill.
		/// </summary>
		private class WiringEditorArrangeObjectImplementation : IELArrangeObject
		{
			readonly private WEElement m_Proxy;
			readonly private IList<IELArrangeObject> m_ArrangeSources;
			readonly private IList<IELArrangeObject> m_ArrangeSinks;

			public WiringEditorArrangeObjectImplementation(WEElement proxy)
			{
				m_Proxy = proxy;
				m_ArrangeSources = new List<IELArrangeObject>();
				m_ArrangeSinks = new List<IELArrangeObject>();
			}
			Rectangle IELArrangeObject.Bounds
			{
				get
				{
					Rectangle retValue = m_Proxy.m_ControlRectangle;
					retValue.Offset(m_Proxy.m_ReferenceLocation);
					return retValue;
				}
			}

			Rectangle IELArrangeObject.Frame
			{
				get
				{
					Rectangle retValue = m_Proxy.m_Frame;
					retValue.Offset(-m_Proxy.m_ControlRectangle.X, -m_Proxy.m_ControlRectangle.Y);
					return retValue;
				}
			}

			IELObject IELArrangeObject.BlObject
			{
				get
				{
					return m_Proxy.LogObject;
				}
			}

			bool IELArrangeObject.BackgroundObject
			{
				get { return m_Proxy.m_Background; }
			}

			IList<IELArrangeObject> IELArrangeObject.Sources
			{
				get { return m_ArrangeSources; }
			}

			IList<IELArrangeObject> IELArrangeObject.Sinks
			{
				get { return m_ArrangeSinks; }
			}

			void IELArrangeObject.SetLocation(Point location)
			{
				m_Proxy.SetLeftTopLocation(location);
			}
		}
		#endregion

		#region IEsTest & IHolder
		public override ITestObject GetAccessibleObject()
		{
			return new TestWEElement(ParentEditor, this);
		}

		/// <summary>
		/// Counts visible, non-ignored inputs, buttons and pins.
		/// </summary>
		internal int GetInputControlCount()
		{
			int nbrInputControls = 0;

			foreach(LayoutObject layObj in m_LayoutObjects)
			{
				if (layObj is LayoutInput || layObj is LayoutButton || layObj is LayoutPin)
				{
					if ((!layObj.Hide) && (!layObj.Ignore))
						++nbrInputControls;
				}
			}

			return nbrInputControls;
		}


		/// <summary>
		/// index counts visible, non-ignored inputs, buttons, pins and combo boxes in collection
		/// order. The match is wrapped with its screen rectangle, and the result is null when the
		/// index is out of range.
		/// </summary>
		internal ITestObject GetInternalAccessibleObject(int index)
		{
			int ii = 0;
			ITestObject internalInputControl = null;

			foreach(LayoutObject layObj in m_LayoutObjects)
			{
				if (layObj is LayoutInput && !layObj.Hide && !layObj.Ignore)
				{
					LayoutInput lyInput = layObj as LayoutInput;

					if (ii == index)
					{
						Rectangle layRect = layObj.RasterRectangle;
						layRect.Offset(EditorRasterLocation);
						layRect = Raster.RasterToScreen(layRect);
						internalInputControl = new TestWEInternalInput(ParentEditor, lyInput, layRect);
						break;
					}++ii;
				}

				else if (layObj is LayoutButton && !layObj.Hide && !layObj.Ignore)
				{
					LayoutButton lyButton = layObj as LayoutButton;

					if (ii == index)
					{
						Rectangle layRect = layObj.RasterRectangle;
						layRect.Offset(EditorRasterLocation);
						layRect = Raster.RasterToScreen(layRect);
						internalInputControl = new TestWEInternalButton(ParentEditor, lyButton, layRect);
						break;
					}
					++ii;
				}

				else if (layObj is LayoutPin && !layObj.Hide && !layObj.Ignore)
				{
					LayoutPin lyPin = layObj as LayoutPin;

					if (ii == index)
					{
						Rectangle layRect = layObj.RasterRectangle;
						layRect.Offset(EditorRasterLocation);
						layRect = Raster.RasterToScreen(layRect);
						internalInputControl = new TestWEInternalPin(ParentEditor, lyPin, layRect);
						break;
					}
					++ii;
				}
				else if (layObj is LayoutComboBox && !layObj.Hide && !layObj.Ignore)
				{
					LayoutComboBox cmb = layObj as LayoutComboBox;

					if (ii == index)
					{
						Rectangle layRect = layObj.RasterRectangle;
						layRect.Offset(EditorRasterLocation);
						layRect = Raster.RasterToScreen(layRect);
						internalInputControl = new TestWEInternalComboBox(ParentEditor, cmb, layRect);
						break;
					}
					++ii;
				}
			}

			return internalInputControl;
		}
		#endregion IEsTest & IHolder

		public override string ToString()
		{
			if (m_LogObject == null)
				return "WEElement null";
			return m_LogObject.TestValue;
		}

		#region TypeDescription
		protected override object DrawableCustomsObject
		{
			get { return LogObject.GetGraphicsAttributes(null); }
		}
		#endregion TypeDescription
		/// <summary>
		/// Adds an ObjectArea for this element to the list, at routerIndex when that is a valid
		/// position, else at the end. It raises the router element events and recurses into the new
		/// area's Children, so the area tree follows the element tree.
		/// </summary>
		internal void InitRouterObjectArea(IList<ObjectArea> parentObjArea, int routerIndex)
		{
			if (parentObjArea == null)
			{
				return;
			}
			ObjectArea newArea = new ObjectArea(this, parentObjArea);
			if (routerIndex >= 0 && routerIndex < parentObjArea.Count)
			{
				parentObjArea.Insert(routerIndex, newArea);
			}
			else
			{
				parentObjArea.Add(newArea);
			}

			InitRouterObjects();
			foreach (BaseControl control in Controls)
			{
				((WEElement)control).InitRouterObjectArea(newArea.Children, -1);
			}
		}

		/// <summary>
		/// Raises one router element event per router data entry. Background elements raise none.
		/// </summary>
		private void InitRouterObjects()
		{
			if (m_Background)
			{
				return;
			}
			if (m_ControlData.RouterData != null && m_ControlData.RouterData.Length > 0)
			{
				foreach (WEElementFactory.WEElementRouterData routerData in m_ControlData.RouterData)
				{
					RouterObjectAddElementEventArgs e = new RouterObjectAddElementEventArgs(new ElementArea(routerData, this));
					OnRouterObjectAddElement(e);
				}
			}
		}

		#region INTERNAL DATA
		public bool IsInActDataFlow
		{
			get { return DataFlowDirection != WiringEditor.DataFlowDirection.None; }
		}

		public WiringEditor.DataFlowDirection DataFlowDirection
		{
			get { return m_DataFlowDirection; }
			set { m_DataFlowDirection = value; }
		}

		public bool ConnectEnable
		{
			get { return m_ConnectEnable; }
			set { m_ConnectEnable = value; }
		}

		public bool ConnectEnableGlobal
		{
			get { return m_ConnectEnableGlobal; }
			set { m_ConnectEnableGlobal = value; }
		}

		public Rectangle Body
		{
			get { return m_BodyRectangle; }
		}

		/// <summary>
		/// Connector number of the first connection that has one, or -1.
		/// </summary>
		public int ConnectionNumber
		{
			get
			{
				int i = -1;
				foreach (Connection connection in m_Connections)
				{
					if (connection.ConnectorNumber >= 0)
					{
						i = connection.ConnectorNumber;
						break;
					}
				}
				return i;
			}
		}

		public WiringEditor ParentEditor
		{
			get { return m_ParentEditor as WiringEditor; }
			set { m_ParentEditor = value; }
		}

		public bool Connectable
		{
			get { return m_ControlData.ConnectingPoint != ConnectingPoint.None; }
		}

		public ConnectingPoint ConnectPoint
		{
			get { return m_ControlData.ConnectingPoint; }
		}

		public IELObject LogObject
		{
			get { return m_LogObject; }
		}

		public Point VisibleEditorRasterLocation
		{
			get { return EditorRasterLocation; }
		}

		/// <summary>
		/// Stored location attribute; a negative coordinate marks the element for autoplacement.
		/// </summary>
		public Point LogObjectLocation
		{
			get { return (LogObject as IEL).GetAttribute<Point>("FunctionCharts.Location", false); }
			set { LogObject.SetAttribute("FunctionCharts.Location", value); }
		}
		public Size LogObjectSize
		{
			get { return (LogObject as IEL).GetAttribute<Size>("FunctionCharts.Size", false); }
		}

		/// <summary>
		/// Setting a different mode also moves the element to index 0 of its container.
		/// </summary>
		public DisplayModes ActualDisplayMode
		{
			get { return m_ActDisplayMode; }
			set
			{
				if (m_ActDisplayMode != value)
				{
					SetDisplayMode(value, true);
				}
			}
        }

        public Rectangle AccRectangle
        {
            get { return ToScreen(m_Frame); }
        }

        public WEControlCollection Controls
		{
			get { return m_ForegroundControls as WEControlCollection; }
		}

		public int NameIsVisible
		{
			get { return m_NameIsVisible; }
			set { m_NameIsVisible = value; }
		}

		/// <summary>
		/// Absolute screen frame, while HoverRectangle below is element-relative.
		/// </summary>
		public override Rectangle SelectionRectangle
		{
			get { return ToScreen(m_Frame); }
		}

		public override Rectangle HoverRectangle
		{
			get { return Raster.RasterToScreen(m_Frame); }
		}

		/// <summary>
		/// Null for root elements, whose container is the editor.
		/// </summary>
		private WEElement Parent
		{
			get { return base.Parent as WEElement; }
		}

		public bool IsConnected
		{
			get { return m_Connections.Count > 0; }
		}

		/// <summary>
		/// Control rectangle in parent raster coordinates, used by AdaptSizeToChildren.
		/// </summary>
		private Rectangle RasterBounds
		{
			get
			{
				Rectangle rect = m_ControlRectangle;
				rect.Offset(m_ReferenceLocation);
				return rect;
			}
		}

		public override Color SelectedColor
		{
			get { return m_ControlData.SelectionColor; }
		}

		public bool Autoplaced
		{
			get { return m_Autoplaced != AutoplaceBehaviour.None; }
		}
		#endregion
    }
}
