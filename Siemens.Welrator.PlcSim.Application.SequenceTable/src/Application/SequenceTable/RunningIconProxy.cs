/*
 * Moves the "next step" arrow in a sequence table. It sets NextRowsToExecute on the grid rows
 * whose time is the earliest at or after the playback controller's current execution time, and
 * clears the flag on the rows that had it before. The public methods UpdateStepArrow,
 * ClearStepArrow and Initialize run on the main thread: when called from another thread they queue
 * themselves through ISynchronizeInvoke.BeginInvoke and return at once. The rows are read from the
 * table, filtered and sorted once, then cached in ListOfGridRows. Initialize and Reset drop that
 * cache, so the next update rebuilds it from the table's current rows.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Welrator.PlcSim.Application.SequenceTable.DomainGrid;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Sequence.DomainGrid;
using Siemens.Welrator.PlcSim.VplcApi.Sequence;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Siemens.Welrator.PlcSim.Application.SequenceTable
{
	internal class RunningIconProxy
	{
		private readonly ISynchronizeInvoke MainThread;

		private readonly ICoreObject Table;

		/// <summary>
		/// Cached, filtered and sorted rows; null means the cache must be rebuilt on next use.
		/// </summary>
		private List<SequenceGridRow> ListOfGridRows;

		private readonly PlaybackController Playback;

		/// <summary>
		/// Time of the row the arrow was last moved to; 0 after Reset.
		/// </summary>
		private int CurrentStep { get; set; }

		internal RunningIconProxy(ICoreObject table, ISynchronizeInvoke mainThread, PlaybackController playbackController)
		{
			MainThread = mainThread;
			Table = table;
			Playback = playbackController;
		}

		private void UpdateStepArrow(ICoreObject table, ref List<SequenceGridRow> gridRows)
		{
			// Uses the cached rows when present, otherwise builds and stores them through the ref
			// parameter.
			IList<SequenceGridRow> rows = GetSequenceGridRows(table, ref gridRows);
			// Null only when the table has no linked "SequenceRows" collection.
			if (rows == null)
			{
				return;
			}
			GetArrowRows(rows, out var newArrowRow, out var oldArrowRow);
			MoveArrow(oldArrowRow, newArrowRow);
		}

		public void UpdateStepArrow()
		{
			if (MainThread.InvokeRequired)
			{
				// The queued call re-enters this method on the main thread and takes the else
				// branch.
				MainThread.BeginInvoke(new Action(UpdateStepArrow), null);
			}
			else
			{
				UpdateStepArrow(Table, ref ListOfGridRows);
			}
		}

		private static List<SequenceGridRow> SortRows(IEnumerable<SequenceGridRow> rows)
		{
			// Drops trigger-condition rows, then orders by time ascending, action descending and
			// address ascending, so rows with equal times keep a stable order. Rows that fail
			// IsRowValid are removed last.
			return (from r in rows.ToList().Where(delegate(SequenceGridRow r)
				{
					ActionType actionType = (ActionType)r["Action"].PropertyValue;
					return actionType != ActionType.Trigger_Condition;
				}).OrderBy(delegate(SequenceGridRow r)
				{
					ISequenceRow sequenceRow = (ISequenceRow)r["Time"].PropertyValue;
					return sequenceRow.Time;
				})
					.ThenByDescending(delegate(SequenceGridRow t)
					{
						ISequenceRow sequenceRow = (ISequenceRow)t["Time"].PropertyValue;
						return sequenceRow.Action;
					})
					.ThenBy(delegate(SequenceGridRow r)
					{
						ISequenceRow sequenceRow = (ISequenceRow)r["Time"].PropertyValue;
						return sequenceRow.Address;
					})
					.ToList()
				where IsRowValid(r)
				select r).ToList();
		}

		private static bool IsRowValid(SequenceGridRow row)
		{
			// A row counts as valid if its address is valid or its action is Start_Sequence,
			// Stop_Sequence or Repeat_Sequence.
			IAddress addressAttrs = row.CoreObject.GetAttributes<IAddress>();
			ISequenceRow sequenceAttrs = (ISequenceRow)row["Time"].PropertyValue;
			if (!addressAttrs.AddressIsValid && sequenceAttrs.Action != ActionType.Stop_Sequence && sequenceAttrs.Action != ActionType.Start_Sequence)
			{
				return sequenceAttrs.Action == ActionType.Repeat_Sequence;
			}
			return true;
		}

		private void GetArrowRows(IEnumerable<SequenceGridRow> rows, out List<SequenceGridRow> newArrows, out List<SequenceGridRow> oldArrows)
		{
			oldArrows = new List<SequenceGridRow>();
			newArrows = new List<SequenceGridRow>();
			// Starts at the largest int, so any qualifying row lowers it; if no row qualifies,
			// newArrows stays empty.
			int minTime = int.MaxValue;
			foreach (SequenceGridRow row in rows)
			{
				ISequenceRow sequenceRow = (ISequenceRow)row["Time"].PropertyValue;
				// Rows currently carrying the arrow are collected no matter their time, so
				// MoveArrow can clear them.
				if (row.NextRowsToExecute)
				{
					oldArrows.Add(row);
				}
				double rowTime = sequenceRow.Time;
				SequenceExecutionTime executionTime = Playback.ExecutionTime;
				// Keeps only rows not yet due and at the lowest such time. For example, with row
				// times 0, 100, 100 and 200 and an execution time of 50 ms, newArrows ends up as
				// the two rows at 100.
				if (!(rowTime < executionTime.Time.TotalMilliseconds) && sequenceRow.Time <= minTime)
				{
					if (sequenceRow.Time < minTime)
					{
						minTime = sequenceRow.Time;
						// A strictly smaller time starts a new group, so rows collected for a
						// later time are discarded.
						newArrows.Clear();
					}
					if (sequenceRow.Time == minTime)
					{
						newArrows.Add(row);
					}
				}
			}
		}

		private static int CurrentTime(IBusinessLogicObject row)
		{
			// Returns -1 when the row, its core object or its sequence attributes are missing.
			if (row == null)
			{
				return -1;
			}
			if (row.CoreObject == null)
			{
				return -1;
			}
			ISequenceRow sequenceRow = row.CoreObject.GetAttributes<ISequenceRow>();
			if (sequenceRow == null)
			{
				return -1;
			}
			return sequenceRow.Time;
		}

		private void MoveArrow(ICollection<SequenceGridRow> oldArrowRow, ICollection<SequenceGridRow> newArrowRow)
		{
			if (newArrowRow == oldArrowRow)
			{
				return;
			}
			// Old flags are cleared before new ones are set, so a row present in both lists ends
			// up flagged.
			if (oldArrowRow.Count != 0)
			{
				foreach (SequenceGridRow sequenceGridRow in oldArrowRow)
				{
					sequenceGridRow.NextRowsToExecute = false;
				}
			}
			if (newArrowRow.Count != 0)
			{
				foreach (SequenceGridRow sequenceGridRow2 in newArrowRow)
				{
					sequenceGridRow2.NextRowsToExecute = true;
					// All new rows share the same time, so the last assignment gives the same
					// value as any other.
					CurrentStep = CurrentTime(sequenceGridRow2);
				}
			}
		}

		private static ICoreObjectCollection GetCoreObjectCollection(ICoreObject table)
		{
			return table.TryGetLinkedObjects("SequenceRows", GetLinkedObjectsFlags.None);
		}

		private static IList<SequenceGridRow> GetSequenceGridRows(ICoreObject table, ref List<SequenceGridRow> gridRows)
		{
			if (gridRows != null)
			{
				return gridRows;
			}
			ICoreObjectCollection rows = GetCoreObjectCollection(table);
			if (rows == null)
			{
				return null;
			}
			// Builds the list from the address-validated rows, maps each to its SequenceGridRow
			// and skips disabled rows before sorting.
			List<SequenceGridRow> list = (from row in SequenceRowValidator.ValidateAddresses(rows).Cast<ICoreObject>().Select(delegate(ICoreObject row)
				{
					return SequenceGridRow.GetBl(row);
				})
				.ToList()
				where !row.IsDisabled
				select row).ToList();
			gridRows = SortRows(list);
			return gridRows;
		}

		private void ClearStepArrow(ICoreObject table, ref List<SequenceGridRow> gridRows)
		{
			IList<SequenceGridRow> rows = GetSequenceGridRows(table, ref gridRows);
			if (rows == null)
			{
				return;
			}
			// Clears only the flags; the cached list itself is kept.
			foreach (SequenceGridRow item in rows.Where((SequenceGridRow row) => row.NextRowsToExecute))
			{
				item.NextRowsToExecute = false;
			}
		}

		public void ClearStepArrow()
		{
			if (MainThread.InvokeRequired)
			{
				Delegate method = new Action(delegate
				{
					ClearStepArrow(Table, ref ListOfGridRows);
				});
				MainThread.BeginInvoke(method, null);
			}
			else
			{
				ClearStepArrow(Table, ref ListOfGridRows);
			}
		}

		public void Reset()
		{
			ClearListOfGridRows();
			// Leaves NextRowsToExecute flags untouched; only the cache and the step value are
			// reset.
			CurrentStep = 0;
		}

		public void Initialize()
		{
			if (MainThread.InvokeRequired)
			{
				Delegate method = new Action(Initialize);
				MainThread.BeginInvoke(method, null);
			}
			else
			{
				// Drops the cache first so the update below rereads the table rather than using
				// stale rows.
				ClearListOfGridRows();
				UpdateStepArrow();
			}
		}

		private void ClearListOfGridRows()
		{
			// Empties the list object before dropping the reference.
			ListOfGridRows?.Clear();
			ListOfGridRows = null;
		}
	}
}
