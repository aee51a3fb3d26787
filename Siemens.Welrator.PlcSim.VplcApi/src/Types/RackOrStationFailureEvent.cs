/*
 * Event kinds and result codes for TriggerRackOrStationFailure.
 */
namespace Siemens.Welrator.PlcSim.VplcApi.Types
{
    public static class RackOrStationFailureEvent
    {
        public enum Result
        {
            Success = 0,
            Error_General = 1,
            Error_UnknownLaddr = 2,
            Error_NotDistributedDevice = 3,
            Error_AlreadyInTargetState = 4,
        }

        /// <summary>
        /// Unlike PullOrPlugModuleEvent.Type, Fail is 0 and so the default value.
        /// </summary>
        public enum Type
        {
            Fail = 0,
            Return = 1,
        }
    }
}
