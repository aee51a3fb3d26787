/*
 * Hosts one function-chart diagram in an editor view: it picks the diagram to show, wraps each
 * displayed model object in a cached editor-logic object, and hands both to an editor kernel that
 * draws and edits them. The host reaches it through IsResponsible, UpdateCommandUI and
 * ExecuteCommand, and several UI actions are sent as commands that come back through
 * ExecuteCommand, such as InsertChart into AddNewObject or Connect into MoveConnection. Switching
 * diagrams or partitions tears down the kernel, the object cache and the settings, rebuilds them
 * through SetDiagram, and restores the scroll and zoom remembered for that diagram. Drag and drop
 * passes named data formats between GetClipboardObject, GetPasteEffects, DoDragDrop and Paste, and
 * printing splits the chart into page fragments drawn by DrawToBitmap.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Threading;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.CommonServices.ClipboardService.Browser;
using Siemens.Automation.CommonServices.Printing.Client;
using Siemens.Automation.CommonServices.Printing.Content;
using Siemens.Automation.CommonServices.Printing.Service;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.DataAdapter;
using Siemens.Automation.FrameApplication.DataAdapter.ContentProvider;
using Siemens.Automation.FrameApplication.FindReplace;
using Siemens.Automation.UI.Theming;

using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using Siemens.Welrator.FunctionCharts.EditorLogic;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Printing;

namespace Siemens.Welrator.FunctionCharts.Editor
{
   /// <summary>
   /// This class combines the eskernel DiagramEditorKernal with an EsEditor to an editor that displays
   /// a ConnectorList hierarchy.
   /// </summary>
   internal partial class CfcEditor : EsEditorView, IWiringEditorAdapter, IServiceProvider
   {
      private readonly static Size RemovePageMargin = new Size( 50, 50 );
      private readonly static Size CursorDelta = new Size( 25, 25 );
      /// <summary>
      /// Used by ShowObjectPicker as the picker size when the kernel reports no edit rectangle for
      /// the property.
      /// </summary>
      private readonly static Size ObjectPickerSize = new Size( 100, 14 );
      /// <summary>
      /// Editor-logic object of the diagram on screen; SwitchDiagram sets it to null just before
      /// SetDiagram so that GetEditorObject does not reject the new diagram as foreign.
      /// </summary>
      private Siemens.Welrator.FunctionCharts.EditorLogic.ELDiagram m_LogObject;
      /// <summary>
      /// Domain object of the shown diagram as resolved by SetDiagram; null when the diagram has no
      /// such service or before the first SetDiagram.
      /// </summary>
      private IDomainObject m_CurrentPartition;
      /// <summary>
      /// Sibling partitions under the current partition's parent, filled only for visible editors;
      /// its change event refreshes the caption, and NextPartition and PreviousPartition walk it by
      /// index.
      /// </summary>
      private IDomainObjectCollection m_AllPartitions;
      /// <summary>
      /// Cache from model object to its editor-logic wrapper, created lazily by GetEditorObject and
      /// emptied on diagram switch and dispose.
      /// </summary>
      private Dictionary<IWiringEditorBase, Siemens.Welrator.FunctionCharts.EditorLogic.ELBase> m_ActiveObjects;
      /// <summary>
      /// Display settings of the current diagram; replaced on each diagram switch and set to null
      /// by DisposeActiveObjects.
      /// </summary>
      private CfcSettings m_Settings;
      /// <summary>
      /// Timer of the latest Goto; a new Goto disposes the pending one so only the last request
      /// displays its object.
      /// </summary>
      private Timer m_GotoDelayTimer;
      /// <summary>
      /// Scroll position, zoom factor and fit mode per diagram, written when leaving a diagram and
      /// read when returning to it; entries are removed when their diagram is deleted.
      /// </summary>
      private Dictionary<IWiringEditorDiagram, (Point LastScrollPos, float LastZoom, FitZoomMode ZoomFitMode)> m_ScrollZoomStates;
      private const float MillimeterPerInch = ( 25.4f );
      private const float PortraitRotation = ( 270.0f );

       /// <summary>
       /// Together with PrintFontScaleCorrectionYAxis forms the linear print font scale 0.5037758 ×
       /// zoom + 4.445287: a print zoom of 1.0 gives about 4.949, a zoom of 0.5 about 4.697.
       /// </summary>
       private const float PrintFontScaleCorrectionPitch = 0.5037758f;
       
       private const float PrintFontScaleCorrectionYAxis = 4.445287f;

      public Siemens.Welrator.FunctionCharts.EditorLogic.ELDiagram LogObject
      {
         get
         {
            return ( m_LogObject );
         }
      }

      public CfcSettings Settings
      {
         get
         {
            return ( m_Settings );
         }
      }

      #region EsEditorView Implementation

      /// <summary>
      /// Get the object which is shown in the editor.
      /// </summary>
      public override Object EditObject
      {
         get
         {
            return ( m_LogObject );
         }
      }

      /// <summary>
      /// Returns the WiringEditorKernel, which contains the editing domain-specific properties
      /// </summary>
      public Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.IWiringEditorKernel Editor
      {
         // The cast uses as, so this is null whenever the kernel held by the base class does not
         // implement the wiring kernel interface.
         get
         {
            return m_Editor as Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.IWiringEditorKernel;
         }
      }

      #endregion EsEditorView Implementation

      /// <summary>
      /// Constructor of the CfcEditor.
      /// </summary>
      public CfcEditor( EsEditor parent, IDomainObject cfc, IWorkingContext context, bool hidden ) :
         base( parent, context, hidden )
      {
         // EsEditor needs name
         Name = "WiringEditor";
         // The caption starts as the browsable name of the chart object; RefreshCaption later
         // replaces it with the diagram name and partition suffix.
         m_Caption = ( MultiLanguageString )BrowsableHelper.GetName( cfc );
         // Registers the chart as the object this editor's selection provider works on, before any
         // diagram is chosen.
         LocalSelectionProvider.SetWorkedOnObject( cfc );
      }

      /// <summary>
      /// Inits the editor.
      /// </summary>
      public override void Init( IChartLogic chartLogic, Object openArgument )
      {
         // create the hierarchy of cfc objects
         base.Init( chartLogic, openArgument );
         // Must exist before SetDiagram, because later diagram switches store and look up scroll
         // states in it.
         m_ScrollZoomStates = new Dictionary<IWiringEditorDiagram, (Point LastScrollPos, float LastZoom, FitZoomMode ZoomFitMode)>();
         // The open argument may name any object; its diagram is used when it is a model object
         // still alive.
         var wiringEditorBase = Tools.GetService<IWiringEditorBase>( openArgument );
         var diagram = wiringEditorBase?.GetDiagram();
         // Fallback order: diagram of the open argument, then the chart's last opened diagram,
         // then the first diagram the chart logic itself yields; a deleted diagram at any step
         // moves on to the next.
         if ( diagram == null || diagram.IsDeleted )
         {
            // Fall back to the last opened diagram
            diagram = Tools.GetService<IWiringEditorDiagram>( chartLogic.LastOpenedContent );
            if ( diagram == null || diagram.IsDeleted )
            {
               // Fall back to the first child diagram
               diagram = Tools.GetService<IWiringEditorDiagram>( chartLogic );
            }
         }
         // SetDiagram builds the logic object and the kernel, and throws InvalidOperationException
         // if no logic object can be created for the chosen diagram.
         SetDiagram( diagram );
         
         // create an ToolbarPropertyContainer
         m_ToolBarProperties = new ToolBarPropertyContainer( this, 10 );

         // set all color and font values in the eskernel
         var theme = ThemeManager.Instance.GetTheme();
         // Only the theme's default font name is passed on; the kernel globals take their own
         // sizes.
         ThemeFont themeFonts = theme.Font;
         CfcGlobals.SetDefaultFont( themeFonts.Default.Name );
         BackColor = CfcGlobals.EditorBackgroundColor;
         // Settings must be created before SetColors, which reads the connection line colors from
         // them.
         m_Settings = new CfcSettings( this, chartLogic );
         // Colors go into shared globals before the kernel's Init runs, so the kernel starts with
         // the current theme.
         SetColors();
         m_Editor.Init();
         // The kernel's background matches the control background taken from the globals above.
         m_Editor.BackColor = BackColor;
         Focus();
      }

      /// <summary>
      /// this method is called when all needed things to display are initialized.
      /// </summary>
      public override void Initialized()
      {
         // A hidden editor gets a plain 100 percent zoom and no settings subscription, so later
         // settings changes never reach it.
         if ( m_Hidden == true )
         {
            SetZoom( 1.0f );
         }
         else
         {
            // A null sender makes SettingsChanged take the zoom from the stored settings instead
            // of from the kernel; all flags are set so every display option is applied once.
            SettingsChanged( null, new CfcSettings.CfcSettingsChangedEventArgs( CfcSettings.CfcSettingsChangedEventArgs.Modifications.All ) );
            // Subscribed only after the first full apply, so that apply is not triggered twice.
            m_Settings.SettingsChanged += new CfcSettings.SettingsChangedEvent( SettingsChanged );
         }
         base.Initialized();
      }

      /// <summary>
      /// Pushes theme colors and a few fixed ARGB values into the static color tables of the chart
      /// globals, which every editor instance shares.
      /// </summary>
      private void SetColors()
      {
         // Get all predefined color from the style class.
         var theme = ThemeManager.Instance.GetTheme();

         // Set chart colors.
         CfcGlobals.SetLassoColors( theme.Color.Selection, Color.Gray );
         CfcGlobals.SetDataflowHighlightColor( Color.FromArgb( 127, 0, 255, 255 ), Color.FromArgb( 127, 0, 255, 255 ) );
         CommonGlobals.SetTextColors( theme.Color.Font, theme.Color.Error, theme.Color.RolloutErrorInput, theme.Color.RolloutWarningInput ) ;
         CfcGlobals.SetMarginColors( Color.FromArgb( 223, 224, 232 ), Color.FromArgb( 50, 223, 224, 232 ), theme.Color.TabDisabled, Color.FromArgb( 50, theme.Color.TabDisabled ),
            theme.Color.WDControls, Color.Transparent, theme.Color.Selection, theme.Color.SliderDark, theme.Color.SliderTrack );
         CfcGlobals.SetBlockColors( Color.FromArgb( 223, 224, 232 ), Color.FromArgb( 202, 204, 217 ), theme.Color.WDControls, Color.FromArgb( 223, 224, 232 ), Color.FromArgb( 224, theme.Color.FolderBarDis ), Color.FromArgb( 224, theme.Color.Selection ) );
         CfcGlobals.SetParaColors( Color.DarkBlue, Color.FromArgb( 176, 176, 176 ), Color.Black, theme.Color.GridCellOnline, theme.Color.RolloutError, theme.Color.RolloutWarningInput, Color.Blue, Color.White );
         CfcGlobals.SetSelectionColors( theme.Color.Selection, Color.White, theme.Color.SelectionHov, theme.Color.SelectionHov, theme.Color.Hover, theme.Color.Selection );
         CfcGlobals.SetDragColors( Color.LightGray, theme.Color.Selection, Color.Gray, Color.White );
         CfcGlobals.SetConnectionColors( Color.Black, Color.Gray, theme.Color.Selection, Color.FromArgb( 0, 255, 0 ), Color.Blue, Color.LawnGreen, Color.YellowGreen, Color.LightYellow, Color.PaleGoldenrod, theme.Color.Selection );
         CfcGlobals.SetEditorColors( Color.White, theme.Color.TBButtonFrame, Color.Aquamarine );
         // The last table comes from the current settings object, so this line requires m_Settings
         // to be set.
         CfcGlobals.SetConnectionLineColors( Settings.GetConnectionLineColors() );
      }

      /// <summary>
      /// Called from parent containter when the editor should be disposed
      /// </summary>
      protected override void Dispose( bool disposing )
      {
         // Predispose decides whether disposal proceeds; when it returns false nothing here is
         // released.
         if ( !Predispose() )
         {
            return;
         }

         // The connect mode is a single shared instance; it is reset only if a connection drag was
         // started in this editor.
         if ( CfcConnectMode.Instance.ActiveEditor == this )
         {
            CfcConnectMode.Instance.SetActiveConnector( null, null );
         }
         // The toolbar container is created in Init, so it can be null if the editor is disposed
         // before Init ran.
         m_ToolBarProperties?.EditorClosed();

         base.Dispose( disposing );
         // Runs after the base disposal; it still needs LogObject to unhook the diagram events.
         DisposeActiveObjects();
      }

      /// <summary>
      /// Disposes the Active Objects in the dictionary and the dictionary itself
      /// </summary>
      private void DisposeActiveObjects()
      {
         // Unhooks exactly the handlers that SetDiagram attached for a visible editor.
         if ( LogObject != null )
         {
            LogObject.ObjectChanged -= LogObject_ObjectChanged;
            ( LogObject.WiringEditorObject as IWiringEditorDiagram ).DiagramDeletedEvent -= LogObject_DiagramDeletedEvent;
         }

         // The partition's change event and the partition collection's change event share one
         // handler, so both are removed here.
         if ( m_CurrentPartition != null )
         {
            m_CurrentPartition.ObjectChangedEvent -= CurrentPartition_ObjectChangedEvent;
            m_CurrentPartition = null;
         }

         // The collection is disposed as well as unhooked, since SetDiagram creates a fresh one
         // for every diagram.
         if ( m_AllPartitions != null )
         {
            m_AllPartitions.CollectionChangedEvent -= CurrentPartition_ObjectChangedEvent;
            m_AllPartitions.Dispose();
            m_AllPartitions = null;
         }

         // Setting the field to null here means SwitchDiagram must create new settings before
         // anything reads Settings.
         if ( m_Settings != null )
         {
            m_Settings.SettingsChanged -= SettingsChanged;
            m_Settings = null;
         }

         // The field is cleared before the loop so that a RemoveCachedEditorObject call made while
         // a wrapper disposes finds no dictionary and cannot alter the collection being iterated.
         var tmp = m_ActiveObjects;
         if ( tmp != null )
         {
            m_ActiveObjects = null;
            foreach ( ELBase obj in tmp.Values )
            {
               obj.Dispose();
            }
         }
      }

      /// <summary>
      /// Callback from EditorKernel to create the dragbars.
      /// </summary>
      /// <param name="dragBarParams">the parameters of the bars to create</param>
      /// <returns>A list of DragBars.</returns>
      public List<IDragBar> GetDragBars( List<DragBarParams> dragBarParams )
      {
         // Builds one drag bar control per parameter set requested by the kernel, in the order
         // given.
         List<IDragBar> list = new List<IDragBar>();
         DragBar bar;
         foreach ( DragBarParams param in dragBarParams )
         {
            // Each bar is owned by the parent editor's control collection, not by this view.
            bar = new DragBar( ParentHost, param.Margin );
            bar.Parent = ParentEditor;
            // Setting the child index first to 1 and then to 0 ends with the bar at the front of
            // the z-order, above the drawing surface.
            ParentEditor.Controls.SetChildIndex( bar, 1 );
            bar.BackColor = CfcGlobals.MarginTrackSliderColor;
            // Bars are 2 pixels wide and as tall as this view at the time they are created.
            bar.Size = new Size( 2, Size.Height );
            bar.Location = param.Location;
            ParentEditor.Controls.SetChildIndex( bar, 0 );
            list.Add( bar );
         }
         return ( list );
      }

      /// <summary>
      /// Gets the slider options for the ELDiagram object.
      /// </summary>
      public IList<string> GetOptions()
      {
         // The target metadata decides which extra options apply to this diagram; with no metadata
         // the feature set stays zero.
         var broker = Tools.LoadTargetBroker( WorkingContext );
         var targetMeta = broker.GetTargetMeta( LogObject.WiringEditorObject );
         TargetFeatures features = 0;
         if ( targetMeta != null )
         {
            features = targetMeta.Features;
         }
         // Adds the option to the shared settings list and returns that same list, not a copy.
         if ( ( features & TargetFeatures.MultipleTaskAssignment ) != 0 )
         {
            Settings.Options.Add( "ShowTasks" );
         }

         return ( Settings.Options );
      }

      /// <summary> 
      /// Inserts a chart as a child object. 
      /// </summary> 
      /// <param name="location">the logic location</param>
      public void InsertChart( System.Drawing.Point location )
      {
         // The command comes back to ExecuteCommand as AddSubChart, where AddNewObject reads the
         // Location argument.
         ICommand command = CommandProcessor.CreateCommand( "FunctionCharts.AddSubChart", 1, 1 );
         CommandProcessor.AddCommandObject( command, LogObject.GetSelectionObject() );
         // Location is passed as a two-element int array, the only shape AddNewObject accepts; any
         // other shape makes it fall back to the context menu position.
         CommandProcessor.AddArgument( command, "Location", new int[] { location.X, location.Y } );
         CommandProcessor.SendCommand( command );
      }

      /// <summary>
      /// Inserts a new text block.
      /// </summary>
      /// <param name="rect">Location and size of the new text block</param>
      public void InsertText( System.Drawing.Rectangle rect )
      {
         // Handled by ExecuteCommand as AddNewTextBlock; AddNewObject reads both arrays sent here.
         ICommand command = CommandProcessor.CreateCommand( "FunctionCharts.AddNewTextBlock", 1, 2 );
         CommandProcessor.AddCommandObject( command, LogObject.GetSelectionObject() );
         CommandProcessor.AddArgument( command, "Location", new int[] { rect.Location.X, rect.Location.Y } );
         // Size uses the same two-element int array form as Location; without it a text block gets
         // the default size 5 by 1.
         CommandProcessor.AddArgument( command, "Size", new int[] { rect.Size.Width, rect.Size.Height } );
         CommandProcessor.SendCommand( command );
      }

      /// <summary> 
      /// Toggles the test mode for the source of a dataconnection.
      /// </summary>
      /// <param name="connector">the source connector of the connection</param>
      public void ToggleTestMode( IELConnector connector )
      {
         // Routed back to ExecuteCommand, which calls ExecuteToggleTestMode only when the first
         // command object is an ELConnector.
         ICommand command = CommandProcessor.CreateCommand( "FunctionCharts.Editor.ToggleTestMode", 1, 0 );
         CommandProcessor.AddCommandObject( command, connector );
         CommandProcessor.SendCommand( command );
      }

      /// <summary>
      /// Adds a new DataConnection
      /// </summary>
      /// <param name="connector1">the first connector</param>
      /// <param name="connector2">the second connector</param>
      public void CreateConnection( IELConnector connector1, IELConnector connector2 )
      {
         // ExecuteCommand sends this to OuterConnect; with no ControlPressed argument OuterConnect
         // passes true to Connect.
         ICommand command = CommandProcessor.CreateCommand( "FunctionCharts.Editor.Connect", 2, 0 );
         command.CommandObjects.Add( connector1 );
         command.CommandObjects.Add( connector2 );
         // Targeting the parent editor's command target keeps the command with this editor
         // instance rather than any editor that could answer it.
         command.CommandTarget = ParentEditor.CommandTarget;
         command = CommandProcessor.SendCommand( command );
      }

      /// <summary>
      /// Gets the full path to the directory where the layout schema are stored. 
      /// </summary>
      /// <returns>Full path to the directory where layout schemas are stored.</returns>
      public string GetLayoutSchemaPath()
      {
         // Built by plain string concatenation, so the root directory is expected without a
         // trailing separator; the result ends with a backslash.
         return ( PlatformEnvironment.RootDirectory + "\\Data\\FunctionCharts\\Schemas\\" );
      }

      /// <summary> 
      /// Updates the zoom value in the GUI (ComboBoxes and ToolButtons).
      /// </summary> 
      public void UpdateZoomComboBoxes()
      {
         // Pushes the kernel's current zoom both to the parent's zoom display and to the toolbar
         // property container.
         ParentEditor.UpdateZoom( m_Editor.GetZoom() );
         m_ToolBarProperties.ZoomChanged( m_Editor.GetZoom() );
      }

      public Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.IConnectMode ConnectMode
      {
         get
         {
            // Every editor returns the same shared connect mode instance, so a connection started
            // in one editor is visible to all.
            return ( CfcConnectMode.Instance );
         }
      }

      #region IServiceProvider Implementation
      /// <summary>
      /// Is called when a service is requested
      /// </summary>
      object IServiceProvider.GetService( Type serviceType )
      {
         // The editor answers as its own documentation content extractor; every other service
         // request goes to the base class.
         if ( serviceType == typeof( IDocumentationContentExtractor ) )
         {
            return ( this );
         }
         else
         {
            return ( base.GetService( serviceType ) );
         }
      }
      #endregion //IServiceProvider Implementation

      #region IEditorAdapter Implementation


      /// <summary>
      /// Used to persist editor layout, when different editors must be opened.
      /// </summary>
      public override string GetResourceName()
      {
         // The same name for every instance, so all editors of this kind share one persisted
         // layout.
         return ( typeof( CfcEditor ).FullName );
      }

      /// <summary>
      /// Called from the Editorkernel when a new object is clicked or gets displayed.
      /// Returns the cached editor logic object or creates it.
      /// </summary>
      /// <param name="obj">The object which is clicked or displayed</param>
      public override Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.IEL GetEditorObject( IWiringEditorBase obj )
      {
         // A null model object has no wrapper and is never cached.
         if ( obj == null )
         {
            return ( null );
         }

         // The initial capacity of 100 only reserves room; the dictionary still grows as needed.
         if ( m_ActiveObjects == null )
         {
            m_ActiveObjects = new Dictionary<IWiringEditorBase, Siemens.Welrator.FunctionCharts.EditorLogic.ELBase>( 100 );
         }

         Siemens.Welrator.FunctionCharts.EditorLogic.ELBase retVal;
         // A cached wrapper is returned before the deletion check, so an object deleted after
         // being wrapped still yields its wrapper until RemoveCachedEditorObject drops it.
         if ( m_ActiveObjects.TryGetValue( obj, out retVal ) )
         {
            return ( retVal );
         }

         // Deleted objects that were never wrapped get no new wrapper.
         if ( obj.IsDeleted )
         {
            return ( null );
         }

         // return null when object is not part of the chart
         var wiringEditorObject = LogObject?.WiringEditorObject;
         // Objects of another diagram are rejected; while no logic object exists, as during Init
         // and SwitchDiagram, this check is skipped so the diagram itself can be wrapped.
         if ( wiringEditorObject != null && !wiringEditorObject.Equals( obj.GetDiagram() ) )
         {
            return ( null );
         }

         // The factory picks the wrapper type for the model object and receives this editor as its
         // adapter.
         retVal = Siemens.Welrator.FunctionCharts.EditorLogic.ELBase.CreateObject( obj, this );
         m_ActiveObjects.Add( obj, retVal );
         return ( retVal );
      }

      /// <summary>
      /// Called when the object is deleted to remove the object from the cached object list.
      /// </summary>
      public override void RemoveCachedEditorObject( IWiringEditorBase obj )
      {
         if ( m_ActiveObjects != null )
         {
            // The dictionary is dropped once its last entry goes, and GetEditorObject recreates it
            // on the next request.
            if ( m_ActiveObjects.Remove( obj ) && m_ActiveObjects.Count == 0 )
            {
               m_ActiveObjects = null;
            }
         }
         // If the deleted object is the one the shared connect mode is dragging from, that drag is
         // cancelled.
         if ( obj.IsDeleted && obj.Equals( CfcConnectMode.Instance.ActiveWiringEditorObject ) )
         {
            CfcConnectMode.Instance.SetActiveConnector( null, null );
         }
      }

      /// <summary>
      /// overload for Interface method, is called on DocumentationAction. 
      /// The object will be asked for its logical content.
      /// </summary>
      /// <param name="contentProvidingObject">the object containing the content</param>
      /// <returns>the substructure of the document</returns>
      public override Object[] GetSubstructure( object contentProvidingObject, IDocumentationAttributes documentationAttributes )
      {
         Type type = LogObject.GetType();

         // The documentation service receives one print object built from the model diagram and
         // the current online state, regardless of the arguments passed in.
         return ( new Object[] { new WiringEditorPrintObject( LogObject.WiringEditorObject, Online ) } );
      }



      /// <summary>
      /// Functionality required for the InterfaceClass IEditorAdapter
      /// used for printing and paging
      /// </summary>
      /// <param name="page">number of requested page</param>
      /// <returns>page area</returns>
      public override Rectangle GetPageRect( int page )
      {
         // Page indices are zero based and laid out row by row: with 3 columns and a page size of
         // 100 by 80, page 5 lies in row 1, column 2, giving X 200 and Y 80.
         Size pageSize = Editor.GetPageSize();
         return new Rectangle()
            {
               X = ( page % LogObject.Columns ) * pageSize.Width,
               Y = ( page / LogObject.Columns ) * pageSize.Height,
               Width = pageSize.Width,
               Height = pageSize.Height
            };
      }

      /// <summary>
      /// Gets the IClipboardTarget where the object should be pasted into.
      /// </summary>
      /// <returns>the IClipboardTarget </returns>
      public override IClipboardTarget GetClipboardTarget()
      {
         return LogObject.GetClipboardTarget();
      }
      #endregion //IEditorAdapter Implementation
      #region IWiringEditorAdapter Implementation

      #region private

      /// <summary>
      /// Calculates the rectangle for printing.
      /// </summary>
      /// <param name="contentDocument">the clientcontentdocument</param>
      /// <param name="clientSize">the size of the client area</param>
      /// <param name="rotate">the return value: orientation of the chart (portrait | landscape)</param>
      /// <returns>the position and size of the diagram for printing</returns>
      private Rectangle GetPrintRect( IClientContentDocument contentDocument, ref SizeF clientSize, out bool rotate )
      {
         // calculate the rectangle for one page
         SizeF areaSize = new SizeF();

         // rotate defaults to false and is set on every path below.
         rotate = false;
         // A size handed in through the documentation attributes overrides the client size the
         // caller passed, and is written back through the ref parameter.
         if ( contentDocument.DocumentationAttributes.Exists( "ImageFragmentSize" ) == true )
         {
            // use print area to display 
            IDocumentationAttribute attr = contentDocument.DocumentationAttributes[ "ImageFragmentSize" ];
            if ( attr.Value is SizeF )
            {
               clientSize = ( SizeF )attr.Value;
            }
         }

         // The print area and the chart page are compared by shape; when they differ, width and
         // height are swapped and rotate is set. For a 800 by 600 area and a 400 by 500 page the
         // result is 600 by 800 with rotate true.
         if ( clientSize.Width > clientSize.Height )
         {
            // The area is landscaped
            if ( LogObject.PageWidth > LogObject.PageHeight )
            {
               areaSize.Width = clientSize.Width;
               areaSize.Height = clientSize.Height;
               rotate = false;
            }
            else
            {
               //bottom up
               areaSize.Width = clientSize.Height;
               areaSize.Height = clientSize.Width;
               rotate = true;
            }
         }
         else
         {
            // A square area falls into this branch, and a square page fails the less-than test, so
            // that case is also rotated.
            if ( LogObject.PageWidth < LogObject.PageHeight )
            {
               areaSize.Width = clientSize.Width;
               areaSize.Height = clientSize.Height;
               rotate = false;
            }
            else
            {
               //bottom up
               areaSize.Width = clientSize.Height;
               areaSize.Height = clientSize.Width;
               rotate = true;
            }
         }

         // build rectangle
         return new Rectangle( 0, 0, ( int )areaSize.Width, ( int )areaSize.Height );
      }

      /// <summary>
      /// Sets the neighbour fragments of one image fragment.
      /// </summary>
      /// <param name="x">x-coordinate of the current page</param>
      /// <param name="y">y-coordinate of the current page</param>
      /// <param name="pageNumber">the current pagenumber</param>
      /// <param name="imageFragment">the container object for a printable diagramm fragment</param>
      /// <param name="rotate">the orientation of the diagram fragment ( landscape | portrait)</param>
      private void SetFragmentNeighbours( int x, int y, int pageNumber, ref ImageFragment imageFragment, bool rotate )
      {
         // Fragments are numbered from 1; a neighbour number of 0 means no neighbour on that side.
         imageFragment.Number = ( pageNumber );
         int col = x + 1;
         int row;

         // In rotated output the chart's columns run down the sheet and its rows run across from
         // bottom to top, so previous and next column become top and bottom, and rows become left
         // and right.
         if ( rotate == true )
         {
          	// print left to right, bottom up
         	row = LogObject.Rows - y;

            // Rotated, with 3 columns and 2 rows: x 1, y 0 and page 2 give column 2 and row 2, so
            // top is 1, bottom 3, left 0 and right −1 is not used because row equals Rows and
            // gives 0.
            if ( col > 1 )
            {
               imageFragment.FragmentNumberTop = ( pageNumber - 1 );
            }
            else
            {
               imageFragment.FragmentNumberTop = ( 0 );
            }
            if ( col < LogObject.Columns )
            {
               imageFragment.FragmentNumberBottom = ( pageNumber + 1 );
            }
            else
            {
               imageFragment.FragmentNumberBottom = ( 0 );
            }
            // Counting rows from the bottom means a larger page number lies further left and a
            // smaller one further right.
            if ( row > 1 )
            {
               imageFragment.FragmentNumberLeft = ( pageNumber + LogObject.Columns );
            }
            else
            {
               imageFragment.FragmentNumberLeft = ( 0 );
            }
            if ( row < LogObject.Rows )
            {
               imageFragment.FragmentNumberRight = ( pageNumber - LogObject.Columns );
            }
            else
            {
               imageFragment.FragmentNumberRight = ( 0 );
            }
         }
         else
         {
          	// normal printing ( top-down )
            col = x + 1;
            // Unrotated, with 3 columns and 2 rows, page 2 at x 1, y 0 sits in column 2 of row 1:
            // top 0, bottom 5, left 1, right 3.
            row = y + 1;

            // A neighbour above or below is one full row of pages away, so the step is Columns.
            if ( row > 1 )
            {
               imageFragment.FragmentNumberTop = ( pageNumber - LogObject.Columns );
            }
            else
            {
               imageFragment.FragmentNumberTop = ( 0 );
            }
            if ( row < LogObject.Rows )
            {
               imageFragment.FragmentNumberBottom = ( pageNumber + LogObject.Columns );
            }
            else
            {
               imageFragment.FragmentNumberBottom = ( 0 );
            }
            // A neighbour left or right is the adjacent page number in the same row.
            if ( col > 1 )
            {
               imageFragment.FragmentNumberLeft = ( pageNumber - 1 );
            }
            else
            {
               imageFragment.FragmentNumberLeft = ( 0 );
            }
            if ( col < LogObject.Columns )
            {
               imageFragment.FragmentNumberRight = ( pageNumber + 1 );
            }
            else
            {
               imageFragment.FragmentNumberRight = ( 0 );
            }
         }
      }

      /// <summary>
      /// Print a chart.
      /// </summary>
      /// <param name="command">the chart command</param>
      /// <returns>returns either success, failure, ignore or another unexpected state.</returns>    
      private CommandResult PrintChart( ICommand command )
      {
         // set the needed information, so the documentation service knows how to print the object
         DocumentationObjectParameter parameter = new DocumentationObjectParameter();
         // The documentation service is told to print the logic object and to ask this editor for
         // content, since the editor is given as the service provider.
         parameter.DocumentationObject = LogObject;
         MultiLanguageString mlsDataFlow = new MultiLanguageString( "DataFlowPrinting", typeof( CfcEditor ) );
         // The localized text is used as a format string whose placeholder receives the current
         // caption.
         parameter.DocumentationObjectName = String.Format( mlsDataFlow.ToString(), m_Caption );
         parameter.DocumentationServiceProvider = this;
         // Only page numbers and header and footer are offered as options for this printout.
         parameter.SupportedDocumentationOptions = DocumentationOption.PageNumbers | DocumentationOption.HeaderAndFooter;

         // The command result carries the parameter object; the caller still sets the return code
         // to Ok afterwards.
         return new CommandResult( CommandReturnCodes.Ok, parameter );
      }

      /// <summary>
      /// Draws a chart fragment to a graphics object.
      /// </summary>
      /// <param name="graphics">the graphics object</param>
      /// <param name="pageNumber">the requested pagenumber</param>
      /// <param name="graphicsRect">the rectangle of the graphics object</param>
      /// <param name="rotate">the orientation</param>
      private void DrawToBitmap( Graphics graphics, int pageNumber, Rectangle graphicsRect, bool rotate )
      {
         // Prepare the GDI+ Object context: 
         // position the graphics context
         float zoom = 1.0f;
         // Page numbers reaching here are 1 based while GetPageRect is 0 based, hence the
         // subtraction.
         Rectangle imagePage = GetPageRect( pageNumber - 1 );

         // Pixel units make the scale factors below map chart units directly onto device pixels.
         graphics.PageUnit = GraphicsUnit.Pixel;
         // Rotated pages are fitted with the page height against the target width and the page
         // width against the target height.
         if ( rotate == true )
         {
            // The page should be rotated by 270 degrees for printing:
            float scaleX = ( ( float )graphicsRect.Width / ( float )imagePage.Height );
            float scaleY = ( ( float )graphicsRect.Height / ( float )imagePage.Width );
            // The smaller factor is used on both axes so the page keeps its aspect ratio and fits
            // in both directions.
            if ( scaleX > scaleY )
            {
               scaleX = scaleY;
            }
            // Scaling is uniform on both axes, using the factor chosen above.
            graphics.ScaleTransform( scaleX, scaleX );
            // With the default prepend order, a chart point is rotated first, then translated,
            // then scaled; rotating by 270 degrees maps (x, y) to (y, −x), and this shift then
            // places the page in the range 0 to height by 0 to width.
            graphics.TranslateTransform( ( float )( -imagePage.Y ), ( float )( imagePage.X + imagePage.Width ) );
            // The rotation is applied first to each point, as explained above, even though it is
            // set last.
            graphics.RotateTransform( PortraitRotation );
            zoom = scaleX;
         }
         else
         {
            // Example: a 1000 by 700 target and a 500 by 400 page give 2.0 and 1.75, and 1.75 is
            // used on both axes.
            float scaleX = ( ( float )graphicsRect.Width / ( float )imagePage.Width );
            float scaleY = ( ( float )graphicsRect.Height / ( float )imagePage.Height );
            if ( scaleX > scaleY )
            {
               scaleX = scaleY;
            }
            graphics.ScaleTransform( scaleX, scaleX );
            // Moves the page's top left corner to the origin before scaling.
            graphics.TranslateTransform( -imagePage.X, -imagePage.Y );
            // zoom keeps the chosen scale so the linear font scale formula below can use it; it
            // starts at 1.0 only as a placeholder.
            zoom = scaleX;
         }
         // remove font scale bug with font scaling > 0.5
         float fontScale = PrintFontScaleCorrectionPitch * zoom + PrintFontScaleCorrectionYAxis;

         // The clip is saved before it is narrowed to the page, and restored after drawing.
         RectangleF rectBounds = graphics.ClipBounds;
         // The editor needs a clipping area for printing.  The actual page area is used as clipping area
         graphics.SetClip( imagePage );

         // The fill uses the editor's background color and covers a 20 unit band around the page
         // as well.
         Brush backgroundBrush = new SolidBrush( this.BackColor );
         // make the area around the actual page white
         graphics.FillRectangle( backgroundBrush, imagePage.X - 20, imagePage.Y - 20,
            imagePage.Width + 40, imagePage.Height + 40 );

         // create paint args to use the editor draw method.
         PaintEventArgs paintArgs = new PaintEventArgs( graphics, new Rectangle( 0, 0, imagePage.Width, imagePage.Height ) );

         // draw the editor EXACTLY with the similar renderer as the editor does on PaintControl!
         DrawImage( paintArgs, fontScale, false );

         // A black frame is drawn on the page edge after the content so the content cannot cover
         // it.
         graphics.DrawRectangle( Pens.Black, imagePage.X, imagePage.Y, imagePage.Width - 1, imagePage.Height - 2 );

         // With the original clip back, the strips to the right of and below the page are filled
         // with background, which hides content from neighbouring pages that the scaled target
         // would otherwise show.
         graphics.SetClip( rectBounds );
         graphics.FillRectangle( backgroundBrush, imagePage.Right, imagePage.Y, 400, imagePage.Height + 400 );
         graphics.FillRectangle( backgroundBrush, imagePage.X, imagePage.Bottom, imagePage.Width + 400, imagePage.Height );
         backgroundBrush.Dispose();
      }

      /// <summary>
      /// prints Margin Overflow pages
      /// </summary>
      /// <param name="caption">title</param>
      /// <param name="contentDocument">the object containing the content</param>
      /// <param name="eventLogger">the reporting object</param>
      /// <param name="width">the available width</param>
      private void PrintOverflowMargins( string caption, IClientContentDocument contentDocument, IDocumentationEventLogger eventLogger, float width )
      {
         ClientSubsection section;

         // index runs row by row over all pages, so it equals row × Columns + column and matches
         // the kernel's page numbering.
         int index = 0;
         for ( int row = 0; row < LogObject.Rows; row++ )
         {
            for ( int column = 0; column < LogObject.Columns; column++ )
           {
              // Overflow entries are asked for separately for the left and right margin of each
              // page.
              List<CfcGlobals.MarginOverflowEntry> marginLeft =
                  Editor.GetMarginOverflowEntries( CfcGlobals.MarginPosition.Left, index );
              List<CfcGlobals.MarginOverflowEntry> marginRight =
                  Editor.GetMarginOverflowEntries( CfcGlobals.MarginPosition.Right, index );
              // Pages with no overflow on either margin produce no output.
              if ( marginLeft.Count > 0 || marginRight.Count > 0 )
              {
                  MultiLanguageString strHeader ;
                  // The header receives the 1 based page number.
                  object[] parameter = new object[] { index + 1 };
                  if ( marginLeft.Count > 0 )
                  {
                    strHeader = new MultiLanguageString( "PrintHeaderLeftOverflowPage", typeof( CfcEditor ), parameter );
                    // Each margin table starts on a new page and under its own subsection carrying
                    // the caption.
                    ESPPrintManagerBase.PageBreak( contentDocument );
                    section = new ClientSubsection( caption );
                    contentDocument.AddClientContentItem( section );
                    GetMarginPrintContent( strHeader, contentDocument, eventLogger, width, marginLeft );
                 }
                 if ( marginRight.Count > 0 )
                 {
                    strHeader = new MultiLanguageString( "PrintHeaderRightOverflowPage", typeof( CfcEditor ), parameter );
                    ESPPrintManagerBase.PageBreak( contentDocument );
                    section = new ClientSubsection( caption );
                    contentDocument.AddClientContentItem( section );
                    GetMarginPrintContent( strHeader, contentDocument, eventLogger, width, marginRight );
                 }
              }
              // The index advances for every page, whether or not it produced output.
              index++;
           }
        }
      }
 
      /// <summary>
      /// This method generates the overflow margin entries printout.
      /// </summary>
      /// <param name="strTitle">the name of the printed object.</param>
      /// <param name="contentDocument">the object containing the content</param>
      /// <param name="eventLogger">the reporting object</param>
      /// <param name="width">the available width</param>
      /// <param name="entries">the entry list</param>
      /// <returns>true if all succeeded, false otherwise.</returns>
      public bool GetMarginPrintContent( MultiLanguageString strTitle, IClientContentDocument contentDocument, IDocumentationEventLogger eventLogger, float width, List<CfcGlobals.MarginOverflowEntry> entries )
      {
         // Column titles are localized once and reused for every column pair.
         MultiLanguageString mlsConnectorNumber = new MultiLanguageString( "ConnectorNumber", typeof( CfcEditor ) );
         MultiLanguageString mlsConnectorText = new MultiLanguageString( "ConnectorText", typeof( CfcEditor ) );

         //create the table and set the headings
         SingleFragmentTable table = new SingleFragmentTable( strTitle.ToString() );
         // Optimal layout lets the table engine size the columns within the minimum widths set
         // below.
         table.IntendedLayout = TableLayout.Optimal;
         
         // count = number of column pairs, depending on the available width
         int count = ( int )( width / 48.0f );
         // 48 is the sum of the two minimum column widths set below, 8 and 40; a width of 200
         // gives 4 pairs, capped to the number of entries, so 3 entries give 3 pairs.
         if ( count > entries.Count )
         {
            count = entries.Count;
         }

         LeafColumnDescription column;
         // Each pair holds the connector column followed by its text column, so the table has
         // twice as many columns as pairs.
         for ( int i = 0; i < count; i++ )
         {
            column = new LeafColumnDescription();
            column.MinimumWidth = 8;
            column.Title = mlsConnectorNumber.ToString();
            table.AddRootColumn( column );
            column = new LeafColumnDescription();
            column.MinimumWidth = 40;
            column.Title = mlsConnectorText.ToString();
            table.AddRootColumn( column );
         }

         //transfer the types and objects
         for ( int j = 0; j < entries.Count; )
         {
            // Entries are laid out row by row, one entry per column pair: 7 entries with 3 pairs
            // give rows holding 3, 3 and 1 entries.
            LeafRow row = new LeafRow();
            row.Cells = new List<Cell>();
            
            // j advances inside the inner loop, so the outer loop ends once every entry has been
            // placed.
            for ( int i = 0; i < count && j < entries.Count; i++ )
            {
               CfcGlobals.MarginOverflowEntry entry = entries[ j++ ];
               TextCell cell = new TextCell();
               SimpleText simpleText = new SimpleText();
               simpleText.SimpleTextLines = new String[ 1 ];
               // The first cell shows the connector text under the connector number title.
               simpleText.SimpleTextLines[ 0 ] = entry.ConnectorText;
               cell.Text = simpleText;
               row.Cells.Add( cell );
               cell = new TextCell();
               simpleText = new SimpleText();
               simpleText.SimpleTextLines = new String[ 1 ];
               // The second cell shows the entry's first margin text.
               simpleText.SimpleTextLines[ 0 ] = entry.MarginText1;
               cell.Text = simpleText;
               row.Cells.Add( cell );
            }

            // A short last row simply has fewer cells than the table has columns.
            table.AddRow( row );
         }

         // The table is appended after the page break and subsection added by
         // PrintOverflowMargins.
         contentDocument.AddClientContentItem( table );

         // The result is true on every path through the method.
         return ( true );
      }

      #endregion //private


      /// <summary>
      /// A command was send - is this command handled by this editor?
      /// </summary>
      /// <param name="command">the command object</param>
      /// <returns>a bool indicator</returns>
      public override bool IsResponsible( ICommand command )
      {
         // A null command is never claimed.
         if ( command != null )
         {
            // Partition navigation is always claimed, since ExecuteCommand handles it locally.
            switch ( command.CommandID )
            {
               // Desired commands
               case "FunctionCharts.NextPartition":
               case "FunctionCharts.PreviousPartition":
                  return ( true );

               // Generic commands
               case "Application.EditObject":
                  // EditObject is claimed only when the command names no required, preferred or
                  // excluded editor; this stops the commands built in ExecuteCommand, which carry
                  // such arguments, from being routed back to this method.
                  return ( command.Arguments?[ "RequiredEditor" ] == null
                           && command.Arguments?[ "PreferredEditor" ] == null
                           && command.Arguments?[ "ExcludedEditor" ] == null );
            }

            // Editor-specific commands
            foreach ( var entry in EsConstants.WiringEditorCommands )
            {
               // Any command listed in the shared wiring editor command table is also claimed,
               // with a linear search.
               if ( command.CommandID == entry.Command )
               {
                  return ( true );
               }
            }
         }

         // Commands not matched above are left to other targets.
         return ( false );
      }

      /// <summary>
      /// Is called establish the state of the different commands in the UI.
      /// </summary>
      /// <param name="command">the command which should be checked.</param>
      /// <param name="updateUI">the class of the UI, which should be updated.</param>
      /// <returns>true if the command is handled.</returns>
      public override bool UpdateCommandUI( ICommand command, ICommandUIUpdate updateUI )
      {
         // Stays false for commands without a case, which tells the caller the state was not set
         // here.
         bool retVal = false;

         switch ( command.CommandID )
         {
            // Margin mode can be cycled only when the globals allow it, and shows checked in every
            // mode except the one without margins.
            case "FunctionCharts.MarginMode":
               // Set up this command to switch the margin style
               updateUI.Enabled = CfcGlobals.CanModifyMarginMode();
               updateUI.Checked = LogObject.MarginMode != CfcGlobals.MarginMode.WithoutMargins;
               retVal = true;
               break;

            case "FunctionCharts.ShowUnits":
               // Set up this command to show units in the printing and/or visual display of the function chart
               updateUI.Enabled = true;
               updateUI.Checked = Settings.Options.Contains( "ShowUnits" );
               retVal = true;
               break;

            case "FunctionCharts.ShowParameterComments":
               // Set up this command to show parameter comments in the printing and/or visual display of the function chart
               updateUI.Enabled = true;
               updateUI.Checked = Settings.Options.Contains( "ShowParameterComments" );
               retVal = true;
               break;

            case "FunctionCharts.ShowTaskNames":
               // Set up this command to show task names in the printing and/or visual display of the chart
               updateUI.Enabled = true;
               updateUI.Checked = Settings.Options.Contains( "ShowTaskNames" );
               retVal = true;
               break;

            case "FunctionCharts.HighlightDataFlow":
               updateUI.Enabled = true;
               updateUI.Checked = Editor.HighlightDataFlow;
               retVal = true;
               break;

            case "FunctionCharts.ShowPage":
                  // This is page visibility
                  updateUI.Enabled = ( LogObject.MarginMode == CfcGlobals.MarginMode.WithoutMargins );
                  // Page borders can be toggled only in the mode without margins, but the checked
                  // state reflects the setting in every mode.
                  updateUI.Checked = Settings.DisplayPageBorder;
               retVal = true;
               break;

            case "FunctionCharts.ShowPageNumbers":
                  // This is page numbers
                  updateUI.Enabled = true;
                  updateUI.Checked = Settings.DisplayPageNumber;
               retVal = true;
               break;

            case "FunctionCharts.ShowGrid":
                  // This is displaying grid lines
                  updateUI.Enabled = true;
                  updateUI.Checked = Settings.DisplayGrid;
               retVal = true;
               break;

            // In the mode without margins the two-line style is always disabled; otherwise the
            // globals decide.
            case "FunctionCharts.TwoLineMargin":
                  // This is the margin style flag.
                  if ( LogObject.MarginMode == CfcGlobals.MarginMode.WithoutMargins )
                  {
                     // You cant change the style of the 2 line margin area in Fixed Page style.
                     updateUI.Enabled = false;
                  }
                  else
                  {
                     updateUI.Enabled = CfcGlobals.CanModifyTwoLineMargin();
                  }
                  updateUI.Checked = LogObject.TwoLineMargin;
               retVal = true;
               break;

            case "FunctionCharts.ShowRunSequence":
               updateUI.Enabled = true;
               updateUI.Checked = Settings.Options.Contains( "ShowRunSequence" );
               retVal = true;
               break;

            // Enabled only when the first command object's connector exposes a writable connection
            // property of the given name.
            case "FunctionCharts.Editor.ConnectToOperand":
               updateUI.Enabled = CanAddNewConnection( command, "FunctionCharts.NewConnectionToOperand" );
               retVal = true;
               break;

            case "FunctionCharts.Editor.ConnectToChart":
               updateUI.Enabled = CanAddNewConnection( command, "FunctionCharts.NewConnectionToChart" );
               // Chart connection has a graphical and a textual command; exactly one is visible,
               // depending on whether the connector supports textual connections.
               updateUI.Visible = updateUI.Enabled && !SupportsTextualConnections( command );
               retVal = true;
               break;

            case "FunctionCharts.Editor.ConnectToChartTextual":
               updateUI.Enabled = CanAddNewConnection( command, "FunctionCharts.NewConnectionToChart" );
               updateUI.Visible = updateUI.Enabled && SupportsTextualConnections( command );
               retVal = true;
               break;

            case "FunctionCharts.AddNewTextBlock":
               // Whether a text block or chart can be added is decided by the diagram logic
               // object.
               updateUI.Enabled = LogObject.CanAddObject( WiringEditorObjectType.TextBlock );
               retVal = true;
               break;

            case "FunctionCharts.InsertTextBlock":
               updateUI.Enabled = LogObject.CanAddObject( WiringEditorObjectType.TextBlock );
               // Checked while the kernel's insert mode for text blocks is on, which
               // ExecuteCommand toggles.
               updateUI.Checked = Editor.InsertText;
               retVal = true;
               break;

            case "FunctionCharts.InsertChart":
               updateUI.Enabled = LogObject.CanAddObject( WiringEditorObjectType.Chart );
               updateUI.Checked = Editor.InsertChart;
               retVal = true;
               break;

            case "FunctionCharts.AddSubChart":
               updateUI.Enabled = LogObject.CanAddObject( WiringEditorObjectType.Chart );
               retVal = true;
               break;

            case "FunctionCharts.ArrangeObjects":
               // Arranging needs at least one child object on the diagram.
               updateUI.Enabled = LogObject.HasChildren();
               updateUI.Checked = false;
               retVal = true;
               break;

            case "Application.SelectAll":
               updateUI.Enabled = m_Editor.CanSelectAll();
               updateUI.Checked = false;
               retVal = true;
               break;

            case "Application.ZoomIn":
               // Percent is truncated: 1.995 gives 199 and stays enabled, 2.0 gives 200 and
               // disables zoom in.
               updateUI.Enabled = (int)(m_Editor.GetZoom() * 100.0f) < 200;
               retVal = true;
               break;

            case "Application.ZoomOut":
               // Percent is rounded here: 0.104 gives 10.9, truncated to 10, so zoom out is
               // disabled; 0.106 gives 11 and is enabled.
               updateUI.Enabled = (int)(m_Editor.GetZoom() * 100.0f + 0.5f) > 10;
               retVal = true;
               break;

            case "Application.ZoomFactor":
            {
               updateUI.Enabled = true;
               retVal = true;
               break;
            }

            case "FunctionCharts.ZoomSelection":
               // Zooming to the selection needs more than one selected object.
               updateUI.Enabled = LocalSelectionProvider.Count > 1;
               retVal = true;
               break;
            
            case "Application.ZoomFitToScreen":
               updateUI.Enabled = true;
               retVal = true;
               break;

            // The three combo boxes are bound to the toolbar property container by property name,
            // which equals the command id.
            case "FunctionCharts.ZoomComboBox":
            case "FunctionCharts.TaskComboBox":
            case "FunctionCharts.PartitionComboBox":
               // Only update targets that accept data binding can host these combo boxes; others
               // leave the command unclaimed.
               ICommandUIUpdateData updateData = updateUI as ICommandUIUpdateData;
               if ( updateData != null )
               {
                  updateData.PropertyContainer = m_ToolBarProperties;
                  updateData.PropertyName = command.CommandID;
                  retVal = true;
               }
               break;

            case "FunctionCharts.Paste":
               updateUI.Enabled = true;
               retVal = true;
               break;

            case "Common.Paste":
               // The paste state is computed by the same method that executes paste, called in
               // update mode.
               if ( HandlePasteCommand( command, updateUI ).ReturnCode == CommandReturnCodes.Ok)
               {
                  retVal = true;
               }
               break;

            // Desired commands
            case "Common.DocumentSelectionRequest":
               updateUI.Enabled = true;
               retVal = true;
               break;

            case "FunctionCharts.NextPartition":
            case "FunctionCharts.PreviousPartition":
               updateUI.Enabled = true;
               retVal = true;
               break;

            case "FunctionCharts.OpenSecondEditor":
               updateUI.Enabled = true;
               retVal = true;
               break;

            case "Application.CreateNewObject":
               updateUI.Enabled = true;
               retVal = true;
               break;

            case "FunctionCharts.ToolbarAddPartition":

               // Without a current partition the partition commands stay unclaimed.
               if ( m_CurrentPartition == null )
               {
                  break;
               }
               {
                  // The state comes from asking the command processor about an AddPartition
                  // command on the current partition, so the toolbar follows that command's own
                  // rules.
                  var updateCommand = CommandProcessor.CreateCommand( "FunctionCharts.AddPartition", 1, 0 );
                  updateCommand.CommandObjects.Add( m_CurrentPartition );
                  CommandProcessor.UpdateUI( updateUI, updateCommand );
                  retVal = true;
               }
               break;

            case "FunctionCharts.ToolbarDeletePartition":
               if ( m_CurrentPartition == null )
               {
                  break;
               }
               {
                  // Deleting is reported as the generic navigation delete command would report it
                  // for the current partition.
                  var updateCommand = CommandProcessor.CreateCommand( "Application.NavigationDelete", 1, 0 );
                  updateCommand.CommandObjects.Add( m_CurrentPartition );
                  CommandProcessor.UpdateUI( updateUI, updateCommand );
                  retVal = true;
               }
               break;

            case "Application.EditObject":
               updateUI.Enabled = true;
               retVal = true;
               break;

         }

         // Returns whether any case above set the UI state.
         return ( retVal );
      }


      /// <summary>
      /// Should execute the given command.
      /// </summary>
      /// <param name="command">the executed command</param>
      /// <returns>the result</returns>
      public override CommandResult ExecuteCommand( ICommand command )
      {
         // The cursor shown before the command is kept so the finally block can restore it, even
         // if a command throws.
         var saveCursor = GetCursor();
         // The wait cursor stays until the finally block.
         SetCursor( EsCursors.Wait );
         try
         {
            // Commands with no case return Ignored.
            CommandResult retVal = new CommandResult( CommandReturnCodes.Ignored );

            switch ( command.CommandID )
            {
               // Each execution advances one step in the cycle: with margins, then floating
               // margins, then without margins, then back to with margins.
               case "FunctionCharts.MarginMode":
                  // switch to the next margin mode
                  switch ( LogObject.MarginMode )
                  {
                     // SetMarginMode maps Modern to floating margins, FixedPage to no margins and
                     // TwoLinesPerPage to the mode with margins.
                     case CfcGlobals.MarginMode.WithMargins:
                        SetMarginMode( MarginMode.Modern );
                        break;
                     case CfcGlobals.MarginMode.FloatingMargins:
                        SetMarginMode( MarginMode.FixedPage );
                        break;
                     case CfcGlobals.MarginMode.WithoutMargins:
                        SetMarginMode( MarginMode.TwoLinesPerPage );
                        break;
                  }
                  retVal.ReturnCode = CommandReturnCodes.Ok;
                  break;
               case "FunctionCharts.ShowPageNumbers":
                  // Setting the display flags triggers the settings change event, which pushes the
                  // new value to the kernel.
                  m_Settings.DisplayPageNumber = !m_Settings.DisplayPageNumber;
                  retVal.ReturnCode = CommandReturnCodes.Ok;
                  break;

               case "FunctionCharts.ShowPage":
                  m_Settings.DisplayPageBorder = !m_Settings.DisplayPageBorder;
                  retVal.ReturnCode = CommandReturnCodes.Ok;
                  break;

               case "FunctionCharts.ShowGrid":
                  m_Settings.DisplayGrid = !m_Settings.DisplayGrid;
                  retVal.ReturnCode = CommandReturnCodes.Ok;
                  break;

               case "FunctionCharts.ShowUnits":
                  Settings.ToggleShowUnits();

                  retVal.ReturnCode = CommandReturnCodes.Ok;
                  break;

               case "FunctionCharts.ShowParameterComments":
                  Settings.ToggleShowParameterComments();

                  retVal.ReturnCode = CommandReturnCodes.Ok;
                  break;

               case "FunctionCharts.ShowTaskNames":
                  Settings.ToggleShowTaskNames();

                  retVal.ReturnCode = CommandReturnCodes.Ok;
                  break;

               case "FunctionCharts.HighlightDataFlow":
                  ToggleHighlightDataFlow();
                  retVal.ReturnCode = CommandReturnCodes.Ok;
                  break;
               case "FunctionCharts.TwoLineMargin":
                  // The two-line flag lives on the diagram object, not in the editor settings.
                  LogObject.TwoLineMargin = !LogObject.TwoLineMargin;
                  retVal.ReturnCode = CommandReturnCodes.Ok;
                  break;

               case "FunctionCharts.ShowRunSequence":
                  Settings.ToggleShowRunSequence();
                  retVal.ReturnCode = CommandReturnCodes.Ok;
                  break;

               case "Application.ZoomIn":
               {
                  // Each zoom in divides by 0.9, so 1.0 becomes about 1.111, and a zoom out then
                  // returns to 1.0.
                  float zoomValue = m_Editor.GetZoom() / 0.9f;
                  SetZoom( zoomValue );
                  retVal.ReturnCode = CommandReturnCodes.Ok;
                  break;
               }

               case "Application.ZoomOut":
               {
                  // Each zoom out multiplies by 0.9, so 1.0 becomes 0.9 and then 0.81.
                  float zoomValue = m_Editor.GetZoom() * 0.9f;
                  SetZoom( zoomValue );
                  retVal.ReturnCode = CommandReturnCodes.Ok;
                  break;
               }

               case "FunctionCharts.ZoomSelection":
               {
                  // Fit modes are stored in the settings by SetZoom, so they survive a diagram
                  // switch that has no saved state.
                  SetZoom( FitZoomMode.Selection );
                  retVal.ReturnCode = CommandReturnCodes.Ok;
                  break;
               }

               case "Application.ZoomFitToScreen":
               {
                  SetZoom( FitZoomMode.Screen );
                  retVal.ReturnCode = CommandReturnCodes.Ok;
                  break;
               }

               case "Common.Paste":
                  // A null update object makes HandlePasteCommand actually paste.
                  retVal = HandlePasteCommand( command, null );
                  break;

               case "FunctionCharts.Paste":
                  // Sent by Connect during drag and drop; moves existing connections onto the
                  // target connector.
                  retVal = MoveConnection( command );
                  break;

               case "FunctionCharts.Editor.ToggleTestMode":
                  // Objects that are not ELConnector are skipped, yet the command still reports
                  // Ok.
                  if ( command.CommandObjects.Count > 0 )
                  {
                     var connector = command.CommandObjects[ 0 ] as ELConnector;
                     if ( connector != null )
                     {
                        connector.ExecuteToggleTestMode();
                     }
                  }
                  retVal.ReturnCode = CommandReturnCodes.Ok;
                  break;

               case "FunctionCharts.Editor.ConnectToOperand":
                  // Failure is reported only when AddNewConnection returns false, which happens on
                  // the drag path with a missing or unknown drag position.
                  if ( AddNewConnection( command, "FunctionCharts.NewConnectionToOperand" ) == true )
                  {
                     retVal.ReturnCode = CommandReturnCodes.Ok;
                  }
                  else
                  {
                     retVal.ReturnCode = CommandReturnCodes.ExecutionFailed;
                  }
                  break;

               case "FunctionCharts.Editor.ConnectToChart":
               case "FunctionCharts.Editor.ConnectToChartTextual":
                  // The graphical and textual chart connection commands run the same code with the
                  // same property name.
                  if ( AddNewConnection( command, "FunctionCharts.NewConnectionToChart" ) == true )
                  {
                     retVal.ReturnCode = CommandReturnCodes.Ok;
                  }
                  else
                  {
                     retVal.ReturnCode = CommandReturnCodes.ExecutionFailed;
                  }
                  break;

               case "FunctionCharts.AddNewTextBlock":
                  // Location and size come from the command arguments or the last context menu
                  // position; see AddNewObject.
                  retVal.ReturnCode = AddNewObject( command, WiringEditorObjectType.TextBlock );
                  break;

               case "FunctionCharts.AddSubChart":
                  retVal.ReturnCode = AddNewObject( command, WiringEditorObjectType.Chart );
                  break;

               case "FunctionCharts.InsertTextBlock":
                  // Insert modes toggle, and the cursor to restore is switched to the mode's
                  // cursor so the finally block shows it after this command.
                  Editor.InsertText = !Editor.InsertText;
                  if ( Editor.InsertText == true )
                  {
                     // saveCursor is reassigned here so the finally block shows the insert cursor
                     // instead of the cursor from before the command.
                     saveCursor = EsCursors.InsertText;
                  }
                  else
                  {
                     saveCursor = EsCursors.Arrow;
                  }
                  retVal.ReturnCode = CommandReturnCodes.Ok;
                  break;

               case "FunctionCharts.InsertChart":
                  Editor.InsertChart = !Editor.InsertChart;
                  if ( Editor.InsertChart == true )
                  {
                     saveCursor = EsCursors.InsertChart;
                  }
                  else
                  {
                     saveCursor = EsCursors.Arrow;
                  }
                  retVal.ReturnCode = CommandReturnCodes.Ok;
                  break;

               case "FunctionCharts.ArrangeObjects":
                  // A failed arrange leaves the result at Ignored.
                  if ( ArrangeObjects() == false )
                  {
                     break;
                  }
                  retVal.ReturnCode = CommandReturnCodes.Ok;
                  break;

               case "Application.SelectAll":
                  // Ignored is returned when the kernel reports it selected nothing.
                  if ( m_Editor.SelectAll() == false )
                  {
                     break;
                  }
                  retVal.ReturnCode = CommandReturnCodes.Ok;
                  break;

               case "FunctionCharts.Editor.Connect":
                  // OuterConnect reports no result, so this command always returns Ok.
                  OuterConnect( command );
                  retVal.ReturnCode = CommandReturnCodes.Ok;
                  break;

               case "Common.DocumentSelectionRequest":
                  // PrintChart already returns Ok; the code is set again here.
                  retVal = PrintChart( command );
                  retVal.ReturnCode = CommandReturnCodes.Ok;
                  break;

               case "Application.CreateNewObject":
               {
                  // Creating a new object is delegated to the generic add-chart command on the
                  // diagram's selection object.
                  var baseCommand = CommandProcessor.CreateCommand( "FunctionCharts.AddNewChart", 1, 0 );
                  baseCommand.CommandObjects.Add( LogObject.GetSelectionObject() );
                  retVal = CommandProcessor.SendCommand( baseCommand ).CommandResult;
                  break;
               }

               case "FunctionCharts.ToolbarAddPartition":
               {
                  // The new partition is requested on the diagram logic object, while the toolbar
                  // state was computed on the current partition.
                  var updateCommand = CommandProcessor.CreateCommand( "FunctionCharts.AddPartition", 1, 0 );
                  updateCommand.CommandObjects.Add( LogObject );
                  retVal = CommandProcessor.SendCommand( updateCommand ).CommandResult;
                  if ( retVal.ReturnCode != CommandReturnCodes.Ok )
                  {
                     break;
                  }
                  // The new diagram is taken from the command's return value; if none can be
                  // resolved the editor stays on the current diagram.
                  var newDiagram = Tools.GetService<IWiringEditorDiagram>( retVal.ReturnValue );
                  if ( newDiagram == null )
                  {
                     break;
                  }
                  // The editor moves to the partition that was just created.
                  SwitchDiagram( newDiagram );
               }
               break;

               case "FunctionCharts.ToolbarDeletePartition":
                  if ( m_CurrentPartition == null )
                  {
                     break;
                  }
                  {
                     // The delete result is returned as is; leaving a deleted diagram is handled
                     // by the deletion event.
                     var deleteCommand = CommandProcessor.CreateCommand( "Application.NavigationDelete", 1, 0 );
                     deleteCommand.CommandObjects.Add( m_CurrentPartition );
                     retVal = CommandProcessor.SendCommand( deleteCommand ).CommandResult;
                  }
                  break;

               case "FunctionCharts.NextPartition":
               {
                  // The loop stops before the last index, so the last partition has no next one;
                  // when the current partition is not found, nothing changes and the command still
                  // returns Ok.
                  for ( int i = 0; i < m_AllPartitions.Count - 1; i++ )
                  {
                     if ( m_AllPartitions[ i ].Equals( m_CurrentPartition ) )
                     {
                        var nextDiagram = Tools.GetService<IWiringEditorDiagram>( m_AllPartitions[ i + 1 ] );
                        SwitchDiagram( nextDiagram );
                        break;
                     }
                  }
               }
               retVal.ReturnCode = CommandReturnCodes.Ok;
               break;

               case "FunctionCharts.PreviousPartition":
               {
                  // Mirror of the next-partition loop: index 0 has no previous partition.
                  for ( int i = m_AllPartitions.Count - 1; i > 0; i-- )
                  {
                     if ( m_AllPartitions[ i ].Equals( m_CurrentPartition ) )
                     {
                        var nextDiagram = Tools.GetService<IWiringEditorDiagram>( m_AllPartitions[ i - 1 ] );
                        SwitchDiagram( nextDiagram );
                        break;
                     }
                  }
               }
               retVal.ReturnCode = CommandReturnCodes.Ok;
               break;

               case "FunctionCharts.OpenSecondEditor":
               {
                  // The new edit request excludes this editor instance, so another editor opens
                  // the same selection, and IsResponsible here declines it because of the excluded
                  // argument.
                  var editCommand = CommandProcessor.CreateCommand( "Application.EditObject", 1, 1 );
                  editCommand.CommandObjects.Add( LogObject.GetSelectionObject() );
                  editCommand.Arguments.Add( "ExcludedEditor", ParentEditor.EditorInstanceId );
                  retVal = CommandProcessor.SendCommand( editCommand ).CommandResult;
               }
               break;

               case "Application.EditObject":
               {
                  // The incoming request is re-sent with this editor as the preferred one,
                  // carrying over the open argument and view; the preferred argument keeps
                  // IsResponsible from claiming the re-sent command.
                  var editCommand = CommandProcessor.CreateCommand( "Application.EditObject", 1, 3 );
                  editCommand.CommandObjects.Add( command.CommandObjects[ 0 ] );
                  editCommand.Arguments.Add( "PreferredEditor", ParentEditor.EditorInstanceId );
                  editCommand.Arguments.Add( "OpenArgument", command.Arguments[ "OpenArgument" ] );
                  editCommand.Arguments.Add( "View", command.Arguments[ "View" ] );
                  retVal = CommandProcessor.SendCommand( editCommand ).CommandResult;
               }
               break;
            }

            // The toolbar is refreshed after every command that returns normally, including
            // ignored ones.
            ParentEditor.UpdateToolbar();
            return ( retVal );
         }
         finally
         {
            // Restores either the cursor from before the command or the insert mode cursor chosen
            // above.
            SetCursor( saveCursor );
         }
      }


      /// <summary>
      /// Gets the description of a specific menu command.
      /// </summary>
      /// <param name="command">ICommand with command name and target name </param>
      /// <param name="simpleDescription">The description of the command.</param>
      /// <param name="detailedDescription"> The detailed description for online help </param>
      /// <param name="tooltipText"> The tooltip for toolbar buttons </param>
      public override void GetDescription( ICommand command,
        ref MultiLanguageString simpleDescription,
        ref MultiLanguageString detailedDescription,
        ref MultiLanguageString tooltipText )
      {
         // With a null command the descriptions are left as passed in.
         if ( command != null )
         {
            switch ( command.CommandID )
            {
               // These four toggles keep whatever descriptions the caller passed in.
               case "FunctionCharts.ShowUnits":
               case "FunctionCharts.ShowParameterComments":
               case "FunctionCharts.ShowTaskNames":
               case "FunctionCharts.HighlightDataFlow":
                  break;

               case "FunctionCharts.MarginMode":
                  simpleDescription = new MultiLanguageString( "MarginMode", typeof( CfcEditor ) );
                  detailedDescription = new MultiLanguageString( "MarginModeDetailed", typeof( CfcEditor ) );
                  tooltipText = new MultiLanguageString( "TooltipMarginMode", typeof( CfcEditor ) );
                  break;

               case "FunctionCharts.ShowPageNumbers":
                  simpleDescription = new MultiLanguageString( "ShowPageNumbers", typeof( CfcEditor ) );
                  detailedDescription = new MultiLanguageString( "ShowPageNumbersDetailed", typeof( CfcEditor ) );
                  tooltipText = new MultiLanguageString( "TooltipShowPageNumbers", typeof( CfcEditor ) );
                  break;

               case "FunctionCharts.ShowPage":
                  simpleDescription = new MultiLanguageString( "ShowPage", typeof( CfcEditor ) );
                  detailedDescription = new MultiLanguageString( "ShowPageDetailed", typeof( CfcEditor ) );
                  tooltipText = new MultiLanguageString( "TooltipShowPage", typeof( CfcEditor ) );
                  break;

               case "FunctionCharts.ShowGrid":
                  simpleDescription = new MultiLanguageString( "ShowGrid", typeof( CfcEditor ) );
                  detailedDescription = new MultiLanguageString( "ShowGridDetailed", typeof( CfcEditor ) );
                  tooltipText = new MultiLanguageString( "TooltipGridPage", typeof( CfcEditor ) );
                  break;

               case "FunctionCharts.TwoLineMargin":

                  simpleDescription = new MultiLanguageString( "TwoLineMargin", typeof( CfcEditor ) );
                  detailedDescription = new MultiLanguageString( "TwoLineMarginDetailed", typeof( CfcEditor ) );
                  tooltipText = new MultiLanguageString( "TooltipTwoLineMargin", typeof( CfcEditor ) );
                  break;

               case "FunctionCharts.ShowRunSequence":
                  simpleDescription = new MultiLanguageString( "ShowRunSequence", typeof( CfcEditor ) );
                  detailedDescription = new MultiLanguageString( "ShowRunSequenceDetailed", typeof( CfcEditor ) );
                  tooltipText = new MultiLanguageString( "TooltipShowRunSequence", typeof( CfcEditor ) );
                  break;

               case "Application.ZoomIn":
                  simpleDescription = new MultiLanguageString( "ZoomIn", typeof( CfcEditor ) );
                  detailedDescription = new MultiLanguageString( "ZoomInDetailed", typeof( CfcEditor ) );
                  tooltipText = new MultiLanguageString( "TooltipZoomIn", typeof( CfcEditor ) );
                  break;

               case "Application.ZoomOut":
                  simpleDescription = new MultiLanguageString( "ZoomOut", typeof( CfcEditor ) );
                  detailedDescription = new MultiLanguageString( "ZoomOutDetailed", typeof( CfcEditor ) );
                  tooltipText = new MultiLanguageString( "TooltipZoomOut", typeof( CfcEditor ) );
                  break;

               case "FunctionCharts.ZoomSelection":
                  simpleDescription = new MultiLanguageString( "ZoomSelection", typeof( CfcEditor ) );
                  detailedDescription = new MultiLanguageString( "ZoomSelectionDetailed", typeof( CfcEditor ) );
                  tooltipText = new MultiLanguageString( "TooltipZoomSelection", typeof( CfcEditor ) );
                  break;

               case "Application.ZoomFitToScreen":
                  simpleDescription = new MultiLanguageString( "ZoomFitToScreen", typeof( CfcEditor ) );
                  detailedDescription = new MultiLanguageString( "ZoomFitToScreenDetailed", typeof( CfcEditor ) );
                  tooltipText = new MultiLanguageString( "TooltipZoomFitToScreen", typeof( CfcEditor ) );
                  break;

               case "FunctionCharts.Editor.Connect":
                  simpleDescription = new MultiLanguageString( "Connect", typeof( CfcEditor ) );
                  detailedDescription = new MultiLanguageString( "ConnectDetailed", typeof( CfcEditor ) );
                  tooltipText = new MultiLanguageString( "TooltipConnect", typeof( CfcEditor ) );
                  break;

               case "FunctionCharts.Paste":
                  simpleDescription = new MultiLanguageString( "MoveConnection", typeof( CfcEditor ) );
                  detailedDescription = new MultiLanguageString( "MoveConnectionDetailed", typeof( CfcEditor ) );
                  tooltipText = new MultiLanguageString( "TooltipMoveConnection", typeof( CfcEditor ) );
                  break;

               case "FunctionCharts.ArrangeObjects":
                  simpleDescription = new MultiLanguageString( "ArrangeObjects", typeof( CfcEditor ) );
                  detailedDescription = new MultiLanguageString( "ArrangeObjectsDetailed", typeof( CfcEditor ) );
                  tooltipText = new MultiLanguageString( "TooltipArrangeObjects", typeof( CfcEditor ) );
                  break;

               case "FunctionCharts.AddNewTextBlock":
                  simpleDescription = new MultiLanguageString( "AddNewTextBlock", typeof( CfcEditor ) );
                  detailedDescription = new MultiLanguageString( "AddNewTextBlockDetailed", typeof( CfcEditor ) );
                  tooltipText = new MultiLanguageString( "TooltipAddNewTextBlock", typeof( CfcEditor ) );
                  break;

               case "FunctionCharts.AddSubChart":
                  simpleDescription = new MultiLanguageString( "AddSubChart", typeof( CfcEditor ) );
                  detailedDescription = new MultiLanguageString( "AddSubChartDetailed", typeof( CfcEditor ) );
                  tooltipText = new MultiLanguageString( "TooltipAddSubChart", typeof( CfcEditor ) );
                  break;

               case "FunctionCharts.Editor.ConnectToOperand":
               case "FunctionCharts.Editor.ConnectToChart":
               case "FunctionCharts.Editor.ConnectToChartTextual":
                  simpleDescription = new MultiLanguageString( "AddNewConnection", typeof( CfcEditor ) );
                  detailedDescription = new MultiLanguageString( "AddNewConnectionDetailed", typeof( CfcEditor ) );
                  tooltipText = new MultiLanguageString( "TooltipAddNewConnection", typeof( CfcEditor ) );
                  break;

               case "FunctionCharts.ToolbarAddPartition":
                  simpleDescription = new MultiLanguageString( "AddPartition", typeof( CfcEditor ) );
                  detailedDescription = new MultiLanguageString( "AddPartitionDetailed", typeof( CfcEditor ) );
                  tooltipText = new MultiLanguageString( "TooltipAddPartition", typeof( CfcEditor ) );
                  break;

               case "FunctionCharts.ToolbarDeletePartition":
                  simpleDescription = new MultiLanguageString( "DeletePartition", typeof( CfcEditor ) );
                  detailedDescription = new MultiLanguageString( "DeletePartitionDetailed", typeof( CfcEditor ) );
                  tooltipText = new MultiLanguageString( "TooltipDeletePartition", typeof( CfcEditor ) );
                  break;

               // Commands without their own texts clear all three descriptions.
               default:
                  simpleDescription = null;
                  detailedDescription = null;
                  tooltipText = null;
                  break;
            }
         }
      }
      #endregion IWiringEditorAdapter Implementation

      private void ToggleHighlightDataFlow()
      {
         // Only flips the kernel flag; UpdateCommandUI reads it back for the checked state.
         Editor.HighlightDataFlow = !Editor.HighlightDataFlow;
      }

      private CommandReturnCodes AddNewObject( ICommand command, WiringEditorObjectType type )
      {
         Point location;
         Size size;
         int[] locationArray;

         // Location must be an int array of exactly two items; anything else falls back to the
         // last context menu position.
         object locationObject = command.Arguments[ "Location" ];
         locationArray = locationObject as int[];
         // Example: Location {120, 40} places the object at logic point 120, 40; a missing
         // argument uses the context menu point converted by the kernel.
         if ( locationArray == null || locationArray.Length != 2 )
         {
            // A negative X marks that no context menu position is pending, and the command is
            // ignored.
            if ( m_ContextMenuLocation.X < 0 )
            {
               return ( CommandReturnCodes.Ignored );
            }
            // The stored position is in control coordinates and is converted to logic coordinates
            // by the kernel.
            location = Editor.GetLogicLocation( m_ContextMenuLocation );
            // The position is consumed, so a second command without Location is ignored.
            m_ContextMenuLocation = new Point( -1, -1 );
         }
         else
         {
            location = new Point( locationArray[ 0 ], locationArray[ 1 ] );
         }
         // Only text blocks read the Size argument.
         if ( type == WiringEditorObjectType.TextBlock )
         {
            locationObject = command.Arguments[ "Size" ];
            locationArray = locationObject as int[];
            if ( locationArray != null && locationArray.Length == 2 )
            {
               size = new Size( locationArray[ 0 ], locationArray[ 1 ] );
            }
            else
            {
               // Default text block size when no two-item Size array is given.
               size = new Size( 5, 1 );
            }
         }
         else
         {
            // Charts always get this fixed size value.
            size = new Size( -1, 1 );
         }
         // The diagram object creates the object; the command reports Ok regardless of what it
         // did.
         LogObject.AddObject( type, location, size );
         return ( CommandReturnCodes.Ok );
      }

      /// <summary>
      /// Processes a paste command ( editor menu entries, ctrl-V )
      /// </summary>
      /// <param name="command">The paste command</param>
      /// <param name="updateUI">if set the command is processed as update ui</param>
      /// <returns>The result of the command processing</returns>
      private CommandResult HandlePasteCommand( ICommand command, ICommandUIUpdate updateUI )
      {
         CommandResult result;
         IClipboardTarget clipboardTarget = null;

         // Ignored is returned when the command has no objects or the diagram has no clipboard
         // target.
         result = new CommandResult( CommandReturnCodes.Ignored );

         // The command's objects only decide whether to paste; the target is always the diagram
         // itself.
         if ( command.CommandObjects.Count > 0 )
         {
            clipboardTarget = LogObject.GetClipboardTarget();
         }
         if ( clipboardTarget != null )
         {
            // A null update object means execute; a non-null one means only compute the menu
            // state.
            if ( updateUI == null )
            {
               // no update ui so do the paste---
               if ( m_ContextMenuLocation.X >= 0 )
               {
                  // The context menu point becomes the paste location and is then cleared so it is
                  // used only once.
                  Point location = Editor.GetLogicLocation( m_ContextMenuLocation );
                  command.Arguments.Add( "Location", new int[] { location.X, location.Y } );
                  m_ContextMenuLocation = new Point( -1, -1 );
               }
               result = clipboardTarget.DoPasteExecute( command );
            }
            else
            {
               // In update mode Ok is reported as soon as the clipboard target has set the UI
               // state.
               clipboardTarget.DoPasteUpdateUI( command, updateUI );
               result.ReturnCode = CommandReturnCodes.Ok;
            }
         }


         return ( result );
      }

      /// <summary>
      /// Sets all available objects as arrange object to the assigned editor kernel cfc.
      /// </summary>
      public bool ArrangeObjects()
      {
         // Every arrange object from the kernel is wrapped so the arrangement logic sees the
         // wiring editor interface.
         List<IWiringEditorArrangeObject> arrangeObjects = new List<IWiringEditorArrangeObject>();
         List<IELArrangeObject> wrappedObjects = Editor.GetArrangeObjects();
         foreach ( IELArrangeObject wrappedObject in wrappedObjects )
         {
            arrangeObjects.Add( new ArrangeObjectImplementation( wrappedObject ) );
         }

         // The arrangement starts from the current page grid and page size.
         WiringEditorArrangeInformation info = new WiringEditorArrangeInformation();
         info.Rows = LogObject.Rows;
         info.Columns = LogObject.Columns;
         info.PageSize = new Size( LogObject.PageWidth, LogObject.PageHeight );
         // Without margins the margin width is 0; otherwise only the left margin size is given.
         if ( LogObject.MarginMode == CfcGlobals.MarginMode.WithoutMargins )
         {
            info.MarginWidth = 0;
         }
         else
         {
            info.MarginWidth = LogObject.MarginSizeLeft;
         }

         // The logic may change rows and columns in info to fit the arranged objects.
         bool retVal = LogObject.ArrangeObjects( arrangeObjects, ref info );

         // If the arranged solution needs more pages then the current document has then 
         // increase the number of pages
         if ( EditorHelper.MaxNumberOfPages < info.Rows * info.Columns )
         {
            // When the grid exceeds the page limit, columns are capped at the limit and rows take
            // what is left; with a limit of 12 and a 4 by 5 result, columns stay 5 and rows become
            // 12 / 5 = 2.
            if ( EditorHelper.MaxNumberOfPages < info.Columns )
            {
               info.Columns = EditorHelper.MaxNumberOfPages;
            }
            info.Rows = EditorHelper.MaxNumberOfPages / info.Columns;
         }
         // Rows and columns are written back only when they changed.
         if ( info.Rows != LogObject.Rows )
         {
            LogObject.Rows = info.Rows;
         }
         if ( info.Columns != LogObject.Columns )
         {
            LogObject.Columns = info.Columns;
         }

         return ( retVal );
      }

      /// <summary>
      /// Adapts a kernel arrange object and its source and sink graph to the wiring editor
      /// interface used by the arrangement logic.
      /// </summary>
      private class ArrangeObjectImplementation : IWiringEditorArrangeObject
      {
         private IELArrangeObject m_Object;
         private IList<IWiringEditorArrangeObject> m_Sources;
         private IList<IWiringEditorArrangeObject> m_Sinks;

         /// <summary>
         /// Each public construction starts its own wrapper map, so wrappers are shared only inside
         /// the graph reached from one starting object.
         /// </summary>
         public ArrangeObjectImplementation( IELArrangeObject obj )
            : this( obj, new Dictionary<IELArrangeObject, ArrangeObjectImplementation>() )
         {
         }

         private ArrangeObjectImplementation( IELArrangeObject obj, Dictionary<IELArrangeObject, ArrangeObjectImplementation> wrappers )
         {
            m_Object = obj;
            // The wrapper registers itself before visiting neighbours, so a cycle back to this
            // object finds it in the map and the recursion ends.
            wrappers[ obj ] = this;
            // Wrappers for sources and sinks are built at once and recursively, one wrapper per
            // object. An object reached again reuses its existing wrapper.
            m_Sources = new List<IWiringEditorArrangeObject>( m_Object.Sources.Count );
            m_Sinks = new List<IWiringEditorArrangeObject>( m_Object.Sinks.Count );

            foreach ( IELArrangeObject source in obj.Sources )
            {
               m_Sources.Add( GetWrapper( source, wrappers ) );
            }
            foreach ( IELArrangeObject sink in obj.Sinks )
            {
               m_Sinks.Add( GetWrapper( sink, wrappers ) );
            }
         }

         /// <summary>
         /// Returns the existing wrapper for an object or builds a new one, which in turn wraps its
         /// own neighbours recursively.
         /// </summary>
         private static ArrangeObjectImplementation GetWrapper( IELArrangeObject obj, Dictionary<IELArrangeObject, ArrangeObjectImplementation> wrappers )
         {
            ArrangeObjectImplementation wrapper;
            if ( !wrappers.TryGetValue( obj, out wrapper ) )
            {
               wrapper = new ArrangeObjectImplementation( obj, wrappers );
            }
            return ( wrapper );
         }

         public Rectangle Bounds
         {
            get
            {
               return ( m_Object.Bounds );
            }
         }

         public Rectangle Frame
         {
            get
            {
               return ( m_Object.Frame );
            }
         }

         public IWiringEditorObject BlObject
         {
            get
            {
               // Null when the wrapped logic object is not an ELObject.
               return ( ( m_Object.BlObject as Siemens.Welrator.FunctionCharts.EditorLogic.ELObject )?.WiringEditorObject );
            }
         }

         public bool BackgroundObject
         {
            get
            {
               return ( m_Object.BackgroundObject );
            }
         }

         public IList<IWiringEditorArrangeObject> Sources
         {
            get
            {
               return ( m_Sources );
            }
         }

         public IList<IWiringEditorArrangeObject> Sinks
         {
            get
            {
               return ( m_Sinks );
            }
         }

         /// <summary>
         /// The location is passed straight to the kernel object.
         /// </summary>
         public void SetLocation( Point location )
         {
            m_Object.SetLocation( location );
         }
      }

      /// <summary>
      /// Shows the object picker dialog near the given location.
      /// </summary>
      /// <param name="location">The location for the object picker dialog.</param>
      /// <param name="container">The property container for the connections.</param>
      /// <param name="adapters">The adapters to display.</param>
      /// <param name="editObj">The editor object with the connections.</param>
      private void ShowObjectPicker( Point location, IPropertyContainer container, List<IPropertyAdapter> adapters, ELObject editObj )
      {
         // The edit rectangle of the first adapter's property positions the picker; a negative X
         // means the kernel has none.
         Rectangle bounds = Editor.GetControlEditRectangle( editObj, adapters[0].PropertyName );
         // Falls back to a 100 by 14 box at the given location.
         if ( bounds.X < 0 )
         {
            bounds = new Rectangle( location, ObjectPickerSize );
         }

         IEsInputControl inputControl;
         ObjectPickerPropertyContainer pickerContainer = null;
         if ( adapters.Count < 1 )
         {
            return;
         }

         IPropertyAdapter adapter;
         // Several connectors are edited through one combined adapter so a single pick applies to
         // all of them.
         if ( adapters.Count > 1 )
         {
            adapter = new MultiObjectsPropertyAdapter( adapters, this );
         }
         else
         {
            adapter = adapters[ 0 ];
         }

         // When the picker container has properties, it replaces the passed container as the
         // picker's data source.
         pickerContainer = new ObjectPickerPropertyContainer( adapter, WorkingContext );
         if ( pickerContainer.Properties.Count > 0 )
         {
            container = pickerContainer;
            inputControl = CreateInputControl( ControlType.ObjectPicker, container, pickerContainer, adapter, editObj, new EsInputControlStyle(), "" );
         }
         else
         {
            inputControl = CreateInputControl( ControlType.ObjectPicker, container, null, adapter, editObj, new EsInputControlStyle(), "" );
         }
         (Editor as IEditorKernelBase).DisplayInputControl( inputControl, bounds );
      }

      private void OuterConnect( ICommand command )
      {
         // Exactly two objects are required, and both must be ELConnector; otherwise nothing
         // happens.
         if ( command.CommandObjects.Count == 2 )
         {
            ELConnector connector1 = command.CommandObjects[ 0 ] as ELConnector;
            ELConnector connector2 = command.CommandObjects[ 1 ] as ELConnector;
            if ( connector1 != null && connector2 != null )
            {
               IWiringEditorConnector wConnector1 = connector1.WiringEditorConnector;
               IWiringEditorConnector wConnector2 = connector2.WiringEditorConnector;
               IWiringEditorConnection wConnection = command.Arguments[ "Connection" ] as IWiringEditorConnection;
               bool controlPressed;
               // The argument's value is negated before it is passed to Connect; Paste sends
               // ControlPressed as the opposite of its replace flag, so Connect receives that
               // replace flag.
               if ( command.Arguments[ "ControlPressed" ] is bool )
               {
                  controlPressed = !(bool)command.Arguments[ "ControlPressed" ];
               }
               else
               {
                  // Without the argument, as from CreateConnection, true is passed.
                  controlPressed = true;
               }
               // Both connectors need model connectors; the connection argument may be null.
               if ( wConnector1 != null && wConnector2 != null )
               {
                  wConnector1.Connect( wConnector2, wConnection, controlPressed );
               }
            }
         }
      }

      /// <summary>
      /// Static so UpdateCommandUI logic can be shared; it needs only the command and the
      /// connection property name.
      /// </summary>
      internal static bool CanAddNewConnection( ICommand command, string connectionAdapterName )
      {
         // Only the first command object is considered.
         IWiringEditorConnector connector = command.CommandObjects.Count > 0 ? CommandObjectToConnector( command.CommandObjects[ 0 ] ) : null;
         var container = (connector as IServiceProvider)?.GetService( typeof( IPropertyContainer ) ) as IPropertyContainer;
         var adapter = container?[ connectionAdapterName ];
         // True only when the property exists and is not read-only.
         return ( adapter != null && !adapter.ReadOnly );
      }

      /// <summary>
      /// False when the command has no objects or the first cannot be mapped to a connector.
      /// </summary>
      internal static bool SupportsTextualConnections( ICommand command )
      {
         IWiringEditorConnector connector = command.CommandObjects.Count > 0 ? CommandObjectToConnector( command.CommandObjects[ 0 ] ) : null;
         return ( connector != null && connector.SupportsTextualConnections() );
      }

      /// <summary>
      /// Returns false only on the drag path when the drag position is missing or unknown; every
      /// other path returns true.
      /// </summary>
      private bool AddNewConnection( ICommand command, string connectionAdapterName )
      {
         Point location;
         bool showObjectPicker;

         List<IELConnector> connectors = null;
         connectors = new List<IELConnector>();
         bool isSourceConn;
         // The SourceObject argument selects the path: "Connector" or no argument means connectors
         // from a context menu, any other string means connections from a drag.
         if ( command.Arguments[ "SourceObject" ] is string )
         {
            // Only the exact string "Connector" selects the connector path; "Connection", as sent
            // by ConnectToMargin, selects the drag path.
            isSourceConn = "Connector" == ( command.Arguments[ "SourceObject" ] as string );
         }
         else
         {
            isSourceConn = true;
         }

         if ( command.Arguments[ "ShowObjectPicker" ] is bool )
         {
            showObjectPicker = (bool)command.Arguments[ "ShowObjectPicker" ];
         }
         else
         {
            showObjectPicker = true;
         }

         // The current mouse position in this control's coordinates is the picker's fallback
         // location.
         location = PointToClient( Control.MousePosition );
         // Context menu: every command object that maps to a connector is wrapped through the
         // editor cache.
         if ( isSourceConn == true )
         {
            // Context Menu
            connectors = new List<IELConnector>();
            foreach ( var commandObject in command.CommandObjects )
            {
               var wConnector = CommandObjectToConnector( commandObject );
               if ( wConnector != null )
               {
                  // GetEditorObject may return null for deleted or foreign objects, which then
                  // enter the list as null.
                  connectors.Add( GetEditorObject( wConnector ) as IELConnector );
               }
            }

            // On this path the picker is shown only for exactly one connector.
            showObjectPicker = ( connectors != null && connectors.Count == 1 );
         }
         else
         {
            // Drag and drop
            List<IEL> objects = command.CommandObjects[ 0 ] as List<IEL>;
            object argument;
            argument = command.Arguments[ "DragPosition" ];
            // The drag position must be a boxed DragConnectionPosition; any other value makes the
            // command fail.
            if ( argument is CfcGlobals.DragConnectionPosition == false )
            {
               return ( false );
            }
            CfcGlobals.DragConnectionPosition position = ( CfcGlobals.DragConnectionPosition )argument;

            // For each dragged connection, the connector at the dragged end is collected; items
            // that are not connections are skipped.
            foreach ( IEL obj in objects )
            {
               ELConnection dataConnection = obj as ELConnection;
               if ( dataConnection != null )
               {
                  switch ( position )
                  {
                     case CfcGlobals.DragConnectionPosition.Left:
                        connectors.Add( dataConnection.GetLeftConnector() as IELConnector );
                        break;

                     case CfcGlobals.DragConnectionPosition.Right:
                        connectors.Add( dataConnection.GetRightConnector() as IELConnector );
                        break;

                     default:
                        return ( false );
                  }
               }
            }

            // The picker is shown when at least one connector was collected.
            showObjectPicker = ( connectors.Count > 0 );
         }

         // Each connector contributes its connection property adapter of the given name, in list
         // order.
         if ( showObjectPicker == true )
         {
            IPropertyContainer pc = null;
            IPropertyAdapter pa = null;

            List<IPropertyAdapter> pas = new List<IPropertyAdapter>();
            // pc ends as the last connector's property container and is passed as the picker's
            // container.
            foreach ( var connector in connectors )
            {
               pc = (connector as IServiceProvider).GetService( typeof( IPropertyContainer ) ) as IPropertyContainer;
               pa = pc[ connectionAdapterName ];
               pas.Add( pa );
            }

            // The first connector is the edit object the picker is placed at.
            this.ShowObjectPicker( location, pc, pas, connectors[ 0 ] as ELObject );
         }

         return ( true );
      }

      /// <summary>
      /// Gets the undo behaviour for the command
      /// </summary>
      /// <param name="command">the current command</param>
      /// <returns>undo behaviour</returns>
      public override TargetUndoBehavior GetUndoBehavior( ICommand command )
      {
         // The undo behaviour comes from the shared command table, matched by command id.
         if ( command != null )
         {
            for ( int i = 0; i < EsConstants.WiringEditorCommands.Length; i++ )
            {
               if ( command.CommandID == EsConstants.WiringEditorCommands[ i ].Command )
               {
                  return ( EsConstants.WiringEditorCommands[ i ].UndoBehavior );
               }
            }
         }
         // Commands not in the table, and a null command, get undo before execution.
         return ( TargetUndoBehavior.BeforeExecution );
      }

      internal static IWiringEditorConnector CommandObjectToConnector( Object commandObject )
      {
         // Domain context adapters are unwrapped to their model object before the connector
         // service is looked up.
         var adapter = commandObject as IDomainContext;
         if ( adapter != null )
         {
            commandObject = adapter.ModelRepresentation;
         }
         return ( Tools.GetService<IWiringEditorConnector>( commandObject ) );
      }

      #region SearchReplace Implementation

      /// <summary>
      /// Find
      /// </summary>
      /// <param name="FindText"></param>
      /// <param name="SearchDirection"></param>
      /// <param name="SearchScope"></param>
      /// <param name="MatchCase"></param>
      /// <param name="FindInHiddenTexts"></param>
      /// <param name="TypeText"></param>
      public override void Find( string FindText, SearchDirection SearchDirection, SearchScope SearchScope,
        bool MatchCase, bool FindInHiddenTexts, string TypeText )
      {
      }

      /// <summary>
      /// FindNext
      /// </summary>
      public override void FindNext()
      {
      }

      /// <summary>
      /// Replace
      /// </summary>
      public override void Replace( string FindText,
                                  SearchDirection SearchDirection,
                                  SearchScope SearchScope,
                                  bool MatchCase,
                                  bool FindInHiddenTexts,
                                  string TypeText,
                                  string ReplaceWithText )
      {
      }

      /// <summary>
      /// ReplaceAll
      /// </summary>
      /// <param name="FindText"></param>
      /// <param name="SearchDirection"></param>
      /// <param name="SearchScope"></param>
      /// <param name="MatchCase"></param>
      /// <param name="FindInHiddenTexts"></param>
      /// <param name="TypeText"></param>
      /// <param name="ReplaceWithText"></param>
      public override void ReplaceAll( string FindText,
                                      SearchDirection SearchDirection,
                                      SearchScope SearchScope,
                                      bool MatchCase,
                                      bool FindInHiddenTexts,
                                      string TypeText,
                                      string ReplaceWithText )
      {
      }

      #endregion SearchReplace Implementation


#region IDragDropTransition implementation

      /// <summary>
      /// Called when something is dropped on the editor.
      /// </summary>
      /// <param name="entry">The catalogEntry which was dropped</param>
      /// <returns>Weather the source is accepted or not.</returns>
      public bool CreateControlFromClipboardSource( Siemens.Welrator.FunctionCharts.Editor.Interfaces.ICatalogEntry entry )
      {
         bool retVal = false;

         // A null entry is rejected at once.
         if ( entry != null )
         {
            // The selection is cleared before the drop so it does not mix with the inserted
            // objects.
            ClearSelection();
            // The clipboard service is loaded from the working context's component manager by its
            // name.
            var clipboardService = WorkingContext.DlcManager.Load( "Siemens.Automation.CommonServices.ClipboardService.Clipboard" ) as IClipboardService;
            var clipboardSource = entry.GetService( typeof( IClipboardSource ) ) as IClipboardSource;
            if ( clipboardSource != null )
            {
               IFormatterCache formatterCache = clipboardService.CreateFormatterCache();
               // The source writes its data into the formatter cache and reports which drop
               // effects it allows.
               DragDropEffects possibleEffects = clipboardSource.DoBeginDrag( formatterCache );
               // Only a source allowing copy is dropped; otherwise the method returns false.
               if ( ( possibleEffects & DragDropEffects.Copy ) != 0 )
               {
                  ViewDescription viewDescription = new ViewDescription( "WiringEditor" );
                  IClipboardTarget clipboardTarget = LogObject.GetClipboardTarget();
                  var selectionObject = LogObject.GetSelectionObject();
                  // The drop goes to the diagram's clipboard target with the selection object as
                  // both target and argument, at position −1, −1 and with copy as the effect.
                  clipboardTarget.DoDragDrop( selectionObject, selectionObject,
                                            new DragEventArgs( formatterCache.SharedDataObject, 0, -1, -1,
                                                               possibleEffects, DragDropEffects.Copy ),
                                                               formatterCache, PasteBehaviour.None,
                                                               MouseButton.Left, viewDescription );
                  retVal = ( (int)possibleEffects != 0);
               }

               // The formatter cache is closed whether or not the drop took place.
               formatterCache.Close();
            }


         }

         return ( retVal );
      }
#endregion IDragDropTransition implementation

      /// <summary>
      /// Gets registered interfaces from des tool
      /// </summary>
      /// <param name="attribute">the name of the interface from the des tool</param>
      /// <returns>object with the correct interface</returns>
      public override object GetObject( string attribute )
      {
         // Controls from the base lookup are wrapped so animations and pictures are bound to the
         // parent editor.
         object retVal = base.GetObject( attribute );
         if ( retVal is IAnimatedControl )
         {
            return ( new AnimatedObjectWrapper( retVal as IAnimatedControl, ParentEditor ) );
         }
         else if ( retVal is PictureBox )
         {
            return ( new PictureBoxWrapper( retVal as PictureBox, ParentEditor ) );
         }
         return ( retVal );
      }

      protected override string GetContextMenuName()
      {
         // With nothing selected there is no context menu.
         if ( LocalSelectionProvider.Count < 1 )
         {
            return ( null );
         }
         // The menu name comes from the first selected object only.
         return ( LogObject.GetContextMenuName( LocalSelectionProvider[ 0 ] ) );
      }

      /// <summary>
      /// The selected list must hold at least one item, since its first entry is checked by type
      /// below.
      /// </summary>
      public override bool GetClipboardObject( List<Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.IEL> selectedObjects, out IDataObject dataObject, out DragDropEffects effects, Keys keys )
      {
         effects = DragDropEffects.None;
         var formatterCache = ClipboardService.CreateFormatterCache( Operation.CutCopy );
         // The effects of all clipboard sources are combined, so the result allows any effect that
         // some object allows.
         foreach ( var obj in selectedObjects )
         {
            System.IServiceProvider serviceProvider = obj as System.IServiceProvider;
            IClipboardSource clipboardSource = serviceProvider.GetService( typeof( IClipboardSource ) ) as IClipboardSource;
            if ( clipboardSource != null )
            {
               effects |= clipboardSource.DoBeginDrag( formatterCache );
            }
         }
         // Detach hands the data object to the caller; it is null when no source wrote any data.
         dataObject = formatterCache.Detach();

         // a single connection has no clipboard source, so it is passed as link
         if ( dataObject == null && selectedObjects[ 0 ] is ELConnection )
         {
            dataObject = new DataObject();
            dataObject.SetData( "ESConnection", selectedObjects );
            effects = DragDropEffects.Link;
         }

         if ( dataObject != null )
         {
            // A connector selection also travels under the ESConnector format, which Paste uses to
            // create connections.
            if ( selectedObjects[ 0 ] is ELConnector )
            {
               dataObject.SetData( "ESConnector", selectedObjects );
            }
            dataObject.SetData( "FunctionChartsView", GetViewName() );
            // The flag marks a drag started here; GetPasteEffects sets it to false while over a
            // target, and Paste returns early while it is still true.
            dataObject.SetData( "FunctionCharts.InitDragDrop", true );
            dataObject.SetData( CommonGlobals.ClipboardFormatUseDragImages, true  );
         }

         // The formatter cache is closed after the data object was detached from it.
         formatterCache.Close();
         return ( dataObject != null );
      }

      public override DragDropEffects GetPasteEffects( IEL obj, ExtendedDragEventArgs e )
      {
         // The object must be an EL; its paste target receives the dragged data.
         EL elBase = obj as EL;
         Object target = elBase.GetPasteTarget();

         // set the indicator for DoPasteDrop
         e.Data.SetData( "FunctionCharts.InitDragDrop", false );

         ViewDescription viewDescription = GetViewDescription();

         // Dragged connections are checked with CanConnect instead of the clipboard target.
         Object connectionData = e.Data.GetData( "ESConnection" );
         if ( connectionData != null && connectionData is List<IEL> )
         {
            return ( CanConnect( obj as ELConnector, connectionData as List<IEL>, e ) );
         }

         // The effect starts as None so only the clipboard target can raise it.
         e.Effect = DragDropEffects.None;
         DragEventArgs dragEventArgs = new DragEventArgs( e.Data, e.KeyState, e.X, e.Y, e.AllowedEffect, e.Effect );


         IClipboardTarget clipboardTarget = elBase.GetClipboardTarget();
         // The formatter cache reads the dragged data object, and is closed after the drag-over
         // query.
         var formatterCache = m_ClipboardService.CreateFormatterCache( e.Data );

         // The clipboard target sets the allowed effect on the event arguments, which are then
         // returned.
         clipboardTarget.DoDragOver( target, target, dragEventArgs, formatterCache, PasteBehaviour.None,
                             MouseButton.Left, viewDescription );
         formatterCache.Close();

         return ( dragEventArgs.Effect );
      }

      public override DragDropEffects DoDragDrop( IDataObject data, DragDropEffects allowedEffects )
      {
         if ( data == null )
         {
            return ( DragDropEffects.None );
         }

         // Only drags that carry a selected end are turned into connector and connection pairs.
         Object obj = data.GetData( CommonGlobals.ClipboardSelectedEnd );
         if ( obj != null )
         {
            List<Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.IEL> connections = data.GetData( "ESConnection" ) as List<Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.IEL>;
            Siemens.Welrator.FunctionCharts.EditorLogic.ELConnection connection;
            CfcGlobals.DragConnectionPosition connectedEnd;

            Object argument = data.GetData( CommonGlobals.ClipboardDragConnectionPosition );
            // The end must arrive as a string and the connection list must be present; otherwise
            // the drag is refused.
            if ( argument is string == false || connections == null )
            {
               return ( DragDropEffects.None );
            }

            // Enum.Parse throws for a string that names no value of the enumeration.
            connectedEnd = ( CfcGlobals.DragConnectionPosition )Enum.Parse( typeof( CfcGlobals.DragConnectionPosition ), argument.ToString() );

            List<KeyValuePair<IWiringEditorConnector, IWiringEditorConnection>> connectionCollection = new List<KeyValuePair<IWiringEditorConnector, IWiringEditorConnection>>();
            foreach ( Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.IEL o in connections )
            {
               connection = o as Siemens.Welrator.FunctionCharts.EditorLogic.ELConnection;
               if ( connection != null )
               {
                  // The connector at the dragged end is paired with its connection's model object.
                  Siemens.Welrator.FunctionCharts.EditorLogic.ELConnector connector = ( connectedEnd == CfcGlobals.DragConnectionPosition.Right ? connection.GetRightConnector() :
                     connection.GetLeftConnector() ) as Siemens.Welrator.FunctionCharts.EditorLogic.ELConnector;
                  connectionCollection.Add( new KeyValuePair<IWiringEditorConnector, IWiringEditorConnection>( connector.WiringEditorConnector, connection.WiringEditorConnection ) );
               }
            }
            // The pairs are stored in the data object under their own format before the base drag
            // starts.
            data.SetData( "FunctionCharts.Connections", connectionCollection );
         }
         // All drags end in the base implementation with the possibly extended data.
         return ( base.DoDragDrop( data, allowedEffects ) );
      }

      public override void Paste( IEL obj, ExtendedDragEventArgs e )
      {
         EL elBase = obj as EL;
         Object target;
         NameObjectCollection param;
         string locationOffset;
         string[] str;
         IClipboardTarget clipboardTarget;
         ViewDescription viewDescription;
         IFormatterCache formatterCache;

         // used for ELLane,...
         base.Paste( obj, e );
         // The flag set by GetClipboardObject is still true when no drag-over reset it, and then
         // only the base paste runs.
         object paste = e.Data.GetData( "FunctionCharts.InitDragDrop" );
         if ( paste is bool && ( bool )paste == true )
         {
            return;
         }

         // is in invar object chart ?
         if ( obj == null )
         {
            // A drop on empty space connects to a margin only when a drag connection position was
            // supplied.
            paste = e.Data.GetData( CommonGlobals.ClipboardPasteConnectionPosition );
            if ( paste is CfcGlobals.DragConnectionPosition )
            {
               ConnectToMargin( e );
            }
            return;
         }

         // add a new dataconnection?
         ICommand command;
         // Connectors dropped with the link effect become connect commands, one per dragged
         // connector.
         List<IEL> list = e.Data.GetData( "ESConnector" ) as List<IEL>;
         if ( list != null && e.Effect == DragDropEffects.Link )
         {
            // to prevent conflict with the conditional pane of a Sfc step, the
            // Control + Left button must be interpreted as replace connection
            bool replace = ( Control.ModifierKeys & Keys.Control ) == 0;
            // Each command pairs the dragged connector with the drop target and reaches
            // OuterConnect through ExecuteCommand.
            foreach ( var o in list )
            {
               command = CommandProcessor.CreateCommand( "FunctionCharts.Editor.Connect", 2, 1 );
               CommandProcessor.AddCommandObject( command, o );
               CommandProcessor.AddCommandObject( command, obj );
               // ControlPressed is sent as the opposite of replace, which OuterConnect negates
               // again.
               CommandProcessor.AddArgument( command, "ControlPressed", !replace );
               command.CommandTarget = ParentEditor.CommandTarget;
               command = CommandProcessor.SendCommand( command );
            }
            return;
         }

         viewDescription = GetViewDescription();

         // Dropped connections are moved through a FunctionCharts.Paste command; see Connect.
         paste = e.Data.GetData( "ESConnection" );
         if ( paste != null && paste is List<IEL> )
         {
            Connect( obj as ELConnector, paste as List<IEL>, e.Data, e.Keys );
            return;
         }

         param = new NameObjectCollection( 1 );
         // The offset is a "x;y" string; a drop at 100, 50 with offset "10;5" gives a
         // LocationOffset of 90, 45.
         locationOffset = e.Data.GetData( CommonGlobals.ClipboardLocationOffset ) as string;
         if ( locationOffset != null )
         {
            // Convert.ToInt32 throws for parts that are not numbers; strings with other than two
            // parts add no location at all.
            str = locationOffset.Split( new char[] { ';' } );
            if ( str.Length == 2 )
            {
               param.Add( "LocationOffset", new int[] { ( e.X - Convert.ToInt32( str[ 0 ] ) ), ( e.Y - Convert.ToInt32( str[ 1 ] ) ) } );
            }
         }
         else
         {
            // Without an offset the drop point itself becomes the location.
            param.Add( "Location", new int[] { e.X, e.Y } );
         }
         DragEventArgs dragEventArgs = new DragEventArgs( e.Data, e.KeyState, e.X, e.Y, e.AllowedEffect, e.Effect );
         // The paste target and clipboard target both come from the object under the drop.
         target = elBase.GetPasteTarget();

         clipboardTarget = elBase.GetClipboardTarget();
         formatterCache = m_ClipboardService.CreateFormatterCache( e.Data );

         // The parameter collection is passed where GetPasteEffects passes the target as the
         // argument.
         clipboardTarget.DoDragDrop( target, param, dragEventArgs, formatterCache, PasteBehaviour.None,
                  MouseButton.Left, viewDescription );
         formatterCache.Close();
      }

      /// <summary>
      /// Called to determin if the two connectors can be connected.
      /// </summary>
      /// <param name="connector">The connector clicked on as destination.</param>
      /// <param name="selectedObjects">The selected objects, a connections should be added from.</param>
      /// <param name="e">The drag event arguments.</param>
      /// <returns>The DragDropeffects.Link if the connectors can be connected.</returns>
      protected DragDropEffects CanConnect( ELConnector connector, List<IEL> selectedObjects, ExtendedDragEventArgs e )
      {
         // A drop outside a connector cannot link.
         if ( connector == null )
         {
            return ( DragDropEffects.None );
         }

         object connSource;
         bool retVal = false;
         bool replace = true;

         // Without a selected-end string the result is None.
         connSource = e.Data.GetData( CommonGlobals.ClipboardSelectedEnd );
         if ( connSource is string )
         {
            // Enum.Parse throws for a name not in the position enumeration.
            CfcGlobals.ConnectionPosition connectedEnd = ( CfcGlobals.ConnectionPosition )Enum.Parse( typeof( CfcGlobals.ConnectionPosition ), connSource as string );
            // only one connection at time can be pasted but it's possible that it's necessary to check all selected objects.
            foreach ( var o in selectedObjects )
            {
               // Every dragged connection must be connectable; the loop stops at the first that is
               // not.
               ELConnection dataConnection = o as ELConnection;
               if ( dataConnection != null )
               {
                  ELConnector connectionSourceConnector = null;
                  switch ( connectedEnd )
                  {
                     case CfcGlobals.ConnectionPosition.Left:
                        connectionSourceConnector = dataConnection.GetLeftConnector() as ELConnector;
                        break;

                     case CfcGlobals.ConnectionPosition.Right:
                        connectionSourceConnector = dataConnection.GetRightConnector() as ELConnector;
                        break;

                     default:
                        return ( DragDropEffects.None );
                  }

                  // A dragged end without an editor-logic connector refuses the drop.
                  if ( connectionSourceConnector == null )
                  {
                     return ( DragDropEffects.None );
                  }

                  // to prevent conflict with the conditional pane of a Sfc step, the
                  // Control + Left button must be interpreted as replace connection
                  replace = ( e.Keys & Keys.Control ) == 0;
                  // check with the connectors can be connected
                  retVal = connectionSourceConnector.CanConnect( connector, dataConnection, replace );
                  // The last evaluated connection decides the result, and the loop ends on the
                  // first failure.
                  if ( retVal == false )
                  {
                     break;
                  }
               }
            }
         }

         // return link if connection is possible
         if ( retVal == true )
         {
            // Link is returned only when every dragged connection could be connected.
            return ( DragDropEffects.Link );
         }

         return ( DragDropEffects.None );
      }


      /// <summary>
      /// Connects two connectors.
      /// </summary>
      /// <param name="connector">The connector from the mouse left click.</param>
      /// <param name="selectedObjects">The clipboard data containing an existing connection to connect.</param>
      protected void Connect( ELConnector connector, List<IEL> selectedObjects, IDataObject dataObject, Keys keys )
      {
         if ( connector == null )
         {
            return;
         }

         // The dragged end must be present as a string; otherwise nothing is sent.
         object connSource = dataObject.GetData( CommonGlobals.ClipboardSelectedEnd );
         if ( connSource is string )
         {
            CfcGlobals.ConnectionPosition connectedEnd = ( CfcGlobals.ConnectionPosition )Enum.Parse( typeof( CfcGlobals.ConnectionPosition ), connSource as string );

            // The command is handled by ExecuteCommand through MoveConnection.
            ICommand command = CommandProcessor.CreateCommand( "FunctionCharts.Paste", 1, 2 );
            command.CommandObjects.Add( connector );
            command.Arguments.Add( "Connections", selectedObjects );
            command.Arguments.Add( "Position", connectedEnd );
            // Replace is true unless Ctrl is held, matching CanConnect.
            command.Arguments.Add( "Replace", ( keys & Keys.Control ) == 0 );

            CommandProcessor.SendCommand( command );
         }
      }

      /// <summary>
      /// Called to set data for Paste if a dataconnection should be add to a margin.
      /// </summary>
      /// <param name="e">The drag event args conataining the data.</param>
      protected void ConnectToMargin( ExtendedDragEventArgs e )
      {
         bool showObjectPicker = true;
         // A dragged connector list is handled first; a connection list only when no connector
         // list is present.
         object obj = e.Data.GetData( "ESConnector" );

         if ( obj != null )
         {
            List<IEL> list = obj as List<IEL>;
            // Only a single connector is connected to a margin operand.
            if ( list.Count == 1 )
            {
               IELConnector convert = list[ 0 ] as IELConnector;
               if ( convert != null )
               {
                  ICommand command = CommandProcessor.CreateCommand( "FunctionCharts.Editor.ConnectToOperand", 1, 1 );
                  CommandProcessor.AddArgument( command, "ShowObjectPicker", showObjectPicker );
                  CommandProcessor.AddArgument( command, "SourceObject", "Connector" );
                  CommandProcessor.AddCommandObject( command, convert );
                  CommandProcessor.SendCommand( command );
               }
            }
         }
         else
         {
            // Dragged connections use the drag path of AddNewConnection, which reads the list as
            // the first command object.
            obj = e.Data.GetData( "ESConnection" );
            List<IEL> list = obj as List<IEL>;
            if ( list != null )
            {
               obj = e.Data.GetData( CommonGlobals.ClipboardPasteConnectionPosition );
               // The unboxing cast relies on Paste having checked that the value is a
               // DragConnectionPosition.
               CfcGlobals.DragConnectionPosition position =
                  ( CfcGlobals.DragConnectionPosition )obj;

               ICommand command = CommandProcessor.CreateCommand( "FunctionCharts.Editor.ConnectToOperand", 1, 1 );
               CommandProcessor.AddArgument( command, "ShowObjectPicker", showObjectPicker );
               CommandProcessor.AddArgument( command, "SourceObject", "Connection" );
               CommandProcessor.AddArgument( command, "DragPosition", position );
               CommandProcessor.AddCommandObject( command, list );
               CommandProcessor.SendCommand( command );
            }
         }
      }

      /// <summary>
      /// Executes the moving of a dataconnection.
      /// </summary>
      /// <param name="command">The paste command containing all needed Data.</param>
      /// <returns>The result of command processing.</returns>
      private CommandResult MoveConnection( ICommand command )
      {
         ELConnection conn;
         ELConnector dest, source = command.CommandObjects[ 0 ] as ELConnector;
         List<IEL> selectedObjects = command.Arguments[ "Connections" ] as List<IEL>;
         CfcGlobals.ConnectionPosition position;
         bool replace = false;

         // Without a valid position the command is ignored and nothing moves.
         if ( command.Arguments[ "Position" ] is CfcGlobals.ConnectionPosition )
         {
            position = ( CfcGlobals.ConnectionPosition )( command.Arguments[ "Position" ] );
         }
         else
         {
            return ( new CommandResult( CommandReturnCodes.Ignored ) );
         }

         // Replace defaults to false when the argument is missing.
         if ( command.Arguments[ "Replace" ] is bool )
         {
            replace = ( bool )( command.Arguments[ "Replace" ] );
         }

         // Each connection's chosen end is reconnected to the target connector.
         foreach ( Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces.IEL obj in selectedObjects )
         {
            conn = obj as ELConnection;
            if ( conn != null )
            {
               switch ( position )
               {
                  case CfcGlobals.ConnectionPosition.Left:
                     dest = conn.GetLeftConnector() as ELConnector;
                     break;

                  case CfcGlobals.ConnectionPosition.Right:
                     dest = conn.GetRightConnector() as ELConnector;
                     break;

                  default:
                     dest = null;
                     break;
               }

               // The loop stops at the first connection whose chosen end has no editor-logic
               // connector; connections before it stay moved.
               if ( dest == null )
               {
                  break;
               }
               // Connect is called on the dragged end with the drop target as the new partner.
               dest.Connect( source, conn, replace );
            }
         }

         // Ok is reported whether or not any connection was moved.
         return ( new CommandResult( CommandReturnCodes.Ok ) );
      }

      protected override Image GetBackGroundImage( out float imageGamma )
      {
         // No background image is drawn, and gamma 1.0 leaves colors unchanged.
         imageGamma = 1.0f;
         return null;
      }

      /// <summary>
      /// Sets the diagram's margin mode only when it differs, which avoids change events for an
      /// unchanged value, and always returns true.
      /// </summary>
      public bool SetMarginMode( MarginMode marginMode )
      {
         switch ( marginMode )
         {
            case MarginMode.Modern:
               if ( LogObject.MarginMode != CfcGlobals.MarginMode.FloatingMargins )
               {
                  LogObject.MarginMode = CfcGlobals.MarginMode.FloatingMargins;
               }
               break;
            
            case MarginMode.TwoLinesPerPage:
               if ( LogObject.MarginMode != CfcGlobals.MarginMode.WithMargins )
               {
                  LogObject.MarginMode = CfcGlobals.MarginMode.WithMargins;
               }
               break;

            case MarginMode.FixedPage:
               if ( LogObject.MarginMode != CfcGlobals.MarginMode.WithoutMargins )
               {
                  LogObject.MarginMode = CfcGlobals.MarginMode.WithoutMargins;
               }
               break;
         }
         return ( true );
      }

      public override void SetZoom( float zoomFactor )
      {
         // The kernel is told the new factor and the settings keep it for the next diagram without
         // saved state.
         m_Editor.SetZoom( zoomFactor, false);
          m_Settings.Zoom = zoomFactor; 
      }
      public override float CheckZoomFactor( float zoomFactor )
      {
         // Percent is truncated before the check, so 2.009 gives 200 and passes unchanged, while
         // 2.01 is clamped to 2.0; below 10 percent the factor becomes 0.1.
         int zoom = ( int )( zoomFactor * 100.0f );
         if ( zoom > 200 )
         {
            zoomFactor = 2.0f;
         }
         else if ( zoom < 10 )
         {
            zoomFactor = 0.1f;
         }
         return zoomFactor;
      }
      public override void SetZoom( FitZoomMode fit )
      {
         // The fit mode is stored so a later diagram switch without saved state uses the same
         // mode.
         m_Editor.SetZoom( fit );
         m_Settings.ZoomMode = fit;
      }
      protected override ViewDescription GetViewDescription()
      {
         // The view name matches the one used when dropping catalog entries.
         return ( new ViewDescription( "WiringEditor" ) );
      }

      protected override string GetViewName()
      {
         // Stored in drag data so targets can tell the source view.
         return ( "DataFlow" );
      }

      public override void Goto( object obj )
      {
         // Objects without a diagram are ignored.
         var weBase = Tools.GetService<IWiringEditorBase>( obj );
         var diagram = weBase?.GetDiagram();
         if ( diagram != null )
         {
            // The switch is deferred to the dispatcher so it runs after the current call has
            // returned.
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(
               new Action( () =>
               {
                  // The diagram is switched first so the lookup below uses the new diagram's
                  // cache.
                  SwitchDiagram(diagram);
                  // display the object after a short delay
                  m_GotoDelayTimer?.Dispose();
                  // A forms timer ticks on the UI thread, so the tick can touch the editor
                  // directly.
                  m_GotoDelayTimer = new Timer();
                  // 150 milliseconds pass before the object is shown.
                  m_GotoDelayTimer.Interval = 150;
                  m_GotoDelayTimer.Tick += ( sender, e ) =>
                  {
                     // Wrapping happens only now, because GetEditorObject rejects objects of
                     // another diagram.
                     var elBase = GetEditorObject( weBase ) as ELBase;
                     if ( elBase != null )
                     {
                        m_Editor.DisplayObject( elBase );
                     }
                     // The timer is disposed after one tick, so it fires once.
                     m_GotoDelayTimer.Dispose();
                     m_GotoDelayTimer = null;
                  };
                  m_GotoDelayTimer.Start();
               } ), null );
         }
      }

      public void SwitchDiagram( IWiringEditorDiagram diagram )
      {
         // Switching to the diagram already shown, or to null, does nothing.
         if ( diagram != null && !diagram.Equals( LogObject.WiringEditorObject ) )
         {
            // The kernel's background color is kept across the rebuild.
            Color backColor = m_Editor.BackColor;

            // Must run while the old logic object and kernel still exist.
            StoreScrollZoom();
            DisposeEditorKernel();
            // Unhooks the old diagram's events and clears the cache, which also drops the settings
            // object.
            DisposeActiveObjects();
            // A null logic object lets GetEditorObject wrap the new diagram instead of rejecting
            // it as foreign.
            m_LogObject = null;
            // Builds the new logic object and kernel; it throws InvalidOperationException if the
            // diagram cannot be wrapped.
            SetDiagram( diagram );
            // New settings replace those dropped by DisposeActiveObjects.
            m_Settings = new CfcSettings( this, m_ChartLogic );
            m_Editor.Init();
            m_Editor.SetOnline( Online );
            m_Editor.BackColor = backColor;

            // Applies the saved zoom and scroll for the diagram, or the settings zoom at the
            // origin for a new one.
            RestoreScrollZoom( diagram );
            // A non-null sender makes SettingsChanged take the zoom from the kernel, which keeps
            // what RestoreScrollZoom just set.
            SettingsChanged( this, new CfcSettings.CfcSettingsChangedEventArgs( CfcSettings.CfcSettingsChangedEventArgs.Modifications.All ) );
            
            // Hidden editors never subscribe, as in Initialized.
            if ( !m_Hidden )
            {
               m_Settings.SettingsChanged += new CfcSettings.SettingsChangedEvent( SettingsChanged );
            }
         }
      }

      private void StoreScrollZoom()
      {
         // Nothing is stored when the logic object does not wrap a diagram.
         var diagram = LogObject.WiringEditorObject as IWiringEditorDiagram;
         if ( diagram == null )
         {
            return;
         }

         var lastScrollPos = m_Editor.GetScrollPosition();
         // Both signs are flipped before storing, and RestoreScroll later passes the stored point
         // unchanged to SetScrollPosition.
         lastScrollPos.X *= -1;
         lastScrollPos.Y *= -1;
         var lastZoom = m_Editor.GetZoom();
         var zoomFitMode = m_Editor.GetZoomMode();
         
         // An earlier entry for the same diagram is overwritten.
         m_ScrollZoomStates[ diagram ] = ( lastScrollPos, lastZoom, zoomFitMode );
      }

      private void RestoreScrollZoom( IWiringEditorDiagram diagram )
      {
         // A diagram without saved state uses the settings zoom and starts at the origin.
         if ( !m_ScrollZoomStates.ContainsKey( diagram ) )
         {
            RestoreZoom( Settings.Zoom, Settings.ZoomMode );
            RestoreScroll( new Point( 0, 0 ) );
         }
         else
         {
            // The tuple holds scroll position, zoom factor and fit mode, as written by
            // StoreScrollZoom.
            m_ScrollZoomStates.TryGetValue( diagram, out var scrollZoomState );
            RestoreZoom( scrollZoomState.LastZoom, scrollZoomState.ZoomFitMode );
            RestoreScroll( scrollZoomState.LastScrollPos );
         }
      }

      private void RestoreZoom( float zoomValue, FitZoomMode zoomMode )
      {
         // A fit mode takes precedence; the stored factor is used only when the mode is None.
         if ( zoomMode != FitZoomMode.None )
         {
            m_Editor.SetZoom( zoomMode );
         }
         else
         {
           m_Editor.SetZoom( zoomValue, false );
         }
      }

      private void RestoreScroll( Point scrollPosition )
      {
         m_Editor.SetScrollPosition( scrollPosition );
      }

      public IDomainObject GetCurrentPartition()
      {
         // May be null when the diagram has no domain object.
         return m_CurrentPartition;
      }

      public IEnumerable<IDomainObject> GetAllPartitions()
      {
         // Returns an empty sequence instead of null for hidden editors or diagrams without
         // partitions.
         return m_AllPartitions ?? Enumerable.Empty<IDomainObject>();
      }
      
      private void SetDiagram( IWiringEditorDiagram weDiagram )
      {
         // The cast throws InvalidCastException when the wrapper is not an ELDiagram.
         var logObject = ( ELDiagram )GetEditorObject( weDiagram );
         // A null wrapper means the diagram is deleted or foreign, and the switch is aborted.
         if ( logObject == null )
         {
            throw new InvalidOperationException();
         }
         m_LogObject = logObject;
         // The partition is the domain object behind the diagram; it is null when none is found.
         m_CurrentPartition = Tools.GetService<IDomainObject>( weDiagram );
         
         // Hidden editors do not record the diagram or subscribe to any event.
         if ( !m_Hidden )
         {
            // Recorded so that Init can reopen this diagram later.
            m_ChartLogic.LastOpenedContent = weDiagram;
            m_LogObject.ObjectChanged += LogObject_ObjectChanged;
            weDiagram.DiagramDeletedEvent += LogObject_DiagramDeletedEvent;
            if ( m_CurrentPartition != null )
            {
               m_CurrentPartition.ObjectChangedEvent += CurrentPartition_ObjectChangedEvent;
               var parent = m_CurrentPartition.GetParent();
               // The partition list comes from the parent's linked partition children and is used
               // for navigation and for the caption suffix.
               m_AllPartitions = parent.GetLinkedObjects( DomainObjectIds.Cfc.Relations.Partitions,
                  DomainCollectionKind.LinkedChildObjects );
               // Adding or removing partitions refreshes the caption, since the suffix depends on
               // their count.
               m_AllPartitions.CollectionChangedEvent += CurrentPartition_ObjectChangedEvent;
            }
         }

         // The property container of the new logic object replaces the previous one.
         m_PropertyContainer = Tools.GetService<IPropertyContainer>( m_LogObject );
         
         RefreshCaption();

         // The kernel provider builds a new kernel for this logic object; it must be set before
         // the switch event is raised.
         SetEditorKernel( EditorProvider.GetWiringEditor( this, m_LogObject, m_Hidden, true ) );
         
         // First SetEditorKernel() shall be called to ensure GetEditorKernel() not to be null.
         DiagramSwitchedEvent?.Invoke( this, EventArgs.Empty );
      }

      /// <summary>
      /// Raised at the end of every SetDiagram, including the first one in Init.
      /// </summary>
      public event EventHandler<EventArgs> DiagramSwitchedEvent;

      protected override int GetReentranceTimerInterval( ReentranceFlag flag )
      {
         // UpdateChart gets 100 and Route gets 50; other flags use the base interval.
         switch ( flag )
         {
            case ReentranceFlag.UpdateChart:
               return (100);
            case ReentranceFlag.Route:
               return (50);
         }
         return ( base.GetReentranceTimerInterval( flag ) );
      }
      
      private void LogObject_ObjectChanged( object sender, ELModificationsEventArgs e )
      {
         // Only a change of the diagram name refreshes the caption, and only once per event.
         foreach ( var entry in e.Modifications )
         {
            if ( entry.Name == "FunctionCharts.Name" )
            {
               RefreshCaption();
               break;
            }
         }
      }
      
      private void LogObject_DiagramDeletedEvent( object sender, EventArgs e )
      {
         // The deleted diagram's saved state is discarded.
         var diagram = LogObject.WiringEditorObject as IWiringEditorDiagram;
         if ( diagram != null && m_ScrollZoomStates.ContainsKey( diagram ) )
         {
            m_ScrollZoomStates.Remove( diagram );
         }
         // The editor falls back to the first diagram of the chart logic, if one still exists;
         // SwitchDiagram ignores it when it is the diagram already shown.
         var allDiagrams = Tools.GetService<IWiringEditorDiagram>( m_ChartLogic );
         if ( allDiagrams != null && !allDiagrams.IsDeleted )
         {
            SwitchDiagram( allDiagrams );
         }
      }
      
      private void CurrentPartition_ObjectChangedEvent( object sender, EventArgs e )
      {
         // Partition renames and partition list changes both refresh the caption.
         RefreshCaption();
      }
      
      private void RefreshCaption()
      {
         // The caption starts with the diagram's name attribute.
         m_Caption = (MultiLanguageString)LogObject.GetAttribute<string>( "FunctionCharts.Name", false );

         // The partition name is appended only with more than one partition, for example "Main
         // (Part 2)".
         if ( m_CurrentPartition != null && m_AllPartitions != null && m_AllPartitions.Count > 1 )
         {
            m_Caption += (MultiLanguageString)" (" + (MultiLanguageString)m_CurrentPartition.Name + (MultiLanguageString)")";
         }
       
         // Hidden editors keep the caption text without showing it.
         if ( !m_Hidden )
         {
            SetCaption();
         }
      }

      private void SettingsChanged( object sender, CfcSettings.CfcSettingsChangedEventArgs e )
      {
         // Each flag in the event selects which settings are pushed to the kernel; All sets every
         // flag.
         if ( ( e.Changed & CfcSettings.CfcSettingsChangedEventArgs.Modifications.DisplayGrid ) != 0 )
         {
            Editor.DrawGrid = Settings.DisplayGrid;
         }
         if ( ( e.Changed & CfcSettings.CfcSettingsChangedEventArgs.Modifications.DisplayBorder ) != 0 )
         {
            Editor.DrawPageBorder = Settings.DisplayPageBorder;
         }
         // Any of the five display options resends the whole option list to the kernel.
         if ( ( e.Changed & CfcSettings.CfcSettingsChangedEventArgs.Modifications.ShowDataTypes ) != 0 ||
            ( e.Changed & CfcSettings.CfcSettingsChangedEventArgs.Modifications.ShowUnits ) != 0 ||
            ( e.Changed & CfcSettings.CfcSettingsChangedEventArgs.Modifications.ShowParameterComments ) != 0 ||
            ( e.Changed & CfcSettings.CfcSettingsChangedEventArgs.Modifications.ShowTaskNames ) != 0 ||
            ( e.Changed & CfcSettings.CfcSettingsChangedEventArgs.Modifications.ShowRunSequence ) != 0 )
         {
            Editor.SetOptions( Settings.Options );
         }
         if ( ( e.Changed & CfcSettings.CfcSettingsChangedEventArgs.Modifications.Zoom ) != 0 )
         {
            float zoom;
            FitZoomMode fit;
            // A null sender, as from Initialized, reads zoom and mode from the settings; any other
            // sender reads them from the kernel.
            if ( sender == null )
            {
               zoom = Settings.Zoom;
               fit = Settings.ZoomMode;
            }
            else
            {
               zoom = m_Editor.GetZoom();
               fit = m_Editor.GetZoomMode();
            }
            // A fixed factor also updates the parent's zoom display; a fit mode is set on the
            // kernel only.
            if ( fit == FitZoomMode.None )
            {
               m_Editor.SetZoom( zoom, false );
               ParentEditor.UpdateZoom( zoom );
            }
            else
            {
               m_Editor.SetZoom( fit );
            }
            // The toolbar always receives the factor read above, even when a fit mode was applied.
            m_ToolBarProperties.ZoomChanged( zoom );
         }
         if ( ( e.Changed & CfcSettings.CfcSettingsChangedEventArgs.Modifications.DisplayPageNumber ) != 0 )
         {
            Editor.DrawPageNumber = Settings.DisplayPageNumber;
         }
      }
   }
}
