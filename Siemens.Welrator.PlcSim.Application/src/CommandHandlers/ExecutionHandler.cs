/*
 * Exposes start and stop CPU commands to the host command framework and keeps the toolbar in step
 * with the operating mode. The constructor registers three command targets in one aggregator, and
 * every ICommandTarget member forwards to it, so routing by command name happens there. Attach
 * must run before any command or UI-update callback, because it resolves the
 * OperatingModeController that Run, Stop, RunUi and StopUi dereference. Attach also subscribes to
 * the controller's PropertyChanged, so each change of operating mode refreshes the toolbar.
 */
namespace Siemens.Welrator.PlcSim.Application.CommandHandlers
{
    using System;
    using System.ComponentModel;
    using Siemens.Automation.Basics;
    using Siemens.Automation.CommonServices;
    using Siemens.Welrator.PlcSim.BusinessLogic;
    using Siemens.Welrator.PlcSim.Common;
    using Siemens.Welrator.PlcSim.Common.Annotations;
    using Unity;

    [UsedImplicitly]
    public class ExecutionHandler : IDlc, ICommandTarget
    {
        public PreDetachResults CanUnload { get; }
        public string ClassName => this.GetType().FullName;
        public IWorkingContext WorkingContext { get; protected set; }

        /// <summary>
        /// Starts empty; the constructor fills it, and each ICommandTarget member of this class
        /// delegates to it.
        /// </summary>
        protected readonly CommandTargetAggregator Commands
            = new CommandTargetAggregator(Array.Empty<ICommandTarget>());

        private readonly ApplicationToolbar Toolbar;
        /// <summary>
        /// Stays null until Attach assigns it; the command and UI callbacks depend on it being set.
        /// </summary>
        private OperatingModeController OpModeController;

        public ExecutionHandler()
        {
            this.Toolbar = Ioc.Resolve<ApplicationToolbar>();
            
            this.Commands.Add(new CommandTarget(
                "Execute.StartCPU",
                this.Run,
                this.RunUi,
                undoBehavior: c => TargetUndoBehavior.ContextDependent
            ));
            this.Commands.Add(new CommandTarget(
                "Execute.StopCPU",
                this.Stop,
                this.StopUi,
                undoBehavior: c => TargetUndoBehavior.ContextDependent
            ));

            // This is to solve an initialization issue where the toolbar will not update
            this.Commands.Add(new CommandTarget(
                "Execute.UpdateToolbar",
                this.UpdateToolbar,
                null,
                undoBehavior: c => TargetUndoBehavior.ContextDependent
            ));
        }

        /// <summary>
        /// Registered with a null UI-update callback. It just refreshes the toolbar when the
        /// command is executed.
        /// </summary>
        private CommandResult UpdateToolbar(ICommand command)
        {
            Toolbar.Refresh();
            return new CommandResult(CommandReturnCodes.HANDLED);
        }

        public bool Attach(IWorkingContext workingContext)
        {
            // The resolved instance is discarded; only the act of resolving it matters here.
            _ = Ioc.Container.Resolve<FullViewService>();
            OpModeController = Ioc.Resolve<OperatingModeController>();
            // Subscribed before WorkingContext is stored; the handler reacts to every property
            // name, not to one in particular.
            OpModeController.PropertyChanged += OnStateChange;
            WorkingContext = workingContext;
            return true;
        }
        
        private void OnStateChange(object sender, PropertyChangedEventArgs e)
        {
            Toolbar.Refresh();
        }

        private CommandResult Run(ICommand command)
        {
            OpModeController.Run();
            // Stores the result on the command and also returns it. Stop does the same.
            return command.CommandResult = new CommandResult(CommandReturnCodes.HANDLED);
        }

        private CommandResult Stop(ICommand command)
        {
            OpModeController.Stop();
            return command.CommandResult = new CommandResult(CommandReturnCodes.HANDLED);
        }

        private bool RunUi(ICommand command, ICommandUIUpdate updateUI)
        {
            // Enabled mirrors CanRun at the moment the framework asks; StopUi does the same with
            // CanStop.
            updateUI.Enabled = OpModeController.CanRun;
            return true;
        }

        private bool StopUi(ICommand command, ICommandUIUpdate updateUI)
        {
            updateUI.Enabled = OpModeController.CanStop;
            return true;
        }

#region ICommandTarget Implementation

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

#endregion

#region IDlc Implementation

        public virtual void PostAttach()
        {
        }

        public void PreDetach()
        {
        }

        public void Detach()
        {
        }

        public IDlc Clone(IWorkingContext workingContext)
        {
            // Always returns null.
            return null;
        }

#endregion

#region IServiceProvider Implementation

        /// <summary>
        /// Returns this handler only when serviceType is a type it is or implements, for example
        /// ICommandTarget or IDlc; any other type gets null.
        /// </summary>
        public virtual object GetService(Type serviceType)
        {
            if (!serviceType.IsInstanceOfType(this))
            {
                return null;
            }

            return this;
        }

#endregion
    }
}
