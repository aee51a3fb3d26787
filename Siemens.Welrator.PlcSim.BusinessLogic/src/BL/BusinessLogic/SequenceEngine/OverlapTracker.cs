using System;
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine.Tracking;
using Siemens.Welrator.PlcSim.Common; // GetAttributes extension
// ReSharper disable LoopCanBeConvertedToQuery

namespace Siemens.Welrator.PlcSim.BL.BusinessLogic.SequenceEngine
{
	public class OverlapTracker : BaseTracker
	{
		#region AddOrUpdateRowToGroup
		/// <summary>
		/// Allows external callers to add a row to be tracked. If the row is already tracked, i.e. it is
		/// already in a group and the grouping requires a change, it will be moved to a new group. 
		/// </summary>
		/// <param name="row">The sequence row to add, or update the info about</param>
		/// <param name="overlapStatusChangeHandler">Callback where changes in overlap status for the row are reported, called immediately once one overlaps</param>
		public override void AddOrUpdateRowToGroup(ICoreObject row, Action<TrackingCondition> overlapStatusChangeHandler)
		{
			// Any earlier grouping of this row is dropped first, so a row whose time or address
			// changed is regrouped under its current values.
			TryRemove(row);
			var address = row.GetAttributes<IAddress>();
			var sequenceRow = row.GetAttributes<ISequenceRow>();
			// Special rows return here before anything is stored, so they get no handler and never
			// join a group.
			if(ExcludeSpecialRowsFromChecking(overlapStatusChangeHandler, address, sequenceRow)) return;
			// Rows share a group only when time, address and rule all produce equal keys.
			var newKey = new TrackingKey(sequenceRow.Time, address, GetRule());
			var newGroup = RowGroups.GetOrCreate(newKey);
			newGroup.Add(row);
			GroupsByRow[row] = newGroup;
			StatusChangeHandlers[row] = overlapStatusChangeHandler;
			UpdateStatusAfterAddition(row, newGroup);
		}
		#endregion

		#region TryRemoveRow
		/// <summary>
		/// Remove a tracked row
		/// </summary>
		/// <param name="row">The sequence or bus row to remove from the tracker</param>
		public override void TryRemoveRow(ICoreObject row)
		{
			if(!GroupsByRow.TryGetValue(row, out var group)) return;
			GroupsByRow.Remove(row);
			group.Remove(row);
			// The handler is called before its entry is removed; swapping these lines would throw
			// KeyNotFoundException.
			StatusChangeHandlers[row](TrackingCondition.No); //Notify that the row is no longer overlapping

			StatusChangeHandlers.Remove(row);

			UpdateStatusAfterRemoval(group);
		}
		#endregion

		/// <summary>
		/// A key holding a single row is not an overlap; at least two rows must share it.
		/// </summary>
		public bool IsOverlapping(IAddress address, int time)
		{
			var newKey = new TrackingKey(time, address, GetRule());
			return RowGroups.TryGetValue(newKey, out var group) && group.Count > 1;
		}

		/// <summary>
		/// True as soon as any group holds two or more rows.
		/// </summary>
		public bool HasOverlap()
		{
			foreach(var overlappingGroup in RowGroups.Values) {
				if(overlappingGroup.Count > 1) return true;
			}

			return false;
		}

        public override void LoadServices()
        {
            
        }
        public override ITrackingRule GetRule()
        {
	        return new OverlapRule();
        }
    }
}
