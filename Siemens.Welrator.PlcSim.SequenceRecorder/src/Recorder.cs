using System.Collections.Generic;
using System;
using System.Diagnostics;
using Siemens.Welrator.PlcSim.BL.VariableService;
using Siemens.Welrator.PlcSim.BusinessLogic.TypeConverters.Sequence;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.SequenceRecorder.Implementation
{
    /// <summary>
    /// This class handles the interaction events and timing requirements of the sequence recording
    /// </summary>
    public sealed class Recorder
    {
        private readonly ModificationEventSource EventSource;
        private IDisposable Subscription;
        private readonly Stopwatch Stopwatch = new Stopwatch();
        private readonly List<RecordData> UserActions = new List<RecordData>();

        /// <summary>
        /// Constructor.
        /// Mandatory dependencies are sent in the constructor for clarity, ease of testing, and encourages immutable dependencies
        /// </summary>
        public Recorder(ModificationEventSource eventSource)
        {
            EventSource = eventSource;
        }

        /// <summary>
        /// This method records every time time modItems is changed which is the sum of all Writes (Actions) taken by the user and saves them in a 
        /// list along with the time difference since start of the recording and the address of the changed memory locations 
        /// </summary>
        private void WriteEvent(ModificationEvent modEvent)
        {
            // Read once per event, so every change in one event shares the same timestamp.
            TimeSpan time = Stopwatch.Elapsed;
            foreach (var kvp in modEvent.Changes)
            {
                Address address = kvp.Key;
                 // Each changed address becomes its own entry, in the order the event lists them.
                 var recorder = new RecordData(kvp.Value, address, time.RoundToNearestPermissibleTime());
                UserActions.Add(recorder);
            }            
        }
        /// <summary>
        /// This method starts the stopwatch timer and creates an observable for recording any time modification events are triggered
        /// </summary>
        public void StartRecording()
        {
            // Drop any earlier subscription first, so calling this twice does not record each
            // event twice.
            Subscription?.Dispose();
           Subscription = EventSource.Subscribe(WriteEvent);
            // Starting again after a pause adds to the elapsed time rather than restarting from
            // zero.
            Stopwatch.Start();            
        }
        /// <summary>
        /// This method pauses the stopwatch clock without erasing copies of time and event occurances that the Recorder captured
        /// This method stops observing modification events without erasing the saved events list
        /// </summary>
        public void PauseRecording()
        {
            Stopwatch.Stop();
            // The field keeps the disposed subscription, so a later Stop or Start disposes the
            // same object again.
            Subscription?.Dispose();
            
        }
        /// <summary>
        /// This methods returns the array of user actions captured during the recording.
        /// It also erases the user action list and resets the stopwatch
        /// </summary>
        public RecordData[] StopRecording()
        {
            TimeSpan time = Stopwatch.Elapsed;
            // End marker: empty value and null address, stamped with the stop time. Readers of the
            // array must allow for a null Address.
            UserActions.Add(new RecordData(new byte[0], null, time.RoundToNearestPermissibleTime()));
            // Reset so the next recording's times start from zero.
            Stopwatch.Reset();
            Subscription?.Dispose();
            // Copy before clearing, so the returned array keeps the actions.
            RecordData[] actions = UserActions.ToArray();
            UserActions.Clear();
            return actions;
        }
    }
}
