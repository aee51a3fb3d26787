/*
 * Presents the table's linked sequence rows to a data grid as an IList of grid row objects guarded
 * by a reader/writer lock. It reloads the rows from the table, keeps a start row at the top and an
 * end row at the bottom, and keeps an empty row just before the end row for new input. CoreObject
 * must be set first, because it binds the table, overlap tracker, playback controller and trigger
 * monitor that later calls use, and it makes the controller's PrepareForPlay reload the rows.
 * Inserts and removals go through Insert and Remove, which keep the overlap tracker and
 * row-deletion subscriptions in step with the list and raise the added and removed events with the
 * affected index. Time helpers derive new row times from a neighbour or the latest valid time,
 * clamp them to the maximum step time, and pass the result to the stop and repeat rows through
 * UpdateFinalTime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Welrator.PlcSim.BL.BusinessLogic.SequenceEngine;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine;
using Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine.Tracking;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Constants;
using Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid;
using Siemens.Welrator.PlcSim.Sequence.BusinessLogic;
using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.DomainGrid;
using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.Sequence;
using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.TimeFormat;
using Siemens.Welrator.PlcSim.Sequence.DomainGrid;
using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.Extensions;

namespace Siemens.Welrator.PlcSim.Application.SequenceTable.DomainGrid
{
    public class SequenceRows : IDomainGridObjectCollection, IList, IDomainGridObjectCollectionEvents, IBusinessLogicObject
    {
        /// <summary>
        /// Every added and removed notification raised by this class goes through this object.
        /// </summary>
        private readonly GridEvent Events = new GridEvent();

        /// <summary>
        /// Actions waiting for ResumeEvents; the queue instance is also the lock held while they
        /// are drained.
        /// </summary>
        private readonly Queue<Action> QueuedEvents = new Queue<Action>();

        // We need a reference to a list of IDataGridRows to return in GetEnumerator
        private readonly List<IDomainGridObject> Rows = new List<IDomainGridObject>();

        /// <summary>
        /// Recursion is allowed because locked members call other locked members on the same
        /// thread. For example, Add takes the write lock, Insert takes it again, and GetIndex takes
        /// the read lock inside that; a non-recursive lock would throw there.
        /// </summary>
        private readonly ReaderWriterLockSlim RowsLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
        /// <summary>
        /// Backs IsOverlapping; rows are registered in Insert and dropped in Remove and when a row
        /// reports its own deletion.
        /// </summary>
        private BL.BusinessLogic.SequenceEngine.OverlapTracker OverlapTracker;
        /// <summary>
        /// Cleared by SuspendEvents and set again by ResumeEvents.
        /// </summary>
        private bool ProcessEvents = true;
        private PlaybackController Controller;
        private ICoreObject Table;
        /// <summary>
        /// Stays false until ExecuteQuery first runs, so EnsureEmptyRowExists does nothing before
        /// the rows have been loaded.
        /// </summary>
        private bool TableHasBeenLoaded;
        private SequenceTriggerMonitor TriggerMonitor;

        public ICoreObject CoreObject
        {
            get
            {
                return Table;
            }
            // Setting the table also starts a fresh played-status set and resolves the tracker,
            // controller and trigger monitor from the table. From then on, each PrepareForPlay
            // raised by the controller reloads all rows through ExecuteQuery.
            set
            {
                HasAttemptedToPlay = new HashSet<ICoreObject>();
                Table = value;
                OverlapTracker = CoreObject.GetBl<BL.BusinessLogic.SequenceEngine.OverlapTracker>("PlcSim.Sequence.Overlap");

                Controller = PlaybackController.GetBl(CoreObject);
                TriggerMonitor = Ioc.Resolve<SequenceTriggerMonitor>();
                TriggerMonitor.SequenceTable = Table;
                Controller.PrepareForPlay += ExecuteQuery;
            }
        }

        public bool Contains(IDomainGridObject value)
        {
            return Rows.Contains(value);
        }

        public object Context { get; set; }

        public void CopyTo(IDomainGridObject[] array, int index)
        {
            using (RowsLock.Read())
                ((ICollection)Rows).CopyTo(array, index);
        }

        public event DomainGridObjectCollectionEventHandler ObjectAddedToCollectionEvent = delegate { };

        public event DomainGridObjectCollectionEventHandler ObjectRemovedFromCollectionEvent = delegate { };

        /// <summary>
        /// The row is created through the table's create command and gets one attribute before it
        /// is inserted, so the added event already sees that value.
        /// </summary>
        public IDomainGridObject CreateNewItem(int index, string attributeId, object value)
        {
            var ret = CreateRowCoreObject();
            ret.SetAttribute(attributeId, value);
            Insert(index, ret);
            return ret;
        }

        public IDomainGridObject CreateNewItem(int index)
        {
            var ret = CreateRowCoreObject();
            Insert(index, ret);
            return ret;
        }

        /// <summary>
        /// While playback is stopped, the user's SortCondition decides the order; in any other
        /// controller state the rows are ordered by time.
        /// </summary>
        private SortOrder[] ActualSortOrder
        {
            get
            {
                return Controller.IsStopped()
                    ? (SortOrder[])SortCondition
                    : GridSorter.Time();
            }
        }

        /// <summary>
        /// Rebuilds the list from scratch. Each current row is removed one at a time, so each
        /// removal is untracked and announced. The table's linked rows are then sorted by
        /// ActualSortOrder and added in that order. Finally, the start and end rows are forced to
        /// the top and bottom whatever the sort produced.
        /// </summary>
        public void ExecuteQuery()
        {
            TableHasBeenLoaded = true;
            while (Rows.Count > 0)
                RemoveAt(0);

            using (var result = Table.GetLinkedObjects("SequenceRows", GetLinkedObjectsFlags.None))
            {
                foreach (var row in GridSorter.SortRows(result.Cast<ICoreObject>(), CoreObject, ActualSortOrder))
                    Add(SequenceGridRow.GetBl(row));

                EnsureCorrectSpecialRowPositioning();
            }
        }

        public object Filter { get; set; }

        public int FindDeep(object value)
        {
            return IndexOf(value);
        }

        public Type GetAttributeType4NewItem(int index, string attributeId)
        {
            return null;
        }

        public IList GetSupportedAttributeValues4NewItem(int index, string attributeId)
        {
            return null;
        }

        public void Clear()
        {
            while (Rows.Count > 0)
                RemoveAt(0);
        }

        /// <summary>
        /// Only the first row's business logic is reset; an empty list, or a first row without a
        /// sequence core object, does nothing.
        /// </summary>
        public void ResetRepetitionCredentials()
        {
            if (Rows.Count == 0)
                return;

            var firstRow = Rows[0].GetSequenceRowCoreObject();
            if (firstRow == null)
                return;

            SequenceGridRow.GetBl(firstRow).ResetRepititionCredentials();
        }

        public int IndexOf(IDomainGridObject value)
        {
            using (RowsLock.Read())
                return Rows.IndexOf(value);
        }

        /// <summary>
        /// For a new row the address, name and time cells cannot be edited; every other attribute
        /// can.
        /// </summary>
        public bool IsAttributeReadOnly4NewItem(int index, string attributeId)
        {
            return attributeId == "Address"
                   || attributeId == "Name"
                   || attributeId == "Time";
        }

        public bool IsAttributeSupported4NewItem(int index, string attributeId)
        {
            return true;
        }

        /// <summary>
        /// Linear search by Id. SingleOrDefault returns null when nothing matches and throws when
        /// more than one row has the same Id.
        /// </summary>
        public IDomainGridObject Lookup(object id)
        {
            return Rows.SingleOrDefault(o => id.Equals(o.Id));
        }

        /// <summary>
        /// The index is read before removal so the removed event can report where the row was; for
        /// example, removing the third row reports index 2. A row that is not in the list is still
        /// unsubscribed, dropped from the tracker and announced with index -1.
        /// </summary>
        public void Remove(IDomainGridObject value)
        {
            if (value == null)
                return;

            var index = IndexOf(value);

            using (RowsLock.Read())
                Rows.Remove(value);

            var evented = value as IDomainGridObjectEvents;
            if (evented != null)
                evented.ObjectDeletedEvent -= SequenceRowOnObjectDeletedEvent;

            OverlapTracker.TryRemove(value.GetSequenceRowCoreObject());

            Events.Fire(() => { ObjectRemovedFromCollectionEvent(this, new DomainGridObjectCollectionEventArgs(index)); });
        }

        public object SortCondition { get; set; }

        /// <summary>
        /// A null value becomes a freshly created row. The returned position is the count before
        /// insertion, although GetIndex may place a non-empty row one slot earlier.
        /// </summary>
        public int Add(object value)
        {
            using (RowsLock.Write())
            {
                value = value ?? CreateRowCoreObject();

                var index = Rows.Count;
                Insert(index, value);
                return index;
            }
        }

        public bool Contains(object value)
        {
            using (RowsLock.Read())
                return ((IList)Rows).Contains(value);
        }

        public int IndexOf(object value)
        {
            using (RowsLock.Read())
                return ((IList)Rows).IndexOf(value);
        }

        /// <summary>
        /// The new row takes the insertion point's current index, so it sits directly above that
        /// row, and gets that row's time minus the interval. An insertion point that is not in the
        /// list makes IndexOf return -1, which Insert treats as append.
        /// </summary>
        internal void InsertNewRow(IDomainGridObject insertionPoint, int interval)
        {
            if (insertionPoint == null)
                return;

            var sequenceGridRow = CreateRowCoreObject();

            var index = IndexOf(insertionPoint);
            Insert(index, sequenceGridRow);

            NewTimeForInsertedRow(insertionPoint, sequenceGridRow.CoreObject, interval);
        }

        /// <summary>
        /// Example: a focus row at 500 ms with an interval of 200 gives 300 ms. With an interval of
        /// 800, the result of -300 is raised to 0. A negative interval counts as 0, so the new row
        /// takes the focus row's time. The time and its valid flag are written in one table
        /// transaction.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int",
            Justification = "Not important")]
        private void NewTimeForInsertedRow(IDomainGridObject insertionPoint, ICoreObject insertedRow, int interval)
        {
            if (insertionPoint == null)
                return;
            if (insertedRow == null)
                return;

            if (interval < 0)
                interval = 0;
            
            var focusCoreObject = insertionPoint.GetSequenceRowCoreObject();
            if (focusCoreObject == null)
                return;

            var newSequenceRow = insertedRow.GetAttributes<ISequenceRow>();
            var existingSequenceRow = focusCoreObject.GetAttributes<ISequenceRow>();
            int newTime;
            try
            {
                // Checked arithmetic turns an int underflow into an OverflowException instead of
                // wrapping to a large positive time.
                newTime = ClampToMaxStepTime(checked(existingSequenceRow.Time - interval));
            }
            catch (OverflowException)
            {
                // an overflow occurs if the existingSequenceRow.Time is close to int.MinValue; the
                // existing (negative) time is kept and is set to zero below.
                newTime = existingSequenceRow.Time;
            }

            if (newTime < 0)
            {
                newTime = 0;
            }

            Table.InTransaction(() =>
            {
                newSequenceRow.Time = newTime;
                newSequenceRow.TimeIsValid = true;
            });
        }

        /// <summary>
        /// Adds a row below the insertion point with that row's time plus the interval, capped at
        /// the maximum step time; for example, 1000 ms plus 250 gives 1250 ms. The time is written
        /// in a transaction before the row is inserted. Afterwards, the stop and repeat rows
        /// receive the new time as a minimum final time.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int",
            Justification = "Not important")]
        internal void AddNewRow(IDomainGridObject insertionPoint, int timeInterval)
        {
            if (insertionPoint == null)
                return;
            if (timeInterval < 0)
                timeInterval = 0;
            var focusCoreObject = insertionPoint.GetSequenceRowCoreObject();
            if (focusCoreObject == null)
                return;

            var existingSequenceRow = focusCoreObject.GetAttributes<ISequenceRow>();
            var sequenceGridRow = CreateRowCoreObject();
            var insertedRow = sequenceGridRow.CoreObject;
            var newSequenceRow = insertedRow.GetAttributes<ISequenceRow>();
            int newTime;
            try
            {
                // Without checked, a sum past int.MaxValue would wrap to a negative time; the
                // catch keeps the existing time instead.
                newTime = ClampToMaxStepTime(checked(existingSequenceRow.Time + timeInterval));
            }
            catch (OverflowException)
            {
                // an overflow occurs if the existingSequenceRow.Time is close to int.MaxValue;
                // the existing time is kept in that case.
                newTime = existingSequenceRow.Time;
            }

            Table.InTransaction(() =>
            {
                newSequenceRow.Time = newTime;
                newSequenceRow.TimeIsValid = true;
            });

            // For an insertion point that is not in the list, IndexOf gives -1 and the index
            // becomes 0. That case places the row before the current last row instead of at the
            // top.
            var index = IndexOf(insertionPoint) + 1;
            if (index == 0)
                index = Count - 1;
            Insert(index, sequenceGridRow);
            UpdateFinalTime(newTime);
        }

        /// <summary>
        /// Under the write lock, a null value becomes a new row and a row already present is
        /// ignored. The index is adjusted by GetIndex, the row is subscribed for deletion and
        /// registered with the overlap tracker, and the added event fires unless
        /// SuppressObjectAddedEvent is set.
        /// </summary>
        public void Insert(int index, object value)
        {
            using (RowsLock.Write())
            {
                value = value ?? CreateRowCoreObject();
                if (Contains((IDomainGridObject)value))
                    return;

                index = GetIndex(index, value);

                ((IList)Rows).Insert(index, value);
                var evented = value as IDomainGridObjectEvents;
                if (evented != null)
                    evented.ObjectDeletedEvent += SequenceRowOnObjectDeletedEvent;

                var gridObject = value as IDomainGridObject;
                UpdateTracker(gridObject);

                if (!SuppressObjectAddedEvent)
                    Events.Fire(() =>
                    {
                        ObjectAddedToCollectionEvent(this, new DomainGridObjectCollectionEventArgs(index));
                    });
            }
        }

        /// <summary>
        /// True when any row in the list is an end row, regardless of which row is asked about.
        /// </summary>
        private bool IsEndRow() => Rows.FirstOrDefault(r => r.IsEndRow()) != null;

        /// <summary>
        /// Inserting at index Count counts as "after the last row" only when that last row is empty
        /// and an end row exists somewhere in the list.
        /// </summary>
        private bool IsLastRow(int index) => index == Rows.Count && Rows.Any() && Rows.Last().IsEmpty() && IsEndRow();

        /// <summary>
        /// Index -1 means append. A non-empty ISequenceRow placed behind an empty last row while an
        /// end row exists moves up one slot, so the empty row stays last; for example, with 5 rows
        /// a requested 5 becomes 4. Empty rows, and values that are not ISequenceRow, keep the
        /// requested index.
        /// </summary>
        private int GetIndex(int index, object value)
        {
            using (RowsLock.Read())
            {
                if (index == -1)
                    index = Rows.Count;

                var row = value as ISequenceRow;
                if (row == null || row.Empty)
                    return index;

                if (IsLastRow(index))
                    return index - 1;
            }

            return index;
        }

        /// <summary>
        /// The write lock taken here is re-entered by IndexOf and Remove; values that are not grid
        /// objects are ignored.
        /// </summary>
        public void Remove(object value)
        {
            using (RowsLock.Write())
            {
                var gridRow = value as IDomainGridObject;
                if (gridRow != null)
                    Remove(gridRow);
            }
        }

        /// <summary>
        /// An index out of range throws from the list indexer before anything is removed.
        /// </summary>
        public void RemoveAt(int index)
        {
            using (RowsLock.Write())
            {
                var value = Rows[index];
                Remove(value);
            }
        }

        /// <summary>
        /// The untyped setter replaces the stored object directly, bypassing Insert. No tracker
        /// update, deletion subscription or event happens.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes")]
        object IList.this[int index]
        {
            get
            {
                using (RowsLock.Read())
                    return ((IList)Rows)[index];
            }
            set
            {
                using (RowsLock.Write())
                    ((IList)Rows)[index] = value;
            }
        }

        public bool IsReadOnly => ((IList)Rows).IsReadOnly;

        public bool IsFixedSize => ((IList)Rows).IsFixedSize;

        public IDomainGridObject this[int index]
        {
            get
            {
                using (RowsLock.Read())
                    return Rows[index];
            }
        }

        /// <summary>
        /// Runs the full refresh only when the repetition count equals the grid service's number of
        /// auto-fill rows; any other count is ignored.
        /// </summary>
        public void Update(int repititionCount)
        {
            if (repititionCount != Ioc.Resolve<GridService>().NbOfAutoFillRows)
                return;
            Update();
        }

        /// <summary>
        /// The command argument is not used; the fixed text labels the undo entry of the Update
        /// transaction.
        /// </summary>
        private static MultiLanguageString CreateUndoDescription(ICommand cmd)
        {
            return "Undo update grid";
        }

        /// <summary>
        /// Everything runs in one undoable table transaction. The largest row time, read in the
        /// table's current time format, raises the stop and repeat rows' final time when it is
        /// above zero. Added events are then re-enabled, the special rows are repositioned, and an
        /// empty input row is ensured.
        /// </summary>
        private void Update()
        {
            Action action = () =>
            {
                var bl = SequenceTimeFormatBl.GetBl(Table);

                var largestTimeInCollection = SequenceTimeCalculator.FindLargestTimeInCollection(this, bl.GetCurrentTimeFormat());
                if (largestTimeInCollection > 0)
                    UpdateFinalTime(largestTimeInCollection);

                SuppressObjectAddedEvent = false;

                EnsureCorrectSpecialRowPositioning();
                EnsureEmptyRowExists();
            };

            Table.InTransaction(action, undoText: CreateUndoDescription);
        }

        /// <summary>
        /// The end row is moved to the bottom first, then the start row is moved to index 0.
        /// </summary>
        public void EnsureCorrectSpecialRowPositioning()
        {
            MoveEndRow();
            MoveStartRow();
        }

        /// <summary>
        /// Removing the first start row and reinserting it at 0 fires a removed and an added event
        /// even when it was already on top. GetIndex never shifts index 0, because its last-row
        /// rule needs a non-empty list whose count equals the index.
        /// </summary>
        private void MoveStartRow()
        {
            IDomainGridObject startRow;
            using (RowsLock.Read())
            {
                startRow = Rows.FirstOrDefault(r => r.IsStartRow());
            }

            if (startRow == null)
                return;

            using (RowsLock.Write())
            {
                Remove(startRow);
            }
            Insert(0, startRow);
        }

        /// <summary>
        /// The end row is taken out before Add, so the end-row check in IsLastRow no longer sees it
        /// and Add places it at the very end, unless another end row is still listed. Only the
        /// first end row found is moved.
        /// </summary>
        private void MoveEndRow()
        {
            IDomainGridObject endRow;
            using (RowsLock.Read())
            {
                endRow = Rows.FirstOrDefault(r => r.IsEndRow());
            }

            if (endRow == null)
                return;

            using (RowsLock.Write())
            {
                Remove(endRow);
            }

            Add(endRow);
        }

        /// <summary>
        /// End rows are ignored: the result is true when the last row that is not an end row is
        /// empty. It is false for an empty list or a list holding only end rows.
        /// </summary>
        public bool IsLastRowEmpty()
        {
            using (RowsLock.Read())
            {
                if (!Rows.Any())
                    return false;
                var nonEndRows = Rows.Where(r => !r.IsEndRow()).ToList();
                return nonEndRows.Any() && nonEndRows.Last().IsEmpty();
            }
        }

        /// <summary>
        /// Gives the core object of the last end row rather than of the last row in the list, and
        /// null for an empty list.
        /// </summary>
        public ICoreObject LastRowsCoreObject()
        {
            using (RowsLock.Read())
            {
                if (!Rows.Any())
                    return null;
                return Rows.Where(r => r.IsEndRow()).ToList().Last().GetSequenceRowCoreObject();
            }
        }

        private SequenceGridRow GetBlFromLastRow()
        {
            using (RowsLock.Read())
            {
                if (!Rows.Any())
                    return null;
                return SequenceGridRow.GetBl(Rows.Where(r => r.IsEndRow()).ToList().Last().GetSequenceRowCoreObject());
            }
        }

        /// <summary>
        /// The Action attribute is set on the last end row while holding the write lock.
        /// </summary>
        public void SetLastRowsActionType(ActionType actionType)
        {
            var row = GetBlFromLastRow();
            using (RowsLock.Write())
                row.SetAttribute("Action", actionType);
        }

        /// <returns>The time of the new empty row, or -1 if no empty row is needed.</returns>
        public int EnsureEmptyRowExistsWithoutEndRowUpdate()
        {
            if (IsLastRowEmpty())
                return -1;

            // A negative increment adds no row and reports -1, the same result as when an empty
            // row already exists.
            var timeIncrement = AutomaticTimeIncrement.GetBl(Table).GetMilliseconds();
            if (timeIncrement < 0)
                return -1;

            // Example: a latest valid time of 2000 ms and an increment of 500 give 2500 ms, capped
            // at the maximum step time. Inserting at Count - 1 puts the new row just before the
            // last row.
            var ret = CreateRowCoreObject();
            var oldTime = ReadLatestValidTime();
            oldTime = ClampToMaxStepTime(timeIncrement + oldTime);
            ret.SetTime(oldTime);
            Insert(Count - 1, ret);
            return oldTime;
        }

        /// <summary>
        /// A result of -1 means no row was added, so the existing last non-end row is retimed
        /// instead. Otherwise, the stop and repeat rows receive the new row's time as their minimum
        /// final time.
        /// </summary>
        public void EnsureEmptyRowExists()
        {
            if (!TableHasBeenLoaded)
                return;

            var addedIntermediateRowTime = EnsureEmptyRowExistsWithoutEndRowUpdate();
            if (addedIntermediateRowTime == -1)
            {
                UpdateExistingEmptyRowTime();
                return;
            }

            UpdateFinalTime(addedIntermediateRowTime);
        }

        /// <summary>
        /// Retimes every linked row that still looks untouched: a Set_to_Value action at time 0
        /// with no address and no name. Such rows get the latest valid time plus the increment,
        /// with a negative increment counting as 0. The same time is then passed to the stop and
        /// repeat rows.
        /// </summary>
        public void UpdateEmptyRowTime()
        {
            var increment = AutomaticTimeIncrement.GetBl(Table).GetMilliseconds();

            if (increment < 0)
            {
                increment = 0;
            }

            var newTime = ReadLatestValidTime() + increment;
            foreach (var rowCoreObject in Table.GetLinkedObjects(SequenceRow.InRelations.SequenceRows))
            {
                var sequenceRow = rowCoreObject.GetAttributes<ISequenceRow>();
                if (sequenceRow.Action == ActionType.Set_to_Value && sequenceRow.Time == 0 && string.IsNullOrEmpty(sequenceRow.Address) && string.IsNullOrEmpty(sequenceRow.Name))
                {
                    var sequenceGridRow = SequenceGridRow.GetBl(rowCoreObject);
                    sequenceGridRow.SetTime(newTime);
                }
            }
            UpdateFinalTime(newTime);
        }

        /// <summary>
        /// The limit comes from SequenceConstants.MaximumStepTime. Only values above it are
        /// lowered; negative values pass through unchanged.
        /// </summary>
        private static int ClampToMaxStepTime(int currentStepTimeMs)
        {
            var maximumStepTimeInMs = SequenceConstants.MaximumStepTime.TotalMilliseconds;
            if (currentStepTimeMs > maximumStepTimeInMs)
            {
                return (int)maximumStepTimeInMs;
            }

            return currentStepTimeMs;
        }

        /// <summary>
        /// Targets the last row that is not an end row and sets it to the latest valid time plus
        /// the increment, clamped. A negative increment counts as 0, and a list with no non-end row
        /// changes nothing.
        /// </summary>
        private void UpdateExistingEmptyRowTime()
        {
            var timeIncrement = AutomaticTimeIncrement.GetBl(Table).GetMilliseconds();
            if (timeIncrement < 0)
            {
                timeIncrement = 0;
            }

            var existingEmptyRowCoreObject = Rows.LastOrDefault(r => !r.IsEndRow())?.GetSequenceRowCoreObject();

            if (existingEmptyRowCoreObject == null)
            {
                return;
            }

            var newTime = ClampToMaxStepTime(ReadLatestValidTime() + timeIncrement);
            var sequenceGridRow = SequenceGridRow.GetBl(existingEmptyRowCoreObject);
            sequenceGridRow.SetTime(newTime);
        }

        /// <summary>
        ///     Add the specified rows into the grid at the location of the targetInsertPoint.
        ///     If the targetInsertPoint is the StartRow, the rows are placed directly after it.
        /// </summary>
        /// <param name="sequenceRows">The rows to insert</param>
        /// <param name="targetInsertPoint">The row location to use as the insertion point</param>
        internal void PasteRowsToCollection(IEnumerable<ICoreObject> sequenceRows, IDomainGridObject targetInsertPoint)
        {
            if (sequenceRows == null)
                return;

            if (targetInsertPoint == null)
                return;

            // Pasted rows take the target's index, so they land above the target in input order.
            // For the start row the index moves one down, so nothing goes above it. A target not
            // in the list gives -1, which Insert treats as append.
            var index = IndexOf(targetInsertPoint);
            if (targetInsertPoint.IsStartRow())
                index++;

            SuppressObjectAddedEvent = false;

            foreach (var row in sequenceRows)
            {
                if (!row.IsDeleted)
                {
                    Insert(index, SequenceGridRow.GetBl(row));
                }
                // The index advances for every input row, including deleted rows that are skipped.
                index++;
            }
        }

        /// <summary>
        /// Only SequenceGridRowBase senders are handled. The row leaves the overlap tracker and, if
        /// it is still listed, is removed, which also unsubscribes this handler.
        /// </summary>
        private void SequenceRowOnObjectDeletedEvent(object sender, DomainGridObjectEventArgs domainGridObjectEventArgs)
        {
            var sourceDataGridRow = sender as SequenceGridRowBase;
            if (sourceDataGridRow == null)
                return;

            OverlapTracker.TryRemove(sourceDataGridRow.CoreObject);
            if (Contains((object)sourceDataGridRow))
                Remove((object)sourceDataGridRow);
        }

        /// <summary>
        /// If events are already being processed there is nothing to do. Otherwise the flag is set
        /// and queued actions run in arrival order while the queue is locked; then every row
        /// resumes its own events under the read lock.
        /// </summary>
        public void ResumeEvents()
        {
            if (ProcessEvents)
                return;

            lock (QueuedEvents)
            {
                ProcessEvents = true;
                while (QueuedEvents.Count > 0)
                    QueuedEvents.Dequeue()();
            }
            using (RowsLock.Read())
            {
                foreach (IDomainGridObject row in Rows)
                {
                    row.ResumeEvents();
                }
            }
        }

        /// <summary>
        /// Only rows present now are suspended; rows inserted later keep their own event state.
        /// </summary>
        public void SuspendEvents()
        {
            ProcessEvents = false;
            using (RowsLock.Read())
            {
                foreach (IDomainGridObject row in Rows)
                {
                    row.SuspendEvents();
                }
            }
        }

        /// <summary>
        /// Created anew whenever CoreObject is set, so SetPlayedStatus and ResetPlayedStatus need
        /// CoreObject to be set first.
        /// </summary>
        private HashSet<ICoreObject> HasAttemptedToPlay { get; set; }

        /// <summary>
        /// Null rows and rows without business logic count as not skipped; only a disabled row is
        /// skipped.
        /// </summary>
        private static bool RowShouldSkipped(ICoreObject row)
        {
            if (row == null)
                return false;

            var rowBl = SequenceGridRow.GetBl(row);
            if (rowBl == null)
                return false;

            return rowBl.IsDisabled;
        }

        /// <summary>
        /// The set is cleared and then refilled with every linked row of the table that is not
        /// disabled. The rows are read from the table rather than from Rows.
        /// </summary>
        public void SetPlayedStatus()
        {
            using (var coreObjectCollection = Table.GetLinkedObjects("SequenceRows", GetLinkedObjectsFlags.None))
            {
                ResetPlayedStatus();
                foreach (var coreObject in coreObjectCollection.Cast<ICoreObject>())
                {
                    if (!RowShouldSkipped(coreObject))
                        HasAttemptedToPlay.Add(coreObject);
                }
            }
        }

        public void ResetPlayedStatus()
        {
            HasAttemptedToPlay.Clear();
        }

        public void UpdateTracker(IDomainGridObject sequenceGridRow)
        {
            sequenceGridRow.UpdateTracker(OverlapTracker);
        }

        public bool IsOverlapping(IAddress address, int time)
        {
            return OverlapTracker.IsOverlapping(address, time);
        }

        /// <summary>
        /// Every Stop_Sequence row and then every Repeat_Sequence row receives the minimum final
        /// time. The rows are collected into lists under the read lock and called after the lock is
        /// released, so the calls do not run while Rows is being enumerated. An empty list does
        /// nothing.
        /// </summary>
        public void UpdateFinalTime(int minimumTime)
        {
            List<IDomainGridObject> actions;
            List<IDomainGridObject> checkpoints;

            using (RowsLock.Read())
            {
                if (Rows.Count == 0) return;
                actions = Rows.Where(r => r.RowType() == ActionType.Stop_Sequence).ToList();
                checkpoints = Rows.Where(r => r.RowType() == ActionType.Repeat_Sequence).ToList();
            }
            foreach (var dataGridRow in actions)
            {
                dataGridRow.UpdateFinalTime(minimumTime);
            }

            foreach (var checkpoint in checkpoints)
            {
                checkpoint.UpdateFinalTime(minimumTime);
            }
        }

        /// <summary>
        /// The list's own enumerator is returned without taking RowsLock; as with any List,
        /// changing the rows during enumeration makes it throw.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return Rows.GetEnumerator();
        }

        public void CopyTo(Array array, int index)
        {
            using (RowsLock.Read())
                ((ICollection)Rows).CopyTo(array, index);
        }

        public int Count => Rows.Count;

        public object SyncRoot => ((ICollection)Rows).SyncRoot;

        public bool IsSynchronized => ((ICollection)Rows).IsSynchronized;

        /// <summary>
        /// Returns null for a null core object.
        /// </summary>
        public static SequenceRows GetBl(ICoreObject coreObject)
        {
            return coreObject?.GetBl<SequenceRows>("PlcSim.Sequence.DomainGrid.SequenceGrid");
        }

        /// <summary>
        /// Runs the table's Common.Create command with the SequenceRow type and input validation
        /// turned off, then wraps the result in the row business logic. The row is not added to
        /// Rows here, so every caller inserts it itself.
        /// </summary>
        private SequenceGridRow CreateRowCoreObject()
        {
            var processor = CoreObject.GetDlc<ICommandProcessor>();
            var command = processor.CreateCommand("Common.Create");
            command.CommandObjects = new List<ICoreObject> { CoreObject };
            command.Arguments = new NameObjectCollection
                                       {
                                           { "Type", SequenceRow.FullName },
                                           { "RequiresInputValidation", "false" }
                                       };
            processor.Execute(command);
            return SequenceGridRow.GetBl((ICoreObject)command.CommandResult.ReturnValue);
        }


        /// <summary>
        ///     Returns the largest time in the sequence in milliseconds.
        /// </summary>
        /// <returns>The largest valid time in the sequence</returns>
        public int ReadLatestValidTime()
        {
            // The int cast drops the fractional part of the maximum time; for example, 1500.7 ms
            // becomes 1500.
            return (int)SequenceUtilities.FindMaxTime(Table).TotalMilliseconds;
        }

        private static string ReadTime(IDomainGridObject sourceForAttributeValues)
        {
            return sourceForAttributeValues.ReadTime();
        }

        public void Refresh()
        {
            Events.Fire(() => { ObjectAddedToCollectionEvent(this, new DomainGridObjectCollectionEventArgs(-1)); });
        }

        /// <summary>
        /// Announces the row at the index as removed and then added again while the list itself
        /// stays unchanged.
        /// </summary>
        public void RefreshRow(int index)
        {
            Events.Fire(() => { ObjectRemovedFromCollectionEvent(this, new DomainGridObjectCollectionEventArgs(index)); });
            Events.Fire(() => { ObjectAddedToCollectionEvent(this, new DomainGridObjectCollectionEventArgs(index)); });
        }

        /// <summary>
        /// While true, Insert adds rows without raising the added event; Update and
        /// PasteRowsToCollection set it back to false.
        /// </summary>
        public bool SuppressObjectAddedEvent { get; set; }
    }
}
