/*
 * Serves as the browsable row collection behind the trace import grid and reports the combined
 * checkbox state of its items. When a callback is given, the constructor subscribes to every
 * non-null item. Each checkbox change then recomputes the aggregate state and passes it to the
 * callback. Sorting reorders the stored list in place, and filtering is not supported. Dispose
 * ends the item subscriptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.Basics.Browsing;

using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Sequence.Controls.AddressList.DataBinding;

namespace Siemens.Welrator.PlcSim.Sequence.Controls.AddressList.DataModel
{
    class TraceItemList : IEnumerable<TraceItem>, IBrowsableCollection
    {
        private readonly List<TraceItem> TraceItems;

        private readonly List<IDisposable> Subscriptions = new List<IDisposable>();
        private readonly Action<CheckState> OnSelectionChanged;


        /**************************************
         **        Public Methods
         **************************************/

        public TraceItemList(IEnumerable<TraceItem> traceItems, Action<CheckState> onSelectionChanged)
        {
            OnSelectionChanged = onSelectionChanged;
            
            TraceItems = traceItems.ToList();

            // Without a callback no subscriptions are made, so the list never reacts to checkbox
            // changes.
            if (OnSelectionChanged != null)
            {
                foreach (var item in TraceItems)
                {
                    if (item != null)
                    {
                        // The subscriptions are kept so that Dispose can detach them from the
                        // items.
                        var subscription = item.Subscribe(OnNext);
                        Subscriptions.Add(subscription);
                    }
                }
            }
        }
        

        public int Count => TraceItems.Count;

        public event BrowsableCollectionChangedEventHandler CollectionChangedEvent;
        

        public System.Collections.Generic.IEnumerator<TraceItem> GetEnumerator()
        {
            return TraceItems.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }



        /// <summary>
        /// The pushed adapter is ignored. The whole list is rescanned on each change, so the cost
        /// grows with the item count.
        /// </summary>
        private void OnNext(IPropertyAdapter value)
        {
            var aggregatedCheckedState = GetAggregateCheckState();
            OnSelectionChanged(aggregatedCheckedState);
        }

        /**************************************
         **        Public Methods
         **************************************/

        public CheckState GetAggregateCheckState()
        {
            // isChecked becomes true once any item is checked. isUnchecked stays true only while
            // no item is unchecked, that is, only while every item seen so far is checked.
            var isChecked = false;
            var isUnchecked = true;

            foreach (var traceItem in TraceItems)
            {
                if (traceItem.Checked)
                {
                    isChecked = true;
                }
                else
                {
                    isUnchecked = false;
                }

                // Once both a checked and an unchecked item have been seen, the result must be
                // Indeterminate, so the scan stops early.
                if (isChecked && !isUnchecked) break;
            }

            // None checked gives Unchecked, some checked gives Indeterminate, and all checked
            // gives Checked. An empty list leaves isUnchecked true and so yields Checked. Example:
            // [true, false, true] stops at the second item with Indeterminate.
            var aggregatedCheckedState = CheckState.Unchecked;

            if (isChecked)
            {
                aggregatedCheckedState = CheckState.Indeterminate;
            }

            if (isUnchecked)
            {
                aggregatedCheckedState = CheckState.Checked;
            }

            return aggregatedCheckedState;
        }

        #region IBrowsableCollection


        public IBrowsable this[int index] => TraceItems[index];

        public BrowsableCollectionBehavior Behavior => BrowsableCollectionBehavior.AllowIndexedAccess;

        public bool IsSynchronized => false;

        public int PageSize { get; set; }

        public object SyncRoot => ((ICollection)TraceItems).SyncRoot;

        #endregion

        #region IBrowsableCollection Methods


        public bool ApplyFilter(IBrowsingFilter filter)
        {
            return false;
        }

        public bool ApplySorter(IBrowsingSorter sorter)
        {
            if (sorter == null)
                return false;

            // Sorts in place with the sorter's Compare. List.Sort is not stable, so items with
            // equal names may change their relative order.
            TraceItems.Sort(sorter.Compare);
            return true;
        }

        public IBrowsingFilter CloneFilter()
        {
            return null;
        }

        public IBrowsingSorter CloneSorter()
        {
            return null;
        }

        public bool Contains(IBrowsable value)
        {
            // The cast throws InvalidCastException for an IBrowsable that is not a TraceItem;
            // IndexOf below behaves the same way.
            return TraceItems.Contains((TraceItem)value);
        }

        public void CopyTo(Array array, int index)
        {
            // The target array must be a TraceItem array, otherwise the cast throws.
            var traceItemArray = (TraceItem[])array;
            TraceItems.CopyTo(traceItemArray, index);
        }

        public void Dispose()
        {
            foreach (var sub in Subscriptions)
            {
                sub.Dispose();
            }
            // Clearing the list makes a second Dispose call do nothing.
            Subscriptions.Clear();
        }

        public string[] GetPreloadAttributes()
        {
            return new string[] {};
        }

        public int IndexOf(IBrowsable value)
        {
            return TraceItems.IndexOf((TraceItem)value);
        }

        public void Refresh()
        {
            // Only raises the change event with empty arguments; the items themselves are not
            // touched.
            CollectionChangedEvent?.Invoke(this, new BrowsableCollectionChangedEventArgs());
        }

        public void SetPreloadAttributes(string[] value)
        {
        }

        #endregion
    }
}
