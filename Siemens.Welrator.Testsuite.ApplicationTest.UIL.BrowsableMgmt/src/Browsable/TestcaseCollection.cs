namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable
{
    using Automation.Basics.Browsing;
    using BL.DomainLogic.Internal;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System;
    using System.Collections;
    using System.Linq;
    using Siemens.Welrator.Testsuite.Common.Entity;
    using Siemens.Welrator.Testsuite.Common.PlatformEntity;
    using Base.UIL.Component.Browsable;

    /// <summary>
    /// Represents the collection over testcase objects in TestSuite.
    /// </summary>
    internal class TestcaseCollection : BrowsableCollection   
    {
        #region properties
        /// <summary>
        /// Gets the UnsortedTestcaseCollection.
        /// </summary>
        public IBrowsableCollection UnsortedCollection { get; }
        #endregion
        /// <summary>
        /// Initializes a new instance of the TestcaseCollection class.
        /// </summary>
        /// <param name="collectionBehavior">Specifies the behavior of a collection.</param>
        internal TestcaseCollection(BrowsableCollectionBehavior collectionBehavior)
            : base(collectionBehavior)
        {
            // A read-only mirror that keeps insertion order. Add and Delete update it together
            // with the sorted list.
            UnsortedCollection = new UnsortedCollection(this,BrowsableCollectionBehavior.Readonly);
        }

        /// <summary>
        /// This method adds the testcase to the testcase collection for the browsable and raises an event 
        /// announcing the object is added.
        /// </summary>
        /// <param name="testcaseDataCollection">The added ITestcaseDO.</param>
        /// <param name="parentBrowsable">The added IBrowsable.</param>
        /// <param name="singleSelection">If true then auto select is on.</param>
        /// <returns>List of IBrowsable.</returns>
        internal List<IBrowsable> Add(List<ITestcaseDO> testcaseDataCollection,
                IBrowsable parentBrowsable, bool singleSelection)
        {
            var testcaseBrowsableCollection = new List<IBrowsable>();

            // The Testcase constructor throws on a null item or a non-folder parent. Items added
            // before that stay in both collections, and OnAdded is not raised.
            foreach (ITestcaseDO testcaseDataValue in testcaseDataCollection)
            {                
                var testcaseBrowsable = new Testcase(testcaseDataValue, parentBrowsable);
                // The result of AddToCollection is ignored, so each item is returned even if
                // adding failed.
                AddToCollection(testcaseBrowsable);
                testcaseBrowsableCollection.Add(testcaseBrowsable);
            }
            
            //Calls the event OnAddition
            OnAddtion(testcaseBrowsableCollection, singleSelection);

            // OnAdded has already fired once for the whole batch, even when the list was empty.
            return testcaseBrowsableCollection;
        }

        /// <summary>
        /// Sorts the browsable according to name.
        /// </summary>
        internal void ApplySorting()
        {
            // Sorts by "Name", the attribute that GetNameOfNameAttribute reports as the name.
            var sortOrder = new SortOrder(
                "Name",
                SortDirection.Ascending);

            var browsingSorter = new BrowsingSorter(
                new[] {sortOrder});

            //Order the browsable
            base.ApplySorter(browsingSorter);
        }

        /// <summary>
        /// This method deletes the testcase Browsables from the testcase collection for the browsable
        /// </summary>
        /// <param name="testcaseBrowsables">Holds the testcase browsable.</param>
        /// <param name="context">Event context.</param>
        /// <returns>Returns true if successfully deleted otherwise false.</returns>
        internal bool Delete(IList<IBrowsable> testcaseBrowsables, EventContext context)
        {           
            // Starts true, so an empty list reports success. One failed removal makes it false,
            // but the remaining items are still disposed and removed.
            var result = true;

            // Each item is disposed before removal, so OnDeleted handlers still find it in both
            // collections. The cast to Testcase throws for any other browsable. Because of &&, the
            // unsorted removal is skipped when the sorted removal fails.
            foreach (IBrowsable testcaseBrowsable in testcaseBrowsables)
            {
                Testcase browsableObject = (Testcase) testcaseBrowsable;

                // dispose the browsable 
                browsableObject.Dispose();

                // Remove the browsable from sorted and unsorted collection
                result &= Remove(testcaseBrowsable)
                    && ((BrowsableCollection)UnsortedCollection).Remove(testcaseBrowsable);
            }
            
            return result;
        }

        /// <summary>
        /// The method releases all the resources of the object.
        /// </summary>
        /// <param name="disposing">Holds the boolean value indicating if Dispose must release
        /// all the resources or only unmanaged resources</param>
        protected override void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Adds the testcase browsable to the testcase collection of this browsable.
        /// </summary>
        /// <param name="testcaseBrowsable">Holds the testcasebrowsable.</param>
        /// <returns>Returns true if successfully added otherwise false.</returns>
        private bool AddToCollection (IBrowsable testcaseBrowsable)
        {
            // Because of &&, the unsorted mirror gets the item only if the sorted add succeeded,
            // which keeps the two in step.
            return base.Add(testcaseBrowsable)
                && ((UnsortedCollection)UnsortedCollection).AddToCollection(testcaseBrowsable);
        }

        /// <summary>
        /// This method retrieves the service of the specified type as requested
        /// </summary>
        /// <param name="serviceType">Holds the Type of the Service</param>
        /// <returns>Returns the required service</returns>
        public object GetService(Type serviceType)
        {
            // A request for any type this collection implements returns the collection itself.
            // Other types go to the base.
            return serviceType.IsInstanceOfType(this)? this : base.GetService(serviceType);
        }

        ///<summary>
        /// This method releases all the resources of the object.
        ///</summary>
        internal void PerformCleanUp()
        {
            // The Dispose(bool) override is empty, so base.Dispose(true) is the only way to
            // release the base collection here.
            base.Dispose(true);
	        ((UnsortedCollection)UnsortedCollection).PerformCleanUp();
        }
        #region Events
        /// <summary>
        /// Raised when the collection of Testcase changes by addition.
        /// </summary>
        public event OnAdded OnAdded;

        /// <summary>
        /// Protected method that raises the Addition event.
        /// </summary>
        /// <param name="testcaseBrowsables">The Browsable added.</param>
        /// <param name="singleSelection">Defines if this browsable must be auto selected or not.</param>
        protected   virtual void OnAddtion(List<IBrowsable> testcaseBrowsables,
		            bool singleSelection)
        {
            OnAdded?.Invoke(this, new CollectionModifiedEventArgs(
                            testcaseBrowsables, singleSelection));
        }
        #endregion
    }
}
