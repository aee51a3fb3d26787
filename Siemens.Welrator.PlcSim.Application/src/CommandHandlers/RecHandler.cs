/*
 * Drives recording of user actions into new sequence tables, and routes undo and redo while a
 * sequence may be playing. RecHandler keeps a recording State and moves the Recorder through
 * start, pause and stop. On each change it refreshes both toolbars and pushes the new state to its
 * observers; while recording, it also holds a blocker that disables global playback. Stopping, by
 * command or when the connection drops, turns any captured actions into a new table, fills it
 * through a creation command and opens it in the editor. UndoRedoHandler forwards undo and redo to
 * the application's commands unless a sequence is running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.Undo;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.UserProjectManagement.BL.PrimaryProject;
using Siemens.Welrator.PlcSim.BL.Common.Helpers;
using Siemens.Welrator.PlcSim.BusinessLogic;
using Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine;
using Siemens.Welrator.PlcSim.BusinessLogic.SequenceRecorder;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;
using Siemens.Welrator.PlcSim.Common.Oms;
using Siemens.Welrator.PlcSim.SequenceRecorder.Implementation;
using ICommand = Siemens.Automation.CommonServices.ICommand;
using ISynchronizeInvoke = System.ComponentModel.ISynchronizeInvoke;
using IWorkingContext = Siemens.Automation.Basics.IWorkingContext;
using Action = System.Action;

namespace Siemens.Welrator.PlcSim.Application.CommandHandlers
{
    /// <summary>
    /// Serves three recording commands through the ICommandTarget members, which all delegate to
    /// Commands. It is also observable, so the status bar controller found in Attach can follow the
    /// recording state.
    /// </summary>
    [UsedImplicitly]
    public class RecHandler : IObservable<RecordingState>, IDlc, ICommandTarget
    {
        private readonly EditorToolbar                   EditorToolbar;
        private readonly ApplicationToolbar              Toolbar;
        private readonly OmsSession                      Oms;
        private          GlobalPlaybackController        PlaybackController;
        private readonly Recorder                        Recorder;
        /// <summary>
        /// Subscription of the status bar controller to this handler, made in Attach and disposed
        /// in Detach.
        /// </summary>
        private          IDisposable                     StatController;
        /// <summary>
        /// Changed only by Start, Pause, Stop and GoingOffline; each change is followed by toolbar
        /// refreshes and ReactToStateChange.
        /// </summary>
        private          RecordingState                  State;
        private readonly CommandHelper                   CommandHelper;
        private readonly TableCreator                    TableCreator;
        /// <summary>
        /// Static, so every instance shares the manager stored by the most recent PostAttach;
        /// CorePersistence and PrimaryProject read it without a null check, so PostAttach must run
        /// before any UI update that asks whether a project is loaded.
        /// </summary>
        private static   IPrimaryProjectManager          ProjectManager;
        /// <summary>
        /// Handle returned by DisablePlayback while recording; disposing it gives playback back,
        /// which ReactToStateChange does on every state change and Detach does at the end.
        /// </summary>
        private          IDisposable                     SequencePlaybackBlocker;
        private readonly List<IObserver<RecordingState>> Observers = new List<IObserver<RecordingState>>();

        protected readonly CommandTargetAggregator Commands = new CommandTargetAggregator();

        /// <summary>
        /// Collaborators come from the container; each command id is paired with an execute
        /// callback and a UI-update callback, and reports itself as non-undoable.
        /// </summary>
        public RecHandler()
        {
            CommandHelper   = Ioc.Resolve<CommandHelper>();
            Toolbar         = Ioc.Resolve<ApplicationToolbar>();
            EditorToolbar   = Ioc.Resolve<EditorToolbar>();
            Recorder        = Ioc.Resolve<Recorder>();
            Oms             = Ioc.Resolve<OmsSession>();
            TableCreator    = Ioc.Resolve<TableCreator>();
            
            Commands.Add(new CommandTarget("RecordHandler.StartRecord", Start, StartUi, c => TargetUndoBehavior.NonUndoable));
            Commands.Add(new CommandTarget("RecordHandler.PauseRecord", Pause, PauseUi, c => TargetUndoBehavior.NonUndoable));
            Commands.Add(new CommandTarget("RecordHandler.StopRecord",  Stop,  StopUi,  c => TargetUndoBehavior.NonUndoable));
        }

        /// <summary>
        /// Handler for Oms.Disconnecting; any recording or paused recording is ended so captured
        /// actions are kept as a sequence. The early return keeps StopRecording from being called
        /// when nothing is recorded.
        /// </summary>
        private void GoingOffline()
        {
            if (State == RecordingState.Stopped)
            {
                return;
            }

            State = RecordingState.Stopped;
            // Unlike Stop, the sequence is created here directly rather than inside a
            // command-processor transaction.
            var data = Recorder.StopRecording();
            // An empty recording produces no table; toolbars and observers are still updated.
            if (data.Length > 0)
            {
                CreateSequence(data);
            }

            Toolbar.Refresh();
            EditorToolbar.Refresh();
            ReactToStateChange();
        }

        /// <summary>
        /// The button starts disabled with a grayed icon, and each failed check returns with it
        /// that way. It is enabled only when no sequence plays, a project is loaded, State is
        /// Recording or Paused, and the connection is up. Every path returns true.
        /// </summary>
        private bool StopUi(ICommand command, ICommandUIUpdate updateUI)
        {
            updateUI.Enabled = false;
            updateUI.Icon = GrayScaledIcon(Resources.StopRecording);

            if (IsSequenceRunning())
            { 
                return true;
            }

            if (!DoesPlcSimHaveProjectLoaded())
            {
                return true;
            }

            if (State != RecordingState.Recording
                && (State != RecordingState.Paused))
            {
                return true;
            }

            if (!Oms.IsConnected())
            {
                return true;
            }

            updateUI.Enabled = true;
            updateUI.Icon = Resources.StopRecording;
            return true;
        }

        public PreDetachResults CanUnload { get; }

        public string ClassName => GetType().FullName;

        public IWorkingContext WorkingContext { get; protected set; }

        /// <summary>
        /// Subscribes to disconnects before anything else. If the status bar controller is absent,
        /// it returns before PlaybackController is fetched; the field then stays null, and
        /// ReactToStateChange takes no playback blocker.
        /// </summary>
        public bool Attach(IWorkingContext workingContext)
        {
            WorkingContext = workingContext;
            Oms.Disconnecting += GoingOffline;
            var statusbarController = WorkingContext.GetDlc<SequenceStatusbarController>("PlcSim.SequenceStatusbar");

            if (statusbarController == null)
            {
                return true;
            }

            // Calls this handler's own Subscribe, so the status bar controller becomes an observer
            // and at once receives Stopped.
            StatController = Subscribe(statusbarController);
            PlaybackController = WorkingContext.GetDlc<GlobalPlaybackController>("PlcSim.Sequence.GlobalPlaybackController");
            WorkingContext.GetDlc<ISynchronizeInvoke>();
            return true;
        }

        /// <summary>
        /// Already Recording: it returns success and does nothing else. From Stopped or Paused it
        /// starts the Recorder and switches to Recording.
        /// </summary>
        private CommandResult Start(ICommand command)
        {
            var commandResult = new CommandResult(CommandReturnCodes.CmdReturnSuccess);

            if (State == RecordingState.Recording)
            {
                return command.CommandResult = commandResult;
            }
            State = RecordingState.Recording;
            Recorder.StartRecording();
            Toolbar.Refresh();
            EditorToolbar.Refresh();
            ReactToStateChange();

            return command.CommandResult = commandResult;
        }

        /// <summary>
        /// Recognises a sequence by the runtime type's simple name, not by type identity; a null
        /// context or one that is not an ICoreObject yields false.
        /// </summary>
        private bool IsSequence(object contextObject)
        {
            if (contextObject == null)
            {
                return false;
            }
            var coreobj = contextObject as ICoreObject;
            if (coreobj == null)
            {
                return false;
            }
            var type = coreobj.GetType();
            if (type == null) return false;
            if (type.Name == "SequenceImplementation") return true;
            return false;
        }
        /// <summary>
        /// Checked shows that a recording is active, whether Recording or Paused. The button is
        /// disabled when offline, while a sequence plays, or when the command's context object is
        /// itself a sequence. State is not checked, so Start stays enabled while recording and then
        /// acts as a no-op.
        /// </summary>
        private bool StartUi(ICommand command, ICommandUIUpdate updateUI)
        {
            updateUI.Enabled = false;
            updateUI.Checked = false;
            updateUI.Icon = GrayScaledIcon(Resources.StartRecording);

            if (!Oms.IsConnected())
            {
                return true;
            }

            if (IsSequenceRunning())
            {
                return true;
            }
            if (IsSequence(command.ContextObject))
            {
                return true;
            }

            updateUI.Enabled = true;
            updateUI.Icon = Resources.StartRecording;
            updateUI.Checked = ((State == RecordingState.Recording) || (State == RecordingState.Paused));

            return true;
        }

        /// <summary>
        /// State is set to Stopped before the data is collected, with no check of the prior state.
        /// A non-empty result is turned into a sequence inside one non-undoable transaction named
        /// by the given id. Toolbars and observers are updated in every case.
        /// </summary>
        private CommandResult Stop(ICommand command)
        {
            State = RecordingState.Stopped;
            var userActions = Recorder.StopRecording();
            var commandProcessor = WorkingContext.GetDlc<ICommandProcessor>();

            Action createAction = () =>
                                    {
                                        CreateSequence( userActions);
                                    };

            if (userActions.Length > 0)
            { 
                commandProcessor.InTransaction(createAction, TargetUndoBehavior.NonUndoable,null, null, "Sequence.CreateSequenceFromRecording");
            }

            Toolbar.Refresh();
            EditorToolbar.Refresh();
            ReactToStateChange();
            var ret = new CommandResult(CommandReturnCodes.CmdReturnSuccess);
            command.CommandResult = ret;
            return ret;
        }

        /// <summary>
        /// The closure captures sequenceTable so the table made inside the transaction can be
        /// returned. A missing command processor yields null, which makes CreateSequence abandon
        /// the recording.
        /// </summary>
        private ICoreObject NewTable()
        {
            ICoreObject sequenceTable = null;

            Action act = () => { sequenceTable = TableCreator.CreateSequence(); };
            var cp = WorkingContext.GetDlc<ICommandProcessor>();
            if (cp == null) return null;
            cp.InTransaction(act, TargetUndoBehavior.NonUndoable, null, null, " ");

            return sequenceTable;
        }

        /// <summary>
        /// Create sequence lets a user create a new sequence table as well as provide a list of actions for the saved changes.
        /// </summary>
        private void CreateSequence(IEnumerable userActions)
        {
            var objFrame = NewTable();
            if (objFrame == null) return;
            // The creation command works on the sequence's loaded rows (its end row follows the last step), as the
            // workbook import into a new sequence does.
            PlcSim.Application.SequenceTable.DomainGrid.SequenceRows.GetBl(objFrame).ExecuteQuery();

            // The creation command gets the new table as its only command object and the recorded
            // actions under the argument "RecordingData". The table is then opened through
            // Application.EditObject.
            var commandProcessor = WorkingContext.GetDlc<ICommandProcessor>();
            var createTestCommand = commandProcessor.CreateCommand("PlcSim.RecordPlayback.CreateSequence");
            createTestCommand.CommandObjects = new List<object> { objFrame };
            createTestCommand.Arguments.Add("RecordingData", userActions);
            commandProcessor.Execute(createTestCommand);
            CommandHelper.Invoke(WorkingContext, "Application.EditObject", objFrame);
        }

        /// <summary>
        /// Toggles between Recording and Paused; resuming uses StartRecording. From Stopped nothing
        /// changes, but toolbars still refresh and observers receive Stopped again.
        /// </summary>
        private CommandResult Pause(ICommand command)
        {
            var commandResult = new CommandResult(CommandReturnCodes.CmdReturnSuccess);

            if (State == RecordingState.Recording)
            {
                Recorder.PauseRecording();
                State = RecordingState.Paused;
            }
            else if (State == RecordingState.Paused)
            {
                Recorder.StartRecording();
                State = RecordingState.Recording;
            }

            Toolbar.Refresh();
            EditorToolbar.Refresh();
            ReactToStateChange();
            return command.CommandResult = commandResult;
        }

        /// <summary>
        /// Same gating as StopUi but written as a toggle: once enabled, Checked is true only while
        /// Paused.
        /// </summary>
        private bool PauseUi( ICommand command, ICommandUIUpdate updateUI)
        {
            updateUI.Enabled = false;
            updateUI.Checked = false;
            updateUI.Icon = GrayScaledIcon(Resources.PauseRecording);

            if (IsSequenceRunning())
            {
                return true;
            }

            if (!DoesPlcSimHaveProjectLoaded())
            {
                return true;
            }

            if (State == RecordingState.Stopped)
            {
                return true;
            }

            if (!Oms.IsConnected())
            {
                return true;
            }

            updateUI.Enabled = true;
            updateUI.Checked = State == RecordingState.Paused;

            updateUI.Icon = Resources.PauseRecording;
            return true;
        }
        /// <summary>
        /// A project counts as loaded when the primary project's working context yields a core
        /// persistence service; no primary project gives false.
        /// </summary>
        private static bool DoesPlcSimHaveProjectLoaded()
        {
            return CorePersistence != null;
        }

        /// <summary>
        /// Fetches the controller on each call instead of using PlaybackController, so this works
        /// even when Attach returned early. True only when an active controller exists and reports
        /// playing.
        /// </summary>
        private bool IsSequenceRunning()
        {
            var controller = WorkingContext.GetDlc<GlobalPlaybackController>("PlcSim.Sequence.GlobalPlaybackController");
            return controller?.ActiveController != null && controller.ActiveController.IsPlaying();
        }

        /// <summary>
        /// Returns null when the icon service is missing or yields nothing, in which case the
        /// disabled button gets a null icon.
        /// </summary>
        private Icon GrayScaledIcon(Icon icon)
        {
            var iconService = WorkingContext.GetDlc<IIconService>("Siemens.Automation.CommonServices.IconService");
            return iconService?.Inactive(new ImageResource(icon))?.Icon();
        }

        /// <summary>
        /// Undoes what Attach and ReactToStateChange set up: the disconnect handler, observers,
        /// status bar subscription and playback blocker. Observers are cleared without any
        /// completion call.
        /// </summary>
        public void Detach()
        {
            this.Oms.Disconnecting -= GoingOffline;
            Observers?.Clear();
            StatController?.Dispose();
            SequencePlaybackBlocker?.Dispose();
        }

        /// <summary>
        /// Disposing the returned wrapper removes the observer again; each new observer is sent
        /// Stopped straight away.
        /// </summary>
        public IDisposable Subscribe(IObserver<RecordingState> observer)
        {
            Observers.Add(observer);
            observer.OnNext(RecordingState.Stopped);
            return new DisposeWrapper(() => Observers.Remove(observer));
        }

        /// <summary>
        /// The old blocker is always released first, and a new one is taken only for Recording. For
        /// example, Recording to Paused frees playback and notifies Paused. Observers are iterated
        /// over a copy, so one may unsubscribe inside OnNext.
        /// </summary>
        private void ReactToStateChange()
        {
            SequencePlaybackBlocker?.Dispose();

            if (State == RecordingState.Recording)
            {
                SequencePlaybackBlocker = this.PlaybackController?.DisablePlayback(this);
            }
            foreach (var observer in Observers.ToArray())
            {
                observer.OnNext(State);
            }
        }

        /// <summary>
        /// The ICommandTarget members below forward to the aggregator, which picks the
        /// CommandTarget registered for the command's id.
        /// </summary>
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

        /// <summary>
        /// Stores the project manager in the static field that project detection relies on.
        /// </summary>
        public virtual void PostAttach()
        {
            ProjectManager = WorkingContext.DlcResolver.Get<IPrimaryProjectManager>();
        }

        public void PreDetach()
        {
        }

        public IDlc Clone(IWorkingContext workingContext)
        {
            return null;
        }

        /// <summary>
        /// Returns this handler when it can be assigned to the requested type, otherwise null.
        /// </summary>
        public virtual object GetService(Type serviceType)
        {
            if (!serviceType.IsInstanceOfType(this))
            {
                return null;
            }

            return this;
        }

        private static ICorePersistence CorePersistence
        {
            get
            {
                var primaryProject = PrimaryProject;
                // Each step is null-conditional, so a missing primary project or context gives
                // null; the casts are direct and assume that context and that service type.
                return (ICorePersistence)((IPlatformServiceContainer)primaryProject?.WorkingContext)?.GetService("Siemens.Automation.ObjectFrame.CorePersistence");
            }
        }

        private static Automation.ProjectManager.ITiaProject PrimaryProject => ProjectManager.PrimaryProject;
    }

    

    /// <summary>
    /// Wraps the application's undo and redo. A playing or paused sequence disables both buttons,
    /// and a playing sequence turns both commands into no-ops that still report success.
    /// </summary>
    [UsedImplicitly]
    public class UndoRedoHandler : IDlc, ICommandTarget
    {
        private ICommandProcessor CommandProcessor;
        private GlobalPlaybackController Controller;
        private IUndoManager UndoManager;

        protected readonly CommandTargetAggregator Commands = new CommandTargetAggregator();

        public UndoRedoHandler()
        {
            Commands.Add(new CommandTarget("PlcSim.Undo", Undo, UndoUi, c => TargetUndoBehavior.NonUndoable));
            Commands.Add(new CommandTarget("PlcSim.Redo", Redo, RedoUi, c => TargetUndoBehavior.NonUndoable));
        }

        public PreDetachResults CanUnload { get; }

        public string ClassName => GetType().FullName;

        public IWorkingContext WorkingContext { get; protected set; }

        /// <summary>
        /// All three services are looked up by id. Controller is later dereferenced without a null
        /// check, so it must resolve here before any UI update or command runs.
        /// </summary>
        public bool Attach(IWorkingContext workingContext)
        {
            this.WorkingContext = workingContext;
            this.CommandProcessor = this.WorkingContext.GetDlc<ICommandProcessor>("Siemens.Automation.CommonServices.CommandProcessor");
            this.Controller = this.WorkingContext.GetDlc<GlobalPlaybackController>("PlcSim.Sequence.GlobalPlaybackController");
            this.UndoManager = this.WorkingContext.GetDlc<IUndoManager>("Siemens.Automation.CommonServices.UndoManager");
            return true;
        }

        private bool IsSequencePaused()
        {
            return this.Controller.ActiveController?.IsPaused() == true;
        }

        private bool IsSequenceRunning()
        {
            return this.Controller.ActiveController?.IsPlaying() == true;
        }

        /// <summary>
        /// While a sequence plays, it returns success without undoing. Otherwise it issues
        /// Application.Undo through the command processor and refreshes both toolbars, which are
        /// resolved from the container each time.
        /// </summary>
        private CommandResult Undo(ICommand command)
        {
            var commandResult = new CommandResult(CommandReturnCodes.CmdReturnSuccess);

            if (IsSequenceRunning())
            {
                return command.CommandResult = commandResult;
            }

            var undoCommand = CommandProcessor.CreateCommand("Application.Undo");
            CommandProcessor.Execute(undoCommand);

            Ioc.Resolve<EditorToolbar>().Refresh();
            Ioc.Resolve<ApplicationToolbar>().Refresh();
            return command.CommandResult = commandResult;
        }
        /// <summary>
        /// Enabled only with at least one undo unit and when no sequence is playing or paused; Undo
        /// itself checks only playing.
        /// </summary>
        private bool UndoUi(ICommand command, ICommandUIUpdate updateui)
        {
            updateui.Enabled = GetUndoStackSize() > 0;

            if (IsSequenceRunning() || IsSequencePaused())
            {
                updateui.Enabled = false;
            }

            return true;
        }
        private int GetUndoStackSize()
        {
            // The cast is direct, so a non-null manager must implement IUndoManagerUIBinding; a
            // null manager or a null unit list counts as zero.
            return ((IUndoManagerUIBinding)this.UndoManager)?.UndoUnits()?.Count() ?? 0;
        }
        private int GetRedoStackSize()
        {
            return ((IUndoManagerUIBinding)this.UndoManager)?.RedoUnits()?.Count() ?? 0;
        }
        /// <summary>
        /// Mirrors Undo: it is a no-op while a sequence plays, and otherwise issues
        /// Application.Redo and refreshes both toolbars.
        /// </summary>
        private CommandResult Redo(ICommand command)
        {
            var commandResult = new CommandResult(CommandReturnCodes.CmdReturnSuccess);

            if (IsSequenceRunning())
            {
                return command.CommandResult = commandResult;
            }
            var redoCommand = CommandProcessor.CreateCommand("Application.Redo");
            CommandProcessor.Execute(redoCommand);

            Ioc.Resolve<EditorToolbar>().Refresh();
            Ioc.Resolve<ApplicationToolbar>().Refresh();
            return command.CommandResult = commandResult;
        }
        /// <summary>
        /// Same gating as UndoUi, but counted on the redo stack.
        /// </summary>
        private bool RedoUi( ICommand command, ICommandUIUpdate updateui)
        {
            updateui.Enabled = GetRedoStackSize() > 0;

            if (IsSequenceRunning() || IsSequencePaused())
            {
                updateui.Enabled = false;
            }

            return true;
        }

        /// <inheritdoc />
        public string CreateMacro(ICommand command)
        {
            return Commands.CreateMacro(command);
        }

        /// <inheritdoc />
        public CommandResult Execute(ICommand command)
        {
            return Commands.Execute(command);
        }

        /// <inheritdoc />
        public void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            Commands.GetDescription(command, out simpleDescription, out detailedDescription, out tooltipText);
        }

        /// <inheritdoc />
        public TargetUndoBehavior GetUndoBehavior(ICommand command)
        {
            return Commands.GetUndoBehavior(command);
        }

        /// <inheritdoc />
        public bool IsResponsible(ICommand command)
        {
            return Commands.IsResponsible(command);
        }

        /// <inheritdoc />
        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUI)
        {
            return Commands.UpdateCommandUI(command, updateUI);
        }

        /// <summary>
        /// The handler subscribes to nothing, so attach and detach hooks beyond Attach have nothing
        /// to do.
        /// </summary>
        public virtual void PostAttach()
        {
        }

        public void PreDetach()
        {
        }

        public void Detach()
        {
        }

        /// <inheritdoc />
        public IDlc Clone(IWorkingContext workingContext)
        {
            return null;
        }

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
