/*
 * Provides a command that lets the user pick tag tables from external projects and import them as
 * simulation tables. Show starts the reader process, fills a view model with the project folders
 * it reports and shows that view in a modal dialog. On OK, each selected table's content is
 * fetched through the same process and handed to SimTableFactory. The command is registered in a
 * CommandTargetAggregator, and every ICommandTarget member forwards to it.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.UI.Controls;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Util;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.PlcSim.Application.SimTable.TiaBrowse
{
    class TiaBrowseDialog : ICommandTarget, IDlc
    {
        readonly MultiLanguageString DialogTitle;
        readonly CommandTargetAggregator Handler;
        /// <summary>
        /// Resolved from the Ioc container once per dialog instance, so the same factory serves
        /// every import done through this object.
        /// </summary>
        readonly SimTableFactory Importer = Ioc.Resolve<SimTableFactory>();

        public string ClassName { get; } = nameof(TiaBrowseDialog);

        public TiaBrowseDialog()
        {
            // The single command maps its id to Show, marks it as undoable and supplies the
            // localized undo text.
            Handler = new CommandTargetAggregator
            {
               new CommandTarget(
                    "SimTable.TiaBrowse." + nameof(TiaBrowseDialog) + "." + nameof(Show),
                    Show,
                    null,
                    c => TargetUndoBehavior.DoUndo,
                    c => MultiLanguage.Load(() => Properties.Resources.SimTable_UndoTiaBrowse)
                )
            };

            DialogTitle = MultiLanguage.Load(() => Properties.Resources.SimTable_Browse);
        }


        public bool Attach(IWorkingContext workingContext)
        {
            // Attach only stores the working context; the other lifecycle hooks do nothing.
            WorkingContext = workingContext;

            return true;
        }

        public void PostAttach() { }

        public void PreDetach() { }

        public void Detach() { }

        public IDlc Clone(IWorkingContext workingContext)
        {
            return null;
        }

        public PreDetachResults CanUnload { get; }

        public IWorkingContext WorkingContext { get; private set; }

        CommandResult Show(ICommand arg)
        {
            // The using block makes sure the child process is killed and disposed whenever Show
            // returns, including the early NoAction return.
            using (TagReaderProc TiaTagReader = new TagReaderProc())
            {
                global::PlcSim.Pribevex.Model.TiaTagTableInfo tiaInfo = TiaTagReader.Begin();

                // A null listing means the reader could not start or its first reply failed to
                // parse, so the command ends without doing anything.
                if (tiaInfo == null) { return new CommandResult(CommandReturnCodes.NoAction); }

                var vm = new global::PlcSim.UI.SimTable.TiaBrowserViewModel();
                foreach (var folder in tiaInfo.Projects)
                {
                    vm.ImportSources.Add(global::PlcSim.UI.SimTable.TiaFolderViewModel.Build(folder));
                };

                var result = ShowDialog(vm);

                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    var failedToGet = new List<global::PlcSim.Pribevex.Model.Table>();
                    // A null SelectedTables is replaced by an empty list, so OK with no selection
                    // imports nothing.
                    foreach (var t in vm.SelectedTables?.Select(t => t.Table) ?? new List<global::PlcSim.Pribevex.Model.Table>())
                    {
                        var tabContent = TiaTagReader.GetContent(t);

                        // A table whose content comes back null is collected in failedToGet and
                        // skipped; the others are still imported.
                        if (tabContent == null) { failedToGet.Add(t); continue; }

                        Importer.Create(t.Name, tabContent);
                    }
                }

                // The result reflects only the dialog choice: OK gives Ok even if some tables were
                // skipped, and anything else gives NoAction.
                return new CommandResult(result == System.Windows.Forms.DialogResult.OK ? CommandReturnCodes.Ok : CommandReturnCodes.NoAction);
            }
        }

        private System.Windows.Forms.DialogResult ShowDialog(global::PlcSim.UI.SimTable.TiaBrowserViewModel viewModel)
        {
            var gui = new global::PlcSim.UI.SimTable.TiaBrowser(viewModel);

            // The view is a WPF element, so it is hosted in an ElementHost that fills the Windows
            // Forms dialog.
            var host = new System.Windows.Forms.Integration.ElementHost()
            {
                Dock = System.Windows.Forms.DockStyle.Fill,
                Child = gui
            };

            var dialog = new DialogWindow()
            {
                MultiLanguageText = DialogTitle,
                ShowAcknowledgeArea = true,
                ShowCloseButton = true,
                StartPosition = System.Windows.Forms.FormStartPosition.CenterParent,
                Width = 960,
                Height = 640,
            };
            // The minimum size is set after Width and Height, so the dialog cannot be shrunk below
            // its initial 960 by 640.
            dialog.MinimumSize = dialog.Size;
            dialog.Controls.Add(host);

            // Both buttons set DialogResult before closing; closing through the close button
            // leaves the standard Windows Forms result of Cancel.
            dialog.OkButton.Click += (object sender, System.EventArgs args) => {
                dialog.DialogResult = System.Windows.Forms.DialogResult.OK;
                dialog.Close();
            };
            dialog.RejectButton.Click += (object sender, System.EventArgs args) => {
                dialog.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                dialog.Close();
            };

            // ShowDialog blocks until the window closes, with the main window as owner, so the
            // returned result is final.
            dialog.ShowDialog(Gui.PEMainWindow());
            return dialog.DialogResult;
        }

        #region ICommandTarget

        public bool IsResponsible(ICommand command)
        {
            return Handler.IsResponsible(command);
        }

        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
        {
            return Handler.UpdateCommandUI(command, updateUi);
        }

        public CommandResult Execute(ICommand command)
        {
            return Handler.Execute(command);
        }

        public TargetUndoBehavior GetUndoBehavior(ICommand command)
        {
            return Handler.GetUndoBehavior(command);
        }

        public string CreateMacro(ICommand command)
        {
            return Handler.CreateMacro(command);
        }

        public void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            Handler.GetDescription(command, out simpleDescription, out detailedDescription, out tooltipText);
        }

        #endregion
    }
}
