/*
 * Hosts a function chart editor inside the frame application and passes most of its work on to a
 * chart view. SetPayload reads the domain object's type id and builds a CfcEditor or SfcEditor
 * inside a scrolling HostElement, using the working context stored by Attach. Init needs that view
 * to exist; it connects the chart logic's events and pushes the online, lock and zoom state to the
 * frame. The ICommandTarget service is built lazily from a loaded EsEditorCommandTarget that hands
 * commands back to the view. Close undoes the subscriptions made in Init and disposes the view and
 * the control.
 */
using System.Windows.Forms;
using Siemens.Automation.UI.Controls;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.CommonServices;
using Siemens.Automation.Basics.DataBinding;
using System.Drawing;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Automation.FrameApplication.ViewManager;
using Siemens.Automation.FrameApplication.WindowManager.ZoomControl;

using Siemens.Automation.FrameApplication.DocumentManager;
using System;
using Siemens.ES.Editor.Gui;
using Siemens.Automation.FrameApplication.ControlCommandRouting;
using Siemens.Automation.FrameApplication.Extensions;
using Siemens.Automation.FrameApplication.Defaults;
using Siemens.Automation.FrameApplication.Configuration.Entities;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Welrator.ES.FullComponent.ESObjects.FunctionChartObject;
using Siemens.Automation.Basics.Serialization.Dynamic;
using Siemens.Automation.CommonServices.Printing.Client;
using Microsoft.Win32;

using System.ComponentModel;
using Siemens.Automation.CommonServices.Parser;
using Siemens.Automation.CommonServices.Settings;
using Siemens.Automation.UI.Controls.WindowlessFramework;
using Siemens.Automation.UI.Controls.ScrollBarSupport;
using Siemens.Welrator.ES.FullComponent.ESObjects;

namespace Siemens.Welrator.FunctionCharts.Editor
{
   /// <summary>
   /// Hosts one chart view (m_View) and adapts it to the frame's view, service, goto and zoom
   /// interfaces; almost every member either forwards to the view or does nothing while no view
   /// exists.
   /// </summary>
   internal sealed class EsEditor : Siemens.Automation.UI.Controls.UserControl, IDlc, IView, IServiceProvider, IEsEditor, IEsEditorInit, IGotoTarget, IZoomControlSupport
   {
      /// <summary>
      /// Set only by Init; Close, UpdateFrameState, UpdateEditorState and UpdateIndicatorBar use it
      /// without a null check, so they need Init to have run first.
      /// </summary>
      IChartLogic m_ChartLogic;
      /// <summary>
      /// Closed when the chart logic reports that the chart was deleted; null until Init.
      /// </summary>
      Siemens.Automation.FrameApplication.IEditorFrameGroup m_FrameGroup = null;

      /// <summary>
      /// Left null until the ICommandTarget service is first requested, unless a caller sets it
      /// earlier; GetService then loads one only if it is still null.
      /// </summary>
      internal EsEditorCommandTarget CommandTarget
      {
         get { return m_CommandTarget; }
         set { m_CommandTarget = value; }
      }

      private EsEditorCommandTarget m_CommandTarget;

      Siemens.Automation.FrameApplication.ControlCommandRouting.ControlCommandMediator m_CommandMediator;

      /// <summary>
      /// Private backing delegates for the public events; the On… methods raise them only when a
      /// handler is attached.
      /// </summary>
      private event EventHandler<EventArgs> m_SelectionChanged;
      private event EventHandler<EventArgs> m_ChartDeleted;
      private event EventHandler<OnlineModeChangedEventArgs> m_OnlineChanged;

      public event EventHandler<EventArgs> ChartDeleted
      {
         add { m_ChartDeleted += value; }
         remove { m_ChartDeleted -= value; }
      }

      public event EventHandler<EventArgs> SelectionChanged
      {
         add { m_SelectionChanged += value; }
         remove { m_SelectionChanged -= value; }
      }

