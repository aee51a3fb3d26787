/*
 * Shows status-bar icons for the sequence playback and recording state. Attach loads a thread
 * synchronizer and the GlobalPlaybackController and subscribes to its PropertyChanged event. Both
 * ClockState changes and RecordingState notifications through OnNext map the pair (clock state,
 * last recording state) to an icon set. ShowIcons then posts a remove-all-then-add action to the
 * UI thread. The tray manager arrives separately through OnCreated, and queued actions do nothing
 * until it is set.
 */
namespace Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.Synchronizer;
    using Siemens.Automation.FrameApplication.StatusBar;
    using Siemens.Welrator.PlcSim.BusinessLogic.SequenceRecorder;
    using Siemens.Welrator.PlcSim.Common;
    using Siemens.Welrator.PlcSim.Common.Annotations;
    using Siemens.Welrator.PlcSim.VplcApi.Sequence;

    /// <summary>
    /// Serves as a DLC, a tray-notification target and a recording-state observer at once, so all
    /// three callers share the fields below.
    /// </summary>
    [UsedImplicitly]
    public class SequenceStatusbarController : IDlc, IIconTrayNotifications, IObserver<RecordingState>
    {
        private const string PlayIcon = "Siemens.Welrator.PlcSim.SequencePlayingStatusbar";

        private const string PauseIcon = "Siemens.Welrator.PlcSim.SequencePausedStatusbar";

        private const string RecordIcon = "Siemens.Welrator.PlcSim.SequenceRecordStatusbar";

        private const string AnimIcon = "Siemens.Welrator.PlcSim.SequenceAnimRecordStatusbar";

        /// <summary>
        /// One icon array per displayable state; the pause state shows both the playing and the
        /// paused icon together.
        /// </summary>
        private static readonly string[] PlayIcons = new[]
        {
            "Siemens.Welrator.PlcSim.SequencePlayingStatusbar"
        };

        private static readonly string[] AnimIcons = new[]
        {
            "Siemens.Welrator.PlcSim.SequenceAnimRecordStatusbar"
        };

        private static readonly string[] RecordIcons = new[]
        {
            "Siemens.Welrator.PlcSim.SequenceRecordStatusbar"
        };

        private static readonly string[] PauseIcons = new[]
        {
            "Siemens.Welrator.PlcSim.SequencePlayingStatusbar",
            "Siemens.Welrator.PlcSim.SequencePausedStatusbar"
        };

        /// <summary>
        /// Every icon this class can show; ShowIcons removes all of them before adding the new set,
        /// so no icon from a previous state lingers.
        /// </summary>
        private static readonly string[] AllIcons = new[]
        {
            "Siemens.Welrator.PlcSim.SequencePlayingStatusbar",
            "Siemens.Welrator.PlcSim.SequencePausedStatusbar",
            "Siemens.Welrator.PlcSim.SequenceRecordStatusbar",
            "Siemens.Welrator.PlcSim.SequenceAnimRecordStatusbar"
        };

        /// <summary>
        /// Used for the None state, so showing it simply clears every icon.
        /// </summary>
        private static readonly string[] NoIcons = new string[] { };

        /// <summary>
        /// Intermediate result chosen from clock and recording state by GetIconState, then turned
        /// into an icon array by GetIcons.
        /// </summary>
        private enum IconStates
        {
            SequencePlaying,
            Pause,
            Recording,
            Anim,
            None
        }

        private GlobalPlaybackController GlobalController;

        private IIconTrayManager IconTrayManager;

        /// <summary>
        /// Last value received through OnNext; until the first notification it holds the enum's
        /// default value.
        /// </summary>
        private RecordingState RecordingState;

        /// <summary>
        /// Loaded in Attach and used both as ISynchronizeInvoke, to post work, and as
        /// ISynchronizer, to test readiness.
        /// </summary>
        private ISynchronizeInvoke Ui;

        /// <summary>
        /// Until this runs, IsInitialized is false and every posted icon update returns without
        /// touching the tray.
        /// </summary>
        void IIconTrayNotifications.OnCreated(IIconTrayManager iconTrayManager)
        {
            this.IconTrayManager = iconTrayManager;
        }

        private void ShowIcons(IEnumerable<string> icons)
        {
            Action action = () =>
            {
                // Checked inside the action, on the UI thread, so a manager set after the update
                // was queued still counts.
                if (!this.IsInitialized())
                {
                    return;
                }

                foreach (string icon in AllIcons)
                {
                    this.IconTrayManager.RemoveIcon(icon);
                }

                foreach (string icon in icons)
                {
                    this.IconTrayManager.AddIcon(icon);
                }
            };

            // The update is posted only when WaitForRun with a zero timeout returns true;
            // otherwise it is dropped, not retried.
            if (((ISynchronizer)this.Ui).WaitForRun(0))
            {
                // BeginInvoke posts asynchronously, so the caller never waits for the tray to
                // change.
                this.Ui.BeginInvoke(action, null);
            }
        }

        /// <summary>
        /// Recording takes priority over the pause icons while playback is paused.
        /// </summary>
        private static IconStates GetIconStateWhenPlaybackIsPaused(RecordingState recordingState)
        {
            return recordingState == RecordingState.Recording ? IconStates.Recording : IconStates.Pause;
        }

        private static IconStates IconStateWhenPlaybackIsStopped(RecordingState recordingState)
        {
            return recordingState == RecordingState.Recording ? IconStates.Recording : IconStates.None;
        }

        /// <summary>
        /// Running always shows playing; Stopped or Paused show the record icon while recording,
        /// otherwise Paused shows pause and Stopped shows nothing; any other clock value shows
        /// nothing.
        /// </summary>
        private static IconStates GetIconState(SequenceState clockState, RecordingState recordingState)
        {
            switch (clockState)
            {
                case SequenceState.Stopped:
                    return IconStateWhenPlaybackIsStopped(recordingState);
                case SequenceState.Running:
                    return IconStates.SequencePlaying;
                case SequenceState.Paused:
                    return GetIconStateWhenPlaybackIsPaused(recordingState);
            }

            return IconStates.None;
        }

        /// <summary>
        /// Example: Paused while not recording gives IconStates.Pause and therefore PauseIcons,
        /// which shows the playing and the paused icons together.
        /// </summary>
        private static string[] GetIcons(SequenceState clockState, RecordingState recordingState)
        {
            IconStates state = GetIconState(clockState, recordingState);
            switch (state)
            {
                case IconStates.SequencePlaying:
                    return PlayIcons;
                case IconStates.Pause:
                    return PauseIcons;
                case IconStates.Anim:
                    return AnimIcons;
                case IconStates.Recording:
                    return RecordIcons;
                default:
                    return NoIcons;
            }
        }

        private bool IsInitialized()
        {
            return this.IconTrayManager != null;
        }

        /// <summary>
        /// Combines the given clock state with the stored recording state, so a recording in
        /// progress still shows even when playback changes.
        /// </summary>
        private void UpdateState(SequenceState clockState)
        {
            string[] icons = GetIcons(clockState, this.RecordingState);
            this.ShowIcons(icons);
        }

        /// <summary>
        /// Reads ClockState from GlobalController, so Attach must have run before the first
        /// recording notification arrives.
        /// </summary>
        public void OnNext(RecordingState value)
        {
            this.RecordingState = value;
            string[] icons = GetIcons(this.GlobalController.ClockState, this.RecordingState);
            this.ShowIcons(icons);
        }

        /// <summary>
        /// Errors from the recording source are ignored; the icons keep their last state.
        /// </summary>
        public void OnError(Exception error)
        {
        }

        /// <summary>
        /// Completion is ignored as well, so the last icon set stays shown.
        /// </summary>
        public void OnCompleted()
        {
        }

        /// <summary>
        /// The direct casts throw if the DLC manager returns an object of another type; a
        /// successful attach always reports true.
        /// </summary>
        bool IDlc.Attach(IWorkingContext workingContext)
        {
            this.WorkingContext = workingContext;
            IDlcManager dlcManager = workingContext.DlcManager;
            this.Ui = (ISynchronizeInvoke)dlcManager.Load("Siemens.Automation.Basics.Synchronizer.ThreadSynchronizer");
            this.GlobalController = (GlobalPlaybackController)dlcManager.Load("PlcSim.Sequence.GlobalPlaybackController");
            this.GlobalController.PropertyChanged += this.OnGlobalControllerPropertyChanged;
            return true;
        }

        private void OnGlobalControllerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only ClockState changes refresh the icons; every other property change is ignored.
            if (e.PropertyName == nameof(this.GlobalController.ClockState))
            {
                this.UpdateState(this.GlobalController.ClockState);
            }
        }

        void IDlc.PostAttach()
        {
        }

        void IDlc.PreDetach()
        {
        }

        /// <summary>
        /// Unsubscribes first so no later ClockState event re-adds icons, then forces Stopped,
        /// which still shows the record icon if the last recording state was Recording.
        /// </summary>
        void IDlc.Detach()
        {
            this.GlobalController.PropertyChanged -= this.OnGlobalControllerPropertyChanged;
            this.UpdateState(SequenceState.Stopped);
        }

        /// <summary>
        /// Returns this same instance, so every working context shares its fields and
        /// subscriptions.
        /// </summary>
        IDlc IDlc.Clone(IWorkingContext workingContext)
        {
            return this;
        }

        /// <summary>
        /// Unloading is always reported as successful.
        /// </summary>
        PreDetachResults IDlc.CanUnload => PreDetachResults.PreDetachSuccessful;

        string IDlc.ClassName => this.ToString();

        public IWorkingContext WorkingContext { get; private set; }
    }
}
