#pragma warning disable 1591 // Ignore "Missing XML Comment" warning

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.Common;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;
using Siemens.Welrator.PlcSim.VplcApi.Sequence;

namespace Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine
{
    /// <summary>
    ///     The Global Playback Controller Container DLC
    ///     There is one instance of this class per session.
    ///     This class is indirectly instantiated by the Object Manager as part of the Navigator view's Session object tree,
    ///     and lives for the duration of the session.
    ///     This class is responsible for instantiating and maintaining the object handling the playback controls (play, stop
    ///     and pause).
    /// </summary>
    [UsedImplicitly]
    public class GlobalPlaybackController : IDlc, ICommandTarget, INotifyPropertyChanged
    {
        public const string DlcId = "PlcSim.Sequence.GlobalPlaybackController";

        private readonly CommandTargetAggregator Handler;

        private readonly FullViewService FullView;
        private readonly List<object> PlaybackDisablers = new List<object>();

        /// <summary>
        /// There is one instance per session. Clone returns this same object, so the command
        /// targets and the disabler list are shared.
        /// </summary>
        private GlobalPlaybackController()
        {
            Handler = new CommandTargetAggregator();

            // hook up the play, stop, and pause commands
            Handler.Add(new CommandTarget(
                "PlcSim.StartSequence",
                Execute(c => c.Play()),
                Enabled(c => c.UiCanPlay())));

            Handler.Add(new CommandTarget(
                "PlcSim.StopSequence",
                Execute(c => c.Stop()),
                Enabled(c => c.UiCanStop())));

            Handler.Add(new CommandTarget(
                "PlcSim.PauseSequence",
                Execute(c => c.Pause()),
                Enabled(c => c.UiCanPause())));

            // FullViewService must already be registered when the session tree is built.
            FullView = Ioc.Resolve<FullViewService>();
            FullView.PropertyChanged += OnStateChanged;
        }

        private void OnStateChanged(object sender, PropertyChangedEventArgs e)
        {
            // ClockState only forwards FullView.SequenceState, so its change is re-raised here
            // under the new name.
            if (e.PropertyName == nameof(FullViewService.SequenceState))
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ClockState)));
            }
        }

        /// <summary>
        ///     Indicates that playback has been temporarily disabled.
        /// </summary>
        public bool IsPlaybackDisabled => PlaybackDisablers.Any();

        /// <summary>
        ///     The PlaybackController which currently "owns" playback.
        /// </summary>
        public PlaybackController ActiveController { get; private set; }

        /// <summary>
        ///     Attempt to take playback ownership on behalf of <paramref name="controller" />.
        /// </summary>
        /// <returns>true if <paramref name="controller" /> now owns playback; false if <paramref name="controller" /> doesn't own playback, and another controller does.</returns>
        public bool TakeControl(PlaybackController controller)
        {
            // Taking control again as the current owner succeeds. TakeControl(null) with no owner
            // also returns true and changes nothing.
            if (ActiveController == controller)
            {
                return true;
            }

            // There is no preemption. The current owner must release control before another
            // controller can take it.
            if (ActiveController != null)
            {
                return false;
            }

            ActiveController = controller;
            return true;
        }

        /// <summary>
        ///     Release the playback ownership, if it was held by <paramref name="controller" />.
        /// </summary>
        public void ReleaseControl(PlaybackController controller)
        {
            // A release from a non-owner is ignored, so a stale release cannot clear another
            // controller's ownership.
            if (ActiveController != controller)
            {
                return;
            }

            ActiveController = null;
        }

        // Generate the "isEnabled" delegate (for CommandTarget), given a function which queries isEnabled for the active PlaybackController.
        private Func<ICommand, ICommandUIUpdate, bool> Enabled(Func<PlaybackController, bool> isEnabled)
        {
            return (command, updateUi) =>
            {
                // The button starts disabled, so both the disabled case and the no-controller case
                // leave it greyed out. Returning true marks the update as handled.
                updateUi.Enabled = false;
                if (IsPlaybackDisabled)
                {
                    // A single registered disabler greys out play, stop and pause together.
                    return true;
                }

                var controller = GetController(command);
                if (controller != null)
                {
                    updateUi.Enabled = isEnabled(controller);
                }

                return true;
            };
        }

        // Generate the "execute" delegate (for CommandTarget), given a function which executes a command against the active PlaybackController.
        private static Func<ICommand, CommandResult> Execute(Func<PlaybackController, bool> execute)
        {
            return command =>
            {
                var returnCode = false;
                var controller = GetController(command);
                if (controller != null)
                {
                    returnCode = execute(controller);
                }

                // Failed covers both a missing controller and an action that returned false.
                return new CommandResult(returnCode ? CommandReturnCodes.Ok : CommandReturnCodes.Failed);
            };
        }

        // Given an ICommand, return the PlaybackController encapsulated within the CommandObjects[0]
        private static PlaybackController GetController(ICommand command)
        {
            // The command must carry at least one object. A non-ICoreObject first object throws on
            // this cast, and a null first object yields a null controller.
            var coreObject = (ICoreObject) command.CommandObjects[0];
            return coreObject?.GetBl<PlaybackController>("PlcSim.Sequence.PlaybackController");
        }

        #region IDlc implementation

        public bool Attach(IWorkingContext workingContext)
        {
            WorkingContext = workingContext;
            return true;
        }

        public void PostAttach()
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
            return this;
        }

        public PreDetachResults CanUnload => PreDetachResults.Unload;

        public string ClassName => GetType().ToString();

        #endregion

        #region IWorkingClass impl... 

        public IWorkingContext WorkingContext { get; private set; }

        #endregion

        #region ICommandTarget impl...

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

        public void GetDescription(
            ICommand command,
            out MultiLanguageString simpleDescription,
            out MultiLanguageString detailedDescription,
            out MultiLanguageString tooltipText)
        {
            Handler.GetDescription(command, out simpleDescription, out detailedDescription, out tooltipText);
        }

        #endregion

        public IDisposable DisablePlayback(object blocker)
        {
            // A list is used so the same blocker can be registered more than once. Playback stays
            // disabled until every returned handle is disposed.
            PlaybackDisablers.Add(blocker);
            var disposed = false;
            return new DisposeWrapper(() =>
            {
                // Disposing is idempotent. A second Dispose must not remove a different
                // registration of the same blocker, since Remove drops the first match.
                if (disposed)
                {
                    return;
                }

                disposed = true;
                PlaybackDisablers.Remove(blocker);
            });
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public SequenceState ClockState => FullView.SequenceState;
    }
}
