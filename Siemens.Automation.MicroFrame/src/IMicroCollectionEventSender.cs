/*
 * Lets a sender raise a collection-changed event with prepared event arguments.
 */
namespace Siemens.Automation.MicroFrame
{
    internal interface IMicroCollectionEventSender
    {
        void InvokeCollectionChangedEvent(MicroCollectionChangedEventArgs e);
    }
}
