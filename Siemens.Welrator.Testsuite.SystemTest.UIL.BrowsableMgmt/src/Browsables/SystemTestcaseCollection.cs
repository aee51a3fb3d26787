using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Testsuite.SystemTest.BL.Interfaces;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Common.PlatformEntity;
using Siemens.Welrator.Testsuite.Common.Entity;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Browsables
{
    /// <summary>
    /// Represents a collection of SystemTestcases working as a provider.
    /// </summary>
    /// <remarks>
    /// Offers SystemTestcases for display in the BrowsingView in sorted order.
    /// Internal usage only, the mgmt project is responsible to keep track of the collection.
    /// This collection shall not be used by anyone else, since any manipulations will not be broadcasted.
    /// </remarks>
    internal class SystemTestcaseCollection : BrowsableCollection
    {
        /// <summary>
        /// Holds a collection of SystemTestcaseBrowsables unsorted -> used in palette
        /// </summary>
        public IBrowsableCollection UnsortedCollection { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="collectionBehavior">
        /// Defines the behavior of the TestcaseBrowsable-collection.
        /// </param>
        internal SystemTestcaseCollection(BrowsableCollectionBehavior collectionBehavior)
            : base(collectionBehavior)
        {
            // The unsorted view is read-only to callers. Entries reach it only through this class,
            // which adds to and removes from both collections so they stay in step.
            this.UnsortedCollection = new UnsortedCollection(this, BrowsableCollectionBehavior.Readonly);
        }

        /// <summary>
        /// A collection of SystemTestcaseDOs is passed.
        /// The corresponding SystemTestcaseBrowsables are then generated and added to the total collection.
        /// The SystemTestcasesBrowsables are handed to the BrowsingView for Displaying
        /// </summary>
        /// <param name="testcaseDoCollection">
        /// A collection of SystemTestcaseDOs.
        /// </param>
        /// <param name="parentBrowsable">
        /// The parentBrowsable where the testcases are added.
        /// </param>
        /// <param name="singleSelection">
        /// Indicates whether the addition of systemtestcases was made using ctrl or not.
        /// If true only the last added systemtestcase gets selected.
        /// If false all added systemtestcases remain selected.
        /// </param>
        internal List<IBrowsable> Add(List<ISystemTestcaseDO> testcaseDoCollection, IBrowsable parentBrowsable, bool singleSelection)
        {
            // Keeps the input order. An empty input still raises OnAdded, with an empty list.
            var systemTestcaseBrowsables = new List<IBrowsable>();

            foreach (var unit in testcaseDoCollection)
            {
                // Every new browsable gets the same parent.
                var systemTestcaseBrowsable = new SystemTestcase(unit, parentBrowsable);
                // The result is not checked, so an entry is returned and reported even when an add
                // reports false.
                AddToCollection(systemTestcaseBrowsable);
                systemTestcaseBrowsables.Add(systemTestcaseBrowsable);
            }

            // Raised once per batch after all entries are stored, so handlers see the whole batch.
            OnAddtion(systemTestcaseBrowsables, singleSelection);
            return systemTestcaseBrowsables;
        }

        /// <summary>
        /// This is called by the mgmt-project when a Testcase-DO it contains gets deleted.
        /// </summary>
        /// <param name="testcaseBrowsables">the testcaseBrowsable-project to clean up since it's DO is deleted.</param>
        internal bool Delete(IList<IBrowsable> testcaseBrowsables, EventContext context)
        {
            //remove the corresponding testcaseBrowsable
            var bSuccessfullyDeleted = true;
            // An empty list returns true. A failed removal sets the result to false, but the loop
            // still goes on with the remaining entries.
            foreach (var testcaseBrowsable in testcaseBrowsables)
            {
                ((SystemTestcase)testcaseBrowsable).Dispose();
                // Each entry is disposed before it is removed. Because && short-circuits, the
                // unsorted removal is skipped when the base removal returns false.
                bSuccessfullyDeleted &= base.Remove(testcaseBrowsable) && ((UnsortedCollection)UnsortedCollection).Remove(testcaseBrowsable);
            }

            return bSuccessfullyDeleted;
        }


        internal void ApplySorting()
        {
            // Orders by Name, ascending.
            base.ApplySorter(new BrowsingSorter(new SortOrder("Name", SortDirection.Ascending)));
        }

        /// <summary>
        /// This hides the base member rather than overriding it, so only calls made through this
        /// type reach it. It returns this collection when it implements the requested type, and
        /// otherwise defers to the base.
        /// </summary>
        public new object GetService(Type serviceType)
        {
            if (!serviceType.IsInstanceOfType(this))
            {
                return base.GetService(serviceType);
            }
            return this;
        }

        public event OnAdded OnAdded;

        #region Private methods

        protected virtual void OnAddtion(List<IBrowsable> testcaseBrowsables, bool singleSelection)
        {
            OnAdded?.Invoke(this, new CollectionModifiedEventArgs(testcaseBrowsables, singleSelection));
        }

        private bool AddToCollection(IBrowsable systemTestcaseBrowsable)
        {
            // When the sorted add fails, the unsorted add is skipped because && short-circuits.
            return base.Add(systemTestcaseBrowsable) && ((UnsortedCollection)UnsortedCollection).AddToCollection(systemTestcaseBrowsable);
        }

        /// <summary>
        /// Cleanup runs only through PerformCleanUp, which calls the base Dispose directly.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // empty since base-implementation causes an exception
        }

        /// <summary>
        /// The base collection is released first, then the unsorted view.
        /// </summary>
        internal void PerformCleanUp()
        {
            base.Dispose(true);
            ((UnsortedCollection)UnsortedCollection).PerformCleanUp();
        }

        #endregion
    }
}
