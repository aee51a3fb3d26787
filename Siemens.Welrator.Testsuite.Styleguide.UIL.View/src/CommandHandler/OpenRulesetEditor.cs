/*
 * Opens the ruleset editor view for the Application.EditObject command, and reuses an editor that
 * is already open for the same ruleset. A static dictionary is shared by every instance. It maps
 * each ruleset browsable to its open view frame: it gains an entry when an editor is created,
 * loses it when that frame's Closed event fires, and is exposed through GetService and
 * GetViewFrame. Execution first requires a valid license, then finds or creates the frame and
 * activates it. Last, it selects either the rule passed in the command arguments or the grid's
 * bottom row. The IDlc members only store the working context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.GenericBrowser.Extensions;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Common.Licensing;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable;
using Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control.BrowsableGrid.Internal;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.CommandHandler
{
    class OpenRulesetEditor : BaseCommandHandler, IDlc, IServiceProvider
    {
        /// <summary>
        /// Because the dictionary is static, every instance and every clone sees the same open
        /// editors. There is at most one frame per ruleset browsable key.
        /// </summary>
        private static IDictionary<IBrowsable, IViewFrame> m_RulesetEditorViewFrameInstance = new Dictionary<IBrowsable, IViewFrame>();
        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            return (command.CommandID == "Application.EditObject") ? true : false;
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

            if (command.CommandObjects == null)
            {
                throw new ArgumentException("CommandObjects");
            }
            bool isRulesetEditor = true;
            foreach (IBrowsable cmdObject in command.CommandObjects)
            {
                // A single object that is not a ruleset ends the check early with true and leaves
                // Enabled unchanged. An empty object list skips the loop, and Enabled is then set
                // from OnIsResponsible.
                isRulesetEditor &= (cmdObject.GetBrowsableType().TypeName == "Styleguide.Browsable.Ruleset");
                if (!isRulesetEditor)
                {
                    return true;
                }
            }
            updateUi.Enabled = OnIsResponsible(command);

            return true;
        }
        /// <see cref="BaseCommandHandler.OnExecute"/>
        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            return OpenRulesetEditorInstance(command);
        }

        /// <summary>
        /// Opens the ruleset editor.
        /// </summary>
        /// <param name="command">Object command.</param>
        /// <exception cref="System.ArgumentNullException">command</exception>
        /// <exception cref="System.ArgumentException">CommandObjects</exception>
        private CommandResult OpenRulesetEditorInstance(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.CommandObjects == null || command.CommandObjects.Count == 0)
            {
                throw new ArgumentException("CommandObjects");
            }
            CommandResult commandResult = new CommandResult(CommandReturnCodes.NotHandled);
            // The license checker is loaded by name from the DLC manager. Without a valid license,
            // the result stays NotHandled and no editor is opened.
            Siemens.Welrator.Testsuite.Common.Licensing.ILicenseChecker checker = (Siemens.Welrator.Testsuite.Common.Licensing.ILicenseChecker)command.WorkingContext.DlcManager.Load("Testsuite.LicenseChecker");
            if (!checker.HasValidLicense())
            {
                return commandResult;
            }
            IBrowsable browsableRuleset = command.CommandObjects[0] as IBrowsable;
            // A command object that is not a Ruleset, for example a child node, is asked for its
            // IBrowsable service so that the ruleset it belongs to can be edited.
            if (!(browsableRuleset is Ruleset))
            {
                browsableRuleset = browsableRuleset.GetService<IBrowsable>();
            }
            if (browsableRuleset == null || browsableRuleset.GetBrowsableType().TypeName != "Styleguide.Browsable.Ruleset")
            {
                return commandResult;
            }
            IViewFrame viewFrame;
            // An existing frame is reused as is. Setup happens only on the first open, so the
            // Closed handler and undo support are registered once per frame.
            if (!m_RulesetEditorViewFrameInstance.TryGetValue(browsableRuleset, out viewFrame))
            {
                IEditorFrameGroup editorFrameGroup = ((IViewManager)command.WorkingContext.DlcManager.Load("Siemens.Automation.FrameApplication.ViewManager")).CreateEditorFrameGroup();
                if (editorFrameGroup != null)
                {
                    // BeginInit and EndInit bracket the whole setup: showing the view, adding it
                    // to the dictionary, wiring the Closed handler, registering undo and creating
                    // the path navigator.
                    editorFrameGroup.BeginInit();
                    viewFrame = (IViewFrame)editorFrameGroup.Show("View.RulesetEditorView", browsableRuleset);
                    // The frame is recorded right after it is shown, so a later EditObject on the
                    // same ruleset finds and activates it instead of opening a second editor.
                    m_RulesetEditorViewFrameInstance.Add(browsableRuleset, viewFrame);

                    IRulesetDO rulesetObject = browsableRuleset.GetService<IRulesetDO>();
                    string name = rulesetObject.Name;
                    // Removes the dictionary entry once the editor closes, so that the next open
                    // creates a new frame.
                    viewFrame.Closed += new EventHandler(ViewFrame_Closed);
                    // Undo is keyed by the ruleset's ID, and its label includes the ruleset name,
                    // so undo history for this editor belongs to that ruleset.
                    editorFrameGroup.RegisterUndoSupport(rulesetObject.Id, new MultiLanguageString(EditorResource.Undo_RulesetEditor, name), command.CommandID, new IBrowsable[] { browsableRuleset }, null);

                    viewFrame.GetService<IPathNavigator>().Create(browsableRuleset);

                    editorFrameGroup.EndInit();
                }
            }

            // The frame is still null only when CreateEditorFrameGroup returned null. The command
            // then reports NotHandled.
            if (viewFrame == null)
            {
                return commandResult;
            }
            viewFrame.Activate(true);

            // get rule browsable from statement list
            IBrowsable ruleBrowsable = null;
            // An optional RuleBrowsable argument lets a caller open the editor on a specific rule.
            if (command.Arguments.AllKeys.Contains("RuleBrowsable"))
            {
                ruleBrowsable = (IBrowsable)command.Arguments["RuleBrowsable"];
            }

            CreateSelection(viewFrame, ruleBrowsable);

            commandResult.ReturnCode = CommandReturnCodes.Processed;

            return commandResult;
        }

        /// <summary>
        /// Get service of frame (interface IDictionary&lt;IBrowsbale,IViewFrame&gt;)
        /// </summary>
        /// <param name="serviceType">service type: supports IDictionary&lt;IBrowsbale,IViewFrame&gt;</param>
        /// <returns>IDictionary&lt;IBrowsbale,IViewFrame&gt; instance</returns>
        public object GetService(Type serviceType)
        {
            if (serviceType == null)
            {
                throw new ArgumentNullException("serviceType");
            }
            // Only the exact type IDictionary<IBrowsable, IViewFrame> is served. It returns the
            // live shared dictionary, so callers see, and can change, the set of open editors.
            return (typeof(IDictionary<IBrowsable, IViewFrame>) == serviceType) ? m_RulesetEditorViewFrameInstance : null;
        }

        /// <summary>
        /// Creates the selection.
        /// </summary>
        /// <param name="viewFrame">The view frame.</param>
        /// <param name="ruleBrowsable">The Browsable for the rule.</param>
        private void CreateSelection(IViewFrame viewFrame, IBrowsable ruleBrowsable)
        {
            // Without a target rule, the Name cell of the grid's bottom row is selected. Otherwise
            // the rule's Name cell is selected and the rule's row is expanded.
            if (ruleBrowsable == null)
            {
                ((IGridViewOperation)viewFrame.View).CreateSelection(new string[] { "Name" }, new object[] { AreaDescription.BottomRow }, true);
            }
            else
            {
                ((IGridViewOperation)viewFrame.View).CreateSelection(new string[] { "Name" }, new object[] { ruleBrowsable }, true);
                ((IGridViewOperation)viewFrame.View).ExpandRow(ruleBrowsable, new string[] { "Name" });
            }
        }

        private void ViewFrame_Closed(object sender, EventArgs e)
        {
            if (sender == null)
            {
                throw new ArgumentNullException("sender");
            }
            IViewFrame closedViewFrame = (IViewFrame)sender;
            // Unsubscribes first, so that a frame that closes does not keep a reference to this
            // handler.
            closedViewFrame.Closed -= ViewFrame_Closed;
            // The entry is found by comparing frame values, because the sender gives the frame and
            // not its ruleset key.
            KeyValuePair<IBrowsable, IViewFrame> removingItem = m_RulesetEditorViewFrameInstance.FirstOrDefault(x => x.Value == closedViewFrame);
            m_RulesetEditorViewFrameInstance.Remove(removingItem.Key);
        }
        internal IViewFrame GetViewFrame(IBrowsable rulesetbrowsable)
        {
            // Returns null when no editor is open for the ruleset, so callers don't need their own
            // key check.
            if (!m_RulesetEditorViewFrameInstance.ContainsKey(rulesetbrowsable))
            {
                return null;
            }
            return m_RulesetEditorViewFrameInstance[rulesetbrowsable];
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// IDlc.Attach
        /// </summary>
        public bool Attach(IWorkingContext workingContext)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }
            // Stores the context only. The editor dictionary is static and not tied to this
            // context.
            WorkingContext = workingContext;
            return true;
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// IDlc.PostAttach
        /// </summary>
        public void PostAttach()
        {
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// IDlc.PreDetach
        /// </summary>
        public void PreDetach()
        {
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// IDlc.Detach
        /// </summary>
        public void Detach()
        {
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// IDlc.Clone
        /// </summary>
        public IDlc Clone(IWorkingContext workingContext)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }
            // Returns the same instance pointed at the new context rather than a copy. All clones
            // therefore share one object as well as the static dictionary.
            WorkingContext = workingContext;
            return this;
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// IDlc.CanUnload
        /// </summary>
        /// <value>
        /// The can unload.
        /// </value>
        public PreDetachResults CanUnload
        {
            // Always allows unloading, even while editors are open.
            get { return PreDetachResults.Accepted; }
        }


        //----------------------------------------------------------------------
        /// <summary>
        /// IDlc.ClassName
        /// </summary>
        /// <value>
        /// The name of the class.
        /// </value>
        public string ClassName
        {
            get { return GetType().FullName; }
        }

        //----------------------------------------------------------------------
        /// <summary>
        ///IDlc.WorkingContext
        /// </summary>
        public IWorkingContext WorkingContext { get; private set; }

    }

}
