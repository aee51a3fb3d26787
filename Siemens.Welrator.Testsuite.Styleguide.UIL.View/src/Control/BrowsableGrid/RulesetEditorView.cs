namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control.BrowsableGrid
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.Basics.DataBinding;
    using Siemens.Automation.Basics.Diagnose;
    using Siemens.Automation.Basics.Extensions;
    using Siemens.Automation.CommonServices;
    using Siemens.Automation.CommonServices.DataExchange.GenericBrowser;
    using Siemens.Automation.CommonServices.GenericBrowser.Extensions;
    using Siemens.Automation.FrameApplication;
    using Siemens.Automation.FrameApplication.BrowsableGridSupport;
    using Siemens.Automation.FrameApplication.BrowsableGridSupport.StatesHandling;
    using Siemens.Automation.FrameApplication.ViewManager;
    using Siemens.Automation.FrameApplication.WindowManager;
    using Siemens.Automation.UI.Controls;
    using Siemens.Automation.UI.Controls.Grid;
    using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
    using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
    using Siemens.Welrator.Testsuite.Base.UIL.Component.ToolTip;
    using Siemens.Welrator.Testsuite.Common.Licensing;
    using Siemens.Welrator.Testsuite.Styleguide.BL.BrowsableMgmt;
    using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
    using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable;
    using Siemens.Welrator.Testsuite.Styleguide.UIL.View.CommandHandler;
    using Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control.BrowsableGrid.GridSupport;
    using Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control.BrowsableGrid.Internal;

    /// <summary>
    /// View for browsing collection of Test Suite
    /// </summary>
    internal partial class RulesetEditorView : AbstractViewDlc<System.Windows.Forms.Control>, IGridViewOperation, ISelectionAspects
    {
        /// <summary>
        /// browsable container for ruleset of Test Suite, could be read-only and updated if edit window has been opened
        /// </summary>
        private Ruleset m_RulesetBrowsable;

        /// <summary>
        /// Palette control which holds the grid control
        /// </summary>
        private Palette m_PaletteControl;

        /// <summary>
        /// Grid control which displays data of a selected ruleset
        /// </summary>
        private Grid m_RulesetGrid;

        /// <summary>
        /// Local grid selection provider
        /// </summary>
        private GridSelectionProvider m_GridLocalSelectionProvider;

        /// <summary>
        /// Bound ruleset browsable for the grid
        /// </summary>
        private IBrowsableCollection m_RuleBrowsableCollection;

        /// <summary>
        /// Session layout state of the view
        /// </summary>
        private object m_SessionLayoutState;

        /// <summary>
        /// Proxy for command route target.
        /// </summary>
        private ICommandTarget m_CommandTarget;

        /// <summary>
        /// id to get DialogObject during creation of grid accessor
        /// </summary>
        private const string RulesetGenericBrowserId = "RulesetEditor";

        /// <summary>
        /// flag signalizes if layout state has to be restored
        /// </summary>
        private bool m_IsRestored;

        private TooltipExtender m_extender;

        private List<object> m_SelectedRow = new List<object>();

        private IRulesetDO m_RulesetDO;

        /// <summary>
        /// Help ID for the Ruleset Editor
        /// </summary>
        private const string m_HelpId = "oh-hlp:TestSuiteOLH_/001";

        /// <summary>
        /// Finalizer (destructor!).
        /// </summary>
        ~RulesetEditorView()
        {
            m_RulesetBrowsable = null;
            m_PaletteControl = null;
            m_RulesetGrid = null;
            ((LocalSelectionProvider)m_GridLocalSelectionProvider)?.Dispose();
            m_GridLocalSelectionProvider = null;
            ((IDisposable)m_RuleBrowsableCollection)?.Dispose();
            m_RuleBrowsableCollection = null;
            m_SessionLayoutState = null;
            m_CommandTarget = null;
            m_extender?.Dispose();
            m_extender = null;
            m_SelectedRow.Clear();
            m_SelectedRow = null;
            m_RulesetDO = null;
        }

        /// <summary>
        /// Implementation of BaseClass
        /// Create grid for Ruleset
        /// </summary>
        /// <returns>Grid control.</returns>
        protected override System.Windows.Forms.Control CreateViewControl()
        {
            //// get Generic Browser
            IGenericBrowser genericBrowser = this.WorkingContext.DlcResolver.Get<IGenericBrowser>();
            // Without a generic browser no grid can be built, so no view control is returned.
            if (genericBrowser == null)
            {
                return null;
            }

            //// initialize with session specific dataModel and id
            genericBrowser.InitBrowser(RulesetGenericBrowserId);

            // The same rules collection is handed out through GetService as IBrowsableCollection.
            this.m_RuleBrowsableCollection = m_RulesetBrowsable.Rules;
            EditorSupportCreatorProvider dependecyInjector = new EditorSupportCreatorProvider(genericBrowser, this.m_RulesetBrowsable, this.WorkingContext, this);
            this.m_RulesetGrid = BrowsableGridCreator.CreateGrid(this.WorkingContext, dependecyInjector, this.SetGridSupport());

            if (this.m_RulesetGrid == null)
            {
                return null;
            }

            m_RulesetGrid.Body.Columns["Name"].AllowAutoFillout = true;
            m_RulesetGrid.Body.Columns["Type"].AllowAutoFillout = true;
            m_RulesetGrid.Body.Columns["ObjectSelector"].AllowAutoFillout = true;
            m_RulesetGrid.Body.Columns["Enabled"].AllowAutoFillout = true;
            m_RulesetGrid.Body.Columns["Category"].AllowAutoFillout = true;
            m_RulesetGrid.Body.Columns["Comment"].AllowAutoFillout = true;

            //// add event handler
            this.m_RulesetGrid.Body.SelectionManager.Select +=
                new SelectedEventHandler(this.SelectionManagerSelect);
            this.m_RulesetGrid.ColumnHeader.SortRequested +=
                new ColumnSortOrderEventHandler(this.ColumnHeaderSortRequested);

            //// create selection provider
            m_GridLocalSelectionProvider = new GridSelectionProvider(this.m_RulesetGrid);

            // create view palette and set with ruleset data container name and apply grid
            this.CreateViewPalette(m_RulesetDO.Name);
            SetEditorCaption(m_RulesetDO.Name);
            // A read-only ruleset gets a disabled grid, so cells and rows cannot be changed
            // through it.
            m_RulesetGrid.Enabled = !m_RulesetDO.IsReadOnly;
            m_extender = new TooltipExtender();
            this.m_PaletteControl.HelpRequested += PaletteControl_HelpRequested;

            // register for events
            this.RegisterForRulePropertyChangesEvents(m_RulesetBrowsable.Rules.Cast<IBrowsable>().ToList());
            this.RegisterForAdditionalPropertyCollectionChangesEvents(m_RulesetBrowsable.Rules.Cast<IBrowsable>().ToList());
            this.RegisterForRuleCollectionChangesEvents();
            this.RegisterForRulesetChangesEvents();
            return this.m_PaletteControl;
        }

        /// <summary>
        /// Overridden base class method
        /// </summary>
        public override void Close()
        {
            // The unregister methods walk m_RulesetBrowsable.Rules and cast it to RuleCollection,
            // so all four must run before DisposeRuleCollection.
            this.UnRegisterForRulePropertyChangesEvents();
            this.UnRegisterForRulesetChangesEvents();
            this.UnRegisterForRuleCollectionChangesEvents();
            this.UnRegisterForAdditionalPropertyCollectionChangesEvents();
            m_RulesetBrowsable.DisposeRuleCollection();

            // The grid handlers exist only when the grid was built; this check keeps Close from
            // touching a grid that was never created.
            if (this.Control != null)
            {
                //// remove event handler
                this.m_RulesetGrid.Body.SelectionManager.Select -=
                    new SelectedEventHandler(this.SelectionManagerSelect);
                this.m_RulesetGrid.ColumnHeader.SortRequested -=
                    new ColumnSortOrderEventHandler(this.ColumnHeaderSortRequested);
                this.m_PaletteControl.HelpRequested -= PaletteControl_HelpRequested;

                //// dispose grid
                this.m_RulesetGrid.Dispose();
            }
            // Clearing the flag lets the next OnVisibleChanged apply the stored layout state
            // again.
            this.m_IsRestored = false;
            base.Close();
        }

        /// <summary>
        /// Overridden base class method
        /// Assigns the ruleset browsable to a member.
        /// </summary>
        /// <param name="payload">Ruleset browsable is assigned as payload.</param>
        public override void SetPayload(object payload)
        {
            // The pattern both tests the type and binds it; any other payload, null included,
            // throws.
            if (!(payload is Ruleset browsable))
            {
                throw new ArgumentException(string.Format("View payload expected to be of type '{0}'.", typeof(Ruleset)));
            }

            this.m_RulesetBrowsable = browsable;

            // CreateViewControl reads the name and read-only state from m_RulesetDO, so SetPayload
            // must run before the view control is created.
            this.m_RulesetDO = m_RulesetBrowsable.GetService<IRulesetDO>();
        }

        /// <summary>Overridden base class method</summary>
        /// <param name="serviceType">Type to request.</param>
        /// <returns>Grid's selection provider, command target, additional grid aspects.</returns>
        protected override object GetService(Type serviceType)
        {
            if (serviceType == typeof(ILocalSelectionProvider))
            {
                return this.m_GridLocalSelectionProvider;
            }
            else if (serviceType == typeof(ICommandTarget))
            {
                // The command target is created on first request and the same instance is returned
                // afterwards.
                return this.m_CommandTarget ?? (this.m_CommandTarget = new EditorDispatcher());
            }
            else if (serviceType == typeof(Grid))
            {
                return this.m_RulesetGrid;
            }
            else if (serviceType == typeof(IBrowsableCollection))
            {
                return this.m_RuleBrowsableCollection;
            }
            else if (serviceType == typeof(IBrowsable))
            {
                return this.m_RulesetBrowsable;
            }
            else if (serviceType == typeof(ISelectionAspects))
            {
                // The view itself answers selection-aspect requests through Enquire.
                return this;
            }

            return base.GetService(serviceType);
        }

        protected override void OnRestoreSessionState(object sessionState, SessionReason sessionReason)
        {
            // Only view-state serialization carries the grid layout; for any other reason the
            // previously stored state stays.
            if (sessionReason != SessionReason.SerializeViewState)
            {
                return;
            }

            this.m_SessionLayoutState = sessionState;
            // With no grid yet, GetGridStateHandler returns null and this yields false, so
            // m_IsRestored stays false and OnVisibleChanged applies the stored state once the view
            // becomes visible.
            this.m_IsRestored = this.ApplySessionLayoutState(this.m_SessionLayoutState);
        }

        protected override object OnGetSessionState(SessionReason sessionReason)
        {
            IBrowsableGridStateHandler gridStateHandler = this.GetGridStateHandler();
            if (gridStateHandler == null)
            {
                return null;
            }

            // Null is returned for any other reason, and also whenever no grid exists.
            if (sessionReason != SessionReason.SerializeViewState)
            {
                return null;
            }

            return gridStateHandler.CreateLayoutState();
        }

        protected override void OnVisibleChanged()
        {
            if (this.m_IsRestored)
            {
                return;
            }

            this.ApplySessionLayoutState(this.m_SessionLayoutState);
            // The flag is set whatever ApplySessionLayoutState returned, so a missing or rejected
            // state is tried only once and not on every later visibility change.
            this.m_IsRestored = true;
        }

        protected void ColumnHeaderSortRequested(object sender, SortEventArgs sortEventArgs)
        {
            if (sortEventArgs == null)
            {
                throw new ArgumentNullException(nameof(sortEventArgs));
            }

            // m_SelectedRow starts empty, so nothing happens until a selection has been recorded;
            // only the first remembered row is re-selected.
            if (m_SelectedRow.Count > 0)
            {
                var selectedRow = m_SelectedRow.First();
                var data = ((AreaDescription)selectedRow).RowIdentifiers.First();
                // A rule deleted since it was selected is not selected again.
                if (data is IBrowsable && !((IBrowsable)data).IsDeleted)
                {
                    // The remembered rule is selected in the column being sorted, so the selection
                    // follows the rule to its new position.
                    this.m_RulesetGrid.Body.SelectionManager.CreateSelection(new string[] { sortEventArgs.SortColumn.Identifier }, new object[] { data }, true);
                }
            }
        }

        protected void SelectionManagerSelect(object sender, SelectEventArgs selectEventArgs)
        {
            if (selectEventArgs == null)
            {
                throw new ArgumentNullException(nameof(selectEventArgs));
            }

            // Areas are gathered in a temporary list so a selection whose areas all lack a row
            // identifier keeps the last remembered rows instead of emptying them.
            List<object> temp = new List<object>();
            if (selectEventArgs.SelectedAreas.Count != 0)
            {
                foreach (SelectionDescription selectedRow in selectEventArgs.SelectedAreas)
                {
                    // This if governs the Add below despite the comment and blank line, so only
                    // areas with a first row identifier are kept.
                    if (selectedRow.RowIdentifiers.FirstOrDefault() != null)//check for row Identifier. if it is null dont take the selection

                    temp.Add(selectedRow);
                }

                if (temp.Count > 0)
                {
                    this.m_SelectedRow = temp;
                }

                // If any area was reported, nothing is forced here, even when every area was
                // dropped above.
                return;
            }//if no rows selcted, select bottom row

            // An empty selection is replaced by the bottom row in the first column, set both in
            // the event args and in the selection manager.
            IRowAccess rows = m_RulesetGrid.Body.Rows;
            IColumnAccess columns = m_RulesetGrid.Body.Columns;
            // The bottom row is the last row of the body, for example index 4 when the body has 5
            // rows.
            object bottomRowIdentifier = rows[rows.Count - 1].Identifier;
            string nameColIdentfier = columns[0].Identifier;
            SelectionDescription bottomSelectionDescription = new SelectionDescription(new[] { nameColIdentfier }, new[] { bottomRowIdentifier });
            ArrayList bottomSelectionList = new ArrayList();
            bottomSelectionList.Add(bottomSelectionDescription);
            selectEventArgs.SelectedAreas.SelectionAreaList = bottomSelectionList;
            this.m_RulesetGrid.Body.SelectionManager.CreateSelection(new string[] { nameColIdentfier }, new[] { bottomRowIdentifier }, true);
        }

        /// <summary>
        /// creates palette control and sets grid and palette caption
        /// </summary>
        private void CreateViewPalette(string rulesetName)
        {
            //// create palette and apply caption
            this.m_PaletteControl = new Palette();
            this.m_PaletteControl.Collapsible = false;
            // The name is applied to caption, name and accessible name here; only Caption and the
            // editor captions follow a later rename.
            this.m_PaletteControl.Caption = rulesetName;
            this.m_PaletteControl.MultiLanguageCaption = rulesetName;
            this.m_PaletteControl.ChildContainer = this.m_RulesetGrid;
            this.m_PaletteControl.Name = rulesetName;
            this.m_PaletteControl.AccessibleName = rulesetName;
        }

        /// <summary>
        /// Gets the grid supports for grid creation.
        /// </summary>
        private Supports SetGridSupport()
        {
            return Supports.UseOfCommandsIsSupported
                     | Supports.AdditionalGridAspects //// necessary for EDTCreation dialog
                     | Supports.SelectColumnSupport
                     | Supports.EditCellSupport
                     | Supports.CreateRowSupport
                     | Supports.DeleteRowSupport
                     | Supports.CutnPasteCellSupport
                     | Supports.CutnPasteRowSupport;
        }

        /// <summary>
        /// Get the grid state handler.
        /// </summary>
        /// <returns>Grid state handler.</returns>
        private IBrowsableGridStateHandler GetGridStateHandler()
        {
            // Null while no grid exists, which callers treat as nothing to save or apply.
            return this.m_RulesetGrid == null ? null : ServiceProviderHelper.AccessService<IBrowsableGridStateHandler>(this.m_RulesetGrid);
        }

        /// <summary>
        /// Applies the session layout state.
        /// </summary>
        /// <param name="sessionLayoutState">sessionLayoutState of the view.</param>
        /// <returns>True if session layout state applied, false if not.</returns>
        private bool ApplySessionLayoutState(object sessionLayoutState)
        {
            if (sessionLayoutState == null)
            {
                return false;
            }

            // The state is kept so that OnVisibleChanged can apply it again later.
            this.m_SessionLayoutState = sessionLayoutState;
            IBrowsableGridStateHandler gridStateHandler = this.GetGridStateHandler();
            // Every stored grid state is applied except column widths, which are left as the grid
            // sizes them.
            return gridStateHandler != null && gridStateHandler.ApplyLayoutState(this.m_SessionLayoutState, BrowsableGridStates.All & ~BrowsableGridStates.ColumnsWidth);
        }

        /// <summary>
        /// Register for data changes events of selected ruleset.
        /// </summary>
        private void RegisterForRulesetChangesEvents()
        {
            this.m_RulesetBrowsable.Deleted += this.RulesetBrowsable_Deleted;
            // Only the Name property is watched; its changes drive the palette and editor
            // captions.
            this.m_RulesetBrowsable.GetService<IPropertyContainer>()["Name"].PropertyChanged += this.RulesetEditorView_PropertyChanged;
        }

        /// <summary>
        /// Unregister of data changes events of selected ruleset.
        /// </summary>
        private void UnRegisterForRulesetChangesEvents()
        {
            this.m_RulesetBrowsable.Deleted -= this.RulesetBrowsable_Deleted;
            this.m_RulesetBrowsable.GetService<IPropertyContainer>()["Name"].PropertyChanged -= this.RulesetEditorView_PropertyChanged;
        }

        /// <summary>
        /// Register for data changes events of ruleset collection.
        /// </summary>
        private void RegisterForRuleCollectionChangesEvents()
        {
            ((RuleCollection)m_RulesetBrowsable.Rules).RuleAdded += this.RulesetEditorView_RuleAdded;
            ((RuleCollection)m_RulesetBrowsable.Rules).RuleDeleted += this.RulesetEditorView_RuleDeleted;
        }

        /// <summary>
        /// Unregister of data changes events of ruleset collection.
        /// </summary>
        private void UnRegisterForRuleCollectionChangesEvents()
        {
            ((RuleCollection)m_RulesetBrowsable.Rules).RuleAdded -= this.RulesetEditorView_RuleAdded;
            ((RuleCollection)m_RulesetBrowsable.Rules).RuleDeleted -= this.RulesetEditorView_RuleDeleted;
        }

        /// <summary>
        /// Register for events for additional property (additional properties which are added)
        /// </summary>
        /// <param name="ruleList">list of rules</param>
        private void RegisterForAdditionalPropertyCollectionChangesEvents(List<IBrowsable> ruleList)
        {
            foreach (var rule in ruleList)
            {
                AdditionalPropertyCollection additionalPropertyCollection = rule.GetService<AdditionalPropertyCollection>();
                additionalPropertyCollection.AdditionalPropertyAdded += AdditionalPropertyCollection_AdditionalPropertyAdded;
                additionalPropertyCollection.AdditionalPropertyDeleted += AdditionalPropertyCollection_AdditionalPropertyDeleted;
            }
        }

        /// <summary>
        /// Unregister for events for additional property
        /// </summary>
        private void UnRegisterForAdditionalPropertyCollectionChangesEvents()
        {
            foreach (IBrowsable rule in m_RulesetBrowsable.Rules)
            {
                AdditionalPropertyCollection additionalPropertyCollection = rule.GetService<AdditionalPropertyCollection>();
                additionalPropertyCollection.AdditionalPropertyAdded -= AdditionalPropertyCollection_AdditionalPropertyAdded;
                additionalPropertyCollection.AdditionalPropertyDeleted -= AdditionalPropertyCollection_AdditionalPropertyDeleted;
            }
        }

        /// <summary>
        /// Event handler for AdditionalProperty deleted event
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">event data</param>
        private void AdditionalPropertyCollection_AdditionalPropertyDeleted(object sender, AdditionalPropertyDeletedEventArgs e)
        {
            // The rule that lost the property is collapsed and its Name cell selected.
            this.m_RulesetGrid.Body.CollapseRow(e.RuleOfLastDeletedAdditionalProperty);
            this.CreateSelection(new string[] { "Name" }, new object[] { e.RuleOfLastDeletedAdditionalProperty }, true);
        }

        /// <summary>
        /// Event handler for additional property added event
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event data</param>
        private void AdditionalPropertyCollection_AdditionalPropertyAdded(object sender, AdditionalPropertyAddedEventArgs e)
        {
            List<IBrowsable> AdditionalProperties = e.AdditionalPropertiesAddedAdded;
            //for first added custom propetry expand the row and select Type colum
            var parentRule = AdditionalProperties[0].GetService<ParentBrowsable>().Parent;
            IPropertyAdapter typeColumn = parentRule.GetService<IPropertyContainer>()["Type"];
            // ExpandRow also selects the given cells, so each call replaces the selection and the
            // last property in the loop ends up with the selected Type cell.
            ExpandRow(parentRule, new string[] { typeColumn.PropertyName });
            //for rest of the added properties select the Type column and just expand the row(If(already expanded, it skips))
            foreach (var addedAdditionalPropertyBrowsable in AdditionalProperties)
            {
                IPropertyAdapter typeColumnInAdditionalPropertyCollection = addedAdditionalPropertyBrowsable.GetService<IPropertyContainer>()["Type"];
                ExpandRow(addedAdditionalPropertyBrowsable, new string[] { typeColumnInAdditionalPropertyCollection.PropertyName });
            }
        }

        /// <summary>
        /// Called if a property was changed.
        /// </summary>
        /// <param name="sender">Ruleset's palette name property.</param>
        /// <param name="e">Not used.</param>
        private void RulesetEditorView_PropertyChanged(object sender, PropertyAdapterUpdateEventArgs e)
        {
            // Change caption accordingly if ruleset's name changes
            IPropertyAdapter rulesetNamePropertyAdapter = (IPropertyAdapter)sender;
            // The new name's value must be non-null, as ToString is called on it.
            SetPaletteCaption(rulesetNamePropertyAdapter.PropertyValue.ToString());
        }

        /// <summary>
        /// Called if the ruleset was deleted
        /// </summary>
        private void RulesetBrowsable_Deleted()
        {
            // Closing the frame on deletion leads to Close, which removes the subscriptions.
            this.ViewFrame.Close();
        }

        /// <summary>
        /// delete selection and select nearby row or create new(selection item) at bottom row
        /// </summary>
        private void RulesetEditorView_RuleDeleted(object sender, RuleDeletedEventArgs e)
        {
            // Example: with four rules, deleting index 3 leaves three, so index 2 (the new last
            // rule) is selected; deleting index 1 selects the rule that moved into index 1.
            int indexToSelect = e.LastDeletedRuleIndex;
            int rulesCount = this.m_RulesetBrowsable.Rules.Count;

            if (rulesCount > 0)
            {
                if (indexToSelect >= rulesCount) //// to select last item after deletion, cannot be greater/equal to count as zero based enumerable
                {
                    indexToSelect--;
                }
                CreateSelection(new string[] { "Name" }, new object[] { m_RulesetBrowsable.Rules[indexToSelect] }, true);
            }
            else
            {
                // select bottom row if no more item to select
                CreateSelection(new string[] { "Name" }, new object[] { AreaDescription.BottomRow }, true);
            }
        }

        /// <summary>
        /// add event for additional property collection
        /// </summary>
        private void RulesetEditorView_RuleAdded(object sender, RuleAddedEventArgs e)
        {
            List<IBrowsable> addedRuleList = e.RuleList;
            // Keeps later rules subscribed to the same property and additional-property events as
            // the rules present when the view was created.
            this.RegisterForRulePropertyChangesEvents(addedRuleList);
            RegisterForAdditionalPropertyCollectionChangesEvents(addedRuleList);
        }

        /// <summary>
        /// called if rule type property changed
        /// </summary>
        /// <param name="sender">Rule type property adapter</param>
        /// <param name="e">Not Used</param>
        private void RuleTypeAdapter_PropertyChanged(object sender, PropertyAdapterUpdateEventArgs e)
        {
            // The sender must be an IPropertyAdapter owned by an IBrowsable; any other sender
            // makes these casts throw.
            IPropertyAdapter ruleTypeAdapter = (IPropertyAdapter)sender;
            IBrowsable ruleBrowsable = (IBrowsable)ruleTypeAdapter.PropertyOwner;
            // The owning rule's row is collapsed and the changed property's cell is selected
            // again.
            CollapseRow(ruleBrowsable, new string[] { ruleTypeAdapter.PropertyName });
        }

        /// <summary>
        /// Handlers Help events from the palette control
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="hlpevent">Event</param>
        private void PaletteControl_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            m_extender.HandleF1Help(m_HelpId);
        }

        #region IGridViewOperation
        /// <summary>
        /// Expand row of ruleBrowsable and create selection non-focused  selection
        /// needed for creation ruleset action
        /// </summary>
        /// <param name="ruleBrowsable">ruleBrowsable which to expand</param>
        public void ExpandRow(object ruleBrowsable, string[] selectCells)
        {
            this.m_RulesetGrid.Body.ExpandRow(ruleBrowsable);
            // The expanded rule's given cells become the new selection.
            CreateSelection(selectCells, new object[] { ruleBrowsable }, true);
        }

        /// <summary>
        /// Expand row of all ruleBrowsables
        /// </summary>
        public void ExpandAllRows()
        {
            this.m_RulesetGrid.Body.ExpandAllRows();
        }

        /// <summary>
        /// collapse all rows of grid
        /// </summary>
        public void CollapseAllRows()
        {
            this.m_RulesetGrid.Body.CollapseAllRows();
        }

        /// <summary>
        /// Collapse row of ruleBrowsable and create or add focused selection
        /// needed for switching rule type by user
        /// </summary>
        /// <param name="ruleBrowsable">ruleBrowsable which to expand</param>
        /// <param name="selectCells">cells to select after collapse</param>
        public void CollapseRow(object ruleBrowsable, string[] selectCells)
        {
            this.m_RulesetGrid.Body.CollapseRow(ruleBrowsable);
            CreateSelection(selectCells, new object[] { ruleBrowsable }, true);
        }

        /// <summary>
        /// Create selection of bound ruleset
        /// </summary>
        public void CreateSelection(string[] columnNames, object[] coreObjectCollection, bool selectionEnabled)
        {
            this.m_RulesetGrid.Body.SelectionManager.CreateSelection(columnNames, coreObjectCollection, selectionEnabled);
        }

        /// <summary>
        /// Sets a palette caption.
        /// </summary>
        /// <param name="caption">New caption.</param>
        public void SetPaletteCaption(string caption)
        {
            if (this.m_PaletteControl != null)
            {
                // Before CreateViewControl has built the palette, a rename updates neither the
                // palette nor the editor frame.
                this.m_PaletteControl.Caption = caption;
                this.SetEditorCaption(caption);
            }
        }

        /// <summary>
        /// Sets editor caption
        /// </summary>
        /// <param name="caption">New caption</param>
        private void SetEditorCaption(string caption)
        {
            var editorFrame = this.ViewFrame.GetService<IEditorFrame>();
            if (editorFrame != null)
            {
                // The current text is compared in the current UI culture so an unchanged name does
                // not reassign Caption and ShortCaption.
                if (editorFrame.Caption.ToString(System.Globalization.CultureInfo.CurrentUICulture) == caption)
                {
                    return;
                }

                editorFrame.Caption = caption;
                editorFrame.ShortCaption = caption;
            }
        }
        #endregion IGridViewOperation

        #region ISelectionAspects
        /// <summary>
        /// Enquires the local selection provider.
        /// </summary>
        /// <param name="id">Local selection provider identifier.</param>
        /// <returns>Local selection provider instance.</returns>
        public ILocalSelectionProvider Enquire(string id)
        {
            // A fresh provider is returned on each call rather than the grid selection provider.
            LocalSelectionProvider localSelectionProvider = new LocalSelectionProvider();
            // The provider reports the whole ruleset as the only selected object.
            localSelectionProvider.SetSelection(this.m_RulesetBrowsable, this.m_RulesetBrowsable, new Ruleset[] { this.m_RulesetBrowsable });
            return localSelectionProvider;
        }
        #endregion ISelectionAspects
    }
}
