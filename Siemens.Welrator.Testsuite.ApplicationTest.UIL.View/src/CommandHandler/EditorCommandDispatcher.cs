/*
 * Routes editor commands for a test case view. A small table maps a few command IDs to dedicated
 * handlers, and any other ID goes to the text view handler given to the constructor. The
 * responsibility, UI state, execution, undo behavior and description overrides all use the same
 * lookup, so adding an ID to the table reroutes all five paths together. Before a UI update is
 * routed, a read-only test case disables every command not in an allow list. The IDlc members
 * store the working context, and PreDetach empties the table, after which every command reaches
 * the text view handler.
 */
#region using

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.CommandHandler.NonUndoAction;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.CommandHandler.UndoAction;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;

#endregion

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.CommandHandler
{
    /// <summary>
    /// This class dispatches individual commands to the corrsponding
    /// command handler classes.
    /// </summary>
    internal class EditorCommandDispatcher : BaseCommandHandler, IDlc
    {
        #region fields

        /// <summary>
        /// Maps command IDs to their handlers. A string key uses the dictionary's default ordinal
        /// comparison, so an ID must match exactly, including case. The table is filled once in the
        /// constructor and is only changed by PreDetach.
        /// </summary>
        private readonly IDictionary<string, ICommandTarget> m_Container;
        /// <summary>
        /// Fallback for every command ID not in m_Container. The comment and navigation handlers
        /// are built over this same view.
        /// </summary>
        private readonly PLITextView m_TextViewHandler;

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="EditorCommandDispatcher"/> class.
        /// </summary>
        /// <param name="commandHandler">The command handler.</param>
        /// <param name="testcase">The testcase.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "SplControllers for all command")]
        internal EditorCommandDispatcher(PLITextView commandHandler, IBrowsable testcase)
        {
            // Checked first, so a null view fails before the target repository is queried.
            m_TextViewHandler = commandHandler ?? throw new ArgumentNullException("commandHandler");

            // Target data for the application test product, read from the shared target
            // repository. Only its UI part is used, and only by the scope selector handler.
            Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.ITargetDataProvider targetDataProvider = Siemens.Welrator.Testsuite.Common.TargetProvider.TargetRepository.GetTargetRepoInstance.GetDataProvider(Siemens.Welrator.Testsuite.Common.Services.TargetProvider.ProductSupport.ApplicationTest);

            if (targetDataProvider is null)
            {
                throw new ArgumentNullException("Target configuration not available");
            }

            // The pattern both tests the type and binds targetUiDataProvider. A null UI provider
            // also fails the match and ends in the throw.
            if (!(targetDataProvider.GetUIDataProvider() is Siemens.Welrator.Testsuite.Common.Services.TargetProvider.UI.ITargetUiDataProvider targetUiDataProvider))
            {
                throw new ArgumentNullException("Target-UI configuration not available");
            }

            // Comment and uncomment get separate CommentTestcase instances with the same view
            // argument, so any difference between them comes from the command each one receives. A
            // duplicate key in this initializer would throw while the dispatcher is being
            // constructed.
            m_Container = new Dictionary<string, ICommandTarget>
                          {
                              {"Testsuite.AppliationTest.ScopeSelector", new SetScope(testcase,targetUiDataProvider) },

                              {"Testsuite.ApplicationTest.CommentTestcase", new CommentTestcase(commandHandler) },

                              {"Testsuite.ApplicationTest.UnCommentTestcase", new CommentTestcase(commandHandler) },

                              // Navigation
                              {"Application.GotoNavigation", new GotoHandling(commandHandler) }                             
                          };
        }
        #endregion

        #region BaseCommandHandler overrides

        /// <summary>
        /// Overriden.
        /// </summary>
        /// <param name="command">The command.</param>
        protected override bool OnIsResponsible(ICommand command)
        {
            if (command is null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.CommandID == null)
            {
                throw new ArgumentException("CommandID is NULL");
            }

            // An ID without a dedicated handler is answered by the text view. For such IDs the
            // dispatcher claims a command exactly when the view does.
            if (!m_Container.ContainsKey(command.CommandID))
            {
                return m_TextViewHandler.IsResponsible(command);
            }

            return m_Container[command.CommandID].IsResponsible(command);
        }

        /// <summary>
        /// IDs that stay enabled while the test case is read-only. Every other ID is disabled in
        /// that state, whichever handler owns it. Contains compares exactly, so spelling and case
        /// must match the incoming ID.
        /// </summary>
        readonly string[] AllowedReadOnlyCommands = new[]
            {
                "Testsuite.AppliationTest.ScopeSelector",
                "Common.Copy",
                "Application.SelectAll",
                "Texteditor.ExpandAll",
                "Texteditor.CollapseAll",
                "Texteditor.Expand",
                "Texteditor.Collapse"
            };

        /// <summary>
        /// Overriden.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="updateUi">The updated IU.</param>
        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (command is null)
            {
                throw new ArgumentNullException("command");
            }

            if (updateUi is null)
            {
                throw new ArgumentNullException("updateUi");
            }

            // This check runs before routing, so it covers both the table handlers and the text
            // view. It only applies when the context object is browsable. Returning true marks the
            // UI update as handled. For example, Testsuite.ApplicationTest.CommentTestcase on a
            // read-only test case ends here disabled, while Common.Copy goes on to the text view.
            if (command.ContextObject is IBrowsable context && context.GetService<ITestcaseDO>().IsReadOnly && !AllowedReadOnlyCommands.Contains(command.CommandID))
            {
                updateUi.Enabled = false;
                return true;
            }

            // The same lookup as OnIsResponsible, so the UI state comes from the handler that
            // would also execute the command.
            if (!m_Container.ContainsKey(command.CommandID))
            {
                return m_TextViewHandler.UpdateCommandUI(command, updateUi);
            }

            return m_Container[command.CommandID].UpdateCommandUI(command, updateUi);
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="command">The command to execute.</param>
        /// <returns>The command result.</returns>
        protected override CommandResult OnExecute(ICommand command)
        {
            if (command is null)
            {
                throw new ArgumentNullException("command");
            }

            // Execution goes to the handler that OnIsResponsible consulted for this ID.
            if (!m_Container.ContainsKey(command.CommandID))
            {
                return m_TextViewHandler.Execute(command);
            }

            return m_Container[command.CommandID].Execute(command);
        }

        /// <summary>
        /// Gets the target's undo behavior.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns>The target's undo behaviour.</returns>
        protected override TargetUndoBehavior OnGetUndoBehavior(ICommand command)
        {
            if (command is null)
            {
                throw new ArgumentNullException("command");
            }

            // Undo behavior is taken from the chosen handler unchanged; the dispatcher adds none
            // of its own.
            if (!m_Container.ContainsKey(command.CommandID))
            {
                return m_TextViewHandler.GetUndoBehavior(command);
            }

            return m_Container[command.CommandID].GetUndoBehavior(command);
        }

        /// <summary>
        /// Gets the command description.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="simpleDescription">The simple description.</param>
        /// <param name="detailedDescription">The detailed description.</param>
        /// <param name="tooltipText">The tooltip text.</param>
        protected override void OnGetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            if (command is null)
            {
                throw new ArgumentNullException("command");
            }

            // Each branch assigns all three out parameters by passing them on to the chosen
            // handler.
            if (m_Container.ContainsKey(command.CommandID))
            {
                m_Container[command.CommandID].GetDescription(command, out simpleDescription, out detailedDescription, out tooltipText);
            }
            else
            {
                m_TextViewHandler.GetDescription(command, out simpleDescription, out detailedDescription, out tooltipText);
            }
        }

        #endregion

        #region IDlc implementation

        /// <summary>
        /// Overriden.
        /// </summary>
        /// <param name="workingContext">The workging context.</param>
        public bool Attach(IWorkingContext workingContext)
        {
            if (workingContext is null)
            {
                throw new ArgumentNullException("workingContext");
            }

            // The context is exposed through WorkingContext; returning true accepts the attach.
            WorkingContext = workingContext;

            return true;
        }

        /// <summary>
        /// Overriden.
        /// </summary>
        public void PostAttach()
        {
        }

        /// <summary>
        /// Overriden.
        /// </summary>
        public void PreDetach()
        {
            // Removes the dedicated handlers. Any command that arrives afterwards misses the table
            // and goes to the text view handler.
            m_Container.Clear();
        }

        /// <summary>
        /// Overriden.
        /// </summary>
        public void Detach()
        {
        }

        /// <summary>
        /// Overriden.
        /// </summary>
        /// <param name="workingContext">The workging context.</param>
        public IDlc Clone(IWorkingContext workingContext)
        {
            if (workingContext is null)
            {
                throw new ArgumentNullException("workingContext");
            }

            // No copy is made. The same dispatcher, with its handlers and text view, is returned,
            // and its working context is replaced by the new one.
            WorkingContext = workingContext;

            return this;
        }

        /// <summary>
        /// Determines whether the plug-in can be unloaded.
        /// </summary>
        public PreDetachResults CanUnload => PreDetachResults.CanUnload;

        /// <summary>
        /// Gets class name.
        /// </summary>
        public string ClassName => GetType().FullName;

        /// <summary>
        /// Overriden.
        /// </summary>
        public IWorkingContext WorkingContext { get; private set; }

        #endregion
    }
}
