/*
 * Static registry that maps each browsing working context to its SessionInformation and creates
 * one on first request. Both methods reject null and non-Browsing contexts. They also replace a
 * view context with its business-logic sibling before touching the dictionary. RemoveInstance only
 * drops the map entry and does not call the session's Dispose, so callers must dispose separately.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement
{
    internal static class StyleguideManager
    {
        /// <summary>
        /// Keys are always business-logic contexts, because view contexts are converted before
        /// lookup.
        /// </summary>
        private static Dictionary<IWorkingContext, SessionInformation> ActiveInstance = new Dictionary<IWorkingContext, SessionInformation>();

        internal static SessionInformation GetSessionInstance(IWorkingContext workingContext)
        {
            if (workingContext == null) {
                throw new ArgumentNullException("workingContext");
            }

            if (workingContext.WorkingContextEnvironment != WorkingContextEnvironment.Browsing) {
                throw new ArgumentException("Invalid WorkingContext passed");
            }

            // As a result, a view context and its business-logic sibling share one session. Asking
            // with view V, whose sibling is B, returns the same object as asking with B.
            if (workingContext.IsViewContext) {
                workingContext = workingContext.SiblingInBusinessLogicContext;
            }

            if (ActiveInstance.ContainsKey(workingContext)) {
                return ActiveInstance[workingContext];
            } else {
                var tmpInstance = new SessionInformation();
                ActiveInstance.Add(workingContext, tmpInstance);
                return tmpInstance;
            }
        }
        
        internal static void RemoveInstance(IWorkingContext workingContext) {
            if (workingContext == null) {
                throw new ArgumentNullException("workingContext");
            }

            if (workingContext.WorkingContextEnvironment != WorkingContextEnvironment.Browsing) {
                throw new ArgumentException("Invalid WorkingContext passed");
            }

            if (workingContext.IsViewContext) {
                workingContext = workingContext.SiblingInBusinessLogicContext;
            }

            // Removing a context that has no entry does nothing.
            if (ActiveInstance.ContainsKey(workingContext)) {
                ActiveInstance.Remove(workingContext);
            }
        }
    }
}
