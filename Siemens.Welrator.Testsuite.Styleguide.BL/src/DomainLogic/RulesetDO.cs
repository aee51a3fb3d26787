/*
 * Keeps a domain-level copy of one data-access ruleset in step with it. The constructor snapshots
 * the ruleset's identity, flags and meta attributes, wraps each rule in a RuleDO and each scope
 * entry in a ScopeDO, then subscribes four handlers to the data-access events. Each handler
 * updates the local copy and raises its own matching event, with this object as sender and the
 * original EventContext passed through. Dispose unsubscribes the handlers and clears the state,
 * after which Disposed throws.
 */
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Services.Notification;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Internal;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic
{
    internal class RulesetDO : IRulesetDO
    {
        public string Id { get; private set; }
        public string ParentId { get; private set; }
        public string Name { get; private set; }
        public bool IsReadOnly { get; private set; }
        public List<IScopeDO> ExecutionScope { get; private set; }
        public List<IRuleDO> Rules { get; }

        internal IRulesetDA RulesetDa { get; private set; }
        public Dictionary<string, string> MetaInfoAttributes { get; }
        bool m_Disposed;

        /// <summary>
        /// Never returns true; after Dispose a read throws ObjectDisposedException.
        /// </summary>
        public bool Disposed
        {
            get
            {
                if (m_Disposed)
                {
                    throw new ObjectDisposedException(typeof(IRulesetDA).FullName);
                }

                return false;
            }
        }
        internal RulesetDO( IRulesetDA daRuleset)
        {
            if (daRuleset == null)
            {
                throw new ArgumentNullException("daRuleset");
            }

            RulesetDa = daRuleset;
            ParentId = daRuleset.ParentId;
            Id = daRuleset.Id;
            Name = daRuleset.Name;
            Rules = new List<IRuleDO>();
            ExecutionScope = new List<IScopeDO>();
            // A separate dictionary, so edits on the data-access side only show up here once the
            // properties handler copies them over.
            MetaInfoAttributes = daRuleset.MetaInfoAttributes.ToDictionary(x => x.Key, y => y.Value);
            IsReadOnly = daRuleset.IsReadOnly;
            foreach (var rule in daRuleset.Rules)
            {
                Rules.Add(new RuleDO(rule));
            }
            if (daRuleset.ExecutionScope != null)
            {
                foreach (var executionScope in daRuleset.ExecutionScope)
                {
                    // Each ScopeDO records the owning ruleset's Id as well as the scope's own id,
                    // name and target link.
                    ExecutionScope.Add(new ScopeDO(executionScope.Id, executionScope.Name, executionScope.TargetLink, daRuleset.Id));
                }
            }
            // These four subscriptions must match the removals in Dispose. Otherwise the
            // data-access ruleset keeps this object reachable and still updating after disposal.
            RulesetDa.RulesetPropertiesChanged += RulesetDataAccess_RulesetProperties_PropertyChanged;
            RulesetDa.RuleAddedInRulesetPropertyChanged += RulesetDataAccess_RuleAdded_PropertyChanged;
            RulesetDa.RuleDeletedInRulesetPropertyChanged += RulesetDataAccess_RuleDeleted_PropertyChanged;
            RulesetDa.ScopeChanged += RulesetDataAccess_ScopeChanged;
        }

        private void RulesetDataAccess_RulesetProperties_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The handler relies on the sender being the data-access ruleset; the cast throws
            // otherwise.
            IRulesetDA rulesetDA = (IRulesetDA)sender;
            foreach (string attributeKey in e.ModifiedAttributes)
            {
                // Name goes to its own property; every other key is upserted into
                // MetaInfoAttributes from the sender's current value.
                if ("Name" == attributeKey)
                {
                    this.Name = rulesetDA.Name;
                    continue;
                }
                UpdateAttributeInformation(attributeKey, rulesetDA.MetaInfoAttributes[attributeKey]);
            }
            // Raised once per batch with the full key list, after all keys have been applied.
            OnRulesetPropertiesPropertyChanged(e.ModifiedAttributes, e.Context);
        }

        private void RulesetDataAccess_RuleAdded_PropertyChanged(object sender, ChildrenAddedEventArgs e)
        {
            IRulesetDA rulesetDA = (IRulesetDA)sender;
            
            // Only rules whose Id appears in AddedChildren are wrapped. For example, with local
            // rules [r1], data-access rules [r1, r2, r3] and AddedChildren [r3], one RuleDO for r3
            // is appended.
            var addedRules = rulesetDA.Rules.Where(x => e.AddedChildren.Contains(x.Id)).ToList();
            foreach (var rule in addedRules)
            {
                RuleDO ruleDO = new RuleDO(rule);
                this.Rules.Add(ruleDO);
            }
            RuleAddedInRulesetPropertyChanged?.Invoke(
                this, new ChildrenAddedEventArgs(e.AddedChildren, e.Context));
        }
        private void RulesetDataAccess_RuleDeleted_PropertyChanged(object sender, ChildrenRemovedEventArgs e)
        {
            // ToList collects the matches first, so Remove can change Rules without breaking the
            // enumeration. Ids not present locally are ignored.
            var removeRule = this.Rules.Where(x => e.RemovedChildren.Contains(x.Id)).ToList();
            foreach (var rule in removeRule)
            {
                this.Rules.Remove(rule);
            }
            RuleDeletedInRulesetPropertyChanged?.Invoke(
                this, new ChildrenRemovedEventArgs(e.RemovedChildren, e.Context));
        }

        private void RulesetDataAccess_ScopeChanged(object sender, ScopeChangedEventArgs e)
        {
            IRulesetDA rulesetDA = (IRulesetDA)sender;
            // The list is replaced rather than cleared, so a caller still holding the old
            // ExecutionScope keeps the previous entries. The new list itself, not a copy, is
            // passed to the event.
            this.ExecutionScope = new List<IScopeDO>();
            if (rulesetDA.ExecutionScope != null && rulesetDA.ExecutionScope.Count > 0)
            {
                foreach (IScopeDA daScope in rulesetDA.ExecutionScope)
                {
                    this.ExecutionScope.Add(new ScopeDO(daScope.Id, daScope.Name, daScope.TargetLink, rulesetDA.Id));
                }
            }
            OnScopeChanged(this.ExecutionScope,e.Context);
        }
        public event ChildrenAddedEventHandler RuleAddedInRulesetPropertyChanged;
        public event ScopeChangedEventHandler ScopeChanged;
        public event TestsuitePropertyChangedEventHandler RulesetPropertiesChanged;
        public event ChildrenRemovedEventHandler RuleDeletedInRulesetPropertyChanged;

        /// <summary>
        /// Raises the <see cref="ScopeChanged"/> event.
        /// </summary>
        /// <param name="modifiedScope">The modified scope.</param>
        protected virtual void OnScopeChanged(List<IScopeDO> modifiedScope, EventContext context)
        {
            ScopeChanged?.Invoke(
                  this, new ScopeChangedEventArgs(modifiedScope, context));
        }

        /// <summary>
        /// Raises the <see cref="RulesetPropertiesChanged"/> event.
        /// </summary>
        /// <param name="modifiedAttributes">The list modified attribute names.</param>
        protected virtual void OnRulesetPropertiesPropertyChanged(List<string> modifiedAttributes, EventContext context)
        {
            RulesetPropertiesChanged?.Invoke(
                this, new PropertyChangedEventArgs(modifiedAttributes, context));
        }

        /// <summary>
        /// Adds the key when it is absent and overwrites the value otherwise.
        /// </summary>
        private void UpdateAttributeInformation(string key, string value)
        {
            if (this.MetaInfoAttributes.ContainsKey(key))
            {
                this.MetaInfoAttributes[key] = value;
            }
            else
            {
                this.MetaInfoAttributes.Add(key, value);
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The guard makes a second Dispose do nothing. Without it, the unsubscribe steps would
        /// dereference RulesetDa after it was set to null.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (m_Disposed)
            {
                return;
            }
            Id = null;
            MetaInfoAttributes.Clear();
            RulesetDa.RulesetPropertiesChanged -= RulesetDataAccess_RulesetProperties_PropertyChanged;
            RulesetDa.RuleAddedInRulesetPropertyChanged -= RulesetDataAccess_RuleAdded_PropertyChanged;
            RulesetDa.RuleDeletedInRulesetPropertyChanged -= RulesetDataAccess_RuleDeleted_PropertyChanged;
            RulesetDa.ScopeChanged -= RulesetDataAccess_ScopeChanged;
            RulesetDa = null;
            Rules.Clear();
            m_Disposed = true;
        }

    }
}
