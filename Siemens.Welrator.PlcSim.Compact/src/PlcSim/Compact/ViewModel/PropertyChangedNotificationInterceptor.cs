/*
 * Routes view-model change notifications through one static point.
 */
using System;
using Siemens.Welrator.PlcSim.Common;

namespace PlcSim.Compact.ViewModel
{
    public static class PropertyChangedNotificationInterceptor
    {
        private static readonly SimLogger Log;

        static PropertyChangedNotificationInterceptor()
        {
            Log = SimLog.GetClassLogger();
        }

        /// <summary>
        /// Runs the notification action immediately on the caller's thread; target, propertyName,
        /// before and after are passed along with it.
        /// </summary>
        public static void Intercept(object target, Action onPropertyChangedAction, string propertyName,
            object before, object after)
        {
            onPropertyChangedAction();
        }
    }
}