      public event EventHandler<OnlineModeChangedEventArgs> OnlineChanged
      {
         add { m_OnlineChanged += value; }
         remove { m_OnlineChanged -= value; }
      }

      /// <summary>
      /// Null until SetPayload gets a supported type id, and set back to null by Close or chart
      /// deletion; members that run before that check for null.
      /// </summary>
      private EsEditorView m_View;

      IViewFrame m_ViewFrame;

      IWorkingContext m_WorkingContext;

      /// <summary>
      /// Fetched once from the edit object's property container in SetEditorCaption and
      /// unsubscribed in Dispose.
      /// </summary>
      IPropertyAdapter m_IconAdapter;
      IPropertyAdapter m_OptimizeAdapter;
      /// <summary>
      /// Rebuilt on every ViewFrame assignment; UpdateToolbar does nothing while it is null.
      /// </summary>
      ViewBlock m_Block;

      public Siemens.Automation.OnlineHelp.ITipInfoProvider TipInfoProvider
      {
         get
         {
            if (m_View == null)
               return null;
            else
               return m_View.TipInfoProvider;
         }
      }

      /// <summary>
      /// Loaded from the "IconBirdEye" resource, drawn in the scroll grow box and disposed in
      /// Dispose.
      /// </summary>
      System.Drawing.Icon m_BirdEyeIcon;
      HostElement m_HostElement;
      /// <summary>
      /// Holds the zoom factor as a float, starting at 1.0; changes reach the view through
      /// ZoomAdapter_PropertyChanged.
      /// </summary>
      IPropertyAdapter m_ZoomAdapter;

      public EsEditorView View
      {
         get { return m_View; }
      }

      public EsEditor()
      {
         m_View = null;

         InitializeComponent();

         m_SelectionChanged = null;
         m_ChartDeleted = null;
         m_OnlineChanged = null;

         m_Block = null;
         m_CommandTarget = null;
         m_IconAdapter = null;
         m_OptimizeAdapter = null;

         // Double buffering with all painting in WM_PAINT avoids flicker while the chart is
         // redrawn or scrolled.
         SetStyle(ControlStyles.UserPaint |
            ControlStyles.SupportsTransparentBackColor |
            ControlStyles.AllPaintingInWmPaint |
            ControlStyles.DoubleBuffer |
            ControlStyles.OptimizedDoubleBuffer, true);

         this.SizeChanged += new EventHandler(EsEditor_SizeChanged);

         System.Resources.ResourceManager resources = new System.Resources.ResourceManager(this.GetType());
         m_BirdEyeIcon = (System.Drawing.Icon)resources.GetObject("IconBirdEye");

         // The HostElement supplies the scroll bars and contains the chart view; its scroll area
         // starts at 1000 by 1000 until a view is added.
         m_HostElement = new HostElement();
         m_HostElement.AddToContainer(this);
         m_HostElement.AutoScroll = true;
         m_HostElement.AutoScrollMinSize = new Size(1000, 1000);
         m_HostElement.Scroll += new ScrollEventHandler(EsEditor_Scroll);
         m_HostElement.AllowDrop = true;
         m_HostElement.BackColor = Color.Gray;
         m_HostElement.Dock = DockStyle.Fill;

         // The type converter gets this editor; SetPayload later tells it the chart type id.
         m_ZoomAdapter = new ZoomControlAdapter(new ZoomControlTypeConverter(this));
         m_ZoomAdapter.PropertyValue = 1.0f;
         // Subscribed after the initial 1.0 is set, so that value never reaches the still missing
         // view.
         m_ZoomAdapter.PropertyChanged += new EventHandler<PropertyAdapterUpdateEventArgs>(ZoomAdapter_PropertyChanged);

         // With user painting on, the grow box corner shows the bird's eye icon, and clicking it
         // opens the bird's eye view.
         m_HostElement.GrowBoxUserPaint = true;
         m_HostElement.PaintGrowBox += Scroller_PaintGrowBox;
         m_HostElement.GrowBoxMouseDown += Scroller_MouseDown;
         this.ParentChanged += EsEditor_ParentChanged;
      }

