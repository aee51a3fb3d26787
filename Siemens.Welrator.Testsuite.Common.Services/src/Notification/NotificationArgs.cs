using Siemens.Welrator.Testsuite.Common.Entity.Internal;

namespace Siemens.Welrator.Testsuite.Common.Services.Notification
{
    /// <summary>
    /// Information for a notification delegate
    /// </summary>
    public class NotificationArgs
    {
        /// <summary>
        /// Gets platform independent object
        /// </summary>
        public IPlatformWrapper ParentObject { get; }

        /// <summary>
        /// Gets additional information
        /// </summary>
        public object Information { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="NotificationArgs" /> class.
        /// </summary>
        /// <param name="parentObject">Platform independent object</param>
        /// <param name="information">Additional information</param>
        public NotificationArgs(IPlatformWrapper parentObject, object information)
        {
            // Neither argument is checked, so ParentObject may be null.
            ParentObject = parentObject;
            Information = information;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NotificationArgs" /> class.
        /// </summary>
        /// <param name="information">Additional information</param>
        public NotificationArgs(object information)
        {
            // This overload leaves ParentObject null, so handlers must check it before use.
            Information = information;
        }
    }
}
