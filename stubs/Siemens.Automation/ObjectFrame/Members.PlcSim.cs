// Stand-in for the engineering platform's object frame (Siemens.Automation.ObjectFrame, outside host): a core object
// names the working context of its project; the platform's generic "Common.Create" command makes an object of the
// type named by the argument "Type" (a full type name of the project's meta) below the command's first object and
// returns it (DLC "Siemens.Automation.ObjectFrame.ObjectCreation"), with the name and subtype the arguments "Name" and
// "Subtype" give.
using System;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;

namespace Siemens.Automation.ObjectFrame
{
    public partial class CoreObject : IWorkingContextProvider
    {
    }

    public class ObjectCreation : ICommandTarget, IDlc
    {
        public bool IsResponsible(ICommand command) => command.CommandID == "Common.Create";
        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi) => IsResponsible(command);

        public CommandResult Execute(ICommand command)
        {
            var parent = command.CommandObjects?.OfType<ICoreObject>().FirstOrDefault();
            var typeName = command.Arguments?["Type"] as string;
            var type = parent == null || typeName == null ? null : parent.Context.Meta.GetObjectType(typeName);
            if (type == null)
            {
                return command.CommandResult = new CommandResult(CommandReturnCodes.ParameterLoadFailed);
            }
            var created = Private.GeneratedCodeHelper.CreateInstance(parent.Context, type.Id, parent);
            var core = (ICoreAttributes)created.GetAttributeSet(typeof(ICoreAttributes));
            (core.Name, core.Subtype) = (command.Arguments["Name"] as string ?? core.Name, command.Arguments["Subtype"] as string ?? core.Subtype);
            return command.CommandResult = new CommandResult(CommandReturnCodes.Ok, created);
        }

        public TargetUndoBehavior GetUndoBehavior(ICommand command) => TargetUndoBehavior.DoUndo;
        public string CreateMacro(ICommand command) => null;

        public void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            simpleDescription = detailedDescription = tooltipText = new MultiLanguageString("Create");
        }

        public IWorkingContext WorkingContext { get; private set; }
        public string ClassName => GetType().FullName;
        public PreDetachResults CanUnload => PreDetachResults.CanUnload;
        public bool Attach(IWorkingContext workingContext) { WorkingContext = workingContext; return true; }
        public void PostAttach() { }
        public void PreDetach() { }
        public void Detach() { }
        public IDlc Clone(IWorkingContext workingContext) => null;
    }
}
