/*
 * Extension methods that let callers work with a grid row without knowing whether it is a
 * SequenceGridRow or a SequenceGridRowProxy. Each method tests the object against both types and
 * forwards to the one that matches. A null object, or any other IDomainGridObject implementation,
 * gives a no-op or a neutral result: null, an empty string or false. RowType is the exception,
 * since it reads the "Action" attribute directly through the interface.
 */
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.Application.SequenceTable.DomainGrid;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine.Tracking;
using Siemens.Welrator.PlcSim.Common;
using SequenceGridRowProxy = Siemens.Welrator.PlcSim.Sequence.DomainGrid.SequenceGridRowProxy;

namespace Siemens.Welrator.PlcSim.Sequence.BusinessLogic.Extensions
{
    public static class IDomainGridObjectExtension
    {
        /// <summary>
        /// Has no null check and no type dispatch, unlike the other methods: it unboxes whatever
        /// GetAttribute("Action") returns, so a null receiver or a value that cannot be unboxed to
        /// ActionType throws.
        /// </summary>
        public static ActionType RowType(this IDomainGridObject domainGridObject)
        {
            return (ActionType) domainGridObject.GetAttribute("Action");
        }

        /// <summary>
        /// Forwards standardRowTime to the matching row type's own UpdateFinalTime; for a null or
        /// unrecognised object nothing is recalculated.
        /// </summary>
        public static void UpdateFinalTime(this IDomainGridObject domainGridObject, int standardRowTime)
        {
            if (null == domainGridObject)
            {
                return;
            }
            (domainGridObject as SequenceGridRow)?.UpdateFinalTime(standardRowTime);
            (domainGridObject as SequenceGridRowProxy)?.UpdateFinalTime(standardRowTime);
        }

        public static ICoreObject GetSequenceRowCoreObject(this IDomainGridObject domainGridObject)
        {
            if (null == domainGridObject)
            {
                return null;
            }
            var resultObj = domainGridObject as SequenceGridRow;
            // A SequenceGridRow yields its own CoreObject; otherwise the proxy's CoreObject is
            // used, and any other type yields null through the null-conditional access.
            return resultObj != null
                       ? resultObj.CoreObject
                       : (domainGridObject as SequenceGridRowProxy)?.CoreObject;
        }

        /// <summary>
        /// Registers the row's core object with the tracker, passing the row's UpdateOverlap method
        /// as the callback the tracker keeps for that object. A missing tracker or row is ignored
        /// silently rather than raising an error.
        /// </summary>
        public static void UpdateTracker(this IDomainGridObject domainGridObject, ITracker tracker)
        {
            if (null == tracker)
            {
                return;
            }
            if (null == domainGridObject)
            {
                return;
            }
            var resultObj = domainGridObject as SequenceGridRow;
            if (null != resultObj)
            {
                tracker.AddOrUpdate(resultObj.CoreObject, resultObj.UpdateOverlap);
            }
            // This test is not an else branch, so an object that matches both types is registered
            // once for each type.
            var rowProxy = domainGridObject as SequenceGridRowProxy;
            if (null != rowProxy)
            {
                tracker.AddOrUpdate(rowProxy.CoreObject, rowProxy.UpdateOverlap);
            }
        }

        /// <summary>
        /// Suspend and resume both use the same dispatch, so a row of unrecognised type is silently
        /// left with its events running.
        /// </summary>
        public static void ResumeEvents(this IDomainGridObject domainGridObject)
        {
            if (null == domainGridObject)
            {
                return;
            }
            (domainGridObject as SequenceGridRow)?.ResumeEvents();
            (domainGridObject as SequenceGridRowProxy)?.ResumeEvents();
        }

        public static void SuspendEvents(this IDomainGridObject domainGridObject)
        {
            if (null == domainGridObject)
            {
                return;
            }
            (domainGridObject as SequenceGridRow)?.SuspendEvents();
            (domainGridObject as SequenceGridRowProxy)?.SuspendEvents();
        }

        /// <summary>
        /// Returns the row's "Time" attribute as a string; null and unrecognised objects give
        /// string.Empty rather than null, so callers can parse or compare without a null check.
        /// </summary>
        public static string ReadTime(this IDomainGridObject domainGridObject)
        {
            if (null == domainGridObject)
            {
                return string.Empty;
            }
            var gridObject = domainGridObject as SequenceGridRow;
            if (null != gridObject)
            {
                return gridObject.GetStringAttribute("Time");
            }

            var gridProxy = domainGridObject as SequenceGridRowProxy;
            return null == gridProxy ? string.Empty : gridProxy.GetStringAttribute("Time");
        }

        /// <summary>
        /// False for null or unrecognised objects, so such an object is never treated as the end
        /// marker.
        /// </summary>
        public static bool IsEndRow(this IDomainGridObject domainGridObject)
        {
            if (null == domainGridObject)
            {
                return false;
            }
            var gridObject = domainGridObject as SequenceGridRow;
            if (null != gridObject)
            {
                return gridObject.IsEndRow;
            }

            var gridProxy = domainGridObject as SequenceGridRowProxy;
            return (null != gridProxy) && gridProxy.IsEndRow;
        }

        /// <summary>
        /// Same fallback as IsEndRow: only a recognised row type can report itself as the start
        /// row.
        /// </summary>
        public static bool IsStartRow(this IDomainGridObject domainGridObject)
        {
            if (null == domainGridObject)
            {
                return false;
            }
            var gridObject = domainGridObject as SequenceGridRow;
            if (null != gridObject)
            {
                return gridObject.IsStartRow;
            }
            var gridProxy = domainGridObject as SequenceGridRowProxy;
            return (null != gridProxy) && gridProxy.IsStartRow;
        }

        /// <summary>
        /// A null object reports false here, so it is not counted as an empty row.
        /// </summary>
        public static bool IsEmpty(this IDomainGridObject domainGridObject)
        {
            if (null == domainGridObject)
            {
                return false;
            }

            var gridObject = domainGridObject as SequenceGridRow;
            if (null != gridObject)
            {
                return gridObject.IsEmpty();
            }

            var gridProxy = domainGridObject as SequenceGridRowProxy;
            return null != gridProxy && gridProxy.IsEmpty();
        }
    }
}
