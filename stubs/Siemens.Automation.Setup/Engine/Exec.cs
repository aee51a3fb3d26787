// Stand-in for the setup engine's execution (Sia.Engine.Exec): "installs" by writing what the setup asked for into the engine log; nothing on the machine is changed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Siemens.Automation.Setup.Core;
using Siemens.Automation.Setup.Sia.Engine.Environ;
using Siemens.Automation.Setup.Sia.Engine.Prod;
using Siemens.Automation.Setup.Sia.Engine.Prop;

namespace Siemens.Automation.Setup.Sia.Engine.Exec
{
    public enum StepArt
    {
        PrepareInstallation,
        Configure_RunningProcesses,
        ExecuteSetupUnit,
        ExecuteConfiguration,
        LicenseTransferSend,
        InstallFinished
    }

    public class ExecutionStep
    {
        public ExecutionStep(StepArt step)
        {
            Step = step;
        }

        public StepArt Step { get; private set; }
        public bool Done { get; internal set; }
        public bool Succeeded { get; internal set; }

        public override string ToString()
        {
            return Step.ToString();
        }
    }

    public class ExecutionStepSetupUnit : ExecutionStep
    {
        public ExecutionStepSetupUnit(SetupUnit unit) : base(StepArt.ExecuteSetupUnit)
        {
            SetupUnit = unit;
        }

        public SetupUnit SetupUnit { get; private set; }

        public override string ToString()
        {
            return SetupUnit.Action + " " + SetupUnit.Title;
        }
    }

    public enum UserInteractionAnswer { NoAnswer, Retry, Ignore, Cancel }

    public class UserInteractionEventArgs : EventArgs
    {
        public UserInteractionEventArgs(ExecutionStep contextStep, object stateObject)
        {
            ContextStep = contextStep;
            StateObject = stateObject;
        }

        public ExecutionStep ContextStep { get; private set; }
        public object StateObject { get; private set; }
        public UserInteractionAnswer Answer { get; set; }
    }

    /// <summary>
    /// Runs the steps of the chosen setup. Each setup unit step records in the log what would be installed,
    /// repaired or removed where; events reach the caller on its own thread (its synchronization context).
    /// </summary>
    public class ExecutionEngine : MessageSender
    {
        private readonly List<ExecutionStep> m_Steps = new List<ExecutionStep>();
        private ProductEnvironment m_Environment;
        private SynchronizationContext m_Context;
        private int m_NextStep;
        private bool m_Cancel;
        private InstallerResult m_Result;

        public ExecutionEngine() : base("ExecutionEngine")
        {
            Properties = new PropertyList();
        }

        public event EventHandler ExecutionStarted;
        public event EventHandler<SiaEventArgs<ExecutionStep>> ExecutionBeforeStep;
        public event EventHandler<SiaEventArgs<ExecutionStep>> ExecutionAfterStep;
        public event EventHandler<OperationProgressEventArgs> ExecutionProgress;
        public event EventHandler<OperationCompletedEventArgs<InstallerResult>> ExecutionCompleted;
        public event EventHandler<UserInteractionEventArgs> ExecutionNeedUserInteraction;

        public PropertyList Properties { get; private set; }

        public InstallerResult Initialize(ProductEnvironment environment)
        {
            m_Environment = environment;
            m_Result = new InstallerResult(InstallerAction.Install, InstallerError.Success);
            m_Steps.Clear();
            m_Steps.Add(new ExecutionStep(StepArt.PrepareInstallation));
            foreach (SetupUnit unit in environment.GetChangedUnits())
                m_Steps.Add(new ExecutionStepSetupUnit(unit));
            m_Steps.Add(new ExecutionStep(StepArt.ExecuteConfiguration));
            if (Installer.Parameterization != null && Installer.Parameterization.LiceseTransferEnabled())
                m_Steps.Add(new ExecutionStep(StepArt.LicenseTransferSend));
            m_Steps.Add(new ExecutionStep(StepArt.InstallFinished));
            m_NextStep = 0;
            RaiseLogMessage(LogMessageSeverity.Info, string.Format("Execution prepared: {0} steps, installation mode {1}", m_Steps.Count, environment.InstallationMode));
            return new InstallerResult(InstallerAction.Initialize, InstallerError.Success);
        }

        public InstallerResult StartAsync()
        {
            return StartAsync(false);
        }

        /// <summary>Starts (or, with resume, continues) the steps; they run once the caller's message loop runs.</summary>
        public InstallerResult StartAsync(bool resume)
        {
            if (m_Result == null)
                return new InstallerResult(InstallerAction.Install, InstallerError.General, "Execution engine not initialized");
            m_Cancel = false;
            m_Context = SynchronizationContext.Current;
            Post(() =>
            {
                if (!resume && ExecutionStarted != null) ExecutionStarted(this, EventArgs.Empty);
                RunSteps();
            });
            return new InstallerResult(InstallerAction.Install, InstallerError.Success);
        }

        public void CancelAsync()
        {
            m_Cancel = true;
            Post(RunSteps);
        }

        private void Post(Action action)
        {
            if (m_Context != null) m_Context.Post(_ => action(), null);
            else action();
        }

