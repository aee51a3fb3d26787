/*
 * Hosts a configurable data grid inside an editor panel, optionally topped by a caption palette,
 * and connects it to the frame's command routing, selection, session memory, context help and
 * documentation printing. SetPayload stores the object to edit and only lays out the panel. The
 * grid itself is built lazily by ReloadRefreshDomainGrid the first time the view becomes visible,
 * or when a session restore, a find/replace request or DomainGridTryReload needs it. A layout
 * session state that arrives before the grid exists is parked in a field, applied once the grid is
 * built, and then discarded. Derived editors supply the grid definition file, captions and help
 * text, and add commands through protected virtual hooks that the explicit ICommandTarget members
 * fall back to.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.CommonObjectIdService;
using Siemens.Automation.CommonServices.LocalSelection;
using Siemens.Automation.CommonServices.Printing;
using Siemens.Automation.CommonServices.Printing.Client;
using Siemens.Automation.CommonServices.Printing.Content;
using Siemens.Automation.CommonServices.Printing.PrintingSem.Content;
using Siemens.Automation.CommonServices.Printing.Service;
using Siemens.Automation.DomainServices.DomainGrid;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.FindReplace;
using Siemens.Automation.FrameApplication.SessionMemory;
using Siemens.Automation.FrameApplication.ViewManager;
using Siemens.Automation.FrameApplication.WindowManager;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.OnlineHelp;
using Siemens.Automation.UI.Controls;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Panel = Siemens.Automation.UI.Controls.Panel;

namespace Siemens.Welrator.FunctionCharts.Editor.Interfaces
{
    /// <summary>
    /// Common base editor that contains a grid
    /// </summary>
    public abstract partial class GridViewBase : AbstractTextViewDlc<Panel>,
        ICommandTarget,
        IDocumentationContentExtractor
    {
        // size of the grid window
        static string m_ServiceId = "Siemens.Welrator.FunctionCharts.Logic.DomainGridFactory";
        /// <summary>
        /// Default panel size in pixels. The grid size computed in ReloadRefreshDomainGrid
        /// subtracts from whatever size the panel has at that moment.
        /// </summary>
        static int s_Width = 400;
        static int s_Height = 300;
        /// <summary>
        /// Height reserved at the top for the palette. With a palette, the grid starts below this
        /// height and is inset by s_GridMargin on every side.
        /// </summary>
        static int s_PaletteHeight = 21;
        static int s_GridMargin = 1;

        /// <summary>
        /// Layout state handed over by a file-save session restore and held until a grid exists.
        /// ApplySessionState uses it once and then sets it back to null.
        /// </summary>
        object m_StoreSessionState;

        /// <summary>
        /// the local selection provider
        /// </summary>
        protected LocalSelectionProvider m_LocalSelectionProvider;

        Palette m_Palette;
        ICommandProcessor m_CommandProcessor;
        IDomainGrid m_DomainGrid;
        /// <summary>
        /// Fixed by the constructor. It decides whether InitializeComponent adds the palette, and
        /// whether ReloadRefreshDomainGrid insets the grid below the palette or docks it to fill
        /// the panel.
        /// </summary>
        bool m_UsePalette;
        /// <summary>
        /// Kept when SetPayload is called again with null; only Close clears it.
        /// </summary>
        object m_PayloadObject;
        /// <summary>
        /// True only after a complete build in ReloadRefreshDomainGrid. RefreshDomainGrid does
        /// nothing while it is false, and a rebuild checks it to know that the old grid control
        /// must be removed first.
        /// </summary>
        bool m_GridCreated;
        /// <summary>
        /// Remembered expand state, seeded from ExpandTreeStartValue when the panel is created. It
        /// sets the checked marks of the expand and collapse commands and decides whether an update
        /// re-expands the tree.
        /// </summary>
        bool m_TreeExpand;
        ICommonObjectIdService m_CommonObjectIdService;
        /// <summary>
        /// One-shot timer that moves focus into the grid after a delay. It is null whenever no
        /// delayed focus is pending.
        /// </summary>
        Timer m_DelayedFocusTimer = null;

        /// <summary>
        /// Caption of the optional palette.
        /// </summary>
        protected abstract MultiLanguageString PaletteCaption { get; }

        /// <summary>
        /// VIEW
        /// grid xml file
        /// </summary>
        protected abstract String GridXmlFile { get; }

        /// <summary>
        /// Start Value of ExpandTree, true or false
        /// </summary>
        protected abstract bool ExpandTreeStartValue { get; }

        /// <summary>
        /// This attribute can be overwritten by derived classes.
        /// </summary>
        protected abstract MultiLanguageString EditorCaption { get; }

        /// <summary>
        /// This function must be overridden to create the help info
        /// for the context sensitive help.
        /// </summary>
        protected abstract string GetHelpInfo();

        /// <summary>
        /// The object being edited, as last passed non-null to SetPayload; null after Close.
        /// </summary>
        public object PayloadObject
        {
            get { return m_PayloadObject; }
        }

        /// <summary>
        /// Display name of the payload. It is the domain object name for a domain object, otherwise
        /// the Name of the core attribute set for a core object, otherwise an empty string.
        /// </summary>
        public string PayloadObjectName
        {
            get
            {
                String name = "";

                IDomainObject domainObject = m_PayloadObject as IDomainObject;
                if (domainObject != null)
                {
                    name = domainObject.Name;
                }
                else
                {
                    ICoreObject coreObject = m_PayloadObject as ICoreObject;
                    if (coreObject != null)
                    {
                        name = ((ICoreAttributes)coreObject.GetAttributeSet(typeof(ICoreAttributes))).Name;
                    }
                }

                return name;
            }
        }

        public IDomainGrid DomainGridTryReload
        {
            get
            {
                // Builds the grid on demand when none exists yet and there is a payload to show.
                // The result can still be null if the build returns early or fails before creating
                // the grid.
                if (m_DomainGrid == null && m_PayloadObject != null)
                {
                    ReloadRefreshDomainGrid();
                }

                return m_DomainGrid;
            }
        }

        /// <summary>
        /// Plain access to the current grid, without triggering a build. It is null before the
        /// first build, after a configuration failure and after Close.
        /// </summary>
        public IDomainGrid DomainGrid
        {
            get
            {
                return m_DomainGrid;
            }
        }

        /// <summary>
        /// the command processor
        /// </summary>
        public ICommandProcessor CommandProcessor
        {
            get
            {
                // Loaded from the DLC manager on first use and cached. The cast yields null if the
                // loaded object is not a command processor, and then the next access tries to load
                // it again.
                if (m_CommandProcessor == null)
                {
                    m_CommandProcessor = WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor") as ICommandProcessor;
                }

                return m_CommandProcessor;
            }
        }

        protected ICommonObjectIdService CommonObjectIdService
        {
            get
            {
                // Same lazy load-and-cache pattern as CommandProcessor; a failed cast leaves the
                // field null so the next access retries.
                if (m_CommonObjectIdService == null)
                {
                    m_CommonObjectIdService = WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommonObjectIdService") as ICommonObjectIdService;
                }
                return m_CommonObjectIdService;
            }
        }

        /// <summary>
        /// implement a local selection provider.
        /// </summary>
        protected virtual LocalSelectionProvider SelectionProvider
        {
            get
            {
                // Created on first access and seeded at once with the payload as the single
                // selected object, so the framework finds a selection right away.
                if (m_LocalSelectionProvider == null)
                {
                    m_LocalSelectionProvider = new LocalSelectionProvider();

                    InitLocalSelection(this.PayloadObject);
                }
                return m_LocalSelectionProvider;
            }
        }

        /// <summary>
        /// Backed by a static field, so assigning it on one instance changes the value that every
        /// instance sees.
        /// </summary>
        protected virtual string ServiceId
        {
            get { return m_ServiceId; }
            set { m_ServiceId = value; }
        }
        // -----------------------------------------------------------------------
        /// VIEW
        /// Konstructor
        /// 
        protected GridViewBase(bool usePalette)
            : base(false)
        {
            // The palette choice is fixed here and cannot change for the lifetime of the view.
            m_UsePalette = usePalette;
        }

        /// <summary>
        /// Acts only when a grid is built and its base control is the concrete Grid. Showing
        /// rebuilds the body rows, and hiding clears the visible rows.
        /// </summary>
        public void RebuildOrClearGridControl(bool visible)
        {
            if (m_DomainGrid != null)
            {
                if (DomainGrid.GetBaseControl() is Siemens.Automation.UI.Controls.Grid.Grid grid)
                {
                    if (visible)
                    {
                        grid.Body.Rebuild();
                    }
                    else
                    {
                        grid.Body.ClearVisibleRows();
                    }
                }
            }
        }

        #region AbstractViewDlc overrides


        /// <summary>
        /// allocate the editor panel
        /// </summary>
        protected override Panel CreateViewControl()
        {
            Panel baseControl = new Panel();
            // The expand state is reset to the derived class's start value each time the panel is
            // created.
            m_TreeExpand = ExpandTreeStartValue;
            return baseControl;
        }

        /// <summary>
        /// SetPayload
        /// </summary>
        public override void SetPayload(object payload)
        {
            // A null payload keeps the previous one, yet panel setup and event hooking still run.
            if (payload != null)
            {
                m_PayloadObject = payload;
            }

            // Use the visible property to decide, if grid is loaded at all. Only
            // to save time at startup
            InitializeComponent();

            // Runs after InitializeComponent has forced the panel into existence, because
            // HookGlobalEvents skips a null control.
            HookGlobalEvents();
        }


        /// <summary>
        /// Close the view.
        /// </summary>
        public override void Close()
        {
            // Order matters here. Events are unhooked and the grid is disposed while the payload
            // is still set, and the base close runs last.
            UnHookGlobalEvents();

            CloseGrid();

            m_PayloadObject = null;

            base.Close();
        }

        /// <summary>
        /// build the grid when first visible and apply the stored session state
        /// </summary>
        protected override void OnVisibleChanged()
        {
            // Build grid the first time we become visible
            if (m_DomainGrid == null && Visible)
            {
                // First time visible: build the grid, which itself applies any parked layout. The
                // following call only does work if the build stopped after creating the grid but
                // before applying the state.
                ReloadRefreshDomainGrid();
                ApplySessionState(true);
            }
            else if (Visible)
            {
                // On later showings the grid already exists, so any layout still parked is applied
                // now. With nothing parked, the call does nothing.
                ApplySessionState(true);
            }
        }

        /// <summary>
        /// set the editor caption when a view frame is assigned
        /// </summary>
        protected override void OnViewFrameChanged(IViewFrame currentViewFrame, IViewFrame previousViewFrame)
        {
            if (currentViewFrame != null)
            {
                // Only a newly assigned frame gets the caption; losing the frame (null) is
                // ignored.
                SetEditorCaption();
            }
        }

        /// <summary>
        /// OnGetSessionState
        /// </summary>
        protected override object OnGetSessionState(SessionReason sessionReason)
        {
            // On an editor switch, the state is the common object id of the primary selection, so
            // the selection can be found again by id. It is null if nothing is selected or no
            // selection service answers.
            if (sessionReason == SessionReason.Framework_EditorSwitch)
            {
                ILocalSelectionProvider selectionProvider = GetService(typeof(ILocalSelectionProvider)) as ILocalSelectionProvider;
                if (selectionProvider != null)
                {
                    object selectedobject = selectionProvider.PrimarySelection;
                    if (selectedobject != null)
                    {
                        return CommonObjectIdService.GetCommonObjectId(selectedobject, CommonObjectIdFormat.All);
                    }
                }
            }
            else if (sessionReason == SessionReason.Framework_FileSave)
            {
                // On a file save, the state is the grid layout. The grid is built first if
                // necessary so that there is a layout to capture.
                IDomainGrid domainGrid = DomainGridTryReload;
                IGrid grid = domainGrid?.GetBaseControl() as IGrid;
                if (grid != null)
                {
                    return SessionMemoryHelper.CreateLayoutSessionState(grid);
                }
            }

            // Any other reason, and any case with no grid or no selection, yields no state.
            return null;
        }

        /// <summary>
        /// OnRestoreSessionState
        /// </summary>
        protected override void OnRestoreSessionState(object session, SessionReason sessionReason)
        {
            if (sessionReason == SessionReason.Framework_EditorSwitch)
            {
                // An editor switch brings back the id produced by OnGetSessionState. The grid is
                // built if needed, then asked through its own command target to scroll to that
                // item and select it.
                if (session is CommonObjectId)
                {
                    if (m_DomainGrid == null)
                    {
                        ReloadRefreshDomainGrid();
                    }
                    ICommandTarget commandTarget = m_DomainGrid as ICommandTarget;
                    if (commandTarget != null)
                    {
                        NameObjectCollection args = new NameObjectCollection();
                        args.Add("GridItem", (CommonObjectId)session);
                        args.Add("SetSelection", "true");
                        ICommand command = CommandProcessor.CreateCommand("DomainGrid.ScrollToGridItem", null,
                            args, commandTarget);
                        commandTarget.Execute(command);
                    }
                }
            }
            else if (sessionReason == SessionReason.Framework_FileSave)
            {
                // Store session until grid construction
                m_StoreSessionState = session;
                // Applied at once if the grid exists. Otherwise the state stays parked for
                // ReloadRefreshDomainGrid or OnVisibleChanged.
                ApplySessionState(true);
            }
        }

        /// <summary>
        /// Applies the parked layout once and clears it, so a second call does nothing until a new
        /// state is parked. It needs both a grid and a parked state; if either is missing, the view
        /// frame is not reassigned either.
        /// </summary>
        protected virtual void ApplySessionState(bool callBeginUpdate)
        {
            if (DomainGrid != null && m_StoreSessionState != null)
            {
                IGrid grid = DomainGrid.GetBaseControl() as IGrid;
                if (grid != null)
                {
                    if (callBeginUpdate)
                    {
                        // EndUpdate runs whether or not BeginUpdate was called here. Passing false
                        // therefore relies on an update the caller has already begun.
                        grid.BeginUpdate();
                    }
                    SessionMemoryHelper.ApplyLayoutSessionState(m_StoreSessionState, grid);
                    m_StoreSessionState = null;
                    grid.EndUpdate();
                }
                DomainGrid.SetViewFrame(ViewFrame); // To make service available.
            }
        }

        /// <summary>
        /// GetService
        /// </summary>
        protected override object GetService(Type serviceType)
        {
            // return the local selection provider
            if (serviceType == typeof(ILocalSelectionProvider))
            {
                // Reading SelectionProvider first creates and seeds the provider. This branch
                // therefore only refills a selection that was emptied later.
                if (SelectionProvider.Count == 0)
                {
                    // The framework is needy for selections. When user presses the play button, it
                    // CheckSelection so the trace tool become enabled. Restore selection if not available.
                    InitLocalSelection(PayloadObject);
                }
                return SelectionProvider;
            }

            // Returning null here means the base lookup is never asked for this type.
            if (serviceType == typeof(IDocumentationOptionProvider))
            {
                // We use default option provider ( null object pattern )
                return null;
            }

            if (serviceType == typeof(IDocumentationContentExtractor))
            {
                // The view extracts documentation content itself and hands the grid part to the
                // grid's print supporter.
                return this;
            }

            // Find/replace data comes from the grid's own service provider, and asking for it
            // builds the grid if a payload exists. The request falls through to the later checks
            // only when there is no grid or the grid is not a service provider.
            if ((serviceType == typeof(FindReplaceDataContainerBase)) && DomainGridTryReload != null)
            {
                IServiceProvider serviceProvider = DomainGridTryReload as IServiceProvider;
                if (serviceProvider != null)
                {
                    return serviceProvider.GetService(serviceType);
                }
            }

            if (serviceType == typeof(ICommandTarget))
            {
                // Commands reach the explicit ICommandTarget members of this class, which first
                // consult the protected virtual overloads.
                return this;
            }

            return base.GetService(serviceType);
        }


        #endregion

        #region IDocumentationContentExtractor members

        /// <summary>
        /// Extracts the content for documentation printing from the 
        /// object specified or one of its owned objects that implement
        /// <see cref="IDocumentationContentExtractor"/> into an 
        /// <see cref="IClientContentDocument"/> object model
        /// </summary>
        /// <param name="contentProvidingObject">
        /// Object for which the content is to be extracted
        /// </param>
        /// <param name="contentDocument">
        /// Object model to be filled with extracted content
        /// </param>
        /// <param name="eventLogger">
        /// Error logging interface
        /// </param>
        public void GetContent(object contentProvidingObject,
                               IClientContentDocument contentDocument,
                               IDocumentationEventLogger eventLogger)
        {
            // Without a document nothing is written, not even the title.
            if (contentDocument == null)
            {
                return;
            }

            // Grid content needs the grid to be built and to supply an IPrintSupporter through its
            // service provider.
            IPrintSupporter printSupporter = (m_DomainGrid as IServiceProvider)?.GetService(typeof(IPrintSupporter)) as IPrintSupporter;

            //Title
            MultiLanguageString mlTitle = this.EditorCaption;
            // The title subsection is added before, and regardless of, the grid content.
            ClientSubsection clientSubsection = new ClientSubsection(mlTitle.ToString());
            contentDocument.AddClientContentItem(clientSubsection);

            // When the grid is not built, there is no print supporter, so only the title is
            // written.
            printSupporter?.DomainGridPrintContentExtractor.GetContent(contentProvidingObject, contentDocument, eventLogger);
        }


        /// <summary>
        /// Provides the structure of the content object 
        /// represented by <paramref name="contentProvidingObject"/>
        /// </summary>
        /// <param name="contentProvidingObject">Object that is documented</param>
        /// <param name="documentationAttributes">
        /// Documentation attributes specified by the user.
        /// </param>
        public object[] GetSubstructure(object contentProvidingObject,
                                        IDocumentationAttributes documentationAttributes)
        {
            // Null unless the grid is built and offers a print supporter. In that case the whole
            // method returns null.
            IPrintSupporter printSupporter = (m_DomainGrid as IServiceProvider)?.GetService(typeof(IPrintSupporter)) as IPrintSupporter;

            object[] objs = printSupporter?.DomainGridPrintContentExtractor.GetSubstructure(contentProvidingObject, documentationAttributes);

            // Only the first substructure entry is wrapped in a box that carries a section title;
            // the other entries are returned unchanged.
            if ((objs != null) && (objs.Length > 0))
            {
                IDocObjectBox docObjectBox = DocObjectBox.Create(objs[0]);
                docObjectBox.SectionTitle = this.PaletteCaption.ToString();
                // Falls back to the editor caption when the palette caption text is empty.
                if ((docObjectBox.SectionTitle == null) || (docObjectBox.SectionTitle.Length == 0))
                {
                    docObjectBox.SectionTitle = this.EditorCaption.ToString();
                }
                docObjectBox.HasSectionTitle = true;
                objs[0] = docObjectBox;
            }

            return objs;
        }

        #endregion

        /// <summary>
        /// CreateMacro
        /// </summary>
        public string CreateMacro(ICommand command)
        {
            // Commands of this target are not recorded as macros; null is returned for every
            // command.
            return null;
        }

        /// <summary>
        /// Execute
        /// </summary>
        /// <see cref="Siemens.Automation.CommonServices.ICommandTarget"/>
        // -----------------------------------------------------------------------
        CommandResult ICommandTarget.Execute(ICommand command)
        {
            // from ICommandTarget
            CommandResult commandResult = Execute(command);
            // The derived Execute gets the first chance, and only a Consumed result skips the
            // built-in handling. The base implementation returns Error, so without an override
            // every command reaches the switch.
            if (commandResult.ReturnCode == CommandReturnCodes.Consumed)
            {
                return commandResult;
            }

            switch (command.CommandID)
            {
                // handle commands from main menu
                case "FunctionCharts.Update":
                    {
                        // Reloads the grid data from the named service; this does nothing before
                        // the grid has been fully built. If the tree was last expanded, it is
                        // expanded again so the remembered state still holds after the refresh.
                        RefreshDomainGrid("Siemens.Welrator.FunctionCharts.Logic.DomainGridFactory");
                        if (m_TreeExpand)
                        {
                            m_DomainGrid.InvokeGridAction("ExpandAll");
                        }
                    }
                    return new CommandResult(CommandReturnCodes.Consumed);

                case "FunctionCharts.ExpandTree":
                    // The flag is stored before the grid action here, and cleared after it for
                    // collapse. Either way, m_TreeExpand ends up matching the last tree command.
                    m_TreeExpand = true;
                    m_DomainGrid.InvokeGridAction("ExpandAll");
                    return new CommandResult(CommandReturnCodes.Consumed);

                case "FunctionCharts.CollapseTree":
                    m_DomainGrid.InvokeGridAction("CollapseAll");
                    m_TreeExpand = false;
                    return new CommandResult(CommandReturnCodes.Consumed);


                // Answers that the current selection can be documented, with true as the result
                // value.
                case "Common.CheckSelectionDocumentableRequest":
                    return new CommandResult(CommandReturnCodes.Consumed, true);

                case "Common.DocumentSelectionRequest":
                    //IDocumentationProvider
                    DocumentationObjectParameter docParam = new DocumentationObjectParameter();
                    docParam.DocumentationServiceProvider = this;
                    // Documentation targets the grid's print context object and is titled with the
                    // editor caption. Because this view is set as the service provider, content is
                    // later pulled through GetSubstructure and GetContent.
                    IPrintSupporter printSupporter = ((IServiceProvider)m_DomainGrid).GetService(typeof(IPrintSupporter)) as IPrintSupporter;
                    docParam.DocumentationObject = printSupporter.ContextObject;
                    docParam.DocumentationObjectName = this.EditorCaption.ToString();
                    docParam.SupportedDocumentationOptions = DocumentationOption.All;

                    return new CommandResult(CommandReturnCodes.Consumed, docParam);

                case "FunctionCharts.SetAll":
                case "FunctionCharts.ResetAll":
                // These ids and any unknown ones return the derived Execute result unchanged,
                // which is Error in this class.
                default:
                    break;
            }

            return commandResult;
        }


        /// <summary>
        /// derived classes can do something in this overridable method.
        /// </summary>
        protected virtual CommandResult Execute(ICommand command)
        {
            // Returns Error, not Consumed, so the built-in handling in ICommandTarget.Execute
            // still runs.
            return new CommandResult(CommandReturnCodes.Error);
        }


        /// <summary>
        ///  Fill in Contextmenu, Commandfield and Title
        /// </summary>
        void ICommandTarget.GetDescription(ICommand command, out MultiLanguageString simpleDescription,
                                            out MultiLanguageString detailedDescription,
                                            out MultiLanguageString tooltipText)
        {
            // Outputs start as null, so a null command gets no description at all.
            simpleDescription = null;
            detailedDescription = null;
            tooltipText = null;

            if (command != null)
            {
                string commandID = command.CommandID;
                if ((commandID == "Common.CheckSelectionDocumentableRequest") ||
                    (commandID == "Common.DocumentSelectionRequest"))
                {
                    // Both documentation commands share one fixed text for all three descriptions.
                    simpleDescription = "printGridViewBase";
                    detailedDescription = "printGridViewBase";
                    tooltipText = "printGridViewBase";
                    return;
                }

                // Every other command is described by the derived class, which in this class
                // leaves all three null.
                GetDescription(command, out simpleDescription, out detailedDescription, out tooltipText);
            }
        }


        /// <summary>
        /// derived classes can do something in this overridable method.
        /// </summary>
        protected virtual void GetDescription(ICommand command,
                                            out MultiLanguageString simpleDescription,
                                            out MultiLanguageString detailedDescription,
                                            out MultiLanguageString tooltipText)
        {
            simpleDescription = null;
            detailedDescription = null;
            tooltipText = null;
        }


        /// <summary>
        /// GetUndoBehavior
        /// </summary>
        /// <see cref="Siemens.Automation.CommonServices.ICommandTarget"/>
        TargetUndoBehavior ICommandTarget.GetUndoBehavior(ICommand command)
        {
            // Undo support is left entirely to the derived class; the answer in this class is
            // NotSupported.
            return GetUndoBehavior(command);
        }

        protected virtual TargetUndoBehavior GetUndoBehavior(ICommand command)
        {
            return TargetUndoBehavior.NotSupported;
        }

        /// <summary>
        /// IsResponsible
        /// </summary>
        /// <see cref="Siemens.Automation.CommonServices.ICommandTarget"/>
        // -----------------------------------------------------------------------
        bool ICommandTarget.IsResponsible(ICommand command)
        {
            // A null command is never claimed. The listed ids are always claimed; any other id is
            // passed to the derived IsResponsible, which returns false in this class.
            if (command != null)
            {
                switch (command.CommandID)
                {
                    // common CommandTarget commands
                    case "FunctionCharts.Update":
                        return true;

                    case "FunctionCharts.ExpandTree":
                    case "FunctionCharts.CollapseTree":
                        return true;

                    case "Common.CheckSelectionDocumentableRequest":
                    case "Common.DocumentSelectionRequest":
                    case "Application.PrintToPreview":
                        return true;

                    default:
                        return IsResponsible(command);
                }
            }
            return false;
        }

        protected virtual bool IsResponsible(ICommand command)
        {
            return false;
        }

        /// <summary>
        /// UpdateCommandUI
        /// </summary>
        /// <see cref="Siemens.Automation.CommonServices.ICommandTarget"/>
        // -----------------------------------------------------------------------
        bool ICommandTarget.UpdateCommandUI(ICommand command,
            ICommandUIUpdate updateUi)
        {
            // Known ids get their state set and return true. Unknown ids go to the derived
            // UpdateCommandUI, and a null command or update target returns false.
            if ((command != null) && (updateUi != null))
            {
                switch (command.CommandID)
                {
                    // common CommandTarget commands
                    case "FunctionCharts.Update":
                        updateUi.Enabled = true;
                        updateUi.Visible = true;
                        updateUi.Checked = false;
                        return true;

                    case "FunctionCharts.ExpandTree":
                        updateUi.Enabled = true;
                        updateUi.Visible = true;
                        // Expand and collapse act as a pair: exactly one of them is checked,
                        // following m_TreeExpand.
                        updateUi.Checked = m_TreeExpand;
                        return true;

                    case "FunctionCharts.CollapseTree":
                        updateUi.Enabled = true;
                        updateUi.Visible = true;
                        updateUi.Checked = !m_TreeExpand;
                        return true;

                    case "Common.CheckSelectionDocumentableRequest":
                    case "Common.DocumentSelectionRequest":
                    case "Application.PrintToPreview":
                        // Documentation and print entries are enabled and visible; their checked
                        // state is not touched.
                        updateUi.Enabled = true;
                        updateUi.Visible = true;
                        return true;

                    default:
                        return UpdateCommandUI(command, updateUi);
                }
            }

            return false;
        }

        /// <summary>
        /// derived classes can do something in this overridable method.
        /// </summary>
        protected virtual bool UpdateCommandUI(ICommand command,
            ICommandUIUpdate updateUI)
        {
            return false;
        }

        // EDITOR
        /// <summary>
        /// EDITOR called from SetPayload
        /// create helper controls and some other initialisations
        /// </summary>
        protected virtual void InitializeComponent()
        {
            // force creation of base control
            if (base.Control == null)
            {
                IView view = this;
                Control control = view.Control;
            }
            // InitializeComponent
            base.Control.SuspendLayout();

            // m_Panel
            // to perform the correct docking and sizing of the controls, the AutoScrollMinSize of the panel must be cleared
            base.Control.AutoScrollMinSize = new Size(0, 0);

            if (m_UsePalette)
            {
                this.m_Palette = new Palette();
                base.Control.Controls.Add(this.m_Palette);
            }
            base.Control.Dock = DockStyle.Fill;
            base.Control.Location = new Point(0, 0);
            base.Control.Name = "m_Panel";
            base.Control.Size = new Size(s_Width, s_Height);
            base.Control.TabIndex = 0;

            if (m_UsePalette)
            {
                // m_Palette
                this.m_Palette.MultiLanguageCaption = this.PaletteCaption;
                this.m_Palette.ChildContainer = null;
                this.m_Palette.Collapsible = false;
                this.m_Palette.ContainerHeight = 0;
                this.m_Palette.Dock = DockStyle.Top;
                this.m_Palette.ExtraControl = null;
                this.m_Palette.FloatControl = null;
                this.m_Palette.HeaderHotSpot = true;
                this.m_Palette.Name = "m_Palette";
                this.m_Palette.Selectable = false;
                this.m_Palette.Size = new Size(s_Width, s_PaletteHeight);
                this.m_Palette.StatusIcon = null;
                this.m_Palette.StatusText = "";
                this.m_Palette.TabIndex = 5;
            }

            base.Control.ResumeLayout(false);
        }

        /// <summary>
        /// EDITOR
        /// initialize the selection to our payload object
        /// </summary>
        protected virtual void InitLocalSelection(object payload)
        {
            // Writes into m_LocalSelectionProvider directly, so the provider must already exist;
            // SelectionProvider creates it before calling. A null payload leaves the current
            // selection as it is.
            if (payload != null)
            {
                List<object> list = new List<object>(1);
                // The payload is both the primary selection and the only entry in the selection
                // list.
                list.Add(payload);

                // initialize the selection
                m_LocalSelectionProvider.SetSelection(payload, payload, list);
            }
        }

        /// <summary>
        /// context sensitive help
        /// </summary>
        private void Control_HelpRequested(object sender,
            HelpEventArgs hlpevent)
        {
            // The tip provider is disposed after each request. The event is marked handled only
            // when a non-empty help id was shown, so otherwise Windows Forms passes the request on
            // to the parent control.
            using (ITipInfoProvider tipInfoProvider = TipInfoProviderFactory.Create())
            {
                string helpUrl = GetHelpInfo();

                if ((helpUrl != null) && (helpUrl.Length > 0))
                {
                    tipInfoProvider.ShowContextHelp(helpUrl);

                    hlpevent.Handled = true;
                }
            }
        }

        // EDITOR
        /// <summary>
        /// EDITOR
        /// hook the global events
        /// </summary>
        protected virtual void HookGlobalEvents()
        {
            // Skipped when the panel does not exist yet. SetPayload calls this only after
            // InitializeComponent has created the panel.
            if (base.Control != null)
            {
                // context sensitive help
                base.Control.HelpRequested += new HelpEventHandler(Control_HelpRequested);
            }
        }

        // EDITOR
        /// <summary>
        /// EDITOR
        /// unhook the global events
        /// </summary>
        protected virtual void UnHookGlobalEvents()
        {
            if (base.Control != null)
            {
                // A new delegate instance still removes the earlier subscription, because delegate
                // equality compares target and method.
                base.Control.HelpRequested -= new HelpEventHandler(Control_HelpRequested);
            }
        }


        /// <summary>
        /// EDITOR
        /// close grid
        /// </summary>
        protected virtual void CloseGrid()
        {
            // prevent stale object reference on unload
            if (m_DomainGrid != null)
            {
                // Detaches the delayed selection handler attached by ReloadRefreshDomainGrid
                // before the grid is closed and disposed.
                IServiceProvider serviceProvider = m_DomainGrid as IServiceProvider;
                if (serviceProvider != null)
                {
                    LocalSelectionProvider localSelectionProvider = serviceProvider.GetService(typeof(ILocalSelectionProvider)) as LocalSelectionProvider;
                    if (localSelectionProvider != null)
                    {
                        localSelectionProvider.DelayedSelectionChanged -= new EventHandler(m_GridSelectionProvider_DelayedSelectionChanged);
                    }
                }

              
                // The grid is closed, then disposed. The field is cleared last, so later calls see
                // no grid and a rebuild starts with a new one.
                m_DomainGrid.Close();
                m_DomainGrid.DisposeGrid();

                m_DomainGrid = null;
            }
        }

        // EDITOR
        /// <summary>
        /// EDITOR
        /// refresh the grid
        /// </summary>
        protected virtual void RefreshDomainGrid(string serviceID)
        {
            // Convenience overload that always brackets the refresh with BeginUpdate.
            RefreshDomainGrid(serviceID, true);
        }


        /// <summary>
        /// refresh the grid data of the given service
        /// </summary>
        /// <param name="serviceID"></param>
        /// <param name="callBeginUpdate"></param>
        protected virtual void RefreshDomainGrid(string serviceID, bool callBeginUpdate)
        {
            // Refresh only reloads data into an already built grid and never builds one. Before
            // the first complete ReloadRefreshDomainGrid it does nothing.
            if (m_GridCreated)
            {
                if (m_DomainGrid != null)
                {
                    if (DomainGrid.GetBaseControl() is IGrid grid)
                    {
                        if (callBeginUpdate)
                        {
                            grid.BeginUpdate();
                        }

                        // Runs inside an update bracket, so the grid repaints once after all data
                        // is reloaded.
                        m_DomainGrid.RefreshData(serviceID);

                        grid.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// reload and refresh the grid
        /// </summary>
        protected virtual void ReloadRefreshDomainGrid()
        {
            // the editor got zapped
            if (this.WorkingContext == null)
            {
                // Without a working context the grid cannot be configured, so nothing is built and
                // the existing grid is left alone.
                return;
            }

            // Reading IView.Control makes the base view create the panel, so the grid can be added
            // to it.
            if (base.Control == null)
            {
                IView view = this;
                Control control = view.Control;
            }

            // Names the step in progress and is updated before each step that can throw, so the
            // error message shows where the build stopped.
            string ExceptionText = "GridViewBase.ReloadRefreshDomainGrid";

            try
            {
                // A rebuild first detaches and disposes the previous grid and clears
                // m_GridCreated. A failure part-way through therefore leaves the flag false and
                // RefreshDomainGrid inactive.
                if (m_GridCreated)
                {
                    m_GridCreated = false;
                    if (m_DomainGrid != null)
                    {
                        base.Control.Controls.Remove(m_DomainGrid.GetBaseControl());
                    }
                    CloseGrid();
                }

                // After CloseGrid the field is null, so each rebuild creates a new grid object. A
                // grid left over from a build that threw before completing is reused instead.
                if (m_DomainGrid == null)
                {
                    // create a domain grid
                    m_DomainGrid = new Siemens.Automation.DomainServices.DomainGrid.DomainGrid();
                    m_DomainGrid.SetViewFrame(this.ViewFrame);
                }

                //initialisiere das GridObjekt
                ExceptionText = "DomainGrid.ConfigureGrid( " + GridXmlFile + " )";
                // ConfigureGrid reports failure by returning false. In that case the user is told
                // which definition file was not found, and the grid is disposed.
                bool res = m_DomainGrid.ConfigureGrid(GridXmlFile);

                if (!res)
                {
                    Siemens.Automation.UI.Controls.MessageBox.Show("File not found: ", GridXmlFile, "ControlFlowView.ConfigureGrid");
                    CloseGrid();
                    return;
                }

                // Context and payload are set after configuration and before CreateGrid builds the
                // control.
                m_DomainGrid.SetWorkingContext(WorkingContext);
                m_DomainGrid.SetContextObject(m_PayloadObject);

                ExceptionText = "DomainGrid.CreateGrid()";
                m_DomainGrid.CreateGrid(null as ResourceManager);

                IGrid grid = m_DomainGrid.GetBaseControl() as IGrid;
                if (grid != null)
                {
                    // Updates are suspended while the control is added, placed, operated on and
                    // hooked, and resumed only after all of that is done.
                    grid.BeginUpdate();
                }

                //zeige das GridObjekt
                base.Control.Controls.Add(m_DomainGrid.GetBaseControl());


                if (m_UsePalette)
                {
                    // add grid to control - below the palette area
                    m_DomainGrid.GetBaseControl().Location = new Point(s_GridMargin, s_PaletteHeight + s_GridMargin);
                    // With a palette, the grid sits below it, inset by the margin. For a 400 by
                    // 300 panel, it is placed at (1, 22) and sized 398 by 277: width minus 2, and
                    // height minus 21 plus 2. The anchors keep those insets when the panel
                    // resizes.
                    m_DomainGrid.GetBaseControl().Size = Size.Subtract(base.Control.Size, new Size(2 * s_GridMargin, s_PaletteHeight + 2 * s_GridMargin));
                    m_DomainGrid.GetBaseControl().Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                }
                else
                {
                    // add grid to control
                    m_DomainGrid.GetBaseControl().Dock = DockStyle.Fill;
                }

                // Runs after the control is placed; the HideSomeGridColumns hook follows, so
                // derived classes work on a configured grid.
                m_DomainGrid.DoOperation();

                HideSomeGridColumns();

                // Marked as created before the event wiring and before the update ends.
                m_GridCreated = true;

                IServiceProvider serviceProvider = m_DomainGrid as IServiceProvider;
                if (serviceProvider != null)
                {
                    LocalSelectionProvider localSelectionProvider = serviceProvider.GetService(typeof(ILocalSelectionProvider)) as LocalSelectionProvider;
                    if (localSelectionProvider != null)
                    {
                        // Subscribes to the grid's own selection provider, not to this view's;
                        // CloseGrid removes the same handler.
                        localSelectionProvider.DelayedSelectionChanged += new EventHandler(m_GridSelectionProvider_DelayedSelectionChanged);
                    }
                }
                HookLoadDomainGrid();
                
                if (grid != null)
                {
                    grid.EndUpdate();
                }
                // Any parked layout is applied after EndUpdate, inside its own update bracket.
                ApplySessionState(true);
            }
            catch (System.ArgumentException ae)
            {
                // Only these four exception types are reported to the user. Any other exception
                // leaves this method.
                HandleLoadDomainGridException(ExceptionText, this.m_PayloadObject, ae.ToString());
            }
            catch (System.NullReferenceException ne)
            {
                HandleLoadDomainGridException(ExceptionText, this.m_PayloadObject, ne.ToString());
            }
            catch (System.IndexOutOfRangeException ire)
            {
                HandleLoadDomainGridException(ExceptionText, this.m_PayloadObject, ire.ToString());
            }
            catch (System.IO.IOException iox)
            {
                HandleLoadDomainGridException(ExceptionText, this.m_PayloadObject, iox.ToString());

            }

        }

        // ------------------------------------------
        // Catch Events to load DomainGrid
        // ------------------------------------------
        protected virtual void HookLoadDomainGrid()
        {

        }

        // EDITOR
        /// <summary>
        /// EDITOR
        /// hide some grid columns
        /// </summary>
        protected virtual void HideSomeGridColumns()
        {
        }

        /// <summary>
        /// set caption of the editor.
        /// </summary>
        protected virtual void SetEditorCaption()
        {

          IEditorFrame editorFrame = null;
          if (ViewFrame != null)
          {
              // The editor frame is looked up from the view frame's services.
              editorFrame = ((IServiceProvider)ViewFrame).GetService(typeof(IEditorFrame)) as IEditorFrame;  

                // A caption already on the editor frame is kept; only an unset short caption
                // receives EditorCaption.
                if (editorFrame.ShortCaption == null)
                {
                    editorFrame.ShortCaption = EditorCaption;
                }
            }
        }

        /// <summary>
        /// Stops and disposes the pending focus timer, if there is one, and leaves the field null
        /// so a new one can be started.
        /// </summary>
        protected void DisposeDelayedFocusTimer()
        {
            if (m_DelayedFocusTimer != null)
            {
                m_DelayedFocusTimer.Stop();
                m_DelayedFocusTimer.Dispose();
                m_DelayedFocusTimer = null;
            }
        }

        /// <summary>
        /// Starts a one-shot delay of time milliseconds. While one is pending, further calls are
        /// ignored, including their interval. For example, calls with 200 and then 500 focus the
        /// grid once, 200 ms after the first call.
        /// </summary>
        protected void startDelayedFocusTimer(int time)
        {
            if (m_DelayedFocusTimer == null)
            {
                m_DelayedFocusTimer = new Timer();
                m_DelayedFocusTimer.Tick += OnDelayedFocusTimerEvent;
                m_DelayedFocusTimer.Interval = time;
                m_DelayedFocusTimer.Start();
            }
        }

        /// <summary>
        /// Disposes the timer on the first tick so it fires only once, then focuses the grid if it
        /// still exists.
        /// </summary>
        protected void OnDelayedFocusTimerEvent(object sender, EventArgs e)
        {
            DisposeDelayedFocusTimer();
            if (DomainGrid != null)
            {
                DomainGrid.GetBaseControl().Focus();
            }
        }

        /// <summary>
        /// Message Handling for exceptions in ReloadRefreshDomainGrid()
        /// </summary>
        /// <param name="exceptionText"></param>
        /// <param name="payloadObject"></param>
        /// <param name="MessageText"></param>
        private void HandleLoadDomainGridException(string exceptionText, object payloadObject, string MessageText)
        {
            // The message lists the failing step, the payload text (or a marker when there is no
            // payload) and the full exception text, formatted with the invariant culture.
            string text = (payloadObject == null) ?
                "payloadObject==null" : payloadObject.ToString();

            string s =
                string.Format(CultureInfo.InvariantCulture,
                "Siemens.Welrator.FunctionCharts.Editor.GridViewBase.ReloadRefreshDomainGrid -- {0} CoreObject=' {1}', {2}",
                exceptionText, text, MessageText);
            // Uses the plain Windows Forms message box, not the framework message box used for a
            // missing definition file.
            System.Windows.Forms.MessageBox.Show(s,
                "Exception in Siemens.Welrator.FunctionCharts.Editor.GridViewBase.ReloadRefreshDomainGrid");
        }
    }
}
