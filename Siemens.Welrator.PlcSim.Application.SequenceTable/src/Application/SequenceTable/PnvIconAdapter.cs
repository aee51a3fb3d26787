/*
 * Exposes a sequence table's playback state to the project navigator as a read-only property
 * adapter named "PnvIcon". The constructor looks up the table's playback controller and forwards
 * each of its property change notifications as a PropertyChanged event, moved to the UI thread
 * when needed. PropertyValue reads the live state on every call, so callers re-read after the
 * event.
 */
using System;
using System.ComponentModel;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.VplcApi.Sequence;

namespace Siemens.Welrator.PlcSim.Application.SequenceTable
{
    /// <summary>
    /// The state the project navigator shows for a sequence table (stopped, running, paused): the
    /// table's playback state, read-only, told again on the UI thread whenever the playback reports a change.
    /// </summary>
    internal class PnvIconAdapter : IPropertyAdapter
    {
        private readonly PlaybackController Playback;

        public PnvIconAdapter(ICoreObject sequence, ISynchronizeInvoke synchronizer)
        {
            // GetBl can return null, and the constructor then returns without subscribing, so this
            // adapter never raises PropertyChanged.
            Playback = sequence.GetBl<PlaybackController>("PlcSim.Sequence.PlaybackController");
            if (Playback == null)
            {
                return;
            }
            // Every playback property change is forwarded, not only changes of SequenceState.
            Playback.PropertyChanged += (sender, args) =>
            {
                Action changed = () => PropertyChanged(this, new PropertyAdapterUpdateEventArgs(true, false));
                // BeginInvoke posts the event asynchronously, so it fires after the playback's
                // handler has returned. With a null synchronizer it fires on the playback's own
                // thread.
                if (synchronizer != null && synchronizer.InvokeRequired)
                {
                    synchronizer.BeginInvoke(changed, null);
                }
                else
                {
                    changed();
                }
            };
        }

        /// <summary>
        /// The empty initial handler lets the event be raised without a null check.
        /// </summary>
        public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged = (sender, args) => { };

        public object PropertyValue
        {
            // With no playback controller the navigator shows Stopped.
            get => Playback?.SequenceState ?? SequenceState.Stopped;
            set { }
        }

        public void SetValueWithoutCommand(object value) { }
        public object GetService(Type serviceType) => serviceType.IsInstanceOfType(this) ? this : null;
        public string PropertyName => "PnvIcon";
        public bool Browsable => false;
        public bool Enable => true;
        public bool ReadOnly => true;
        public object PropertyOwner => Playback;
        public Type PropertyType => typeof(SequenceState);
        public TypeConverter TypeConverter => null;
        public object TypeEditor => null;
    }
}