      /// <summary>
      /// Dispose - Release all aquired ressources
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         // Each handler is detached with a new delegate; this works because delegate equality
         // compares the target and the method.
         if (m_IconAdapter != null)
            m_IconAdapter.PropertyChanged -= new EventHandler<PropertyAdapterUpdateEventArgs>(IconAdapter_PropertyChanged);
         if (m_OptimizeAdapter != null)
            m_OptimizeAdapter.PropertyChanged -= new EventHandler<PropertyAdapterUpdateEventArgs>(OptimizeAdapter_PropertyChanged);
         if (m_ViewFrame != null)
            m_ViewFrame.VisibleChanged -= new EventHandler(ViewFrame_VisibleChanged);
         ParentChanged -= new EventHandler(EsEditor_ParentChanged);
         // The zoom adapter and host element come from the constructor, so they need no null check
         // here.
         m_ZoomAdapter.PropertyChanged -= new EventHandler<PropertyAdapterUpdateEventArgs>(ZoomAdapter_PropertyChanged);
         m_HostElement.Scroll -= new ScrollEventHandler(EsEditor_Scroll);
         SizeChanged -= new EventHandler(EsEditor_SizeChanged);
         m_HostElement.GrowBoxMouseDown -= Scroller_MouseDown;
         m_HostElement.PaintGrowBox -= Scroller_PaintGrowBox;

         IDisposable disposableZoomAdapter = m_ZoomAdapter as IDisposable;
         if (disposableZoomAdapter != null)
            disposableZoomAdapter.Dispose();
         if (m_CommandMediator != null)
            m_CommandMediator.Dispose();
         m_BirdEyeIcon.Dispose();

         base.Dispose(disposing);

         m_HostElement.Dispose();
      }

        #region Component Designer generated code