        private void RunSteps()
        {
            while (m_NextStep < m_Steps.Count)
            {
                if (m_Cancel)
                {
                    RaiseLogMessage(LogMessageSeverity.Warning, "Execution cancelled");
                    m_Result.ChildResults.Add(new InstallerResult(InstallerAction.Install, InstallerError.CANCELED_BY_USER));
                    Complete(true);
                    return;
                }
                ExecutionStep step = m_Steps[m_NextStep++];
                if (ExecutionBeforeStep != null) ExecutionBeforeStep(this, new SiaEventArgs<ExecutionStep>(step));
                Execute(step);
                step.Done = true;
                // Every step is marked done and succeeded. As a result, GetListOfFailedSteps
                // always returns an empty list here, and ExecutionNeedUserInteraction is never
                // raised. The real engine can report a failed step and ask the caller to retry,
                // ignore or cancel it.
                step.Succeeded = true;
                if (ExecutionAfterStep != null) ExecutionAfterStep(this, new SiaEventArgs<ExecutionStep>(step));
                if (ExecutionProgress != null)
                    ExecutionProgress(this, new OperationProgressEventArgs(m_NextStep * 100 / m_Steps.Count, step.ToString()));
            }
            Complete(false);
        }

        private void Execute(ExecutionStep step)
        {
            ExecutionStepSetupUnit unitStep = step as ExecutionStepSetupUnit;
            if (unitStep != null)
            {
                SetupUnit unit = unitStep.SetupUnit;
                string verb = unit.Action == SelectionAction.Uninstall ? "Remove" : unit.Action == SelectionAction.Repair ? "Repair" : "Install";
                RaiseLogMessage(LogMessageSeverity.Info, string.Format("{0} setup unit '{1}' ({2}) of product '{3}' in '{4}'",
                    verb, unit.Name, unit.VersionAvailable, ProductOf(unit), Installer.InstallDir));
                return;
            }
            switch (step.Step)
            {
                case StepArt.PrepareInstallation:
                    RaiseLogMessage(LogMessageSeverity.Info, "Installation mode: " + m_Environment.InstallationMode);
                    RaiseLogMessage(LogMessageSeverity.Info, "Install folder: " + Installer.InstallDir);
                    foreach (Product p in m_Environment.Products)
                        if (p.Action != SelectionAction.DoNothing)
                            RaiseLogMessage(LogMessageSeverity.Info, string.Format("Product '{0}' {1}: {2}", p.Name, p.Action,
                                string.Join(", ", p.Features.Where(f => f.Action != SelectionAction.DoNothing).Select(f => f.Name + "=" + f.Action))));
                    RaiseLogMessage(LogMessageSeverity.Info, "Product languages: " + string.Join(", ",
                        Installer.ProductLanguages.Where(l => l.IntendsToBeInstalled()).Select(l => l.Id.ToString())));
                    foreach (KeyValuePair<string, string> prop in Installer.CommandLine.Properties)
                        RaiseLogMessage(LogMessageSeverity.Info, string.Format("Property {0}={1}", prop.Key, prop.Value));
                    foreach (Property prop in Installer.BundleProperties)
                        RaiseLogMessage(LogMessageSeverity.Info, string.Format("Bundle property {0}={1}", prop.Name, prop.Value));
                    break;
                case StepArt.ExecuteConfiguration:
                    RaiseLogMessage(LogMessageSeverity.Info, "Configuration of the installed products recorded");
                    break;
                case StepArt.LicenseTransferSend:
                    RaiseLogMessage(LogMessageSeverity.Info, "License transfer requested (LicenseTransferSilent=" + Properties.GetPropertyValue("LicenseTransferSilent") + ")");
                    break;
                case StepArt.InstallFinished:
                    foreach (Product p in m_Environment.Products)
                        p.RefreshInstallState();
                    break;
            }
        }

        private string ProductOf(SetupUnit unit)
        {
            ProductFeature feature = unit.Containers.OfType<ProductFeature>().FirstOrDefault();
            return feature == null ? string.Empty : feature.Product.Name;
        }

        private void Complete(bool cancelled)
        {
            Installer.Result.ChildResults.Add(m_Result);
            RaiseLogMessage(LogMessageSeverity.Info, "Execution completed: " + (cancelled ? "cancelled" : m_Result.Result.ToString()));
            if (ExecutionCompleted != null)
                ExecutionCompleted(this, new OperationCompletedEventArgs<InstallerResult>(m_Result, null, cancelled));
        }

        public List<StepArt> GetListOfFailedSteps()
        {
            return m_Steps.Where(s => s.Done && !s.Succeeded).Select(s => s.Step).ToList();
        }

        public void IsInstallStepSucceeded(StepArt step, out bool done, out bool succeeded)
        {
            ExecutionStep s = m_Steps.FirstOrDefault(x => x.Step == step && x.Done);
            done = s != null;
            succeeded = s != null && s.Succeeded;
        }

        /// <summary>Some unit asks for a reboot when the setup description says so (RebootRequired=1 on a feature).</summary>
        public bool IsRebootRequested()
        {
            return m_Steps.OfType<ExecutionStepSetupUnit>().Any(s => s.Done && s.SetupUnit.Containers.OfType<ProductFeature>().Any(f => f.RebootRequired));
        }
    }
}
