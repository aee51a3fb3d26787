/*
 * Event kinds and result codes for TriggerPullOrPlugModule.
 */
namespace Siemens.Welrator.PlcSim.VplcApi.Types
{
    public static class PullOrPlugModuleEvent
    {
        public enum Result
        {
            Success = 0,
            Error_General = 1,
            Error_UnknownLaddr = 2,
            Error_UnsupportedEvent = 3,
            /// <summary>
            /// Returned when the module is already in the requested pulled or plugged state.
            /// </summary>
            Error_AlreadyInTargetState = 4,
        }
        
        /// <summary>
        /// Starts at 1, so default(Type), which is 0, names no event.
        /// </summary>
        public enum Type
        {
            Pull = 1,
            Plug = 2,
            Plug_ErrorRemains = 3,
            Plug_WrongModule = 4,
        }
    }
}
