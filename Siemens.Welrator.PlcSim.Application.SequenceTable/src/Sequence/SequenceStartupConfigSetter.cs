using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.Application.SequenceTable.DomainGrid;

namespace Siemens.Welrator.PlcSim.Sequence
{
    /// <summary>
    /// Sets the startup configuration.
    /// </summary>
    public static class SequenceStartupConfigSetter
    {
        /// <summary>
        /// Resets the played status of all sequence rows of a sequence table.
        /// </summary>
        /// <param name="coreObject">the sequence to reset</param>
        public static void ResetPlayedStatus(ICoreObject coreObject) 
        {
            // A null table means there is nothing to reset, and the call returns silently.
            if (coreObject == null)
            {
                return;
            }

            var rows = SequenceRows.GetBl(coreObject);
            rows.ResetPlayedStatus();
        }

    }
}
