/*
 * Base for trackers that group sequence rows by a TrackingKey and flag rows that share a group.
 * The public AddOrUpdate and TryRemove only forward to the abstract row methods, and the protected
 * dictionaries hold the groups and the per-row handlers. The status helpers report
 * TrackingCondition.Yes through each row's handler once its group holds two or more rows, and No
 * to a row left alone. ExcludeSpecialRowsFromChecking decides which rows are kept out of grouping.
 */
extern alias PmAutomation;
using System;
using System.Collections.Generic;
using System.Linq;
using PmAutomation::Siemens.Automation.ObjectFrame;
using PmAutomation::Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Welrator.PlcSim.BL.Common;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Sequence.Model;

namespace Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine.Tracking
{
    public abstract class BaseTracker : IBusinessLogicObject, ITracker
    {
        private ICoreObject _CoreObject;
        protected static readonly ActionType[] ExcludedRowTypes = { ActionType.Trigger_Condition };

        /// <summary>
        /// Each assignment reloads services through the abstract LoadServices.
        /// </summary>
        public ICoreObject CoreObject
        {
            set
            {
                _CoreObject = value;
                LoadServices();
            }
            get => _CoreObject;
        }

        public void AddOrUpdate(ICoreObject row, Action<TrackingCondition> overlapStatusChangeHandler)
        {
            AddOrUpdateRowToGroup(row, overlapStatusChangeHandler);
        }

        public void TryRemove(ICoreObject row)
        {
            TryRemoveRow(row);
        }

        public abstract void LoadServices();

        /// <summary>
        /// Expects the new row to be in rowGroup already and a handler to be registered for every
        /// member, or the dictionary lookup throws. With two rows the earlier row gets Yes too,
        /// since it was alone before. From three rows on only the new row is told.
        /// </summary>
        protected void UpdateStatusAfterAddition(ICoreObject row, List<ICoreObject> rowGroup)
        {
            // switch only if two or more rows are in the group
            if (rowGroup.Count == 2)
            {
                // update status for both rows
                foreach (var groupRow in rowGroup)
                {
                    StatusChangeHandlers[groupRow](TrackingCondition.Yes);
                }
            }
            else if (rowGroup.Count > 2)
            {
                StatusChangeHandlers[row](TrackingCondition.Yes);
            }
        }

        /// <summary>
        /// Expects the row to be removed already. Groups of two or more keep their Yes status, and
        /// an empty group needs no update.
        /// </summary>
        protected void UpdateStatusAfterRemoval(List<ICoreObject> rowGroup)
        {
            switch (rowGroup.Count)
            {
                case 0:
                    // group is empty
                    break;
                case 1:
                    // if only one row remains in the group - reset its status
                    var lastRow = rowGroup.Single();
                    StatusChangeHandlers[lastRow](TrackingCondition.No);
                    break;
            }
        }

        /// <summary>
        /// Returns true when the row must be skipped. Trigger-condition rows, and rows with an
        /// invalid address or tag or with InvalidTime.Exists() true, are reported No first.
        /// Disabled rows are skipped without any handler call, so they keep their current status.
        /// </summary>
        protected static bool ExcludeSpecialRowsFromChecking(Action<TrackingCondition> overlapStatusChangeHandler, IAddress address, ISequenceRow sequenceRow)
        {
            if (ExcludedRowTypes.Contains(sequenceRow.Action))
            {
                overlapStatusChangeHandler(TrackingCondition.No);
                return true;
            }

            if (!address.AddressIsValid
                || !address.TagIsValid
                || sequenceRow.InvalidTime.Exists())
            {
                overlapStatusChangeHandler(TrackingCondition.No);
                return true;
            }

            if (IsRowDisabled(sequenceRow.CoreObject))
                return true;

            return false;
        }

        /// <summary>
        /// Any missing link in the chain yields false, so a row without state counts as enabled.
        /// </summary>
        protected static bool IsRowDisabled(ICoreObject coreObject)
            => coreObject?.GetLinkedObject("RowState")?.GetAttributes<IRowState>()?.RowShouldSkipped ?? false;


        protected Dictionary<ICoreObject, List<ICoreObject>> GroupsByRow = new Dictionary<ICoreObject, List<ICoreObject>>();
        protected Dictionary<ICoreObject, Action<TrackingCondition>> StatusChangeHandlers = new Dictionary<ICoreObject, Action<TrackingCondition>>();
        /// <summary>
        /// Keyed by TrackingKey, whose equality and hash follow the key's rule, so rows whose keys
        /// match under that rule share one list.
        /// </summary>
        protected Dictionary<TrackingKey, List<ICoreObject>> RowGroups = new Dictionary<TrackingKey, List<ICoreObject>>();

        public abstract ITrackingRule GetRule();

        public abstract void AddOrUpdateRowToGroup(ICoreObject row, Action<TrackingCondition> overlapStatusChangeHandler);

        public abstract void TryRemoveRow(ICoreObject row);
    }
}
