/*
 * A command target that runs the workbook handler placed in an import or export command. The
 * handler is stored under Id in the command's arguments. When the command processor sends the Id
 * command here, HandleCallback takes that handler and the "Workbook" argument, calls the handler,
 * and returns its CommandResult. All ICommandTarget members forward to one
 * CommandTargetAggregator, which holds that single target. Attach keeps the working context, and
 * the other lifecycle hooks do nothing.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DataExchange;
using System;

namespace Siemens.Welrator.PlcSim.Common.ImportExport
{
    public class MassDataCallback : IDlc, ICommandTarget
    {
        /// <summary>
        /// Used both as the command name and as the argument key for the handler. Excel relies on
        /// both uses matching.
        /// </summary>
        public static readonly string Id = "PlcSim.MassDataCallback";
        protected readonly CommandTargetAggregator Commands = new CommandTargetAggregator();

        public MassDataCallback()
        {
            // Registered as always enabled and with undo Ignored, so running the callback adds no
            // undo step of its own.
            Commands.Add(new CommandTarget(Id, HandleCallback, IsEnabled, c => TargetUndoBehavior.Ignored, null));
        }

        public PreDetachResults CanUnload { get; }

        public string ClassName => GetType().FullName;

        public IWorkingContext WorkingContext { get; protected set; }

        private bool IsEnabled(ICommand c, ICommandUIUpdate ui)
        {
            // Sets the UI state as well as returning true, so menus and buttons bound to the
            // command show it as enabled.
            ui.Enabled = true;
            return true;
        }

        private CommandResult HandleCallback(ICommand arg)
        {
            // Both arguments are required. The casts throw InvalidCastException if either holds an
            // object of a different type.
            var massDataHandler = (Func<IWorkbook, CommandResult>)arg.Arguments[Id];
            var workbook = (IWorkbook)arg.Arguments["Workbook"];
            // The handler's result becomes the callback command's result unchanged.
            return massDataHandler(workbook);
        }

        public string CreateMacro(ICommand command)
        {
            return Commands.CreateMacro(command);
        }

        public CommandResult Execute(ICommand command)
        {
            return Commands.Execute(command);
        }

        public void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            Commands.GetDescription(command, out simpleDescription, out detailedDescription, out tooltipText);
        }

        public TargetUndoBehavior GetUndoBehavior(ICommand command)
        {
            return Commands.GetUndoBehavior(command);
        }

        public bool IsResponsible(ICommand command)
        {
            return Commands.IsResponsible(command);
        }

        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUI)
        {
            return Commands.UpdateCommandUI(command, updateUI);
        }

        public virtual bool Attach(IWorkingContext workingContext)
        {
            WorkingContext = workingContext;
            return true;
        }

        public virtual void PostAttach()
        {
        }

        public void PreDetach() { }

        public void Detach() { }

        public IDlc Clone(IWorkingContext workingContext)
        {
            return null;
        }

        /// <summary>
        /// Returns this for any type the object is an instance of, such as IDlc, ICommandTarget,
        /// MassDataCallback or object, and null for anything else.
        /// </summary>
        public virtual object GetService(Type serviceType)
        {
            if (!serviceType.IsInstanceOfType(this))
            {
                return null;
            }

            return this;
        }
    }
}
