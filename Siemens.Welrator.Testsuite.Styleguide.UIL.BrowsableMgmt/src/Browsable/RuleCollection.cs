using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable
{
    /// <summary>
    /// The <see cref="RuleCollection"/> is responsible for creating as well as deleting <see cref="Rule"/> nodes in the Styleguide Browser
    /// </summary>
    internal class RuleCollection : BrowsableCollection
    {
        /// <summary>
        /// Subscribed to in the constructor and unsubscribed in Dispose, so the ruleset no longer
        /// calls back into a disposed collection.
        /// </summary>
        private IRulesetDO m_RulesetDO;
        private IBrowsable m_RulesetBrowsable;
        private readonly IConfigInput m_StyleguideConfigInput;

        /// <summary>
        /// Occurs when [rule added].
        /// </summary>
        internal event EventHandler<RuleAddedEventArgs> RuleAdded;

        /// <summary>
        /// Occurs when [rule deleted].
        /// </summary>
        internal event EventHandler<RuleDeletedEventArgs> RuleDeleted;

        /// <summary>
        /// Initializes a new instance of the <see cref="RuleCollection"/> class.
        /// </summary>
        /// <param name="rulesetBrowsable">The Ruleset browsable.</param>
        /// <param name="styleguideConfigInput">The styleguide configuration input</param>
        internal RuleCollection(IBrowsable rulesetBrowsable, IConfigInput styleguideConfigInput) :
            base(BrowsableCollectionBehavior.Loaded)
        {
            // Checked before any subscription, so a missing configuration leaves no handler
            // attached. rulesetBrowsable is not checked, and null fails when the ruleset DO is
            // fetched.
            if (styleguideConfigInput == null)
            {
                throw new System.IO.InvalidDataException("Target-SG Configuration not available");
            }

            m_StyleguideConfigInput = styleguideConfigInput;
            m_RulesetBrowsable = rulesetBrowsable;
            m_RulesetDO = rulesetBrowsable.GetService<IRulesetDO>();
            // Both handlers must be removed in Dispose. Until then every rule added to or removed
            // from the ruleset DO changes this list.
            m_RulesetDO.RuleDeletedInRulesetPropertyChanged += RulesetDO_RuleDeletedInRulesetPropertyChanged;
            m_RulesetDO.RuleAddedInRulesetPropertyChanged += RulesetDO_RuleAddedInRulesetPropertyChanged;
            // create the rule nodes
            this.Add(m_RulesetDO.Rules, rulesetBrowsable);
        }

        /// <summary>
        /// Adds the specified rule list.
        /// </summary>
        /// <param name="ruleDoCollection">The rule DO list.</param>
        /// <param name="rulesetBrowsable">The Ruleset browsable.</param>
        internal bool Add(List<IRuleDO> ruleDoCollection, IBrowsable rulesetBrowsable)
        {
            List<IBrowsable> ruleBrowsableList = new List<IBrowsable>();
            // Starts true and is ANDed per rule, so one failed base.Add makes the result false
            // while the remaining rules are still added. An empty list returns true and still
            // raises RuleAdded with an empty list.
            bool hasBeenAdded = true;
            foreach (IRuleDO rules in ruleDoCollection)
            {
                var ruleBrowsable = new Rule(rules, rulesetBrowsable, this.m_StyleguideConfigInput);
                hasBeenAdded &= base.Add(ruleBrowsable);
                // The node goes into the event list even when base.Add returned false.
                ruleBrowsableList.Add(ruleBrowsable);
            }

            RuleAddedEventArgs ruleAddedEventArgs = new RuleAddedEventArgs(ruleBrowsableList);
            OnRuleCreated(ruleAddedEventArgs);

            return hasBeenAdded;
        }

        /// <summary>
        /// Adds the specified rule DO.
        /// </summary>
        /// <param name="ruleDo">The rule DO.</param>
        /// <param name="rulesetBrowsable">The ruleset browsable.</param>
        internal IBrowsable Add(IRuleDO ruleDo, IBrowsable rulesetBrowsable)
        {
            // The result of base.Add is ignored. RuleAdded is raised and the node returned either
            // way.
            var ruleBrowsable = new Rule(ruleDo, rulesetBrowsable, this.m_StyleguideConfigInput);
            base.Add(ruleBrowsable);

            var ruleAddedEventArgs = new RuleAddedEventArgs(new List<IBrowsable>() { ruleBrowsable });
            OnRuleCreated(ruleAddedEventArgs);

            return ruleBrowsable;
        }

        /// <summary>
        /// Deletes rules.
        /// </summary>
        /// <param name="ruleBrowsables">The rule browsables.</param>
        /// <returns>true if rule was sucessfully deleted.</returns>
        /// <exception cref="System.ArgumentNullException">ruleBrowsables</exception>
        internal bool Delete(List<IBrowsable> ruleBrowsables)
        {
            if (ruleBrowsables == null)
            {
                throw new ArgumentNullException("ruleBrowsables");
            }

            // Overwritten on each pass, so the event carries the index of the last rule in the
            // list, read before that rule was removed. An empty list leaves it at 0 and still
            // raises RuleDeleted.
            var deletedIndex = 0;
            bool hasBeenDeleted = true;
            foreach (IBrowsable ruleBrowsable in ruleBrowsables)
            {
                deletedIndex = this.IndexOf(ruleBrowsable);

                // Every entry is disposed even if Remove returned false. An entry that is not a
                // Rule throws InvalidCastException when cast for disposal.
                hasBeenDeleted &= this.Remove(ruleBrowsable);
                ((Rule)ruleBrowsable).Dispose();
            }

            var ruleDeletedEventArgs = new RuleDeletedEventArgs(deletedIndex);
            OnRuleDeleted(ruleDeletedEventArgs);

            return hasBeenDeleted;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources for the <see cref="RuleCollection"/>.
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // check if instance has been disposed
            if (IsDisposed)
            {
                return;
            }

            // dispose all child rule nodes
            foreach (Rule ruleBrowsable in this)
            {
                ruleBrowsable.Dispose();
            }

            // Once a first Dispose has cleared the ruleset reference, a later call stops here and
            // neither unsubscribes again nor calls the base disposal.
            if (m_RulesetBrowsable == null)
            {
                return;
            }

            m_RulesetDO.RuleDeletedInRulesetPropertyChanged -= RulesetDO_RuleDeletedInRulesetPropertyChanged;
            m_RulesetDO.RuleAddedInRulesetPropertyChanged -= RulesetDO_RuleAddedInRulesetPropertyChanged;

            // Clearing both references is what makes the null check above end a repeated Dispose.
            m_RulesetBrowsable = null;
            m_RulesetDO = null;

            base.Dispose(disposing);
        }

        /// <summary>
        /// Handles the ruleAddedEvent to update the browser with created rules.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Siemens.Welrator.Testsuite.Common.Entity.ChildrenAddedEventArgs" /> instance containing the event data.</param>
        private void RulesetDO_RuleAddedInRulesetPropertyChanged(object sender, ChildrenAddedEventArgs e)
        {
            // The sender must be an IRulesetDO. Only rules present in its Rules list with an id in
            // AddedChildren get nodes, and ids not found there are skipped.
            List<IRuleDO> rules = ((IRulesetDO)sender).Rules.Where(x => e.AddedChildren.Contains(x.Id)).ToList();
            Add(rules, m_RulesetBrowsable);
        }

        /// <summary>
        /// Handles the ruleDeletedevent to update the browser with deleted rules.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Siemens.Welrator.Testsuite.Common.Entity.ChildrenRemovedEventArgs" /> instance containing the event data.</param>
        private void RulesetDO_RuleDeletedInRulesetPropertyChanged(object sender, ChildrenRemovedEventArgs e)
        {
            // this is required to delete only when rules are loaded
            // i.e. the browse tree has been initiated
            if (Count == 0)
            {
                return;
            }

            // Nodes are matched by the Id of their domain object. Delete runs only when something
            // matched, so RuleDeleted is not raised for rules this list does not show.
            List<IBrowsable> rules = this.Cast<IBrowsable>().Where(x => e.RemovedChildren.Contains(x.GetService<IDomainObject>().Id)).ToList();
            if (rules.Count > 0)
            {
                Delete(rules);
            }
        }

        /// <summary>
        /// Called when [rule created].
        /// </summary>
        /// <param name="e">The <see cref="RuleAddedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnRuleCreated(RuleAddedEventArgs e)
        {
            if (RuleAdded != null)
            {
                RuleAdded(this, e);
            }
        }

        /// <summary>
        /// Called when [rule deleted].
        /// </summary>
        /// <param name="e">The <see cref="RuleDeletedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnRuleDeleted(RuleDeletedEventArgs e)
        {
            if (RuleDeleted != null)
            {
                RuleDeleted(this, e);
            }
        }
    }

    /// <summary>
    /// Event arguments for rule added event.
    /// </summary>
    public class RuleAddedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the rule list.
        /// </summary>
        /// <value>
        /// The rule list.
        /// </value>
        public List<IBrowsable> RuleList { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RuleAddedEventArgs"/> class.
        /// </summary>
        /// <param name="createdRules">The created rule list.</param>
        public RuleAddedEventArgs(List<IBrowsable> createdRules)
        {
            // The list is stored as given, not copied, so handlers see any later change to it.
            this.RuleList = createdRules;
        }
    }

    /// <summary>
    /// Event arguments for rule deleted event.
    /// </summary>
    public class RuleDeletedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the last deleted rule index.
        /// </summary>
        /// <value>
        /// The last deleted rule index.
        /// </value>
        public int LastDeletedRuleIndex { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RuleDeletedEventArgs"/> class.
        /// </summary>
        /// <param name="index">The index.</param>
        public RuleDeletedEventArgs(int index)
        {
            // For a delete of several rules, this is the position the last rule in the deleted
            // list held just before it was removed.
            this.LastDeletedRuleIndex = index;
        }
    }
}