        /// <summary>
        /// Required method for designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
         this.AllowDrop = true;
         this.Name = "EsEditor";
         this.Size = new System.Drawing.Size(50, 50);
         this.Dock = System.Windows.Forms.DockStyle.Fill;
      }

      #endregion

      /// <summary>
      /// Runs when the "FinalIcon" property changes and copies the new image to the editor frame's
      /// icon; a value that is not an ImageResource, or a missing frame, leaves the icon unchanged.
      /// </summary>
      private void IconAdapter_PropertyChanged(object sender, PropertyAdapterUpdateEventArgs e)
      {
         Siemens.Automation.Basics.ImageResource resImage = m_IconAdapter.PropertyValue as Siemens.Automation.Basics.ImageResource;
         if (m_ViewFrame != null)
         {
            Siemens.Automation.FrameApplication.IEditorFrame editorFrame = m_ViewFrame.GetService(typeof(Siemens.Automation.FrameApplication.IEditorFrame)) as Siemens.Automation.FrameApplication.IEditorFrame;
            if (editorFrame != null && resImage != null)
               editorFrame.Icon = resImage.Icon();
         }
      }

      private void OptimizeAdapter_PropertyChanged(object sender, PropertyAdapterUpdateEventArgs e)
      {
         // The optimize setting affects the toolbar, so the toolbar is refreshed through the
         // ViewBlock.
         UpdateToolbar();
      }

      /// <summary>
      /// A new one-second timer starts every time the editor is placed under a form.
      /// </summary>
      private void EsEditor_ParentChanged(object sender, EventArgs e)
      {
         if (ParentForm != null)
         {
            Timer timer = new Timer { Interval = 1000 };
            timer.Tick += new EventHandler(timer_Tick);
            timer.Start();
         }
      }

      /// <summary>
      /// The timer disposes itself, so it fires only once; if the editor has no parent form yet,
      /// the timer is kept and tries again a second later.
      /// </summary>
      private void timer_Tick(object sender, EventArgs e)
      {
         if (ParentForm != null)
         {
            var lTimer = sender as Timer;
            if (lTimer != null)
               lTimer.Dispose();

            // Every top-level control of the form is focused in turn, then this editor last, so
            // focus ends up on the editor.
            foreach (Control control in ParentForm.Controls)
            {
               control.Focus();
            }
            this.Focus();
         }
      }

      private void EsEditor_SizeChanged(object sender, EventArgs e)
      {
         // Keeps the host element exactly the size of the editor.
         m_HostElement.Size = this.Size;
      }

      /// <summary>
      /// Called from the EsEditors ScrollBars to move the drawing
      /// </summary>
      private void EsEditor_Scroll(object sender, ScrollEventArgs e)
      {
         // Only thumb dragging is handled here. AutoScrollPosition reads back as negative but is
         // set with positive values; for example, reading (-120, -40) and dragging the horizontal
         // thumb to 200 sets (200, 40).
         if (e.Type == ScrollEventType.ThumbTrack)
         {
            Point p = new Point(-m_HostElement.AutoScrollPosition.X,
                                -m_HostElement.AutoScrollPosition.Y);
            if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
               p.X = e.NewValue;
            else
               p.Y = e.NewValue;
            m_HostElement.AutoScrollPosition = p;
         }
      }

      public void Goto(object obj)
      {
         // Before a payload is set, goto requests are ignored.
         if (m_View != null)
            m_View.Goto(obj);
      }

      /// <summary>
      /// Set Editor's caption text
      /// </summary>
      public void SetEditorCaption()
      {
         // Sets the short caption from the view. The icon is set only when the frame has none yet,
         // and the property adapters are fetched and subscribed only while m_IconAdapter is still
         // null.
         IEditorFrame editorFrame = null;
         if (m_ViewFrame != null)
            editorFrame = m_ViewFrame.GetService(typeof(IEditorFrame)) as IEditorFrame;
         if (editorFrame != null && m_View != null)
         {
            editorFrame.ShortCaption = m_View.CaptionText;
            if (editorFrame.Icon == null)
            {
               if (m_IconAdapter == null)
               {
                  // The adapters are read from the view's edit object under the keys "FinalIcon"
                  // and "FunctionCharts.OptimizeChartEnable".
                  IPropertyContainer cont = Tools.GetPropertyContainer(m_View.EditObject);
                  if (cont != null)
                  {
                     m_IconAdapter = cont["FinalIcon"];
                     if (m_IconAdapter != null)
                        m_IconAdapter.PropertyChanged += new EventHandler<PropertyAdapterUpdateEventArgs>(IconAdapter_PropertyChanged);
                     m_OptimizeAdapter = cont["FunctionCharts.OptimizeChartEnable"];
                     if (m_OptimizeAdapter != null)
                        m_OptimizeAdapter.PropertyChanged += new EventHandler<PropertyAdapterUpdateEventArgs>(OptimizeAdapter_PropertyChanged);
                  }
               }
               if (m_IconAdapter != null)
               {
                  Siemens.Automation.Basics.ImageResource resImage = m_IconAdapter.PropertyValue as Siemens.Automation.Basics.ImageResource;
                  if (resImage != null)
                     editorFrame.Icon = resImage.Icon();
               }
            }
         }
      }


      /// <summary>
      /// Called by the view when the selection changed
      /// </summary>
      public void OnSelectionChanged(ILocalSelectionProvider selector)
      {
         // The selection provider is passed as the sender, not the editor.
         if (m_SelectionChanged != null)
            m_SelectionChanged(selector, new EventArgs());
      }

      /// <summary>
      /// Fire an event when the editor changes the online mode
      /// </summary>
      public void OnOnlineChanged(bool online)
      {
         // Raised with the editor as sender; UpdateEditorState calls this after each chart state
         // change.
         if (m_OnlineChanged != null)
            m_OnlineChanged(this, new OnlineModeChangedEventArgs(online));
      }

      public void UpdateToolbar()
      {
         if (m_Block != null)
            m_Block.UpdateToolbar();
      }

      /// <summary>
      /// Stores the new zoom in the shared adapter, refreshes the toolbar and takes focus back
      /// after a zoom control was used.
      /// </summary>
      internal void UpdateZoom(float zoom)
      {
         m_ZoomAdapter.PropertyValue = zoom;
         UpdateToolbar();
         this.Focus();
      }

      protected override void OnHelpRequested(HelpEventArgs hevent)
      {
         // The view may handle help first; the base handler runs only if the view did not mark the
         // request handled.
         if (m_View != null)
            m_View.OnHelpRequested(hevent);
         if (!hevent.Handled)
         {
            base.OnHelpRequested(hevent);
         }
      }

      /**
       *  IBaseViewEx / IDlc Methods
       */
      #region IDlc Methods

      /// <summary>
      /// II
      /// </summary>
      public string II
      {
         get { return null; }
      }

      /// <summary>
      /// Control - Gets a Control which is embedded into the framework
      /// </summary>
      public Control Control
      {
         get { return this; }
      }

      /// <summary>
      /// SetPayload - Sets the Object which should be shown by the View.
      /// </summary>
      /// <param name="payload">
      /// The payload.
      /// </param>
      public void SetPayload(object payload)
      {
         // Anything that is not an IDomainObject, or has a type id other than 10 or 11, returns
         // without creating a view, and Init then cannot run.
         IDomainObject domainObj = payload as IDomainObject;
         if (domainObj == null)
            return;
         int type = domainObj.GetObjectType().Id;
         switch (type)
         {
         case 10:
            m_View = new CfcEditor(this, domainObj, m_WorkingContext, false);
            break;
         case 11:
            m_View = new SfcEditor(this, domainObj, m_WorkingContext, false);
            break;
         default:
            return;
         }
         ((ZoomControlTypeConverter)m_ZoomAdapter.TypeConverter).SetType(type);
         m_HostElement.ChildUIElements.Add(m_View);
         m_HostElement.Location = new Point(0, 0);
         m_HostElement.Size = this.Size;
         m_HostElement.Visible = true;
         // The gray background of an empty host turns white once a view is present.
         m_HostElement.BackColor = Color.White;
         m_View.TabIndex = 1;
      }

      /// <summary>
      /// SetDomainLogic - Sets a domain spezific logic which should be used by the docking framework to handle changes inside the View which are ralted to the framework.
      /// </summary>
      /// <param name="domainLogic">
      /// A reference of a IViewDomainLogic Instance. Could be null.
      /// </param>
      public void SetDomainLogic(IViewDomainLogic domainLogic)
      {
      }

      /// <summary>
      /// CanClose - Checks whether the View may be closed.
      /// </summary>
      /// <returns>
      /// true, if the view could be closed, false otherwise.
      /// </returns>
      public bool CanClose()
      {
         // The editor never refuses to close.
         return true;
      }

      /// <summary>
      /// Close - Releases theA ViewService from the context. This should be the last call before the ViewService gets disposed.
      /// </summary>
      public void Close()
      {
         // Removes the three chart logic subscriptions made in Init; m_ChartLogic must already be
         // set.
         m_ChartLogic.ChartDeletedEvent -= new EventHandler<EventArgs>(ChartLogic_ChartDeletedEvent);
         m_ChartLogic.TargetOnlineStateChangedEvent -= new EventHandler<EventArgs>(ChartLogic_TargetOnlineStateChangedEvent);
         m_ChartLogic.StateChangedEvent -= new EventHandler<EventArgs>(ChartLogic_StateChanged);
         // The chart logic is told which frame closed before the view is disposed.
         m_ChartLogic.OnEditorClosed(m_ViewFrame);
         m_WorkingContext = null;
         if (m_View != null)
         {
            m_View.Dispose();
            m_View = null;
         }
         // Component.Dispose() also runs the Dispose(bool) override above and its handler cleanup.
         base.Dispose();
      }

      /// <summary>
      /// IServiceProvider
      /// </summary>
      public IServiceProvider ServiceProvider
      {
         get
         {
            return this as IServiceProvider;
         }
      }

      /// <summary>
      /// ViewFrame property
      /// </summary>
      public Siemens.Automation.FrameApplication.IViewFrame ViewFrame
      {
         get { return m_ViewFrame; }
         set
         {
            // The VisibleChanged subscription moves from the old frame to the new one; the value
            // must not be null, since it is subscribed without a check.
            if (m_ViewFrame != null)
               m_ViewFrame.VisibleChanged -= new EventHandler(ViewFrame_VisibleChanged);
            m_ViewFrame = value;
            m_ViewFrame.VisibleChanged += new EventHandler(ViewFrame_VisibleChanged);
            m_Block = new ViewBlock(m_ViewFrame);
            // The caption and icon are set only if a view already exists at this point.
            SetEditorCaption();
         }
      }

      /// <summary>
      /// WorkingContext property
      /// </summary>
      public Siemens.Automation.Basics.IWorkingContext WorkingContext
      {
         get { return m_WorkingContext; }
      }

      /// <summary>
      /// PostAttach - Method that is called on the IDlc instance after successfull attaching
      /// </summary>
      public void PostAttach()
      {
      }

      /// <summary>
      /// Attach - Initializes and Intitiates a view
      /// </summary>
      /// <param name="workingContext">
      /// The working context under which the editor has to stay active.
      /// </param>
      /// <returns>
      /// True if the view could be attached, otherwise false.
      /// </returns>
      public bool Attach(IWorkingContext workingContext)
      {
         // Views built in SetPayload and the command target loaded in GetService use this context,
         // so Attach must come before SetPayload.
         m_WorkingContext = workingContext;
         return true;
      }

      /// <summary>
      /// Clone - Clones a editor instance and return a new editor instance
      /// </summary>
      /// <param name="workingContext">
      /// The working contect to which this editor maps.
      /// </param>
      /// <returns>
      /// Returns a new instance of the View which maps to the same content data.
      /// Return null if the View doesn't support cloning.
      /// </returns>
      public IDlc Clone(IWorkingContext workingContext)
      {
         // A null result tells the caller that cloning is not supported.
         return null;
      }

      /// <summary>
      /// PreDetach - this method is called for the IDlc instance before the Detach method.
      /// </summary>
      public void PreDetach()
      {
         // Lets the view do its closing work before the frame detaches the editor.
         if (m_View != null)
            m_View.Closing();
      }

      /// <summary>
      /// CanUnload property - used to check if this editor can be unloaded or not
      /// </summary>
      public PreDetachResults CanUnload
      {
         // The editor always allows unloading.
         get { return PreDetachResults.Allow; }
      }

      /// <summary>
      /// Detach - Detaches a view.
      /// </summary>
      public void Detach()
      {
      }

      /// <summary>
      /// ClassName - Property to get a string that identifies the classname which is used
      /// to instantiate commandtargets for this control
      /// </summary>
      public string ClassName
      {
         // The full type name is used to pick the command targets for this control.
         get { return GetType().FullName; }
      }

      #endregion

      #region IServiceProvider Members

      object IServiceProvider.GetService(Type serviceType)
      {
         // Every service request returns null until a view exists.
         if (m_View == null)
            return null;
         if (serviceType == typeof(ICommandTarget))
         {
            // The mediator is built once and cached. The command target is loaded by name through
            // the DlcManager and given this editor, so it can pass commands on to the current
            // view.
            if (m_CommandMediator == null)
            {
               if (m_CommandTarget == null)
               {
                  m_CommandTarget = m_WorkingContext.DlcManager.Load("Siemens.Welrator.FunctionCharts.Editor.CommandTarget") as EsEditorCommandTarget;
                  m_CommandTarget.Editor = this;
               }
               m_CommandMediator = new ControlCommandMediator(this, WorkingContext, m_CommandTarget);
            }
            return m_CommandMediator;
         }
         // Selection, clipboard and zoom support come from the view or from this editor itself;
         // any other service type returns null.
         if (serviceType == typeof(ILocalSelectionProvider))
            return m_View.LocalSelectionProvider;
         if (serviceType == typeof(IDocumentationContentExtractor))
            return this;
         if (serviceType == typeof(IZoomControlSupport))
            return this;
         if (serviceType == typeof(IClipboardTarget))
            return m_View.GetClipboardTarget();
         return null;
      }

      #endregion

      #region IEsEditor Members
      /// <summary>
      /// Null until Init has run.
      /// </summary>
      public IChartLogic ChartLogic
      {
         get { return m_ChartLogic; }
      }

      IEsCommandProcessor IEsEditor.CommandProcessor
      {
         // Returns null while no view exists.
         get { return m_View == null ? (IEsCommandProcessor)null : m_View.CommandProcessor; }
      }

      #endregion

      #region IEsEditorInit Members
      /// <summary>
      /// Needs the view from SetPayload. The view is initialized first so that its zoom can be
      /// copied into the adapter; then the logic is told the editor opened, its events are
      /// connected, and the frame state, online state and indicator bar are brought up to date.
      /// </summary>
      public void Init(IChartLogic chartLogic, object openArgument, Siemens.Automation.FrameApplication.IEditorFrameGroup frameGroup)
      {
         m_ChartLogic = chartLogic;
         m_FrameGroup = frameGroup;
         m_View.Init(ChartLogic, openArgument);
         m_ZoomAdapter.PropertyValue = m_View.GetZoom();
         m_ChartLogic.OnEditorOpened(m_ViewFrame);
         m_ChartLogic.StateChangedEvent += new EventHandler<EventArgs>(ChartLogic_StateChanged);
         m_ChartLogic.TargetOnlineStateChangedEvent += new EventHandler<EventArgs>(ChartLogic_TargetOnlineStateChangedEvent);
         m_ChartLogic.ChartDeletedEvent += new EventHandler<EventArgs>(ChartLogic_ChartDeletedEvent);
         UpdateFrameState();
         UpdateEditorState();
         UpdateIndicatorBar();
      }

      public void Initialized()
      {
         // Forwards without a null check, so a view must exist.
         m_View.Initialized();
      }

      public void SetTopPalette(string topPaletteId)
      {
         // Needs a ViewFrame and a non-null id; an empty id leaves the current palette unchanged.
         Siemens.Automation.FrameApplication.ITaskCardService service = m_ViewFrame.GetService(typeof(Siemens.Automation.FrameApplication.ITaskCardService)) as Siemens.Automation.FrameApplication.ITaskCardService;
         if (service != null && topPaletteId.Length > 0)
            service.SwitchToPalette(topPaletteId);
      }

      public ICommandTarget GetCommandTarget()
      {
         // Goes through the explicit IServiceProvider implementation, so the mediator is created
         // and cached on first use.
         IServiceProvider serviceProvider = this;
         return serviceProvider.GetService(typeof(ICommandTarget)) as ICommandTarget;
      }

      public void ClearSelection()
      {
         // Needs a view; there is no null check.
         m_View.ClearSelection();
      }

      public string GetViewName()
      {
         // Returns the same fixed name for both CFC and SFC views.
         return "DataFlow";
      }

      public string EditorInstanceId { get; set; }
      #endregion

      public IPropertyAdapter GetPropertyAdapter()
      {
         // Returns the same adapter the zoom control writes to, so a zoom change there reaches the
         // view.
         return m_ZoomAdapter;
      }

      public IScrollBarCustomizerSupport GetScrollbarCustomizerSupport()
      {
         // The host element owns the scroll bars, so it does the scroll bar customizing.
         return m_HostElement;
      }

      public override bool Focused
      {
         get
         {
            // The view lives inside the host element, so focus anywhere in it also counts as the
            // editor being focused.
            return base.Focused || m_HostElement.ContainsFocus;
         }
      }

      private void ZoomAdapter_PropertyChanged(object sender, PropertyAdapterUpdateEventArgs e)
      {
         // Values that are not floats are ignored; a float needs an existing view.
         if (m_ZoomAdapter.PropertyValue is float)
            m_View.SetZoom((float)m_ZoomAdapter.PropertyValue);
      }

      private void Scroller_MouseDown(object sender, Siemens.Automation.UI.Controls.ScrollBarSupport.ScrollBarEventArgs eventArgs)
      {
         // Only a click on the grow box corner opens the bird's eye view.
         if (eventArgs.HitScrollBar == ScrollBarType.GrowBox && this.m_View != null)
            m_View.ShowBirdEye();
      }

      private void Scroller_PaintGrowBox(object sender, PaintEventArgs e)
      {
         // Clears the corner to white, draws the icon scaled to the clip rectangle, and sets the
         // cross cursor over the grow box on each paint.
         Brush brush = new SolidBrush(Color.White);
         e.Graphics.FillRectangle(brush, e.ClipRectangle);
         e.Graphics.DrawIcon(m_BirdEyeIcon, e.ClipRectangle);
         brush.Dispose();
         m_HostElement.SetGrowBoxCursor(Cursors.Cross);
      }

      /// <summary>
      /// Raises ChartDeleted with the chart logic's sender and arguments, then disposes the view
      /// and closes the frame group.
      /// </summary>
      private void ChartLogic_ChartDeletedEvent(object sender, EventArgs e)
      {
         try
         {
            if (m_ChartDeleted != null)
               m_ChartDeleted(sender, e);
            if (m_View != null)
            {
               m_View.Dispose();
               m_View = null;
            }
            if (m_FrameGroup != null)
               m_FrameGroup.Close();
         }
         catch (ObjectDisposedException)
         {
            //check to make sure the view is not closed in between
         }
      }

      private void ChartLogic_StateChanged(object sender, EventArgs e)
      {
         // Any chart state change refreshes the frame mode, the online event, the toolbar and the
         // indicator bar together.
         if (m_ChartLogic != null)
         {
            UpdateFrameState();
            UpdateEditorState();
            UpdateToolbar();
            UpdateIndicatorBar();
         }
      }

      private void ChartLogic_TargetOnlineStateChangedEvent(object sender, EventArgs e)
      {
         // A change of the target's online state only affects the frame's read-only mode.
         if (m_ChartLogic != null)
         {
            UpdateFrameState();
         }
      }

      private void ViewFrame_VisibleChanged(object sender, EventArgs e)
      {
         // Passes true together with the frame's current visibility to the view.
         if (m_View != null)
            m_View.VisibilityChanged(true, ViewFrame.Visible);
      }

      /// <summary>
      /// switches the EditorState and propagate the state to the IDE
      /// </summary>
      void UpdateFrameState()
      {
         if (ViewFrame != null)
         {
            Siemens.Automation.FrameApplication.IEditorFrame editorFrame = ViewFrame.GetService(typeof(Siemens.Automation.FrameApplication.IEditorFrame)) as Siemens.Automation.FrameApplication.IEditorFrame;
            if (editorFrame != null)
            {
               // Online targets make the frame read-only; every other connection state allows
               // editing.
               ConnectionState targetState = m_ChartLogic.GetTargetOnlineState();
               editorFrame.EditorState = targetState == ConnectionState.Online ? EditorState.ReadOnly : EditorState.Editing;
            }
         }
      }


      /// <summary>
      /// switches the EditorState and propagate the state to the IDE
      /// </summary>
      void UpdateEditorState()
      {
         // Uses the chart's own connection state rather than the target's, and reports online only
         // for ConnectionState.Online.
         ConnectionState state = m_ChartLogic.GetConnectionState();
         OnOnlineChanged(state == ConnectionState.Online ? true : false);
      }

      /// <summary>
      /// show unlock icon
      /// </summary>
      void UpdateIndicatorBar()
      {
         // Any control keyed "IndicatorBar" is removed first, and a new bar is added only when the
         // chart is not unlocked, so each call rebuilds the bar from the current lock state.
         Control.Controls.RemoveByKey("IndicatorBar");
         if (!ChartLogic.IsUnlocked())
            Control.Controls.Add(new IndicatorBar());
      }
   }
}
