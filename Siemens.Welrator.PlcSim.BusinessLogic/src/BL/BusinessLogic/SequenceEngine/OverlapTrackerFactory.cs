/*
 * Registers the factory that supplies OverlapTracker objects under the core type ID
 * "PlcSim.Sequence.Overlap", which PlaybackValidator uses to fetch a table's tracker.
 */
#region

using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.Common;

#endregion

namespace Siemens.Welrator.PlcSim.BL.BusinessLogic.SequenceEngine
{
    [CoreType(ID = "PlcSim.Sequence.Overlap")]
    public class OverlapTrackerFactory : SimpleBlFactory<OverlapTracker>
    {
    }
}
