// Stand-in for the engineering platform's copy, cut and paste commands (Siemens.Automation.CommonServices.ClipboardService,
// outside host): "Common.Copy" puts the command's objects on the clipboard: the clipboard source of each (the object or
// its IClipboardSource service) provides its copy data into one formatter cache, whose independent formatter names the
// scope the first object lies in; that data object becomes the clipboard's. "Common.Cut" does the same with the sources'
// cut data under the operation Cut, which the paste reads as a move. "Common.Paste" on an object that is a
// clipboard target (itself or its IClipboardTarget service) is that target's paste, when its UI update enables it.
using System;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;

namespace Siemens.Automation.CommonServices.CommonObjectIdService.Provider
{
    public partial interface IObjectScopeProvider
    {
        ObjectScopePath ScopePath { get; }
    }
}

namespace Siemens.Automation.CommonServices.ClipboardService
{
    public partial class StandardClipboardService : ICommandTarget
    {
        internal static T Service<T>(object commandObject) where T : class
            => commandObject as T ?? (commandObject as IServiceProvider)?.GetService(typeof(T)) as T;

        private static IClipboardSource SourceOf(object commandObject) => Service<IClipboardSource>(commandObject);

        private static IClipboardTarget TargetOf(ICommand command) => command.CommandObjects?.Count > 0 ? Service<IClipboardTarget>(command.CommandObjects[0]) : null;

        // Objects that are no clipboard sources or targets (a view's rows) leave the command to the focused view.
        public bool IsResponsible(ICommand command)
            => (command.CommandID == "Common.Copy" || command.CommandID == "Common.Cut") && command.CommandObjects?.Count > 0 && command.CommandObjects.Cast<object>().All(o => SourceOf(o) != null) && !FocusedGridTakes(command)
            || command.CommandID == "Common.Paste" && TargetOf(command) != null;

        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
        {
            if (command.CommandID == "Common.Paste")
            {
                updateUi.Enabled = false;
                TargetOf(command).DoPasteUpdateUI(command, updateUi);
                return updateUi.Enabled;
            }
            return updateUi.Enabled = command.CommandObjects.Cast<object>().All(o => command.CommandID == "Common.Cut" ? SourceOf(o).CanCut : SourceOf(o).CanCopy);
        }

        public CommandResult Execute(ICommand command)
        {
            if (!UpdateCommandUI(command, new CommandUIUpdate()))
            {
                return new CommandResult(CommandReturnCodes.NotOK);
            }
            if (command.CommandID == "Common.Paste")
            {
                return TargetOf(command).DoPasteExecute(command);
            }
            bool cut = command.CommandID == "Common.Cut";
            var formatterCache = CreateFormatterCache(cut ? Operation.Cut : Operation.Copy);
            var formatter = (IIndependentFormatter)formatterCache.GetWritableFormatter(typeof(IIndependentFormatter));
            formatter.SourceScopePath = (command.CommandObjects[0] as IObjectScopeProvider)?.ScopePath;
            foreach (object commandObject in command.CommandObjects)
            {
                if (cut)
                {
                    SourceOf(commandObject).ProvideCutData(formatterCache, false);
                }
                else
                {
                    SourceOf(commandObject).ProvideCopyData(formatterCache, false);
                }
            }
            SetClipboardData(formatterCache.SharedDataObject);
            formatterCache.Close();
            return new CommandResult(CommandReturnCodes.Success);
        }

        public TargetUndoBehavior GetUndoBehavior(ICommand command) => TargetUndoBehavior.NonUndoable;

        public string CreateMacro(ICommand command) => null;

        public void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            simpleDescription = detailedDescription = tooltipText = new MultiLanguageString(command.CommandID);
        }
    }
}

namespace Siemens.Automation.ObjectFrame
{
    // A core object goes on the clipboard as itself.
    public partial class CoreObject : CommonServices.ClipboardService.IClipboardFormattable { public string ObjectResolver => null; }
}
