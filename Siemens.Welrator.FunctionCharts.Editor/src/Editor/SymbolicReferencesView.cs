using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Timers;
using System.Windows.Forms;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.Printing;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.Menu;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Targets;

namespace Siemens.Welrator.FunctionCharts.Editor
{
    /// <summary>
    /// The <see cref="SymbolicReferencesView"/> class is the client view for the usages grid to show the symbolic references.
    /// </summary>
    internal sealed class SymbolicReferencesView : GridViewBase
    {
        /// <summary>
        /// The commands handled by this view.
        /// </summary>
        private static readonly IDictionary<string, Func<SymbolicReferencesView, ICommand, CommandReturnCodes>> m_Commands
            = new Dictionary<string, Func<SymbolicReferencesView, ICommand, CommandReturnCodes>>
              {
                  {"FunctionCharts.SelectAll", SelectAll},
                  {"FunctionCharts.SelectNone", SelectNone},
                  {"Application.Delete", null},
                  {"Application.Rename", null},
                  {"Common.Delete", null},
                  {"Common.Copy", null},
                  {"Common.Cut", null},
                  {"Common.Paste", null}
              };

        private System.Timers.Timer m_CloseTimer;
        private ISynchronizeInvoke m_ThreadSynchronizer;


        public SymbolicReferencesView() : base(true) //Here the constructor for this class begins. First it calls its base class and passes the bool true.
        {
            // One-shot 20 ms poll. It re-arms itself until Attach has loaded the synchronizer and
            // a payload is set.
            this.m_CloseTimer = new System.Timers.Timer(20)
                                {
                                    AutoReset = false
                                };
            this.m_CloseTimer.Elapsed += this.CloseTimerOnElapsed;
            this.m_CloseTimer.Start();
        }

        #region IDisposable

        /// <summary>
        /// Utility-method for manual and automatic cleanup-mechanism
        /// </summary>
        /// <param name="disposing"><b>true:</b> is called by manual cleanup, otherwise automatic cleanup</param>
        protected override void Dispose(bool disposing)
        {
            // The timer may already be gone once the availability check has run.
            if (disposing && this.m_CloseTimer != null)
            {
                this.m_CloseTimer.Dispose();
                this.m_CloseTimer = null;
            }
            base.Dispose(disposing);
        }

        #endregion IDisposable

        public override bool Attach(IWorkingContext workingContext)
        {
            // Needed by the close timer, which polls until this is non-null.
            this.m_ThreadSynchronizer = Tools.LoadDlc<ISynchronizeInvoke>(workingContext, DlcIds.ThreadSynchronizer);
            return base.Attach(workingContext);
        }

        protected override void OnVisibleChanged()
        {
            base.OnVisibleChanged();

            if (Visible)
            {
                //give the Grid-object time to create its control (timing problem depends from graph-size)
                startDelayedFocusTimer(150);
            }
        }

        #region Attributes

        /// <summary>
        /// Gets the panel's caption as <see cref="MultiLanguageString"/>.
        /// </summary>
        protected override MultiLanguageString PaletteCaption
        {
            get
            {
                return new MultiLanguageString("TabCaptionSymbolicReferences", typeof(SymbolicReferencesView));
            }
        }

        /// <summary>
        /// Gets the path to the XML file used to initialize the grid.
        /// </summary>
        protected override string GridXmlFile
        {
            get
            {
                return "Welrator-FunctionCharts-SymbolicReferences-Grid.xml";
            }
        }

        /// <summary>
        /// Specifies original expand-collapse state of the Grids's rows.
        /// </summary>
        protected override bool ExpandTreeStartValue
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets the session editor title
        /// </summary>
        protected override MultiLanguageString EditorCaption
        {
            get
            {
                // The session editor title is the same text as the palette caption.
                return PaletteCaption;
            }
        }

        protected override string GetHelpInfo()
        {
            return "oh-hlp:CfcFCP/5005";
        }

        private void CloseTimerOnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            // Not ready yet. Attach or the payload is still pending, so poll again after another
            // 20 ms.
            if (this.m_ThreadSynchronizer == null || this.PayloadObject == null)
            {
                this.m_CloseTimer.Start();
                return;
            }

