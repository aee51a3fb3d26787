// Stand-in for the domain grid's copy and paste of its rows (Siemens.Automation.DomainServices.DomainGrid, outside host):
// the grid control takes the view's edit commands (its ControlCommandMediator). "Common.Copy"/"Common.Cut" of rows of
// the grid's context object puts the data of the rows' clipboard sources on the clipboard, and the rows as text (format
// Text: a line a row, its attributes' texts tab-separated). "Common.Paste" is handed to the domain's "Common.SubPaste"
// on the context object with the clipboard's formatter cache, the source operation and the row to insert at.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.ObjectFrame;
using static Siemens.Automation.CommonServices.ClipboardService.StandardClipboardService;

namespace Siemens.Automation.DomainServices.DomainGrid
{
    public partial class DomainGrid
    {
        public object ContextObject { get; private set; }

        private IClipboardService Clipboard => (IClipboardService)m_WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.ClipboardService.Clipboard");

        // The command's objects as rows of this grid (core objects below its context object, or rows), each with a clipboard source.
        private IList<IDomainGridObject> Rows(ICommand command)
        {
            var objects = command.CommandObjects?.Cast<object>().ToList();
            if (objects == null || objects.Count == 0 || objects.Any(o => o is ICoreObject core && !ReferenceEquals(core.GetParent(), ContextObject)))
            {
                return null;
            }
            var rows = objects.Select(Service<IDomainGridObject>).ToList();
            return rows.All(r => r != null && Service<IClipboardSource>(r) != null) ? rows : null;
        }

        private bool TakesRows(ICommand command) => (command.CommandID == "Common.Copy" || command.CommandID == "Common.Cut") && Rows(command) != null;

        private CommandResult ExecuteRows(ICommand command)
        {
            if (command.CommandID == "Common.Paste")
            {
                return PasteRows(command);
            }
            if (!TakesRows(command))
            {
                return new CommandResult(CommandReturnCodes.NotHandled);
            }
            bool cut = command.CommandID == "Common.Cut";
            var rows = Rows(command);
            var formatterCache = Clipboard.CreateFormatterCache(cut ? Operation.Cut : Operation.Copy);
            foreach (var row in rows)
            {
                if (cut)
                {
                    Service<IClipboardSource>(row).ProvideCutData(formatterCache, false);
                }
                else
                {
                    Service<IClipboardSource>(row).ProvideCopyData(formatterCache, false);
                }
            }
            formatterCache.SharedDataObject.SetData(DataFormats.Text, string.Join(Environment.NewLine,
                rows.Select(row => string.Join("\t", (Service<IPropertyContainer>(row)?.Properties ?? new string[0]).Select(row.GetStringAttribute)))));
            Clipboard.SetClipboardData(formatterCache.SharedDataObject);
            formatterCache.Close();
            return new CommandResult(CommandReturnCodes.Success);
        }

        private CommandResult PasteRows(ICommand command)
        {
            var data = Clipboard.GetClipboardData();
            if (data == null || ContextObject == null)
            {
                return new CommandResult(CommandReturnCodes.NotOK);
            }
            var formatterCache = Clipboard.CreateFormatterCache(data);
            var arguments = new NameObjectCollection();
            arguments.Add("FormatterCache", formatterCache);
            arguments.Add("SourceOperation", ((FormatterCache)formatterCache).Operation.ToString());
            var row = command.CommandObjects?.Cast<object>().Select(Service<IDomainGridObject>).LastOrDefault(r => r != null);
            if (row != null)
            {
                arguments.Add("IDomainGridObject", row);
            }
            var processor = (ICommandProcessor)m_WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
            return processor.Execute(processor.CreateCommand("Common.SubPaste", new ArrayList { ContextObject }, arguments)).CommandResult;
        }

        // The grid control, the control of the view that takes its edit commands.
        private class CommandGrid : global::Siemens.Automation.UI.Controls.Grid.Grid, ICommandTarget
        {
            private readonly DomainGrid m_Owner;

            public CommandGrid(DomainGrid owner) { m_Owner = owner; }

            public bool IsResponsible(ICommand command) => m_Owner.IsResponsible(command);
            public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi) => updateUi.Enabled = m_Owner.IsResponsible(command);
            public CommandResult Execute(ICommand command) => m_Owner.Execute(command);
            public TargetUndoBehavior GetUndoBehavior(ICommand command) => TargetUndoBehavior.None;
            public string CreateMacro(ICommand command) => null;

            public void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
                => m_Owner.GetDescription(command, out simpleDescription, out detailedDescription, out tooltipText);
        }
    }
}
