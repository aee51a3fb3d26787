/*
 * Shows the properties of the selected function-chart object in a PropertyView control hosted as a
 * property page tab. When the view control is created or the page becomes visible, SetDataObject
 * maps the current selection to a domain object and picks XML page descriptions by object type, or
 * a target-supplied override. ShowParameterInputNode then loads those descriptions into the
 * control, or only swaps the property container when the object type and struct-ness are
 * unchanged. Controls built from the XML call back into public methods such as CreateDomainGrid,
 * AddProtectionButton and the wallpaper handlers, which attach click handlers and embed domain
 * grids kept in a dictionary. Layout and undo state captured in OnGetSessionState are held as
 * "unapplied" until a view control and grid exist to receive them, while a one-shot timer and
 * several layout events resize the nested containers around the custom layout control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Resources;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.IO;
using Siemens.Automation.Basics.Xml;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.PropertyEditor;
using Siemens.Automation.FrameApplication.ViewManager;
using Siemens.Automation.FrameApplication.WindowManager;
using Siemens.Automation.FrameApplication.SessionMemory;

using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Targets;

using Siemens.Automation.Basics.PackagingService;

using Siemens.Automation.UI.Controls.PropertyViewControl;
using Siemens.Automation.UI.Controls.Grid;
using System.Collections;
using Siemens.Automation.DomainServices.DomainGrid;
using Siemens.Automation.UserProjectManagement.BL.PrimaryProject;
using Siemens.Automation.ProjectManager.ProjectBrowserInterfaces;
using Siemens.Automation.OnlineHelp;

using UserControl = Siemens.Automation.UI.Controls.UserControl;
using ErrorProvider = Siemens.Automation.UI.Controls.ErrorProvider;
using ToolTipInfo = Siemens.Automation.UI.Controls.ToolTipInfo;
using TreeNode = Siemens.Automation.UI.Controls.TreeNode;
using Timer = System.Windows.Forms.Timer;


namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	/// <summary>
	/// Keeps a single PropertyView for its whole lifetime: the constructor creates it,
	/// CreateViewControl returns it, and each SetDataObject call reloads or reuses its content
	/// rather than replacing the control.
	/// </summary>
	internal class CustomPropertyPage : AbstractTextViewDlc<UserControl>, IPropertyPageTab
	{
		/// <summary>
		/// Static, so it is shared by every instance: only the first UndoRedo restore in the
		/// process applies its layout at once; later ones are only stored as unapplied, for
		/// OnVisibleChanged or ResizeUserControl to apply.
		/// </summary>
		private static bool m_firstRestoreSessionState;
		private LocalSelectionProvider m_PropertyViewSelectionProvider;

		/// <summary>
		/// Created lazily on the first GetService(ILocalSelectionProvider) request, holding one
		/// dummy selection that resolves a working context from the page's current source
		/// selection; disposed in Dispose.
		/// </summary>
		private ISelectionProvider PropertyViewSelectionProvider {
			get {
				if( m_PropertyViewSelectionProvider == null ) {
					m_PropertyViewSelectionProvider = new LocalSelectionProvider();
					m_PropertyViewSelectionProvider.Add( new PropertyViewDummySelection( this ) );
				}
				return m_PropertyViewSelectionProvider;
			}
		}

		private PropertyViewData m_CurrentPropertyViewData;
		/// <summary>
		/// Never returns null, but before UpdatePropertyPage runs its SourceObject and
		/// WorkingContext are null, so callers still have to check those.
		/// </summary>
		private PropertyViewData CurrentPropertyViewData {
			get {
				if( m_CurrentPropertyViewData == null )
					m_CurrentPropertyViewData = new PropertyViewData( null, null );

				return m_CurrentPropertyViewData;
			}
		}

		/// <summary>
		/// Undo/redo layout snapshot: m_State holds the property view layout, m_GridState the
		/// domain grid layout, and m_isStruct is true whenever OnGetSessionState captured it for
		/// any variable.
		/// </summary>
		[System.Serializable]
		public class LayoutState
		{
			public object m_State;
			public object m_GridState;
			public bool m_isStruct;

			public LayoutState( object state, object gridState, bool isStruct )
			{
				m_State = state;
				m_GridState = gridState;
				m_isStruct = isStruct;
			}

			/// <summary>
			/// The grid layout is captured only when a grid exists and has a row header; otherwise
			/// m_GridState stays null and Apply(IGrid) later returns false.
			/// </summary>
			public static LayoutState Create(IPropertyView pv, IGrid domainGridBaseGrid, bool isStruct )
			{
				object pvState = SessionMemoryHelper.CreateLayoutSessionState(pv);
				object domainGridState = null;
				if ( (domainGridBaseGrid != null) && (domainGridBaseGrid.RowHeader != null) ) {
				    domainGridState = SessionMemoryHelper.CreateLayoutSessionState( domainGridBaseGrid );
				}
				return new LayoutState( pvState, domainGridState, isStruct );
			}

			/// <summary>
			/// With no current grid, the cached struct grid state passed in is kept, so a snapshot
			/// taken while the grid is gone still carries the last known grid layout.
			/// </summary>
			public static LayoutState Create(IPropertyView pv, IGrid domainGridBaseGrid, object structVariableGridState, bool isStruct)
			{
				object pvState = SessionMemoryHelper.CreateLayoutSessionState( pv );
				object domainGridState = structVariableGridState;
				if ( (domainGridBaseGrid != null) ) {
				    domainGridState = SessionMemoryHelper.CreateLayoutSessionState( domainGridBaseGrid );
				}
				return new LayoutState( pvState, domainGridState, isStruct );
			}

			/// <summary>
			/// Returns false without touching the view when nothing was captured; otherwise it
			/// returns what the session memory helper reports.
			/// </summary>
			public bool Apply( IPropertyView pv )
			{
				if( m_State == null ) return false;
				return SessionMemoryHelper.ApplyLayoutSessionState( m_State, pv );
			}

			public bool Apply(IGrid domainGridBaseGrid)
			{
				if (m_GridState == null) return false;
				return SessionMemoryHelper.ApplyLayoutSessionState(m_GridState, domainGridBaseGrid);
			}
		}

		/// <summary>
		/// Set by an UndoRedo restore and cleared by RestoreLayoutState once it completes; a
		/// structured variable without a grid keeps it pending until a grid exists.
		/// </summary>
		private LayoutState UnappliedLayoutState {
			get { return m_UnappliedLayoutState; }
			set { m_UnappliedLayoutState = value; }
		}

		/// <summary>
		/// Desktop-session snapshot that holds only the property view layout, with no grid state.
		/// </summary>
		[System.Serializable]
		public class UndoState
		{
			public object m_State;

			public UndoState( IPropertyView pv )
			{
				m_State = SessionMemoryHelper.CreateLayoutSessionState( pv );
			}

			/// <summary>
			/// Checks only that a snapshot and a view exist; it does not validate the snapshot
			/// against the view.
			/// </summary>
			public bool CanApply(IPropertyView pv) {
				if( m_State == null || pv == null ) return false;
				return true;
			}

			public bool Apply( IPropertyView pv )
			{
				return CanApply( pv ) && SessionMemoryHelper.ApplyLayoutSessionState( m_State, pv );
			}
		}

		/// <summary>
		/// Set by a Desktop restore; cleared by RestoreUndoSession after a successful apply, or by
		/// CreateViewControl and OnVisibleChanged after they attempt to apply it.
		/// </summary>
		private UndoState UnappliedUndoState {
			get { return m_UnappliedUndoState; }
			set { m_UnappliedUndoState = value; }
		}

		public IDomainObject 		m_DomainObject = null;				// Stores the current gui object
		/// <summary>
		/// SetDataObject stores the object type id here, not an instance id; zero makes the reuse
		/// check fail so the next call rebuilds the page.
		/// </summary>
		public int					m_LastDomainObjectId = 0;			// Stores id of current gui object
		private bool 				m_IsPNVObject = false;				// Dirty hack to make PNVs work
		/// <summary>
		/// Tracks whether the last external variable got a target property container; a change from
		/// false to true forces the page to be rebuilt.
		/// </summary>
		private bool				m_PropertyContainerFound = false;
		/// <summary>
		/// Compared with IsStructuredVariable in the reuse check, so switching between struct and
		/// non-struct objects of the same type rebuilds the page.
		/// </summary>
		private bool 				m_LastIsStructVariable = true;		// Stores the variable struct info of the gui object.
		private ErrorProvider		MyErrorProvider	= null;				// Property editor error provider.

		private ToolTipFacade MyToolTipFacade = null;
		private ITipInfoProvider MyHelpProvider = null;
		private ToolTipInfo MyToolTipInfo = null;

		//
		// For the VariableRoot: Stores the informations about the StructVariable-GridControl
		//
		private LayoutState m_UnappliedLayoutState;
		private UndoState m_UnappliedUndoState;
		/// <summary>
		/// Filled from restored sessions in RestoreLayoutState and from captured snapshots in
		/// OnGetSessionState; it serves as the fallback grid layout when no grid exists.
		/// </summary>
		private object m_structGridState = null;				// Stores layout state of structured variables

		//
		// For all non VariableRoot objects: Stores the informations about the domain grids
		//
		private IGrid								m_DomainGridBaseGrid= null;
		/// <summary>
		/// Keyed by grid configuration file name; HideSomeGridColumns and ReleaseGridDictionary
		/// work over its values.
		/// </summary>
		private Dictionary<string,DomainGridConfigSettings>	m_GridDictionary = null;

		// The property view control
		private PropertyView	m_PropertyViewControl = null;

		// indicator if FCP property page is in read only mode.
		private bool m_PageIsReadOnly;

		private CustomLayoutUserControl m_CustomLayoutUserControl;
		private Control m_SectionContainer;
		private Size m_ContentAreaSize;
		/// <summary>
		/// Becomes true once the resize handlers are attached; it prevents double subscription and
		/// tells Dispose which handlers to detach.
		/// </summary>
		private bool m_eventAddedPropertyViewControl;
		/// <summary>
		/// One-shot timer, which exists only between StartTimer and its first tick.
		/// </summary>
		private Timer m_Timer;
		private System.ComponentModel.Container components;

		#region Out / IPropertyPageTab Interface

		public CustomPropertyPage() : base( false )
		{
			// This dictionary is passed to every AddXml call in ShowParameterInputNode.
			m_TargetObjects = new Dictionary<string, object>() { { "FunctionCharts.Logic.CustomPropertyPage", this } };
			// The view starts disabled and hidden, and ShowParameterInputNode enables and shows it
			// once a domain object is known. If construction throws one of the caught exceptions,
			// m_PropertyViewControl stays null.
			try
			{
				// Create the gui control manually.
				m_PropertyViewControl = new PropertyView( this )
				{
					AccessibleName = "CustomPropertyPage",
					Dock = DockStyle.Fill,
					Enabled = false,
					Visible = false,
				};
			}
			catch(ArgumentException)
            {
				// We do not want any exceptions here
			}
			catch (RecoverableException)
			{
				// We do not want any exceptions here
			}
		}

		// Delete unmanaged objects if disposing.
		protected override void Dispose(bool disposing)
		{
			// The timer is stopped before anything else so no delayed resize runs against controls
			// that are being torn down; event handlers are detached before the view is disposed.
			if (disposing)
			{
				if (m_Timer != null)
				{
					m_Timer.Stop();
					m_Timer.Dispose();
					m_Timer = null;
				}

				if (m_eventAddedPropertyViewControl)
				{
					m_eventAddedPropertyViewControl = false;
					m_PropertyViewControl.ClientSizeChanged -= OnPropertyViewControl_ClientSizeChanged;
					m_PropertyViewControl.Layout -= OnPropertyViewControl_Layout;
					if (m_SectionContainer != null)
					{
						m_SectionContainer.Layout -= OnSectionContainer_Layout;
						m_SectionContainer = null;
					}
					m_CustomLayoutUserControl.Scroll -= OnPropertyViewControl_Scroll;
					m_PropertyViewControl.Scroll -= OnPropertyViewControl_Scroll;
				}

				// Runs only after CreateViewControl has registered an error provider.
				if ( MyErrorProvider != null ) {
					ErrorProvider.UnRegisterErrorProvider( base.Control );
					MyErrorProvider = null;
				}
				MyToolTipInfo = null;
				// Closes and disposes every embedded domain grid and drops the dictionary.
				ReleaseGridDictionary();

				if ( components != null ) {
					components.Dispose();
					components = null;
				}
				if (m_PropertyViewSelectionProvider != null) {
					m_PropertyViewSelectionProvider.Dispose();
					m_PropertyViewSelectionProvider = null;
				}
				m_UnappliedLayoutState = null;
				m_UnappliedUndoState = null;
				if (m_PropertyViewControl != null) {
					m_PropertyViewControl.Dispose();
					m_PropertyViewControl = null;
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// For a control built from the page XML: a click sets the boolean property named by the
		/// control's AccessibleName to true. A click never sets it back to false.
		/// </summary>
		public void GraphicsContainerClicked( Control ctrl )
		{
			ctrl.Click += GraphicsContainerButton_Click;
		}
		private void GraphicsContainerButton_Click( object sender, EventArgs e )
		{
			string name = ((Control)sender).AccessibleName;
			IPropertyAdapter adapter = GetPropertyAdapter( name );
			if( adapter == null ) return;
			// The cast requires a bool property value; any other value type throws
			// InvalidCastException.
			bool isSelected = (bool) adapter.PropertyValue;
			if(( isSelected == false )) {
				adapter.PropertyValue = true;
			}
		}

		/// <summary>
		/// The button is disabled when the protection service is missing or refuses protection; the
		/// click handler is attached only in the enabled case.
		/// </summary>
		public void AddProtectionButton( Control ctrl )
		{
			// Check whether it makes sense to enable the button to open the protection dialog at all.
			IAccessProtection accessProtection = Tools.GetService<IAccessProtection>( m_DomainObject );
			if( ( accessProtection == null ) || ( ! accessProtection.CanSetProtection().IsOK ) ) {
				ctrl.Enabled = false;
			}
			else {
				ctrl.Click += ProtectionButton_Click;
			}
		}
		/// <summary>
		/// Runs the access-protection command for the current domain object between BeginInit and
		/// EndInit of the view, and EndInit receives a node id.
		/// </summary>
		private void ProtectionButton_Click( object sender, EventArgs e )
		{
			m_PropertyViewControl.BeginInit();

			ICommandProcessor processor = Tools.LoadCommandProcessor( base.WorkingContext );
			ICommand command = processor.CreateCommand( "FunctionCharts.ManageAccessProtection", new object[] { m_DomainObject } );
			processor.Execute( command );

			m_PropertyViewControl.EndInit("id_FCP_Protection");
		}

		public void AddWallpaperFileDialog( Control ctrl )
		{
			ctrl.Click += AddWallpaperFileDialog_Click;
		}
		/// <summary>
		/// The property name comes from the clicked control's AccessibleName; the property is
		/// written only if the user confirms the dialog and the adapter exists.
		/// </summary>
		private void AddWallpaperFileDialog_Click( object sender, EventArgs e )
		{
			string name = ((Control)sender).AccessibleName;
			string filename = null;
			if( FileOpen( out filename ) == true )
			{
				IPropertyAdapter adapter = GetPropertyAdapter( name );
				if( adapter == null ) return;
				adapter.PropertyValue = filename;
			}
		}

		public void RemoveWallpaperFile( Control ctrl )
		{
			ctrl.Click += RemoveWallpaperFile_Click;
		}
		/// <summary>
		/// Clears the wallpaper property only when it is not already empty; a null property value
		/// would throw on the Length call.
		/// </summary>
		private void RemoveWallpaperFile_Click( object sender, EventArgs e )
		{
			string name = ((Control)sender).AccessibleName;
			IPropertyAdapter adapter = GetPropertyAdapter( name );
			if( adapter == null ) return;
			if( ((string) adapter.PropertyValue).Length > 0 )
			{
				adapter.PropertyValue = string.Empty;
			}
		}

		/// <summary>
		///  Creates a tab in the property editor with a domain-grid on it. 
		/// </summary>
		public void CreateDomainGrid(Control ctrl)
		{
			// The grid configuration name comes from the control's Text, or from its Name when
			// Text is empty; when both are empty, no grid is created.
			if ((ctrl == null) || (ctrl.Text == null) ) { return; }

			// Example: with Text "" and Name "X", xmlFileName becomes "X"; with Text "Y", the Name
			// is ignored.
			var strings = ctrl.Text.Length > 0 ? ctrl.Text : (ctrl.Name.Length > 0 ? ctrl.Name : 
				default(string));
			if(strings == default(string))
			{
				return;
			}

			var xmlFileName = strings;

			if ( m_PageIsReadOnly )
			{
				// if page is readonly we need to disable the PropertyViewControl as well.
				// else it would be enabled if only DomainGrid control is readonly
				m_PropertyViewControl.Enabled = false;
			}

			// Order matters: the grid is configured from its XML, given a working context and the
			// current object, and created before its base control is taken, docked and run.
			IDomainGrid domainGrid = new DomainGrid();
			domainGrid.ConfigureGrid( xmlFileName );
			domainGrid.SetWorkingContext( CurrentPropertyViewData.WorkingContext );
			domainGrid.SetContextObject(m_DomainObject);
			
			domainGrid.CreateGrid(null);

			// Overwritten on every call, so when several grids are created only the last one
			// receives the pending layout in ResizeUserControl.
			m_DomainGridBaseGrid = domainGrid.GetBaseControl() as IGrid;
			ctrl.Controls.Add(domainGrid.GetBaseControl());
			domainGrid.GetBaseControl().Dock = DockStyle.Fill;
			domainGrid.DoOperation();
			AddToGridDictionary(domainGrid, xmlFileName);

			// Hides the forcing columns in every registered grid unless the target supports
			// instant values or forcing.
			HideSomeGridColumns();

			// The as-cast yields null for any other control type, and ResizeUserControl then skips
			// the container sizing.
			m_CustomLayoutUserControl = ctrl as CustomLayoutUserControl;
			if (!m_eventAddedPropertyViewControl)
			{
				m_eventAddedPropertyViewControl = true;
				m_PropertyViewControl.ClientSizeChanged += OnPropertyViewControl_ClientSizeChanged;
				m_PropertyViewControl.Layout += OnPropertyViewControl_Layout;
				m_CustomLayoutUserControl.Scroll += OnPropertyViewControl_Scroll;
				m_PropertyViewControl.Scroll += OnPropertyViewControl_Scroll;
			}

			// A pending timer is left alone, so several grids created in a row trigger only one
			// delayed resize.
			StartTimer();
		}

		private void StartTimer()
		{
			if (m_Timer == null)
			{
				m_Timer = new Timer();
				m_Timer.Tick += OnDelayedResizeTimerEvent;
				// Fires once, because the tick handler stops and disposes the timer on the first
				// tick.
				m_Timer.Interval = 111;
				m_Timer.Start();
			}
		}
		private void OnDelayedResizeTimerEvent(object sender, EventArgs e)
		{
			if (m_Timer != null)
			{
				m_Timer.Stop();
				m_Timer.Dispose();
			}
			m_Timer = null;
			// Clearing the cached size defeats the early-exit check in ResizeUserControl, so the
			// timer resize always reapplies the sizes.
			m_ContentAreaSize.Width = 0;
			m_ContentAreaSize.Height = 0;
			ResizeUserControl(sender, "OnResizeTimerEvent");
		}

		private void OnSectionContainer_Layout(object sender, LayoutEventArgs e)
		{
			ResizeUserControl(sender, "SectionContainer_Layout");
		}

		private void OnPropertyViewControl_Scroll(object sender, ScrollEventArgs e)
		{
			ResizeUserControl(sender, "ViewControl_Scroll");
		}

		private void OnPropertyViewControl_Layout(object sender, LayoutEventArgs e)
		{
			ResizeUserControl(sender, "ViewControl_Layout");
		}

		private void OnPropertyViewControl_ClientSizeChanged(object sender, EventArgs e)
		{
			ResizeUserControl(sender, "_ClientSizeChanged");
		}

		/// <summary>
		/// Walks up three parents from the custom layout control (internal container, picture
		/// container, base container) and sizes each one from the base container. Example: a
		/// 600x400 base gives picture 580x380, internal 575x373 and custom control 550x320. It then
		/// applies any pending layout to the newest domain grid once.
		/// </summary>
		private void ResizeUserControl(object sender, string eventText)
		{
			if (m_CustomLayoutUserControl != null && m_CustomLayoutUserControl.Parent != null)
			{
				var internalContainer = m_CustomLayoutUserControl.Parent;
				if (internalContainer != null)
				{
					var pictureContainer = internalContainer.Parent;
					if (pictureContainer == null)
					{
						return;
					}

					var basContainer = pictureContainer.Parent;

					// The internal container's Layout event is hooked the first time the base
					// container holds more than one child, and Dispose unhooks it.
					if (m_SectionContainer == null && basContainer.Controls.Count > 1)
					{
						m_SectionContainer = internalContainer;
						m_SectionContainer.Layout += OnSectionContainer_Layout;
					}

					// sets the content to inner of the panel container.
					if (!m_ContentAreaSize.IsEmpty && m_ContentAreaSize.Width == basContainer.Width 
						&& m_ContentAreaSize.Height == basContainer.Height && basContainer.Controls.Count <= 1)
					{
						// Skips the resize when the base container size matches the last applied
						// size and it has at most one child, so a repeated event for the same size
						// does nothing.
						return;
					}

					m_ContentAreaSize.Width = basContainer.Width;
					m_ContentAreaSize.Height = basContainer.Height;

					pictureContainer.Width = basContainer.Width - 20;
					pictureContainer.Height = basContainer.Height - 20;

					internalContainer.Width = basContainer.Width - 25;
					internalContainer.Height = basContainer.Height - 27;

					m_CustomLayoutUserControl.Width = basContainer.Width - 50;
					m_CustomLayoutUserControl.Height = basContainer.Height - 80;
				}
			}

			// check if domain grid and last layout state available.
			if (UnappliedLayoutState != null 
				&& m_DomainGridBaseGrid != null)
			{
				// For a structured variable, the grid layout is applied only if it was captured
				// for a variable; non-structured objects always get it.
				if (IsStructuredVariable() == false || UnappliedLayoutState.m_isStruct == true)
				{
					// Only restore for non-structured variables and non-variables. Those get confused if they don't exist.
					UnappliedLayoutState.Apply( m_DomainGridBaseGrid );
					HideSomeGridColumns();
				}
				// Clearing the grid reference makes the pending layout apply only once per created
				// grid; UnappliedLayoutState itself stays set.
				m_DomainGridBaseGrid = null;
			}
		}

		/// <summary>
		/// Only replaces the stored selection and context; the page content changes the next time
		/// CreateViewControl or OnVisibleChanged calls SetDataObject.
		/// </summary>
		public void UpdatePropertyPage( ISelectionProvider selectionProvider, IWorkingContext workingContext )
		{
			m_CurrentPropertyViewData = new PropertyViewData( selectionProvider, workingContext );
		}

		/// <summary>
		/// Answers the local selection provider and the working context itself and leaves all other
		/// services to the base class.
		/// </summary>
		protected override object GetService( Type serviceType )
		{
			if (serviceType == typeof(ILocalSelectionProvider)) {
				return PropertyViewSelectionProvider;
			}
			else if (serviceType == typeof(IWorkingContext)) {
				return base.WorkingContext;
			}

			return base.GetService(serviceType);
		}

		protected override UserControl CreateViewControl()
		{
			// May be called more than once. Make sure not to discard an existen layout state.

			if( ( CurrentPropertyViewData.SourceObject != null )
			&&  ( ViewFrame.Visible == true ) )
			{
				// Rebuilds the view data from the same selection and context before loading the
				// object.
				UpdatePropertyPage( CurrentPropertyViewData.SourceObject, CurrentPropertyViewData.WorkingContext );

				// Set before loading, so any later CreateDomainGrid call also disables the view
				// control.
				m_PageIsReadOnly = true;
				SetDataObject( CurrentPropertyViewData.SourceObject.PrimarySelection, CurrentPropertyViewData.WorkingContext );

				if (UnappliedUndoState != null)
				{
					RestoreUndoSession(UnappliedUndoState);
					UnappliedUndoState = null;
				}
			}

			// Every call creates a new tooltip, error provider and help provider and registers
			// them on the same view control.
			MyToolTipInfo = new ToolTipInfo();
			MyToolTipInfo.AccessibleName = "";

			// Register C# Error Provider to Property Editor
			MyErrorProvider = new ErrorProvider();
			ErrorProvider.RegisterErrorProvider(m_PropertyViewControl, MyErrorProvider);

			// tooltip provides its own ErrorProvider
			MyToolTipInfo.AutoConnect(m_PropertyViewControl);

			MyToolTipFacade   = new ToolTipFacade( MyToolTipInfo,          m_PropertyViewControl );
			MyHelpProvider = TipInfoProviderFactory.Create();
			// The help provider receives both the tooltip facade and the error provider, so tips
			// and errors are shown through one provider.
			MyHelpProvider.Register( MyToolTipFacade );
			MyHelpProvider.Register( MyErrorProvider );

			return m_PropertyViewControl;
		}

		protected override void OnViewFrameChanged( IViewFrame currentViewFrame, IViewFrame previousViewFrame )
		{
			base.OnViewFrameChanged( currentViewFrame, previousViewFrame );
		}

		protected override void OnDomainLogicChanged( IViewDomainLogic currentDomainLogic, IViewDomainLogic previousDomainLogic )
		{
			base.OnDomainLogicChanged( currentDomainLogic, previousDomainLogic );
		}

		/// <summary>
		/// On becoming visible with a selection and a created control, the object is reloaded
		/// first, then the pending undo/redo layout and then the desktop state are applied.
		/// </summary>
		protected override void OnVisibleChanged()
		{
			if  ((  Visible       == true         ) && 
				 (  CurrentPropertyViewData.SourceObject != null ) && 
				 ( base.Control != null ) )
			{
				SetDataObject( CurrentPropertyViewData.SourceObject.PrimarySelection, CurrentPropertyViewData.WorkingContext);

				if( UnappliedLayoutState != null )
				{
					// RestoreLayoutState clears the pending layout itself, except for a structured
					// variable that has no grid yet.
					RestoreLayoutState( UnappliedLayoutState );
				}
				if (UnappliedUndoState != null)
				{
					RestoreUndoSession(UnappliedUndoState);
					UnappliedUndoState = null;
				}
			}

			base.OnVisibleChanged();
		}

		/// <summary>
		/// Desktop saves capture only the view layout. UndoRedo saves capture view and grid layout,
		/// and any other reason or a released control yields null.
		/// </summary>
		protected override object OnGetSessionState( SessionReason sessionReason )
		{
			switch (sessionReason)
			{
				case SessionReason.Desktop: // Saving state for desktop files
					return new UndoState(m_PropertyViewControl);

				case SessionReason.UndoRedo: // Saving state for undo/redo
					{
						if (base.Control == null)
						{
							// in case the property view control is not used anymore (control is null)
							// and we would have structured variable, we ignore the
							// set state operation 
							return null;
						}

						if (IsStructuredVariable())
						{
							// For structured variables the captured grid layout is cached, so a
							// later capture made without a grid still carries it.
							var state = LayoutState.Create(m_PropertyViewControl, m_DomainGridBaseGrid, m_structGridState, true);
							m_structGridState = state.m_GridState; // This is not beatiful but prevents asking over and over for the state of the GridControl.
							return state;
						}

						// Create the Layout state only for a variable (any - also a structured one).
						if (IsVariable())
							return LayoutState.Create(m_PropertyViewControl, m_DomainGridBaseGrid, m_structGridState, true);

						// Non-variables capture the grid only if it has a row header and are
						// marked m_isStruct false.
						return LayoutState.Create(m_PropertyViewControl, m_DomainGridBaseGrid, false);
					}
			}

			return null;
		}

		/// <summary>
		/// Desktop state is applied at once only if an object is already shown; otherwise it waits
		/// for CreateViewControl or OnVisibleChanged. UndoRedo state is always stored, but only the
		/// first restore across all instances applies it immediately.
		/// </summary>
		protected override void OnRestoreSessionState(object session, SessionReason sessionReason)
		{
			switch (sessionReason)
			{
				case SessionReason.Desktop: // desktop restore
					UnappliedUndoState = session as UndoState;
					if (m_DomainObject != null)
					{
						RestoreUndoSession( UnappliedUndoState );
					}
					break;

				case SessionReason.UndoRedo: // Undo/Redo restore
					UnappliedLayoutState = session as LayoutState;
					if (!m_firstRestoreSessionState)
					{
						m_firstRestoreSessionState = true;
						RestoreLayoutState(UnappliedLayoutState);
					}
					break;
			}
		}
		#endregion


		#region Helper

		/// <summary>
		/// Hide CFC-Tracing specific DomainGrid values in property dialog.
		/// </summary>
		protected virtual void HideSomeGridColumns()
		{
			// Protected virtual, so derived pages can replace the rule. With no target broker or
			// meta, the features stay None and the columns are hidden.
			if (m_GridDictionary == null || m_GridDictionary.Count == 0)
				return;

			// variables to check load tracing feature:
			ITargetBroker targetBroker;
			ITargetMeta targetMeta;
			TargetFeatures targetFeatures = TargetFeatures.None;

			// The target broker is loaded by name through the working context's DLC manager.
			targetBroker = WorkingContext.DlcManager.Load("Siemens.Welrator.FunctionCharts.Logic.TargetBroker") as ITargetBroker;

			// check if target supports tracing
			if (targetBroker != null)
			{
				targetMeta = targetBroker.GetTargetMeta(m_DomainObject);
				if (targetMeta != null)
				{
					targetFeatures = targetMeta.Features;
				}
			}

			// Either flag is enough to keep the columns. Example: Features = InstantValues alone
			// gives a nonzero mask, so nothing is hidden.
			if ((targetFeatures  & (TargetFeatures.InstantValues | TargetFeatures.Forcing)) != 0)
			{
				// Feature available => do not hide any column
				return;
			}

			foreach (DomainGridConfigSettings v in m_GridDictionary.Values)
			{
				if (v.SaveDomainGrid != null)
				{
					v.SaveDomainGrid.HideColumn("ForcingEnabled");
					v.SaveDomainGrid.HideColumn("ForcingActive");
					v.SaveDomainGrid.HideColumn("ForceValue");
				}
			}
		}

        #endregion

		/// <summary>
		/// Restores grid columns configuration for structured variables.
		/// </summary>		
		/// <param name="session">session information</param>
		internal void RestoreLayoutState(LayoutState session)
		{
			// Returns early without a session or a view. For any variable the grid layout is
			// remembered for later captures.
			if ( (session == null) || (m_PropertyViewControl == null) ) { return; }

			// Ignore arrays and Udt variables not here
			if (IsVariable())
			{
				m_structGridState = session.m_GridState;
			}
			// Leave the control in a default state with a toplevel node. This is for two reasons:
			//	- else the structure control gets confused about the session.
			//  - also someone deleted the variable (but not the page) we leave here for better diagnostics.
			session.Apply( m_PropertyViewControl );
			if ((m_DomainGridBaseGrid != null))
			{
				session.Apply(m_DomainGridBaseGrid);
				HideSomeGridColumns();
			}
			else if (IsStructuredVariable())
			{
				// A structured variable with no grid keeps the pending layout so that
				// ResizeUserControl can apply the grid part after CreateDomainGrid.
				return;
			}

			// Clears the pending layout even when the session passed in was a different object.
			UnappliedLayoutState = null;
		}

		/// <summary>
		/// The pending desktop state is cleared only when Apply succeeds; a failed apply keeps it
		/// for a later attempt.
		/// </summary>
		internal void RestoreUndoSession(UndoState undoState)
		{
			if (undoState == null)
			{
				return;
			}

			if ( m_PropertyViewControl != null ) {
				if ( undoState.Apply( m_PropertyViewControl ) )
				{
					UnappliedUndoState = null;
				}
			}
		}

		#region Out / Data Model Interface

		// Returns a PropertyAdapter from the current m_DomainObject
		private IPropertyAdapter GetPropertyAdapter(String adapterName)
		{
// Need to evaluate here because the m_DomainObject may have moved during editing.
			IPropertyContainer propertyContainer = Tools.GetPropertyContainer(m_DomainObject);
			// Returns null when the object has no property container; the indexer result may also
			// be null, and every click handler checks for that.
			if (propertyContainer == null) {
				return null;
			} 

			return propertyContainer[adapterName];
		}

		// Opens a file dialog for chart wallpaper selection
		public bool FileOpen( out string filename )
		{
			// Returns true and the chosen path only when the user confirms. The dialog starts in
			// the project's UserFiles\CFCImages folder, and RestoreDirectory puts the process's
			// current directory back afterwards.
			bool result = false;
			filename = null;
			using( OpenFileDialog fileDialog = new OpenFileDialog() )
			{
				IPrimaryProjectManager projectManager = CurrentPropertyViewData.WorkingContext.DlcResolver.Get<IPrimaryProjectManager>();
				fileDialog.InitialDirectory = Path.Combine( projectManager.PrimaryProject.DirectoryPath, @"UserFiles\CFCImages\" );
				fileDialog.CheckFileExists = true;
				fileDialog.Multiselect = false;
				fileDialog.RestoreDirectory = true;
				fileDialog.ValidateNames = true;

				// Placeholders {0} to {3} are the localized labels for all pictures, bitmaps, JPEG
				// and all files; the remaining group labels are fixed text.
				string filterStr = 
					string.Format(	"{0}|*.bmp;*.JPG;*.JPEG;*.JPE;*.JFIF;*.GIF;*.TIF;*.TIFF;*.ICO" +
									"|{1}(*.bmp)|*.bmp" +
									"|{2}(*.JPG;*.JPEG;*.JPE;*.JFIF)|*.JPG;*.JPEG;*.JPE;*.JFIF" +
									"|GIF(*.GIF)|*.GIF" +
									"|TIFF(*.TIF;*.TIFF)|*.TIF;*.TIFF" +
									"|ICO(*.ICO)|*.ICO" +
									"|{3} (*.*)|*.*",
									(PropertyResource.GetString("FileDialogFilterAllPictures")).ToString(),
									(PropertyResource.GetString("FileDialogFilterBitmapFiles")).ToString(),
									(PropertyResource.GetString("FileDialogFilterJpegFiles")).ToString(),
									(PropertyResource.GetString("FileDialogFilterAllFiles")).ToString()
									);
				
				fileDialog.Filter = filterStr;
				fileDialog.Title = (PropertyResource.GetString("FileDialogTitlePicture")).ToString();

				DialogResult dr = fileDialog.ShowDialog();
				if( dr == DialogResult.OK ) {
					filename = fileDialog.FileName;
					result = true;
				}
				else {
					result = false;
				}
			}
			return result;
		}
		#endregion

		// Helper to see if the MyDomainObject is a variable
		private bool IsVariable()
		{
			// Two object type ids, compared as raw numbers, count as variables;
			// IsStructuredVariable tests the same pair.
			if(m_DomainObject == null) return false;
			if( (m_DomainObject.GetObjectType().Id == 27) ||
				(m_DomainObject.GetObjectType().Id == 23) ) { return true; }
			return false;
		}

		// Helper to see if the MyDomainObject is a structured variable
		private bool IsStructuredVariable()
		{
			// A variable is structured when its data type attribute is StructVariable or
			// ArrayOfStructs; a missing attribute gives false, and a non-IecDataType value would
			// throw on the cast.
			if(m_DomainObject == null) return false;
			if( (m_DomainObject.GetObjectType().Id == 27) ||
				(m_DomainObject.GetObjectType().Id == 23) ) {
				object varDataType = m_DomainObject.GetAttribute( 9 ); // VariableRootAttributesId.DataType
				if (varDataType != null) {
					IecDataType iecVarDataType = (IecDataType) varDataType;
					return (iecVarDataType == IecDataType.StructVariable) || (iecVarDataType == IecDataType.ArrayOfStructs);
				}
			}
			return false;
		}


		#region Core Functions for Container Setup

		/// <summary>Sets the data object.</summary>
		private void SetDataObject( object dataObject, IWorkingContext workingContext )
		{
			// Maps the selection to a domain object, follows hard references to their target,
			// decides between reusing and rebuilding the page, chooses the XML names and loads
			// them. A caught exception, including the one for an unknown type, ends the call with
			// the state changed so far, for example grids already released.
			try {
				// Handle data since same page can be used for 'File Properties' and 'Properties'.

				if (dataObject == null)
				{
					m_DomainObject = null;
				}
				else
				{
					#region special cases
					// special case for STATEMENT items, where an associated VARIABE must be retrieved (different StatementTypes)
					if (dataObject is StatementGridObject)
					{
						StatementGridObject statementGridObject = dataObject as StatementGridObject;
						m_DomainObject = statementGridObject.VariableRootFromStatementItem;
					}
					// special case for BlockVariable of global/instance data
					else if (dataObject is BlockVariableGridObject)
					{
						BlockVariableGridObject variableGridObject = dataObject as BlockVariableGridObject;
						m_DomainObject = variableGridObject.DomainObject;
					}
					// special case for CFC Chart
					else if (dataObject is ProgramGridObject)
					{
						ProgramGridObject programGridObject = dataObject as ProgramGridObject;

						m_DomainObject = programGridObject.DomainObject;
					}
					#endregion
					else
					{
						// A domain context whose model properties don't map falls back to mapping
						// the selected object itself.
						m_DomainObject = Tools.MapToDomainObject((dataObject as IDomainContext)?.ModelProperties)
							?? Tools.MapToDomainObject(dataObject);
					}
				}

				bool reuseCurrentControl = false;
				IPropertyContainer propertyContainer = null;
				string xmlFilePath = null;
				string xmlFileName = null;
				string xmlFile2Name = null;
				string xmlFile3Name = null;

				if ((m_DomainObject != null) && (m_DomainObject.IsDeleted == false))
				{
					// Hard references that are not symbolic references are replaced by their
					// linked target expression object, whose page is shown instead.
					if ( (m_DomainObject.GetObjectType().IsTypeOf(DomainObjectIds.HardReference.Type)) && (!m_DomainObject.GetObjectType().IsTypeOf(DomainObjectIds.SymbolicReference.Type)) )
					{
						//x Map to module variable
						m_DomainObject = m_DomainObject.GetLinkedObject(DomainObjectIds.HardReference.Relations.TargetExpression);
					}


					int objType = m_DomainObject.GetObjectType().Id;
					// Watch references never reuse the current control.
					m_IsPNVObject = (objType == DomainObjectIds.WatchReference.Type);

					// IODevice: evaluate grid to display with extern information
					if (objType == DomainObjectIds.ExternalVariable.Type)
					{
						// External variables take their property container from the target module,
						// wrapped read-only.
						ITargetBroker targetBroker = Tools.LoadTargetBroker(workingContext);
						TargetModule targetModule = targetBroker.GetTargetSystem(m_DomainObject) as TargetModule;

						IPropertyContainer TargetPropertyContainer = targetModule.GetPropertyContainer(m_DomainObject);
						// firmware returns no property container
						if (TargetPropertyContainer == null)
						{
							// Zero makes the reuse check below fail for this call; the assignment
							// after the switch then records the type again.
							m_LastDomainObjectId = 0;			// trigger new initialize page however the grid is not shown
							m_PropertyContainerFound = false;
						} 
						else
						{
							// make property container readonly and create only one page with target information
							TargetPropertyContainer = new ReadOnlyPropertyContainerWrapper(TargetPropertyContainer);

							// set flag for firmware return
							if (!m_PropertyContainerFound)
							{
								m_PropertyContainerFound = true;
								// Resets only on the change from not found to found, so later
								// external variables with containers can reuse the page.
								m_LastDomainObjectId = 0;		// trigger new initialize page
							}
						}
						// save information for ParameterPage
						propertyContainer = TargetPropertyContainer;
					}
					else
					{
						propertyContainer = Tools.GetPropertyContainer(m_DomainObject);
					}
					
					// Reuse requires the same object type as last time, no watch reference, a
					// selected tree node and the same struct-ness; only the property container is
					// then swapped.
					bool isStruct = IsStructuredVariable();
					if (m_LastDomainObjectId == objType 
						&& m_IsPNVObject == false
						&& m_PropertyViewControl.TreeSelectedNode != null
						&& isStruct == m_LastIsStructVariable)
					{
						// user switched to a different variable of the same type.
						reuseCurrentControl = true;
					}
					else
					{
						ReleaseGridDictionary();

						// Build a path to our xml files
						xmlFilePath = Constants.Paths.DataDirectory + "\\CustomPropertyPage\\";


						// xmlFileName names the base page and xmlFile2Name an extra page loaded
						// through GetXmlDocument. xmlFile3Name names the target folder for
						// override and extension files.
						switch (objType)
						{
							case DomainObjectIds.VariableRoot.Type:
								var chartLogic = Tools.GetService<IChartLogic>(m_DomainObject.GetRepresentative());

								if ( (chartLogic != null) && ( chartLogic.IsUnlocked() ))
								{
									// Block variable
									xmlFileName = "Welrator-FunctionCharts-Block-PropertyEditor.xml";
									// Passed to GetXmlDocument as a file name, so it loads only if
									// the package has an entry by that name.
									xmlFile2Name = "VariableRoot";
								}
								else
								{
									// Global data variables are only accessible as data export
									xmlFileName = null;
								}
								break;
							case DomainObjectIds.VariableMember.Type:
								// Variable (from struct variable or local chart)
								if (isStruct)
								{
									// If the variable is a struct, add struct attributes to this page.
									xmlFile2Name = "Welrator-FunctionCharts-StructVariable-PropertyEditor.xml";
								}
								// Enumeration or IO-mapped variables get the enum page; all other
								// members get the plain variable page.
								if (new ValueTypeConverter(m_DomainObject).GetStandardValuesSupported())
								{
									// Variable with IO-mapping attribute (InstanceName & parameter) or enumeration datatype
									xmlFileName = "Welrator-FunctionCharts-EnumVariable-PropertyEditor.xml";
								}
								else
								{
									xmlFileName = "Welrator-FunctionCharts-Variable-PropertyEditor.xml";
								}
								xmlFile3Name = "VariableMember";
								break;
							case DomainObjectIds.IOVariable.Type:
								// IO-Variable
								if (isStruct)
								{
									// If the variable is a struct, add struct attributes.
									xmlFile2Name = "Welrator-FunctionCharts-StructVariable-PropertyEditor.xml";
								}
								xmlFileName = "Welrator-FunctionCharts-IOVariable-PropertyEditor.xml";
								xmlFile3Name = "IOVariable";
								break;
							case DomainObjectIds.Cfc.Type:
							case DomainObjectIds.CfcPartition.Type:
								// Chart
								var chartLogic2 = Tools.GetService<IChartLogic>(m_DomainObject);

								// A chart without chart logic or a locked chart gets the plain
								// chart page under the Program folder; an unlocked chart gets the
								// partition or Cfc page.
								if ((chartLogic2 == null) || (!chartLogic2.IsUnlocked()))
								{
									// Released CFC_I
									xmlFileName = "Welrator-FunctionCharts-Chart-PropertyEditor.xml";
									xmlFile3Name = "Program";
								}
								else
								{
									xmlFileName = (objType == DomainObjectIds.CfcPartition.Type ? "Welrator-FunctionCharts-CfcPartition-PropertyEditor.xml" : "Welrator-FunctionCharts-Cfc-PropertyEditor.xml");
									xmlFile3Name = "Cfc";
								}
								break;
							case DomainObjectIds.Program.Type:
								xmlFileName = "Welrator-FunctionCharts-Chart-PropertyEditor.xml";
								xmlFile3Name = "Program";
								break;
							case DomainObjectIds.ProgramInclusion.Type:
								xmlFileName = "Welrator-FunctionCharts-ProgramInclusion-PropertyEditor.xml";
								xmlFile3Name = "ProgramInclusion";
								break;
							case DomainObjectIds.TextBlock.Type:
								xmlFileName = "Welrator-FunctionCharts-TextBlock-PropertyEditor.xml";
								xmlFile3Name = "TextBlock";
								break;
							// With no target container an empty page is shown; otherwise there is
							// no base XML, and the content comes from target extensions or a
							// ParameterUI node.
							case DomainObjectIds.ExternalVariable.Type:
								{
									if (propertyContainer == null)
									{
										xmlFileName = "Welrator-FunctionCharts-Empty_PropertyEditor.xml";
									}
									else
									{
										// For IO-Modules show the DomainGrid extern variables extension (from targetFirmware)
										xmlFileName = null;
										xmlFile3Name = "ExternalVariable";
									}
								}
								break;
							case DomainObjectIds.Task.Type:
								xmlFileName = "Welrator-FunctionCharts-Task-PropertyEditor.xml";
								xmlFile3Name = "Task";
								break;
							case DomainObjectIds.FunctionBlock.Type:
								xmlFileName = "Welrator-FunctionCharts-FunctionBlock-PropertyEditor.xml";
								xmlFile3Name = "FunctionBlock";
								break;
							case DomainObjectIds.Function.Type:
								xmlFileName = "Welrator-FunctionCharts-FunctionBlock-PropertyEditor.xml";
								xmlFile3Name = "Function";
								break;

							// Sequencer, step and transition pages have no target folder, so no
							// target override or extension files apply.
							case DomainObjectIds.Sequencer.Type:
								xmlFileName = "Welrator-FunctionCharts-Sequencer-PropertyEditor.xml";
								break;
							case DomainObjectIds.Step.Type:
								xmlFileName = "Welrator-FunctionCharts-Step-PropertyEditor.xml";
								break;
							case DomainObjectIds.Transition.Type:
								xmlFileName = "Welrator-FunctionCharts-Transition-PropertyEditor.xml";
								break;

							// Objects whose ToString contains that name get the Cfc page. Any
							// other type throws, the catch below swallows it, and
							// m_LastDomainObjectId keeps its old value.
							default:
								string typeName = m_DomainObject.ToString();
								if( typeName.Contains("ProgramGridObject") ) {
									xmlFileName = "Welrator-FunctionCharts-Cfc-PropertyEditor.xml";
									xmlFile3Name = "Program";
								} else {
									throw new ArgumentException("unknown objectType" + typeName);
								}
								break;
						}
					}

					// Recorded on both the reuse and the rebuild path, so the next call compares
					// against this object.
					m_LastDomainObjectId = objType;
					m_LastIsStructVariable = isStruct;
					// The extension file set is disposed only after ShowParameterInputNode has
					// read from it; with no folder it is null, which the using statement
					// tolerates.
					using (ITargetFileSet extensionXmlFiles = TargetPropertyPageXmlFiles(xmlFile3Name, workingContext))
					{
						ShowParameterInputNode(DefaultPropertyPageXmlFile(xmlFilePath, xmlFileName, xmlFile3Name, workingContext),
						   GetXmlDocument(xmlFilePath, xmlFile2Name), extensionXmlFiles, 
						   propertyContainer, reuseCurrentControl);
					}
				}
				else
				{
					// For a null or deleted object the grids are released and the type memory
					// reset, so the next object always rebuilds the page; the view itself is left
					// as it was.
					ReleaseGridDictionary();
					m_LastDomainObjectId = 0;
					m_IsPNVObject = false;
				}
			}
			catch(ArgumentException)
            {
				// We do not want any exceptions here
			}
			catch (RecoverableException)
			{
				// We do not want any exceptions here
			}
		}

		/// <summary>
		/// Check if there is a property page file for the target, if not use a default one.
		/// </summary>
        private SecureXmlDocument DefaultPropertyPageXmlFile(string xmlFilePath, string xmlFileName, string extPathFolder, IWorkingContext workingContext)
		{
			// When the folder name is longer than one character and the target supplies XML under
			// PropertyEditor\<folder>, the first file replaces the default page. Example: folder
			// "Task" looks in "PropertyEditor\Task".
			SecureXmlDocument xmlFile = null;

			// Check if the target has a property page
			if (extPathFolder != null && extPathFolder.Length > 1)
			{
				ITargetBroker targetBroker = Tools.LoadTargetBroker(workingContext);
				ITargetMeta targetMeta = targetBroker.GetTargetMeta(m_DomainObject);

				string targetPageXmlPath = "PropertyEditor\\" + extPathFolder;

				using (ITargetFileSet targetXmlFiles = targetMeta.GetFileSet(targetPageXmlPath, "*.xml"))
				{
					if ((targetXmlFiles != null) && targetXmlFiles.Count > 0)
					{
						string targetXmlFile = targetXmlFiles.First();
						Stream stream = null;

						// Use the target's property page
						using (stream = targetXmlFiles.Open(targetXmlFile))
						{
							xmlFile = new SecureXmlDocument();
							xmlFile.Load(stream);
						}

						return xmlFile;
					}
				}
			}

			// Falls back to the packaged default, which is null when xmlFileName is null or the
			// entry is missing.
			xmlFile = GetXmlDocument(xmlFilePath, xmlFileName); // Use the default property page
			return xmlFile;
		}

		/// <summary>
		/// Get property page extensions defined by the target
		/// </summary>
		private ITargetFileSet TargetPropertyPageXmlFiles(string extPathFolder, IWorkingContext workingContext)
		{
			// Returns the target's files under PropertyEditorExt\<folder>; the caller owns the set
			// and must dispose it.
			if (String.IsNullOrEmpty(extPathFolder))
			{
				return null;
			}

			ITargetBroker targetBroker = Tools.LoadTargetBroker(workingContext);
			ITargetMeta targetMeta = targetBroker.GetTargetMeta(m_DomainObject);

			string targetPageXmlPath = "PropertyEditorExt\\" + extPathFolder;

			return targetMeta.GetFileSet(targetPageXmlPath, "*.xml");
		}

		/// <summary>
		/// Returns null for a null name or a missing package entry, so callers treat an absent page
		/// as "no page".
		/// </summary>
		private SecureXmlDocument GetXmlDocument(string filePath, string filename)
		{
			if (filename == null)
				return null;

			SecureXmlDocument xmlFile = null;
			IPackagingService packagingService = PackagingAccess.Open( filePath );
			// Get xml document
			if (packagingService.Exists(filename))
			{
				using (PlatformStream stream = packagingService.OpenStream( filename ))
				{
					xmlFile = new SecureXmlDocument();
					xmlFile.Load(stream);
				}
			}
			return xmlFile;
		}

		/// <summary>
		/// The reuse path only swaps the property container. A rebuild unloads the view, releases
		/// grids and adds, inside BeginInit/EndInit, the base page, the struct page, the target
		/// extensions in set order and finally a ParameterUI node.
		/// </summary>
		private bool ShowParameterInputNode(SecureXmlDocument baseXmlFile, SecureXmlDocument structXmlFile, ITargetFileSet extXmlFiles, IPropertyContainer propertyContainer, bool reuseCurrentControl)
		{
			var result = true;
			try
			{
				if (reuseCurrentControl)
				{
					m_PropertyViewControl.InitializePropertyContainer(propertyContainer);
				}
				else
				{
					m_PropertyViewControl.Unload();
					ReleaseGridDictionary();

					System.Xml.XmlNode xmlNode = null;
					if (propertyContainer != null)
					{
						IPropertyAdapter propertyAdapter = propertyContainer["ParameterUI"];
						// The container's ParameterUI node is used only when there is no base XML
						// page.
						if (propertyAdapter != null && baseXmlFile == null)
						{
							xmlNode = propertyAdapter.PropertyValue as System.Xml.XmlNode;
						}
					}

					// With none of the three sources present, the view stays unloaded after
					// Unload.
					if (baseXmlFile != null || extXmlFiles != null || xmlNode != null)
					{
						m_PropertyViewControl.BeginInit();
						m_PropertyViewControl.InitializePropertyContainer(propertyContainer);

						if (baseXmlFile != null)
						{
							m_PropertyViewControl.AddXml(baseXmlFile, m_TargetObjects);
						}

						if (structXmlFile != null)
						{
							m_PropertyViewControl.AddXml(structXmlFile, m_TargetObjects);
						}

						if (extXmlFiles != null)
						{
							Stream stream;
							foreach (string xmlFile in extXmlFiles)
							{
								// Add pages defined by the target
								using (stream = extXmlFiles.Open(xmlFile))
								{
									var xmlDoc = new SecureXmlDocument();
									xmlDoc.Load(stream);
									m_PropertyViewControl.AddXml(xmlDoc, m_TargetObjects);
								}
							}
						}

						if (xmlNode != null)
						{
							m_PropertyViewControl.AddXml(xmlNode);
						}

						m_PropertyViewControl.EndInit();
					}
				}
			}
			catch (ArgumentException)
			{
				// A failed load only sets the result to false; the view is still enabled and shown
				// below.
				result = false;
			}
			catch (RecoverableException)
			{
				result = false;
			}

			// Enabled and shown whenever a domain object is set, even after a failed load.
			if (m_DomainObject != null)
			{
				m_PropertyViewControl.Enabled = true;
				m_PropertyViewControl.Visible = true;
				m_PropertyViewControl.BringToFront();
			}

			if (structXmlFile != null)
			{
				// Selects the struct node by the id string exactly as spelled, when the loaded
				// pages define it.
				TreeNode structNode = m_PropertyViewControl.GetTreeNode( "StrutcureId" );
				if( null != structNode ) {
					m_PropertyViewControl.TreeSelectedNode = structNode;
				}
			}

			return result;
		}

		private IDictionary<string, object> m_TargetObjects;

		#endregion Set Content Up

		#region internal helper

		/// <summary>
		/// Closes and disposes each grid; an InvalidOperationException from one grid is swallowed
		/// so the others are still released. Clearing m_DomainGridBaseGrid keeps a pending layout
		/// from being applied to a released grid.
		/// </summary>
		private void ReleaseGridDictionary()
		{
			if (m_DomainGridBaseGrid != null)
			{
				m_DomainGridBaseGrid = null;
			}

			if (m_GridDictionary == null)
				return;

			foreach (DomainGridConfigSettings v in m_GridDictionary.Values)
			{
				try
				{
					if (v.SaveDomainGrid != null)
					{
						v.SaveDomainGrid.Close();
						v.SaveDomainGrid.DisposeGrid();
						v.SaveDomainGrid = null;
					}
				}
				catch (InvalidOperationException)
				{ }
			}

			m_GridDictionary.Clear();
			// Setting the dictionary to null lets AddToGridDictionary create a fresh one for the
			// next page.
			m_GridDictionary = null;
		}

		private void AddToGridDictionary(IDomainGrid domainGrid, string xmlFileName)
		{
			if (m_GridDictionary == null)
			{
				m_GridDictionary = new Dictionary<string, DomainGridConfigSettings>();
			}

			// A second grid with an already registered name is not recorded, so
			// HideSomeGridColumns and ReleaseGridDictionary do not reach it.
			if (!m_GridDictionary.ContainsKey(xmlFileName))
			{
				DomainGridConfigSettings gridConfigSetting = new DomainGridConfigSettings(domainGrid, xmlFileName);
				m_GridDictionary.Add(xmlFileName, gridConfigSetting);
			}
		}

		/// <summary>
		/// Immutable pair of selection and working context; UpdatePropertyPage replaces it as a
		/// whole.
		/// </summary>
		private class PropertyViewData {
			private IWorkingContext m_WorkingContext;
			private ISelectionProvider m_SourceObject;

			public ISelectionProvider SourceObject {
				get { return m_SourceObject; }
				private set { m_SourceObject = value; }
			}

			public IWorkingContext WorkingContext {
				get { return m_WorkingContext; }
				private set { m_WorkingContext = value; }
			}

			public PropertyViewData( ISelectionProvider sourceObject, IWorkingContext workingContext ) {
				SourceObject = sourceObject;
				WorkingContext = workingContext;
			}
		}

		/// <summary>
		/// The working context is resolved from the page's current selection on each read, so it
		/// follows later UpdatePropertyPage calls; the only service it answers is
		/// IWorkingContextProvider.
		/// </summary>
		private class PropertyViewDummySelection : IWorkingContextProvider, IServiceProvider {
			private readonly CustomPropertyPage m_PropertyView;
			public PropertyViewDummySelection( CustomPropertyPage propertyView ) {
				m_PropertyView = propertyView;
			}
			public IWorkingContext WorkingContext {
				get {
					var selections = m_PropertyView.CurrentPropertyViewData.SourceObject?.GetSelectedComponents();
					return Siemens.Automation.Basics.WorkingContext.FindWorkingContextForGivenObjects( selections );
				}
			}
			public object GetService( Type serviceType ) {
				if( serviceType == typeof( IWorkingContextProvider ) )
					return this;
				return null;
			}
		}
	    #endregion

    }
}
