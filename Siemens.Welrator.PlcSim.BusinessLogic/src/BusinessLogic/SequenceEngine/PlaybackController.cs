/*
 * Runs one object's sequence of timed value changes on a player that every controller shares, and
 * turns the play, pause and stop commands into calls on that player. Controllers coordinate
 * through a GlobalPlaybackController. A fresh Play must take control before it builds a
 * configuration from the object's sequence rows and installs it. When the player's "State" changes
 * to Stopped, control is released again. While a sequence runs, a background thread polls the
 * execution time and publishes it through PropertyChanged. A controller that is not active reports
 * Stopped, and it answers the stop and pause queries from the active controller's state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.OnlineAccess.OnlineInterface;
using Siemens.Welrator.PlcSim.BL.BusinessLogic.SequenceEngine;
using Siemens.Welrator.PlcSim.BL.ObjectModel;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.VariableService.Implementation;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;
using Siemens.Welrator.PlcSim.Sequence.Model;
using Siemens.Welrator.PlcSim.VariableService.Tags;
using Siemens.Welrator.PlcSim.VplcApi.Sequence;
using Siemens.Welrator.PlcSim.VplcApi.Types;
using Action = System.Action;

namespace Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine
{
    /// <summary>
    /// This is essentally a wrapper around the VPLC compilation + play API.
    /// There's one of these for each plcsim BL object that we'll ever run as a sequence.
    /// However they must coordinate with each other as you can only run one sequence
    /// at a time overall. That's the reason for the existence of <see cref="GlobalPlaybackController"/>
    /// </summary>
    [UsedImplicitly]
    public class PlaybackController : IBusinessLogicObject, IOnlineNotification, ICommandTarget, IDisposable, INotifyPropertyChanged
    {
        private static readonly SimLogger Logger = SimLog.GetClassLogger();
        /// <summary>
        /// Delay between execution-time reads: 200 ms gives at most five ExecutionTime updates per
        /// second.
        /// </summary>
        private static readonly TimeSpan ClockPollInterval = TimeSpan.FromMilliseconds(200);

        /// <summary>
        /// It knows about who is the active controller (and thus who gets control over the sequence player)
        /// </summary>
        private readonly GlobalPlaybackController GlobalController;

        /// <summary>
        /// Play / pause / stop.
        /// </summary>
        private readonly CommandTargetAggregator Handler;

        /// <summary>
        /// Starts signaled, so no polling loop runs until Play resets it. Setting it makes
        /// ClockPollProcedure leave its loop at the next wait.
        /// </summary>
        private readonly ManualResetEvent StopPollingClock = new ManualResetEvent(true);

        private readonly Siemens.Welrator.PlcSim.BusinessLogic.Sequence Sequence;
        private readonly TagService Tags;
        private readonly ApplicationToolbar Toolbar;
        private readonly PlaybackValidator Validator;

        /// <summary>
        /// Assigned by Play when polling starts and cleared in OnSequenceStateChange once the
        /// sequence reports Stopped.
        /// </summary>
        [CanBeNull] private Thread ClockPollThread;

        /// <summary>
        /// Called when we're going from inactive to active.
        /// </summary>
        public Action PrepareForPlay;

        private SequenceConfiguration _SequenceConfig;
        private bool _ShouldWaitForTrigger;
        private bool _IsRepeating;
        private SequenceExecutionTime _ExecutionTime;
        private ICoreObject _CoreObject;

        public PlaybackController([NotNull] PlaybackValidator validator,
            [NotNull] GlobalPlaybackController globalController,
            [NotNull] Siemens.Welrator.PlcSim.BusinessLogic.Sequence sequence,
            [NotNull] TagService tags)
        {
            Validator = validator;
            GlobalController = globalController;
            Sequence = sequence;
            Tags = tags;

            Toolbar = Ioc.Resolve<ApplicationToolbar>();

            var play = CommandTarget.MakeExecuter(c => Play());
            var canPlay = CommandTarget.MakeUiUpdater(c => UiCanPlay());

            var stop = CommandTarget.MakeExecuter(c => Stop());
            var canStop = CommandTarget.MakeUiUpdater(c => UiCanStop());

            var pause = CommandTarget.MakeExecuter(c => Pause());
            var canPause = CommandTarget.MakeUiUpdater(c => UiCanPause());

            Handler = new CommandTargetAggregator
            {
                new CommandTarget("PlcSim.StartSequence", play, canPlay),
                new CommandTarget("PlcSim.StopSequence", stop, canStop),
                new CommandTarget("PlcSim.PauseSequence", pause, canPause)
            };

            // A no-op default, so Play can invoke the delegate without a null check.
            PrepareForPlay = () => { };

            // The Sequence is shared and outlives single controllers, so Dispose must remove this
            // handler. Until then, every controller sees every state change.
            Sequence.PropertyChanged += OnSequenceStateChange;
        }

        public SequenceConfiguration SequenceConfig
        {
            get { return _SequenceConfig; }
            private set
            {
                // Equals avoids raising a notification when the same configuration is assigned
                // again.
                if (Equals(_SequenceConfig, value)) return;
                _SequenceConfig = value;
                OnPropertyChanged();
            }
        }

        public bool ShouldWaitForTrigger
        {
            get { return _ShouldWaitForTrigger; }
            set
            {
                if (_ShouldWaitForTrigger == value) return;
                _ShouldWaitForTrigger = value;
                OnShouldWaitForTriggerChanged();
                OnPropertyChanged();
            }
        }

        [UsedImplicitly]
        private void OnShouldWaitForTriggerChanged()
        {
            // Only the active controller forwards the flag to the shared player. An inactive one
            // just keeps the value, and Play applies it after Install.
            if (IsActiveController) Sequence.WaitForTrigger(ShouldWaitForTrigger);
        }

        public bool IsRepeating
        {
            get { return _IsRepeating; }
            set
            {
                if (_IsRepeating == value) return;
                _IsRepeating = value;
                OnIsRepeatingChanged();
                OnPropertyChanged();
            }
        }

        public SequenceExecutionTime ExecutionTime
        {
            get { return _ExecutionTime; }
            private set
            {
                if (_ExecutionTime == value) return;
                _ExecutionTime = value;
                OnPropertyChanged();
            }
        }

        public SequenceState SequenceState
        {
            // The shared player's state belongs to whichever controller holds control, so every
            // other controller reports Stopped.
            get { return IsActiveController ? Sequence.State : SequenceState.Stopped; }
        }

        private bool IsActiveController
        {
            // Compares by reference, so only this exact instance counts as active.
            get { return ReferenceEquals(GlobalController.ActiveController, this); }
        }

        public ICoreObject CoreObject
        {
            get { return _CoreObject; }
            set
            {
                if (Equals(_CoreObject, value)) return;
                _CoreObject = value;
                OnPropertyChanged();
            }
        }

        public void Dispose()
        {
            Sequence.PropertyChanged -= OnSequenceStateChange;
        }

        // ReSharper disable once EventNeverSubscribedTo.Global
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Runs on every controller subscribed to the shared Sequence, not only on the active one.
        /// </summary>
        private void OnSequenceStateChange(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == "State")
            {
                if (Sequence.State == SequenceState.Stopped)
                {
                    // Signals the polling loop to end and waits at most 100 ms for it. The thread
                    // is a background thread, so an overrun cannot keep the process alive.
                    StopPollingClock.Set();
                    ClockPollThread?.Join(100);
                    ClockPollThread = null;

                    // Hands control back so that another controller's Play can take it.
                    GlobalController.ReleaseControl(this);
                }

                // SequenceState has no field of its own and is derived from Sequence.State, so its
                // change is raised here by name.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("SequenceState"));

                // Refreshing the toolbar re-queries UiCanPlay, UiCanStop and UiCanPause, so the
                // buttons follow the new state.
                Toolbar.Refresh();
            }
        }

        [UsedImplicitly]
        private void OnIsRepeatingChanged()
        {
            if (IsActiveController)
            {
                Sequence.Repeat(IsRepeating);
                Toolbar.Refresh();
            }
        }

        public bool UiCanPlay()
        {
            // Disabled playback blocks every command, whoever holds control.
            if (GlobalController.IsPlaybackDisabled) return false;
            // Allowed when no controller holds control or this one does, unless it is running. A
            // paused sequence counts as playable so that Play can resume it.
            return (IsActiveController || GlobalController.ActiveController == null) && !IsPlaying();
        }

        public bool UiCanStop()
        {
            if (GlobalController.IsPlaybackDisabled) return false;
            if (GlobalController.ActiveController == null) return false;
            if (IsActiveController) return !IsStopped();
            // Defers to the active controller, so the stop button on any object reflects the
            // running sequence. Stop acts on the shared player, so it stops that sequence.
            return GlobalController.ActiveController.UiCanStop();
        }

        public bool UiCanPause()
        {
            if (GlobalController.IsPlaybackDisabled) return false;
            if (GlobalController.ActiveController == null) return false;
            // Same forwarding as UiCanStop: pausing from any object is allowed while the active
            // controller's sequence is running.
            if (!ReferenceEquals(GlobalController.ActiveController, this)) return GlobalController.ActiveController.UiCanPause();
            return IsPlaying();
        }

        public bool IsPlaying()
        {
            return IsActiveController && Sequence.State == SequenceState.Running;
        }

        public bool IsStopped()
        {
            // An inactive controller counts as stopped whatever the shared player is doing.
            return !IsActiveController || Sequence.State == SequenceState.Stopped;
        }

        public bool IsPaused()
        {
            return IsActiveController && Sequence.State == SequenceState.Paused;
        }

        public bool Stop()
        {
            // Calls the shared player without checking control, so whichever sequence is running
            // is stopped.
            Sequence.Stop();
            return true;
        }

        public bool Pause()
        {
            Sequence.Pause();
            return true;
        }

        public bool Play()
        {
            // Resuming skips validation and reinstallation, so rows edited during the pause take
            // effect only on the next fresh start.
            if (IsPaused())
            {
                Sequence.Play();
                return true;
            }

            if (IsPlaying()) return true;

            // A failed check shows its message in a message box and returns false before control
            // is taken, so nothing is installed or started.
            var feedbackArgs = Validator.CanRun(CoreObject);
            if (!feedbackArgs.Success)
            {
                var feedback = (IFeedbackService) CoreObject.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService", true);
                feedback.DefaultContext.Log(feedbackArgs.ServiceId, feedbackArgs.MessageId, DisplayStrategy.Messagebox);
                return false;
            }

            // Taking control fails when another controller holds it, and that case is thrown as a
            // SequenceException instead of returned as false.
            if (!ReferenceEquals(GlobalController.ActiveController, this))
                if (!GlobalController.TakeControl(this))
                    throw new SequenceException("cannot run multiple sequences simultaneously");

            // Must be reset before the thread starts, or the loop would see the signal and exit at
            // once.
            StopPollingClock.Reset();
            ClockPollThread = new Thread(ClockPollProcedure)
            {
                IsBackground = true,
                Name = "Sequence Clock Polling"
            };
            ClockPollThread.Start();

            // The configuration is rebuilt from the current rows at every fresh start. The order
            // that follows is install, trigger flag, PrepareForPlay, repeat flag, then play.
            SequenceConfig = CreateConfig(CoreObject);
            Sequence.Install(SequenceConfig);
            Sequence.WaitForTrigger(ShouldWaitForTrigger);

            PrepareForPlay();

            Sequence.Repeat(IsRepeating);
            Sequence.Play();

            return true;
        }

        /// <summary>
        /// Polls the sequence time and updates <see cref="ExecutionTime"/>
        /// </summary>
        private void ClockPollProcedure()
        {
            // WaitOne with a timeout returns false after 200 ms without a signal, which causes
            // another read. It returns true once StopPollingClock is set, which ends the loop.
            // ExecutionTime's setter raises PropertyChanged on this thread.
            while (!StopPollingClock.WaitOne(ClockPollInterval))
            {
                ExecutionTime = Sequence.GetExecutionTime();
            }
        }

        /// <summary>
        /// Builds the player configuration from the "SequenceRows" linked to the object:
        /// value-setting rows become entries, and end-of-sequence rows set the total length.
        /// </summary>
        private SequenceConfiguration CreateConfig(ICoreObject sequence)
        {
            var totalSequenceTime = TimeSpan.Zero;
            var configurationList = new List<SequenceEntry>();

            using (var rowCollection = sequence.GetLinkedObjects("SequenceRows", GetLinkedObjectsFlags.Undefined))
            {
                foreach (var row in rowCollection.Cast<ICoreObject>().Select(coreRow => coreRow.GetAttributes<ISequenceRow>()))
                {
                    // Rows marked to be skipped add no entry and do not affect the total time.
                    if (IsCommentedOut(row)) continue;

                    var address = row.CoreObject.GetAttributes<IAddress>();
                    // Row times are in milliseconds, for example 1500 gives 1.5 s.
                    var time = TimeSpan.FromMilliseconds(row.Time);

                    switch (row.Action)
                    {
                        case ActionType.Stop_Sequence:
                        case ActionType.Continuous_Sequence:
                        case ActionType.Repeat_Sequence:
                        {
                            // The total length is the largest time among stop, continuous and
                            // repeat rows. For example, rows at 1500 ms and 3000 ms give 3 s, and
                            // with no such row it stays zero.
                            if (time > totalSequenceTime) totalSequenceTime = time;
                            continue;
                        }
                    }

                    // Rows whose address is not valid are dropped without notice.
                    if (!address.AddressIsValid) continue;

                    var im = row.CoreObject.GetAttributes<IImmediateModify>();
                    var pva = ConvertAddress(address);
                    var pv = new ProcessValue {Address = pva};

                    switch (row.Action)
                    {
                        case ActionType.Set_to_Value:
                        {
                            // Copies the row's raw value bytes and then adjusts their byte order
                            // before the entry is queued.
                            pv.Value = im.Value.ReadToArray();
                            pv.FixEndianness();
                            var entry = new SequenceEntry(time, SequenceEntry.Kind.SetValue, pv);
                            configurationList.Add(entry);
                            break;
                        }
                        case ActionType.Set_to_Frequency:
                        {
                            // The frequency is read from the big-endian value as a 32-bit integer
                            // and reinterpreted as unsigned. BitConverter then emits its bytes in
                            // the machine's native order.
                            var value = (uint) im.Value.ReadLittleEndianInt32FromBigEndian();
                            pv.Value = BitConverter.GetBytes(value);
                            var entry = new SequenceEntry(time, SequenceEntry.Kind.StartSignalGenerator, pv);
                            configurationList.Add(entry);
                            break;
                        }
                    }
                }
            }

            // Actions matched by neither switch produce no entry. Entries keep row order and are
            // not sorted by time.
            return new SequenceConfiguration(totalSequenceTime, configurationList);
        }

        [NotNull]
        private ProcessValueAddress ConvertAddress([NotNull] IAddress address)
        {
            // Splits the bit offset into byte and bit, for example 21 gives byte 2, bit 5. A width
            // of exactly one bit marks a boolean.
            return new ProcessValueAddress
            {
                Area = address.Area.AsRuntimeArea(),
                DataBlockNumber = (ulong) address.DataBlockNumber,
                DataBlockSection = address.DataBlockArea.AsSection(),
                ByteOffset = (ulong) (address.BitOffset / 8),
                IsBool = address.BitWidth == 1,
                BitNumber = (byte) (address.BitOffset % 8),
                IsPeripheral = address.IsPeripheral,
                TagNameUtf8 = Encoding.UTF8.GetBytes(GetTagName(address)),
            };
        }

        /// <summary>
        /// Used only for logging. No important effects.
        /// </summary>
        [NotNull]
        private string GetTagName([NotNull] IAddress address)
        {
            // Builds a controller area with an empty name so the tag service can look up a tag by
            // its address.
            var controllerArea = new ControllerArea(address.Area, address.DataBlockNumber, "");
            var tag = Tags.FindTagByAddress(controllerArea, address.BitOffset, address.BitWidth);
            // An address with no matching tag yields an empty name instead of null.
            return tag?.GetFullName() ?? "";
        }

        private static bool IsCommentedOut([NotNull] ISequenceRow row)
        {
            // A row with no linked "RowState" is never treated as commented out.
            var attributes = row.CoreObject.GetLinkedObject("RowState", GetLinkedObjectsFlags.Undefined)?.GetAttributes<IRowState>();
            return attributes?.RowShouldSkipped ?? false;
        }

        [CanBeNull]
        public static PlaybackController GetBl([NotNull] ICoreObject coreObject)
        {
            // Returns the controller that is registered as this core object's business logic under
            // the sequence playback controller id.
            return coreObject.GetBl<PlaybackController>("PlcSim.Sequence.PlaybackController");
        }

        public void ChangeTime(SequenceExecutionTime time)
        {
            // Ignored unless this controller holds control of the player.
            if (IsActiveController) Sequence.SetSequenceTime(time);
        }

        public void GoingOnline(ICoreObjectCollection targetList)
        {
        }

        public void GoneOnline(ICoreObject target)
        {
        }

        public bool CanGoOffline(ICoreObject target)
        {
            return true;
        }

        public void GoingOffline(ICoreObjectCollection targetList)
        {
            // Going offline stops the shared player, whichever controller started it.
            Stop();
        }

        public OnlineUpdatePriority GetUpdatePriority(ICoreObject target)
        {
            return OnlineUpdatePriority.Independent;
        }

        /// <summary>
        /// Every command-target call is delegated to Handler, which holds the three sequence
        /// commands built in the constructor.
        /// </summary>
        public bool IsResponsible(ICommand command)
        {
            return Handler.IsResponsible(command);
        }

        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
        {
            return Handler.UpdateCommandUI(command, updateUi);
        }

        public CommandResult Execute(ICommand command)
        {
            return Handler.Execute(command);
        }

        public TargetUndoBehavior GetUndoBehavior(ICommand command)
        {
            return Handler.GetUndoBehavior(command);
        }

        public string CreateMacro(ICommand command)
        {
            return Handler.CreateMacro(command);
        }

        public void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            Handler.GetDescription(command, out simpleDescription, out detailedDescription, out tooltipText);
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The caller's member name becomes the property name, so the setters raise their own
            // names.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
