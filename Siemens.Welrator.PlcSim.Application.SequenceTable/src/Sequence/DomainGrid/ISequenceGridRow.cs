/*
 * Declares what the sequence grid needs from a row: its backing core object, emptiness, start and
 * end flags and action type. It also covers raising a minimum time, firing change events,
 * suspending and resuming events, and updating the tracking condition.
 */
namespace Siemens.Welrator.PlcSim.Sequence.DomainGrid
{
    using PlcSim.BusinessLogic.SequenceEngine.Tracking;
    using Automation.ObjectFrame;
    using BL.ObjectModel.Model;

    public interface ISequenceGridRow
    {
        ICoreObject CoreObject { get; }

        bool IsEmpty();

        bool IsStartRow { get; }

        bool IsEndRow { get; }

        ActionType RowType { get; }

        void EnsureTimeIsGreaterThanOrEqualTo(int time);

        void FireObjectChanged();

        void SuspendEvents();

        void ResumeEvents();

        void UpdateCondition(TrackingCondition newStatus);
    }
}