            this.m_CloseTimer.Dispose();
            this.m_CloseTimer = null;
            // Elapsed fires on a thread-pool thread. The check closes the view frame, so it is
            // marshalled to the synchronizer's thread.
            this.m_ThreadSynchronizer.Invoke(new Action(this.CheckEditorAvailability), null);
        }

        private void CheckEditorAvailability()
        {
            var domainObject = this.PayloadObject as IDomainObject;
            var targetMeta = Tools.GetService<ITargetMeta>(domainObject);
            // Features is a bit mask. The view is closed when there is no target meta or the
            // symbolic references bit is clear.
            if (targetMeta == null || (targetMeta.Features & TargetFeatures.SymbolicReferences) == 0)
            {
                // close the view when the target does not support symbolic references
                ViewFrame.View.ViewFrame.Close();
            }
        }

        #endregion Attributes

        #region IsResponsible

        /// <summary>
        /// Checks if a certain command is responsible for this object.
        /// </summary>
        /// <param name="command">The command that is under observation.</param>
        /// <returns><b>true</b> if the responsibility can be delegated to higher-level commands.</returns>
        protected override bool IsResponsible(ICommand command)
        {
            // This view's own command table is checked before the base.
            return this.ThisIsResponsible(command) || base.IsResponsible(command);
        }

        #endregion IsResponsible

        #region UpdateCommandUI

        /// <summary>
        /// Implements the update-mechanism of the menus
        /// </summary>
        /// <param name="command">command that belongs to the menu item</param>
        /// <param name="updateUI">interface to communicate with menu item</param>
        /// <returns><b>true</b> in handled-state</returns>
        protected override bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUI)
        {
            if (!this.ThisIsResponsible(command))
            {
                return base.UpdateCommandUI(command, updateUI);
            }

            return this.UpdateCommandUIHere(command, updateUI);
        }

        /// <summary>
        /// Verify whether this is responsible
        /// </summary>
        /// <param name="command"></param>
        private bool ThisIsResponsible(ICommand command)
        {
            return m_Commands.ContainsKey(command.CommandID);
        }

        private bool UpdateCommandUIHere(ICommand command, ICommandUIUpdate updateUI)
        {
            // Disabled and invisible when the command maps to a null function.
            var isAvailable = m_Commands.TryGetValue(command.CommandID, out var function) &&
                              function != null;
            updateUI.Enabled = isAvailable;
            updateUI.Visible = isAvailable;
            return true;
        }

        #endregion UpdateCommandUI

        #region Execute

        /// <summary>
        /// Implements the mechanism of the execution of the commands
        /// </summary>
        /// <param name="command">command that belongs to the menu item</param>
        /// <returns>CommandResult directly, if the command was executed successfully or null</returns>
        protected override CommandResult Execute(ICommand command)
        {
            if (!this.ThisIsResponsible(command))
            {
                return base.Execute(command);
            }

            return this.ExecuteHere(command);
        }

        private CommandResult ExecuteHere(ICommand command)
        {
            var function = m_Commands[command.CommandID];
            var retVal = function.Invoke(this, command);
            return new CommandResult(retVal);
        }

        #endregion Execute

        #region Commands

        private static CommandReturnCodes SelectAll(SymbolicReferencesView view, ICommand command)
        {
            var grid = ((Siemens.Automation.UI.Controls.Grid.Grid)view.DomainGrid.GetBaseControl()).Body;
            // Row identifiers are cast to object to build the object array passed with the column
            // identifiers. Every row and every column currently in the grid body is selected.
            var rowContents = grid.Rows.Cast<Siemens.Automation.UI.Controls.Grid.Row>()
                                  .Select(row => (object)row.Identifier).ToArray();
            var colIdentifiers = grid.Columns.Cast<Siemens.Automation.UI.Controls.Grid.Column>()
                                     .Select(col => col.Identifier).ToArray();
            grid.SelectionManager.CreateSelection(colIdentifiers, rowContents, true);
            return CommandReturnCodes.OK;
        }

        private static CommandReturnCodes SelectNone(SymbolicReferencesView view, ICommand command)
        {
            var grid = ((Siemens.Automation.UI.Controls.Grid.Grid)view.DomainGrid.GetBaseControl()).Body;
            grid.SelectionManager.ClearSelection();
            return CommandReturnCodes.OK;
        }

        #endregion Commands
    }
}
