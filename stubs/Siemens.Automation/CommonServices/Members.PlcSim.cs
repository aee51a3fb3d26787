// Stand-in for the platform's undo commands (Siemens.Automation.CommonServices, outside host): "Application.Undo" and
// "Application.Redo" do the last unit of the undo manager's undo or redo stack.
namespace Siemens.Automation.CommonServices.Undo
{
    using Siemens.Automation.Basics;

    public partial class UndoManager : ICommandTarget
    {
        private bool IsUndo(ICommand command) => command.CommandID == "Application.Undo";

        public bool IsResponsible(ICommand command) => IsUndo(command) || command.CommandID == "Application.Redo";

        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
        {
            updateUi.Enabled = (IsUndo(command) ? m_Undo : m_Redo).Count > 0;
            return true;
        }

        public CommandResult Execute(ICommand command)
            => command.CommandResult = new CommandResult((IsUndo(command) ? Undo() : Redo()) ? CommandReturnCodes.Success : CommandReturnCodes.NotOK);

        public TargetUndoBehavior GetUndoBehavior(ICommand command) => TargetUndoBehavior.NonUndoable;
        public string CreateMacro(ICommand command) => null;

        public void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            simpleDescription = detailedDescription = tooltipText = new MultiLanguageString(command.CommandID);
        }
    }
}

// Stand-in for the platform's mass-data frame (Siemens.Automation.CommonServices, outside host): "Common.ExportMassDataFrame"
// runs the sub-command (argument SubCommand) on a new workbook and saves it as the selected file (SelectedFile);
// "Common.ImportMassDataFrame" loads the selected file into a workbook and runs the sub-command on it. The sub-command
// gets the frame's arguments and the workbook (argument Workbook); its result is the frame's.
namespace Siemens.Automation.CommonServices
{
    using Siemens.Automation.Basics;

    public class MassDataFrame : ServiceDlc, ICommandTarget
    {
        private static bool IsExport(ICommand command) => command.CommandID == "Common.ExportMassDataFrame";

        public bool IsResponsible(ICommand command) => IsExport(command) || command.CommandID == "Common.ImportMassDataFrame";

        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi) => updateUi.Enabled = true;

        public CommandResult Execute(ICommand command)
        {
            var fileName = (string)command.Arguments["SelectedFile"];
            var workbook = new Workbook();
            if (!IsExport(command))
            {
                workbook.Load(fileName);
            }
            var processor = (ICommandProcessor)WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
            var arguments = new NameObjectCollection();
            foreach (string name in command.Arguments.AllKeys)
            {
                arguments.Add(name, command.Arguments[name]);
            }
            arguments.Add("Workbook", workbook);
            ICommand subCommand = processor.Execute(processor.CreateCommand((string)command.Arguments["SubCommand"], command.CommandObjects, arguments));
            if (IsExport(command) && subCommand.CommandResult.ReturnCode == CommandReturnCodes.Successful)
            {
                workbook.Save(fileName);
            }
            return command.CommandResult = subCommand.CommandResult;
        }

        public TargetUndoBehavior GetUndoBehavior(ICommand command) => TargetUndoBehavior.NonUndoable;
        public string CreateMacro(ICommand command) => null;

        public void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            simpleDescription = detailedDescription = tooltipText = new MultiLanguageString(command.CommandID);
        }
    }
}

// Stand-in for the platform's property setting (Siemens.Automation.CommonServices, outside host): "Common.SetProperty"
// with a property adapter (argument PropertyAdapter) sets the value (Value) through the adapter's SetValueWithoutCommand,
// as an undoable command.
namespace Siemens.Automation.CommonServices
{
    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.DataBinding;

    public class PropertySetter : ServiceDlc, ICommandTarget
    {
        public bool IsResponsible(ICommand command) => command.CommandID == "Common.SetProperty" && command.Arguments?["PropertyAdapter"] is IPropertyAdapter;

        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi) => updateUi.Enabled = IsResponsible(command);

        public CommandResult Execute(ICommand command)
        {
            ((IPropertyAdapter)command.Arguments["PropertyAdapter"]).SetValueWithoutCommand(command.Arguments["Value"]);
            return command.CommandResult = new CommandResult(CommandReturnCodes.Success);
        }

        public TargetUndoBehavior GetUndoBehavior(ICommand command) => TargetUndoBehavior.DoUndo;
        public string CreateMacro(ICommand command) => null;

        public void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            simpleDescription = detailedDescription = tooltipText = new MultiLanguageString(command.CommandID);
        }
    }
}
