// Stand-in for the engineering platform's command processing (outside host): commands and their results, UI updates,
// and the command processor that hands each command to the target registered for its id.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Siemens.Automation.Basics;

namespace Siemens.Automation.CommonServices
{
    public partial interface ICommand
    {
        string CommandID { get; }
        IList CommandObjects { get; set; }
        NameObjectCollection Arguments { get; set; }
        CommandResult CommandResult { get; set; }
        ICommandTarget CommandTarget { get; set; }
        object ContextObject { get; set; }
        IWorkingContext WorkingContext { get; set; }
        T GetCommandObject<T>() where T : class;
        void AddAutomarkObject(object automarkObject);
    }

    public partial interface ICommandTarget
    {
        bool IsResponsible(ICommand command);
        bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi);
        CommandResult Execute(ICommand command);
        TargetUndoBehavior GetUndoBehavior(ICommand command);
        string CreateMacro(ICommand command);
        void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText);
    }

    public partial interface ICommandHandler : ICommandTarget
    {
    }

    public partial interface ICommandUIUpdate
    {
        bool Enabled { get; set; }
        bool Visible { get; set; }
        bool Checked { get; set; }
        bool RadioChecked { get; set; }
        MultiLanguageString Text { get; set; }
        System.Drawing.Icon Icon { get; set; }
    }

    public partial interface ICommandProcessor
    {
        bool IsCommandBeingExecuted { get; }
        bool IsMultiCommandBeingExecuted { get; }
        event EventHandler<CommandCancelEventArgs> Executing;
        event EventHandler<CommandCancelEventArgs> Executed;
        ICommand CreateCommand(string commandId, IList commandObjects = null, NameObjectCollection arguments = null, ICommandTarget commandTarget = null);
        CommandEventArgs Execute(ICommand command);
        CommandEventArgs Execute(ICommand command, CommandProcessingStrategy strategy);
        CommandEventArgs Execute(string commandId);
        ICommand UpdateUI(ICommandUIUpdate updateUI, ICommand command);
        void StartMultiCommand(ICommand command, MultiLanguageString undoText);
        void EndMultiCommand(ICommand command);
        void AbortMultiCommand(ICommand command);
    }

    public partial interface ICommandRouter
    {
        object FocusedComponent { get; }
    }

    public partial interface ICommandData
    {
        ICommand CreateCommand(ICommandProcessor commandProcessor);
    }

    public partial class CommandResult
    {
        public CommandResult() { }

        public CommandResult(CommandReturnCodes returnCode) { ReturnCode = returnCode; }

        public CommandResult(CommandReturnCodes returnCode, object returnValue) : this(returnCode) { ReturnValue = returnValue; }

        public CommandResult(CommandReturnCodes returnCode, object returnValue, Exception exception) : this(returnCode, returnValue) { Exception = exception; }

        public CommandResult(CommandResult other)
        {
            if (other != null)
            {
                ReturnCode = other.ReturnCode;
                ReturnValue = other.ReturnValue;
                Exception = other.Exception;
                ReturnFeedback = other.ReturnFeedback;
            }
        }

        public CommandReturnCodes ReturnCode { get; set; }
        public object ReturnValue { get; set; }
        public Exception Exception { get; set; }
        public IMessageCell ReturnFeedback { get; set; }
    }

    /// <summary>A command as the processor creates it; the processor hands it back from Execute.</summary>
    public partial class CommandEventArgs : ICommand
    {
        private readonly List<object> m_AutomarkObjects = new List<object>();

        public CommandEventArgs(string commandId, IList commandObjects, NameObjectCollection arguments, ICommandTarget commandTarget)
        {
            CommandID = commandId;
            CommandObjects = commandObjects ?? new ArrayList();
            Arguments = arguments ?? new NameObjectCollection();
            CommandTarget = commandTarget;
        }

        public string CommandID { get; private set; }
        public IList CommandObjects { get; set; }
        public NameObjectCollection Arguments { get; set; }
        public CommandResult CommandResult { get; set; }
        public ICommandTarget CommandTarget { get; set; }
        public object ContextObject { get; set; }
        public IWorkingContext WorkingContext { get; set; }
        public IList<object> AutomarkObjects { get { return m_AutomarkObjects; } }

        public T GetCommandObject<T>() where T : class
        {
            return CommandObjects == null ? null : CommandObjects.OfType<T>().FirstOrDefault();
        }

        public void AddAutomarkObject(object automarkObject)
        {
            m_AutomarkObjects.Add(automarkObject);
        }
    }

    public partial class CommandCancelEventArgs : CancelEventArgs
    {
        public CommandCancelEventArgs(ICommand rootCommand, bool cancel) : base(cancel) { RootCommand = rootCommand; }

        public ICommand RootCommand { get; private set; }
    }

    /// <summary>UI state of a command (menu entry, tool button) as the targets fill it in UpdateCommandUI.</summary>
    public partial class CommandUIUpdate : ICommandUIUpdate
    {
        public bool Enabled { get; set; }
        public bool Visible { get; set; } = true;
        public bool Checked { get; set; }
        public bool RadioChecked { get; set; }
        public MultiLanguageString Text { get; set; }
        public System.Drawing.Icon Icon { get; set; }
    }

    /// <summary>
    /// The command processor: a command goes to its own CommandTarget when that target is responsible, else to the first
    /// responsible target registered for the command id. Multi-commands and nested executions are tracked on stacks.
    /// </summary>
    public partial class CommandProcessor : ICommandProcessor
    {
        private readonly Dictionary<string, List<ICommandTarget>> m_Targets = new Dictionary<string, List<ICommandTarget>>();
        private readonly Stack<ICommand> m_Executing = new Stack<ICommand>();
        private readonly Stack<ICommand> m_MultiCommands = new Stack<ICommand>();

        public CommandProcessor() { }

        public CommandProcessor(IWorkingContext workingContext) { Attach(workingContext); }

        public bool IsCommandBeingExecuted { get { return m_Executing.Count > 0; } }
        public bool IsMultiCommandBeingExecuted { get { return m_MultiCommands.Count > 0; } }

        public event EventHandler<CommandCancelEventArgs> Executing;
        public event EventHandler<CommandCancelEventArgs> Executed;

        /// <summary>Registers a target for a command id (the platform reads these from the add-ins' command tables).</summary>
        public void RegisterTarget(string commandId, ICommandTarget target)
        {
            List<ICommandTarget> targets;
            if (!m_Targets.TryGetValue(commandId, out targets))
            {
                m_Targets[commandId] = targets = new List<ICommandTarget>();
            }
            targets.Add(target);
        }

        public void UnregisterTarget(string commandId, ICommandTarget target)
        {
            List<ICommandTarget> targets;
            if (m_Targets.TryGetValue(commandId, out targets))
            {
                targets.Remove(target);
            }
        }

        public ICommand CreateCommand(string commandId, IList commandObjects = null, NameObjectCollection arguments = null, ICommandTarget commandTarget = null)
        {
            return new CommandEventArgs(commandId, commandObjects, arguments, commandTarget) { WorkingContext = WorkingContext };
        }

        public ICommandTarget FindTarget(ICommand command)
        {
            if (command.CommandTarget != null && command.CommandTarget.IsResponsible(command))
            {
                return command.CommandTarget;
            }
            List<ICommandTarget> targets;
            return (command.CommandID != null && m_Targets.TryGetValue(command.CommandID, out targets)
                ? targets.FirstOrDefault(t => t.IsResponsible(command))
                : null) ?? FocusedTarget(WorkingContext, command);
        }

        // A command no registered target takes goes to the focused view's command target.
        internal static ICommandTarget FocusedTarget(IWorkingContext workingContext, ICommand command)
        {
            var router = workingContext?.DlcManager.Load("Siemens.Automation.CommonServices.CommandRouter") as CommandRouter;
            var focused = (router?.FocusedComponent as IServiceProvider)?.GetService(typeof(ICommandTarget)) as ICommandTarget;
            return focused != null && focused.IsResponsible(command) ? focused : null;
        }

        public CommandEventArgs Execute(ICommand command)
        {
            var commandArgs = (CommandEventArgs)command;
            var root = m_Executing.Count == 0 ? command : m_Executing.Last();
            var executing = new CommandCancelEventArgs(root, false);
            Executing?.Invoke(this, executing);
            if (executing.Cancel)
            {
                command.CommandResult = new CommandResult(CommandReturnCodes.Cancel);
                return commandArgs;
            }
            m_Executing.Push(command);
            var undo = Undo.UndoManager.Current;
            undo?.BeginGroup();
            try
            {
                var target = FindTarget(command);
                command.CommandResult = target == null
                    ? new CommandResult(CommandReturnCodes.NotHandled)
                    : target.Execute(command) ?? command.CommandResult ?? new CommandResult(CommandReturnCodes.Success);
            }
            catch (Exception e)
            {
                // A target that throws has failed: the Executed handlers read the command's result.
                command.CommandResult = new CommandResult(CommandReturnCodes.Exception, null, e);
                throw;
            }
            finally
            {
                m_Executing.Pop();
                undo?.EndGroup();
                Executed?.Invoke(this, new CommandCancelEventArgs(root, false));
            }
            return commandArgs;
        }

        /// <summary>The strategy (undo recording, handlers only, recursion) is the platform's; commands run the same here.</summary>
        public CommandEventArgs Execute(ICommand command, CommandProcessingStrategy strategy) { return Execute(command); }

        public CommandEventArgs Execute(string commandId) { return Execute(CreateCommand(commandId)); }

        public ICommand UpdateUI(ICommandUIUpdate updateUI, ICommand command)
        {
            var target = FindTarget(command);
            bool handled = target != null && target.UpdateCommandUI(command, updateUI);
            if (!handled)
            {
                updateUI.Enabled = false;
            }
            // The query's result says whether a target answered it.
            command.CommandResult = new CommandResult(handled ? CommandReturnCodes.Success : CommandReturnCodes.NotHandled);
            return command;
        }

        public void StartMultiCommand(ICommand command, MultiLanguageString undoText)
        {
            m_MultiCommands.Push(command);
        }

        public void EndMultiCommand(ICommand command)
        {
            if (m_MultiCommands.Count > 0)
            {
                m_MultiCommands.Pop();
            }
        }

        public void AbortMultiCommand(ICommand command)
        {
            EndMultiCommand(command);
        }
    }

    /// <summary>Which component has the focus: the frame sets it, command executors ask it for the focused command target.</summary>
    public partial class CommandRouter : ICommandRouter
    {
        public object FocusedComponent { get; set; }
    }
}
