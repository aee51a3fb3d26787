/*
 * Holds the Ruleset browsables in two collections: this one, which is re-sorted by Name, and an
 * UnsortedCollection mirror. Add wraps each ruleset DO in a Ruleset, puts it into both collections
 * and sorts once. When navigation is requested, it raises RulesetAdded for the single new ruleset.
 * Delete removes each item from both collections and disposes it. Dispose(bool) does nothing, so
 * the base disposal and the mirror's cleanup run only through PerformCleanUp.
 */
#region --- using ---
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Diagnostics;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.Basics.Settings;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.Converter;
using Siemens.Automation.CommonServices.Transaction;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic;
using Siemens.Welrator.Testsuite.Base.BL.Model;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Common.DomainServices;
using Siemens.Welrator.Testsuite.Base.UIL;
using Siemens.Welrator.Testsuite.Common.Validators;
using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyAdapter;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.Util;
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewService.Presentation.Styleguide;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.UIL.BrowsingExtensionMapping;
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewService;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Notification;
using Siemens.Welrator.Testsuite.Base.UIL.Component.BrowsingExtension.Internal;
using Siemens.Welrator.Testsuite.Common.IntellisenseExt;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Intellisense;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.PropertyValidator;

#endregion

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable
{
    internal class RulesetCollection : BrowsableCollection
    {
        /// <summary>
        /// This config input is passed to every Ruleset the collection creates.
        /// </summary>
        private readonly IConfigInput m_StyleguideConfigInput;

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="factory"></param>
        /// <param name="collectionBehavior"></param>
        /// <param name="styleguideConfigInput"></param>
        internal RulesetCollection(SessionInformation factory, BrowsableCollectionBehavior collectionBehavior, IConfigInput styleguideConfigInput)
            : base(collectionBehavior)
        {
            // A missing config raises InvalidDataException rather than ArgumentNullException.
            if (styleguideConfigInput == null) { throw new InvalidDataException("Target-SG Configuration not available"); }
            m_StyleguideConfigInput = styleguideConfigInput;
            // The mirror always uses RaiseBrowsableRelationChanged, whatever behavior was passed
            // to the base.
            UnsortedCollection = new UnsortedCollection(this, BrowsableCollectionBehavior.RaiseBrowsableRelationChanged);//Added for Sorting,DO NOT DELETE or CHANGE
            var change = new UndoRedoHandler(factory);

        }

        #endregion Constructor
        #region Add 
        /// <summary>
        /// A null parent throws before anything is created. The returned list keeps the input
        /// order, not the sorted order.
        /// </summary>
        internal List<IBrowsable> Add(List<IRulesetDO> rulesetDOCollection, IBrowsable parentBrowsable, bool canGoto)
        {
            if (parentBrowsable == null)
            {
                throw new ArgumentNullException("parentBrowsable");
            }
            List<IBrowsable> browsables = new List<IBrowsable>();
            foreach (IRulesetDO CurrentRulesetDO in rulesetDOCollection)
            {
                Ruleset CurrentRuleset = new Ruleset(CurrentRulesetDO, parentBrowsable, m_StyleguideConfigInput);
                // The result of AddToCollection is ignored, so the ruleset goes into the returned
                // list even if an insert fails.
                this.AddToCollection(CurrentRuleset);
                browsables.Add(CurrentRuleset);
            }
            // Sorting runs once, after every item of the batch has been added.
            ApplySorting();
            if (canGoto == true)
            {
                // With canGoto set, more than one ruleset throws only after all of them were added
                // and sorted. An empty input fails at browsables[0].
                if (browsables.Count > 1)
                {
                    throw new InvalidOperationException("Multiple ruleset cannot be selected in PNV");
                }
                else
                {
                    RulesetAddedEventArgs eventArgs = new RulesetAddedEventArgs(browsables[0]);
                    OnRulesetAdded(eventArgs);
                }
            }
            return browsables;
        }
        #endregion Add

        /// <summary>
        /// The sorter has a single key, Name ascending, and is applied to this collection but not
        /// to UnsortedCollection.
        /// </summary>
        internal void ApplySorting()
        {
            BrowsingSorter RulesetBrowserSorter = new BrowsingSorter(new SortOrder[] { new SortOrder("Name", SortDirection.Ascending) });
            ApplySorter(RulesetBrowserSorter);
        }

        #region Delete
        /// <summary>
        /// A null list returns false and changes nothing. The result is true only if every item
        /// left both collections.
        /// </summary>
        internal bool Delete(List<IBrowsable> rulesetBrowsables)
        {
            if (rulesetBrowsables == null)
            {
                return false;
            }
            bool ret = true;
            foreach (IBrowsable rulesetBrowsable in rulesetBrowsables)
            {
                // Because && short-circuits, the mirror is not touched when removal from this
                // collection fails. The cast and Dispose on the next line still run for every
                // item, and a non-Ruleset item throws InvalidCastException.
                ret &= Remove(rulesetBrowsable) && ((BrowsableCollection)UnsortedCollection).Remove(rulesetBrowsable);
                ((Ruleset)rulesetBrowsable).Dispose();
            }
            return ret;
        }

        /// <summary>
        /// Returns a snapshot list in the collection's current enumeration order.
        /// </summary>
        internal List<IBrowsable> ConvertToList()
        {
            return this.Cast<IBrowsable>().ToList<IBrowsable>();
        }
        #endregion Delete

        #region AddToColletion
        private bool AddToCollection(IBrowsable styleguideBrowsable)
        {
            // The item reaches the mirror only if adding it here succeeded, because &&
            // short-circuits.
            return (this.Add(styleguideBrowsable)) && (((UnsortedCollection)UnsortedCollection).AddToCollection(styleguideBrowsable));
        }
        #endregion AddToColletion

        #region GetService

        /// <summary>
        /// Returns the collection itself for any type it is an instance of, such as
        /// RulesetCollection, and defers every other type to the base.
        /// </summary>
        public object GetService(Type serviceType)
        {
            if (serviceType.IsInstanceOfType(this))
            {
                return this;
            }

            return base.GetService(serviceType);
        }

        #endregion GetService

        /// <summary>
        /// The override has no body, so a call routed here releases nothing. PerformCleanUp calls
        /// the base implementation directly.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
        }

        internal event EventHandler<RulesetAddedEventArgs> RulesetAdded;

        /// <summary>
        /// The sender is this collection, and nothing happens when there are no subscribers.
        /// </summary>
        protected virtual void OnRulesetAdded(RulesetAddedEventArgs e)
        {
            if (null != RulesetAdded)
            {
                RulesetAdded(this, e);
            }
        }

        /// <summary>
        /// The mirror is set once in the constructor and kept in step by AddToCollection and
        /// Delete.
        /// </summary>
        public IBrowsableCollection UnsortedCollection { get; }

        /// <summary>
        /// Calls base Dispose(true) directly, bypassing the empty override, and then cleans the
        /// mirror.
        /// </summary>
        internal void PerformCleanUp()
        {
            base.Dispose(true);
            ((UnsortedCollection)UnsortedCollection).PerformCleanUp();
        }

    }
}
