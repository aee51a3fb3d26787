using System;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.OnlineContextState
{
    /// <summary>
    /// This should provide all information needed to set the UIBanner.Message and UIBanner.TooltipMessage. Currently, as
    /// of August 2019, the minimum set of information needed for this is the chart sequence state.
    /// <br />
    /// It is easily extendible by any other enum, if deemed necessary, so we can easily change more information into the
    /// messages per request.
    /// </summary>
    internal class OnlineContextStateEventArgs : EventArgs
    {
        /// <summary>
        /// Despite its name this holds the whole combined flag set at the time of the change, not
        /// only the sequence state.
        /// </summary>
        private OnlineContextStates chartSequenceStates;

        /// <summary>
        /// default constructor
        /// </summary>
        /// <param name="chartSequenceState">chartSequenceState</param>
        public OnlineContextStateEventArgs(OnlineContextStates chartSequenceState)
        {
            // The enum is a value type, so later changes on the handler do not alter an event
            // argument already raised.
            ChartOnlineContextState = chartSequenceState;
        }

        internal OnlineContextStates ChartOnlineContextState
        {
            get
            {
                return chartSequenceStates;
            }
            set
            {
                chartSequenceStates = value;
            }
        }
    }
}
