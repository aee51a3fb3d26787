/*
 * Routes a fixed set of UI commands to per-command handler objects held in a dictionary keyed by
 * command ID. The constructor needs a target data provider and fills the map; each ICommandHandler
 * override looks up the command's entry and delegates to it. Before delegating a UI update,
 * OnUpdateCommandUi disables commands on read-only test cases or folders, except those in an allow
 * list. The IDlc members bind the dispatcher to a working context and register view contexts with
 * the session in the manager environment. They also clear the map on pre-detach and give each
 * clone a freshly built map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Editor;
using Siemens.Welrator.Testsuite.Base.UIL.Actions;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Common.Resources.Properties;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;
using Siemens.Welrator.Testsuite.Common.TargetProvider;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.CommandHandler.UndoAction;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.CommandHandler.NonUndoAction;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.CommandHandler.ElementFramework.EntryActionCommand;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.CommandHandler
{
    /// <summary>
    /// Handler for all UI relted commands.
    /// Command updates Ui and invokes undo and non undoable commands.
    /// </summary>
    #region ReSharperDoNotReformatSwitchter
    /// @cond DOCLEVEL_IMPL
    internal class UiDispatcher : BaseCommandHandler, IDlc
    {
        /// <summary>
        /// dictionary containing key- commandID value - command executable object.
        /// </summary>
        private readonly Dictionary<string, ICommandTarget> m_Container;

        /// <summary>
        /// Commmand ID for DisplayReadOnly
        /// </summary>
        private const string DisplayReadOnly = "DisplayReadOnly";
        
        /// <summary>
        /// Command IDs that stay enabled on read-only test cases and folders: the edit-object
        /// command handled by OpenTestcaseEditor and the test case export.
        /// </summary>
        private readonly string[] AllowedReadOnlyCommands = new[]
                                                            {
                                                                "Application.EditObject", "Testsuite.ApplicationTest.ExportTestcase"
                                                            };

        /// <summary>
        /// Constructor populates all the undoable and non undoable commands
        /// </summary>
        internal UiDispatcher()
        {
            //All TargetCommands are registered here
            ITargetDataProvider dataProvider = TargetRepository.GetTargetRepoInstance.GetDataProvider(ProductSupport.NONE);

            // Without a provider the dispatcher cannot be built, since ExecuteTestcase needs it.
            if (dataProvider == null)
            {
                throw new InvalidOperationException("Target configuration not available");
            }

            // Each ID gets its own handler instance, so the IDs mapped to DisableContextMenu each
            // have a separate object. IDs missing from this map are never claimed by
            // OnIsResponsible.
            m_Container = new Dictionary<string, ICommandTarget>
                          {
                              {"Testsuite.ApplicationTest.CreateTestcase", new CreateTestcase()},
                              {"Common.Delete", new DeleteTestcase()},
                              {"Application.Print", new DisableContextMenu()},
                              {"Application.PrintPreviewSem", new DisableContextMenu()},
                              {"Application.GoOnline", new DisableContextMenu()},
                              {"Application.GoOffline", new DisableContextMenu()},
                              {"Application.SearchReplace.OpenEditorWithSearchScopeValidation", new DisableContextMenu()},
                              {"Application.EditObject", new OpenTestcaseEditor()},
                              {"Common.Paste", new PasteTestcase()},
                              {"Testsuite.ApplicationTest.ExecuteTestcase" , new ExecuteTestcase(dataProvider)},
                              {"Library.ExportTexts", new DisableContextMenu()},
                              {"Library.ImportTexts", new DisableContextMenu()},
                              {"Testsuite.ApplicationTest.PasteWithOptions", new PasteWithOptions()},
                              {"Testsuite.ApplicationTest.ExportTestcase", new ExportTestcases()},
                              {"Testsuite.ApplicationTest.ImportTestCase", new ImportTestcases()}
                          };
        }

        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.CommandID == null)
            {
                throw new ArgumentException("CommandID is NULL");
            }

            // A known ID is not enough; its handler must also accept the command. Checking
            // ContainsKey first keeps the indexer from throwing for unknown IDs.
            return m_Container.ContainsKey(command.CommandID) && (m_Container[command.CommandID]).IsResponsible(command);
        }

        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (updateUi == null)
            {
                throw new ArgumentNullException("updateUi");
            }

            if (command.CommandID == null)
            {
                throw new ArgumentException("CommandID is NULL");
            }

            // Unlike the other overrides, the UI update needs at least one command object and
            // throws without one.
            if (command.CommandObjects == null || command.CommandObjects.Count == 0)
            {
                throw new ArgumentException("Invalid object associated");
            }

            // Only the first command object is examined. If it is an editor SelectionElement, its
            // test case browsable is used instead; when neither applies, the read-only check is
            // skipped.
            var browsable = command.CommandObjects[0] as IBrowsable;
            if (browsable == null)
            {
                var selectionElement = command.CommandObjects[0] as SelectionElement;
                browsable = selectionElement != null ? selectionElement.TestcaseBrowsable : null;
            }
            
            // Allowed commands skip the read-only checks entirely and go straight to their
            // handler's update.
            if (browsable != null && !AllowedReadOnlyCommands.Contains(command.CommandID))
            {
                switch (browsable.GetBrowsableType().TypeName)
                {
                    case "ApplicationTest.Browsable.Testcase":
                        // A read-only test case disables the command and returns true, so the
                        // mapped handler's own update never runs.
                        if (browsable.GetService<ITestcaseDO>().IsReadOnly)
                        {
                            updateUi.Enabled = false;
                            return true;
                        }
                        break;

                    case "Siemens.Automation.DomainModel.FolderData.ApplicationTestFolder":
                    case "Siemens.Welrator.Testsuite.ApplicationTestVirtualFolder":
                        // Folders carry their read-only flag as a property; the value is cast
                        // straight to bool, so the property must exist and hold a bool.
                        if ((bool) browsable.GetService<IPropertyContainer>()[DisplayReadOnly].PropertyValue)
                        {
                            updateUi.Enabled = false;
                            return true;
                        }
                        break;
                }

            }

            // Writable objects, other browsable types and allowed commands end up here; an unknown
            // ID returns false without touching updateUi.
            return m_Container.ContainsKey(command.CommandID) && (m_Container[command.CommandID]).UpdateCommandUI(command, updateUi);

        }

        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.CommandID == null)
            {
                throw new ArgumentException("CommandID is NULL");
            }
            
            // There is no ContainsKey check, so an ID that OnIsResponsible would reject throws
            // KeyNotFoundException. After PreDetach the map is empty and every ID throws.
            return m_Container[command.CommandID].Execute(command);
        }

        protected override TargetUndoBehavior OnGetUndoBehavior(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.CommandID == null)
            {
                throw new ArgumentException("CommandID is NULL");
            }

            // Same lookup rule as OnExecute; the undo behavior is whatever the mapped handler
            // reports.
            return m_Container[command.CommandID].GetUndoBehavior(command);
        }

        protected override void OnGetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.CommandID == null)
            {
                throw new ArgumentException("CommandID is NULL");
            }

            // Descriptions are also delegated by ID without an existence check.
            m_Container[command.CommandID].GetDescription(command, out simpleDescription, out detailedDescription, out tooltipText);
        }

        #region IDLCImplementation

        /// <summary>
        /// Implementation of IDLC method.
        /// Gives the information about the IWorkingContext with which this dlc is 
        /// associated with
        /// </summary>
        public bool Attach(IWorkingContext workingContext)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }

            // Stored before the environment checks, so every attached dispatcher knows its
            // context.
            WorkingContext = workingContext;
            // Only view contexts in the WELRATOR Manager environment are registered with the
            // session. Every path returns true.
            if (workingContext.WorkingContextEnvironment != WorkingContextEnvironment.WelratorManager)
            {
                return true;
            }

            // Non-view contexts in that environment also stay unregistered.
            if (!workingContext.IsViewContext)
            {
                return true;
            }
            // The session for this context records it as its view context.
            ApplicationTestManager.GetSessionInstance(workingContext).ViewWorkingContext = workingContext;
            return true;
        }

        /// <summary>
        /// Implementation if IDLC method
        /// </summary>
        public void PostAttach()
        {
            
        }

        /// <summary>
        /// Implementation of IDLC method
        /// Clears the Dictionary
        /// </summary>
        public void PreDetach()
        {
            // Afterwards OnIsResponsible returns false for every ID, and the indexer-based lookups
            // throw.
            m_Container.Clear();
        }
        /// <summary>
        /// implementation of IDLC method
        /// </summary>
        public void Detach()
        {
            
        }
        /// <summary>
        /// implementation of IDLC method
        /// </summary>
        public IDlc Clone(IWorkingContext workingContext)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }

            // Returns a new instance bound to the new context, so each context has its own
            // command map.
            var clone = new UiDispatcher();
            // The clone is built through the constructor, so it needs the data provider again and
            // can throw the same InvalidOperationException. Attach is not called here, so no
            // session registration happens.
            clone.WorkingContext = workingContext;
            return clone;
        }

        public PreDetachResults CanUnload
        {
            get
            { return PreDetachResults.ForceUnload; }
        }

        public string ClassName
        {
            get
            {
                // Reports the runtime type's full name, so a subclass would report its own name.
                return GetType().FullName;
            }
        }

        public IWorkingContext WorkingContext { get; private set; }
        #endregion IDLCImplementation
    }
    /// @endcond
    #endregion ReSharperRestoreFormatSwithcher
}
