/*
 * Opens one run-sequence view per chart root object and tracks the open views in a dictionary
 * keyed by that object. CreateRunSequenceView resolves the root from the first command object and
 * validates it against its target system. It then either activates the view already open for that
 * root or builds a new RunSequenceViewHandler. For each new view it hooks the frame's Closed event
 * and the root's ObjectChangedEvent. The close handler removes the dictionary entry and detaches
 * the change handler, and the change handler closes the view when its root object is deleted.
 */
using System;
using System.Collections.Generic;

using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.RunSequence.Logic
{
    internal class RunSequenceViewFactory
    {
        #region internal properties
        /// <summary>
        /// Created lazily on first access; the constructor is private, so this is the only way to
        /// get a factory and reach its shared open-view dictionary.
        /// </summary>
        internal static RunSequenceViewFactory Instance
        {
            get
            {
                if (s_Factory == null)
                {
                    s_Factory = new RunSequenceViewFactory();
                }
                return s_Factory;
            }
        }
        #endregion

        #region internal members
        /// <summary>
        /// Returns NotHandled when the root object cannot be resolved, fails validation, or no
        /// frame could be built; returns Success both when an existing view is reused and when a
        /// new one is registered.
        /// </summary>
        internal CommandResult CreateRunSequenceView(ICommand command)
        {
            var firstCommandObject = command.CommandObjects[0] as IServiceProvider;
            var viewRootObject = Utilities.LoadFunctionChartsFrame(command.WorkingContext).GetResource(firstCommandObject?.GetService(typeof(IDomainObject)));
            // Both null checks come after the resource lookup, so when the first command object is
            // not an IServiceProvider the lookup is still made, with a null argument.
            if (firstCommandObject == null || viewRootObject == null)
                return new CommandResult(CommandReturnCodes.NotHandled);

            if (!TargetSystemResolver.GetSinamicsTargetSystem(viewRootObject).ValidateSystem(viewRootObject, ValidationCallContext.OpenEditor))
            {
                return new CommandResult(CommandReturnCodes.NotHandled);
            }

            // A second request for the same root object brings the open frame to the front instead
            // of creating a duplicate view.
            if (m_OpenedViews.ContainsKey(viewRootObject))
            {
                m_OpenedViews[viewRootObject].ViewFrame.Activate(true);
                return new CommandResult(CommandReturnCodes.Success);
            }

            var viewHandler = new RunSequenceViewHandler(command, firstCommandObject, viewRootObject);
            // The handler may fail to build a frame; in that case nothing is subscribed or
            // recorded.
            if (viewHandler.ViewFrame == null)
                return new CommandResult(CommandReturnCodes.NotHandled);
            viewHandler.ViewFrame.Closed += ViewClosedEventHandler;
            viewRootObject.ObjectChangedEvent += OnChartFolderChanged;
            // This entry is what later lets ViewClosedEventHandler match a closed frame back to
            // its root object and unhook OnChartFolderChanged.
            m_OpenedViews.Add(viewRootObject, viewHandler);

            return new CommandResult(CommandReturnCodes.Success);
        }
        #endregion


        #region private
        private static RunSequenceViewFactory s_Factory;
        /// <summary>
        /// Maps each chart root object to the handler of its open view; keys use the dictionary's
        /// default equality for IDomainObject.
        /// </summary>
        private readonly Dictionary<IDomainObject, RunSequenceViewHandler> m_OpenedViews =
            new Dictionary<IDomainObject, RunSequenceViewHandler>();

        private RunSequenceViewFactory()
        { }

        /// <summary>
        /// Reacts to the close event of a view and removes it from the list of open windows. 
        /// </summary>
        /// <param name="sender">The closed view.</param>
        /// <param name="eventArgs">The close event args.</param>
        private void ViewClosedEventHandler(object sender, EventArgs eventArgs)
        {
            // If we get a close event with an unexpected sender, we do not know what to do.
            if (sender == null)
                return;
            // A non-null sender that is not an IViewFrame makes this cast throw.
            var closedView = (IViewFrame)sender;

            foreach (var pair in m_OpenedViews)
            {
                if (pair.Value.ViewFrame == closedView) // This is it!
                {
                    // Returning right after the removal matters, because continuing to enumerate a
                    // Dictionary after changing it can throw InvalidOperationException.
                    m_OpenedViews.Remove(pair.Key);
                    pair.Key.ObjectChangedEvent -= OnChartFolderChanged;
                    return;
                }
            }
        }

        private void OnChartFolderChanged(object sender, DomainObjectChangedEventArgs eventArgs)
        {
            var view = sender as IDomainObject;

            if (view == null)
                return;

            // Only a plain deletion with no hints closes the view; every other change to the root
            // object is ignored.
            if (!eventArgs.HasHints && eventArgs.IsDeleted)
            {
                // If the deleted object has no open view, item stays null and Close is skipped.
                m_OpenedViews.TryGetValue(view, out var item);

                // An ObjectDisposedException from Close is caught, so a frame that is already torn
                // down does not break the change notification.
                try
                {
                    item?.ViewFrame.Close();
                }
                catch (ObjectDisposedException)
                {
                    ArgumentForSQ.VerifyNull(null, "NOP");
                }
            }
        }
        #endregion
    }
}
