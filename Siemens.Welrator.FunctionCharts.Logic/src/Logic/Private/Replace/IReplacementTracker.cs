/*
 * Contracts for recording replacements of old objects by new ones and for looking them up. They
 * also register subscribers, each with an OnObjectReplaced callback, and each subscription exposes
 * its tracker.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Private.Replace
{
    internal interface IReplacementTracker
    {
        bool HasReplacements { get; }

        void RecordReplacement(object oldObject, object newObject);

        object GetReplacement(object oldObject);

        IReplacementSubscription RegisterSubscriber(IReplacementSubscriber subscriber);
    }

    internal interface IReplacementSubscription
    {
        IReplacementTracker Tracker { get; }
    }

    internal interface IReplacementSubscriber
    {
        void OnObjectReplaced();
    }
}
