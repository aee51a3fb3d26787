using System.Collections;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;

namespace PlcSimAddin.Tests
{
    /// <summary>
    /// An editor's toolbar, in PlatformHost's process (PlcSimTaskCard.addin.xml beside the tests registers it):
    /// "PlcSimAddin.Tests.Toolbar command=&lt;command id&gt; @&lt;object&gt;" runs that command as the platform runs a button of
    /// the object's editor, with the object as the command's context object, and gives back its result.
    /// </summary>
    public class Toolbar : IDlc, ICommandTarget
    {
        public IWorkingContext WorkingContext { get; private set; }
        public string ClassName => GetType().FullName;
        public PreDetachResults CanUnload { get; }

        public bool Attach(IWorkingContext workingContext)
        {
            WorkingContext = workingContext;
            return true;
        }

        public void PostAttach() { }
        public void PreDetach() { }
        public void Detach() { }
        public IDlc Clone(IWorkingContext workingContext) => null;

        public CommandResult Execute(ICommand command)
        {
            var processor = (ICommandProcessor)WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
            ICommand button = processor.CreateCommand((string)command.Arguments["command"], new ArrayList(command.CommandObjects));
            button.ContextObject = command.CommandObjects[0];
            return processor.Execute(button).CommandResult;
        }

        public bool IsResponsible(ICommand command) => command.CommandID == "PlcSimAddin.Tests.Toolbar";
        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi) => true;
        public TargetUndoBehavior GetUndoBehavior(ICommand command) => TargetUndoBehavior.NonUndoable;
        public string CreateMacro(ICommand command) => null;

        public void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            simpleDescription = detailedDescription = tooltipText = null;
        }
    }
}
