/*
 * Holds one ruleset's identity, parsed metainformation, rule list, XML ruleset element and
 * execution scope, and raises events when any of these change. The constructor validates its
 * arguments and reads the rules and metainformation from an attribute set. The update methods
 * change state and then raise the matching event. ProcessRulesOnUndoRedo brings the rule list in
 * line with a collection from core: it updates shared rules, adds missing ones, deletes extra
 * ones, then checks the rule counts against the cached ruleset. Callers must pass an XML element
 * that matches the rule change, because Rules and RulesetElement are replaced separately.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Services.Caching;
using Siemens.Welrator.Testsuite.Common.Services.Utility;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Internal;

namespace Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess
{
    /// <summary>
    /// Rules are handled as the concrete RuleDA type: AddRule, InitializeAttributes and the undo
    /// helpers cast to it, so any other IRuleDA implementation causes an InvalidCastException.
    /// </summary>
    internal class RulesetDA : IRulesetDA
    {
        /// <summary>Occurs when ScopeDa is Changed</summary>
        public event ScopeChangedEventHandler ScopeChanged;

        /// <summary>Occurs when RulesetDA Attribute is Changed</summary>
        public event TestsuitePropertyChangedEventHandler RulesetPropertiesChanged;

        /// <summary>Occurs when RuleDA is deleted</summary>
        public event ChildrenRemovedEventHandler RuleDeletedInRulesetPropertyChanged;

        /// <summary>Occurs when RuleDA is added</summary>
        public event ChildrenAddedEventHandler RuleAddedInRulesetPropertyChanged;

        #region IRulesettDA Properties

        /// <summary>Gets the id of this instance</summary>
        public string Id { get; private set; }

        /// <summary>Gets the parent id of this instance</summary>
        public string ParentId { get; private set; }

        /// <summary>Gets the name of this instance</summary>
        public string Name { get; private set; }

        /// <summary>Gets a value indicating whether the entity is read-only</summary>
        public bool IsReadOnly { get; private set; }

        /// <summary>Get the  Rule Attributes</summary>
        public Dictionary<string, string> MetaInfoAttributes { get; }

        /// <summary>Get the ruleset metainformation</summary>
        internal string MetaInformation { get; private set; }

        /// <summary>Get the rules</summary>
        public List<IRuleDA> Rules { get; private set; }

        /// <summary>Get the rulesetElement</summary>
        public XElement RulesetElement { get; private set; }

        /// <summary>Get the execution scope of ruleset</summary>
        public IList<IScopeDA> ExecutionScope { get; private set; }

        /// <summary>
        /// Names the cache that ProcessRulesOnUndoRedo reads from; it is also passed to each rule
        /// when undo or redo properties are processed.
        /// </summary>
        private string CacheName { get; set; }

        public Dictionary<string, string> RulesetInternalInfo { get; private set; }

        #endregion

        /// <summary>
        /// Constructs a new instance of the <see cref="RulesetDA " />class.
        /// </summary>
        /// <param name="parentId">Parent id of the Ruleset</param>
        /// <param name="id">The unique identifier for the Ruleset</param>
        /// <param name="name">The name of Ruleset</param>
        /// <param name="attributeSet">AttributeSet for the Ruleset</param>
        /// <param name="scopeList">Scope List for the Ruleset</param>
        /// <param name="isReadOnly">read-only - false, editable - true</param>
        /// <param name="cacheName">The cache name</param>
        internal RulesetDA(
            string parentId,
            string id,
            string name,
            Dictionary<string, object> attributeSet,
            List<IScopeDA> scopeList,
            bool isReadOnly,
            string cacheName)
        {
            // These null checks must run before ValidateStorageData, which calls Trim on id,
            // parentId and name without checking for null.
            if (id == null)
            {
                throw new ArgumentNullException(nameof(id));
            }

            if (parentId == null)
            {
                throw new ArgumentNullException(nameof(parentId));
            }

            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            if (attributeSet == null)
            {
                throw new ArgumentNullException(nameof(attributeSet));
            }

            if (scopeList == null)
            {
                throw new ArgumentNullException(nameof(scopeList));
            }

            // A non-empty message means the data is invalid, for example an id of "   ", which
            // trims to "" and produces "Storage ID has invalid data".
            var validateData = ValidateStorageData(id, parentId, name, scopeList);

            if (!string.IsNullOrEmpty(validateData))
            {
                throw new ArgumentException(validateData);
            }

            // ExecutionScope keeps a reference to the caller's list rather than a copy, so Dispose
            // clearing it also empties the caller's list.
            ParentId = parentId;
            Id = id;
            Name = name;
            ExecutionScope = scopeList;
            IsReadOnly = isReadOnly;
            CacheName = cacheName;

            // Both dictionaries must exist before InitializeAttributes runs, because it adds
            // metainformation entries into MetaInfoAttributes.
            MetaInfoAttributes = new Dictionary<string, string>();
            RulesetInternalInfo = new Dictionary<string, string>();
            InitializeAttributes(attributeSet);
        }

        /// <summary>Updates the execution scope</summary>
        /// <param name="splObjects">List of scope objects</param>
        /// <param name="context">Event Context (Sender)</param>
        internal void UpdateScope(List<IScopeDA> splObjects, EventContext context)
        {
            // A null or empty list is ignored: the scope stays as it was and no event is raised.
            if ((splObjects != null) && (splObjects.Count > 0))
            {
                ExecutionScope = splObjects;
                OnScopeChanged(splObjects, context);
            }
        }

        /// <summary>Updates the name.</summary>
        /// <param name="name">The new name.</param>
        /// <param name="eventContext">Event Context (Sender)</param>
        /// <exception cref="ArgumentNullException">name</exception>
        internal void UpdateName(string name, EventContext eventContext)
        {
            // Null, empty and whitespace-only names all throw ArgumentNullException; "  " trims to
            // "" and is rejected.
            if (string.IsNullOrEmpty(name?.Trim()))
            {
                throw new ArgumentNullException(nameof(name));
            }

            Name = name;
            OnPropertyChanged(new List<string> { "Name" }, eventContext);
        }

        /// <summary>
        /// Only swaps the stored element; it neither touches Rules nor raises an event, so callers
        /// keep the two in step.
        /// </summary>
        internal void UpdateRulesetElement(XElement rulesetElement)
        {
            if (rulesetElement == null)
            {
                throw new ArgumentNullException(nameof(rulesetElement));
            }

            RulesetElement = rulesetElement;
        }

        internal void UpdateRulesetElementByAddingRules(XElement rulesetElement, EventContext eventContext, List<IRuleDA> modifiedAttributes)
        {
            UpdateRulesetElement(rulesetElement);

            // The filter checks against Rules as it currently stands, so if the input holds the
            // same id twice, only the first rule is added and the second is skipped.
            foreach (var atr in modifiedAttributes.Where(x => !Rules.Select(y => y.Id).Contains(x.Id)))
            {
                AddRule(atr);
            }

            // The event reports every id passed in, including ids that were skipped because they
            // were already present.
            RuleAddedInRulesetPropertyChanged?.Invoke(this, new ChildrenAddedEventArgs(modifiedAttributes.Select(x => x.Id).ToList(), eventContext));
        }

        internal void UpdateRulesetElementByRemovingRules(XElement rulesetElement, EventContext eventContext, List<string> modifiedAttributes)
        {
            UpdateRulesetElement(rulesetElement);

            // ToList takes a snapshot first; removing from Rules while enumerating a Where over
            // Rules would throw InvalidOperationException.
            foreach (var rule in Rules.Where(x => modifiedAttributes.Contains(x.Id)).ToList())
            {
                Rules.Remove(rule);
            }

            // The event reports all ids given, even ones that matched no rule.
            RuleDeletedInRulesetPropertyChanged?.Invoke(this, new ChildrenRemovedEventArgs(modifiedAttributes, eventContext));
        }

        /// <summary>
        /// Applies attribute updates and raises a single property-changed event that lists only the
        /// metainformation keys whose values actually changed.
        /// </summary>
        internal void UpdateAttribute(Dictionary<string, string> updateAttributes, EventContext eventContext)
        {
            if (updateAttributes == null)
            {
                throw new ArgumentNullException(nameof(updateAttributes));
            }

            // An empty set raises no event, unlike a set whose entries change nothing.
            if (updateAttributes.Count == 0)
            {
                return;
            }

            // This check runs before any entry is applied, so a null value leaves the state fully
            // untouched.
            if (updateAttributes.Values.Contains(null))
            {
                throw new ArgumentException("updateAttributes contains Value as NULL entry");
            }

            var actualAttributes = new List<string>();

            foreach (var item in updateAttributes)
            {
                SetAttribute(actualAttributes, item.Key, item.Value);
            }

            // Raised even when nothing changed, in which case the list is empty, for example when
            // only "Rules" or unknown keys were passed.
            OnPropertyChanged(actualAttributes, eventContext);
        }

        /// <summary>
        /// The rule is re-parented to this ruleset before it is appended; no duplicate-id check is
        /// made here.
        /// </summary>
        internal void AddRule(IRuleDA ruleDa)
        {
            if (ruleDa == null)
            {
                throw new ArgumentNullException(nameof(ruleDa));
            }

            ((RuleDA)ruleDa).SetParentId(Id);
            Rules.Add(ruleDa);
        }

        internal void RemoveRule(IRuleDA ruleDa)
        {
            if (ruleDa == null)
            {
                throw new ArgumentNullException(nameof(ruleDa));
            }

            // List.Remove uses equality and returns false without error if the rule is not in the
            // list.
            Rules.Remove(ruleDa);
        }

        /// <summary>Raises the property changed event.</summary>
        protected virtual void OnPropertyChanged(List<string> modifiedAttributes, EventContext context)
        {
            RulesetPropertiesChanged?.Invoke(this, new PropertyChangedEventArgs(modifiedAttributes, context));
        }

        /// <summary>Raises the scope changed event.</summary>
        protected virtual void OnScopeChanged(List<IScopeDA> modifiedScope, EventContext context)
        {
            ScopeChanged?.Invoke(this, new ScopeChangedEventArgs(modifiedScope, context));
        }

        /// <summary>Validates the storage data.</summary>
        /// <param name="id">The id.</param>
        /// <param name="parentId">The parent id.</param>
        /// <param name="name">The name.</param>
        /// <param name="scopeList">List of ScopeDA's.</param>
        /// <returns>An error message, or an empty string if valid.</returns>
        private static string ValidateStorageData(string id, string parentId, string name, List<IScopeDA> scopeList)
        {
            // Each value is trimmed before testing, so whitespace-only ids, parent ids and names
            // are rejected in that order and only the first failure is reported.
            if (string.IsNullOrEmpty(id.Trim()))
            {
                return "Storage ID has invalid data";
            }

            if (string.IsNullOrEmpty(parentId.Trim()))
            {
                return "Storage Parent ID has invalid data";
            }

            if (string.IsNullOrEmpty(name.Trim()))
            {
                return "Storage has invalid name";
            }

            // An empty scope list passes; only null entries are rejected.
            if (scopeList.Any(x => x == null))
            {
                return "Scope list has NULL values";
            }

            return string.Empty;
        }

        /// <summary>
        /// Initializes the attributes from storage.
        /// </summary>
        /// <param name="attributeSet">The attribute set.</param>
        private void InitializeAttributes(Dictionary<string, object> attributeSet)
        {
            // Keys other than "Rules", "Subtype" and "MetaInfo" are ignored, and Rules is assigned
            // only when a "Rules" key is present.
            foreach (var currentAttribute in attributeSet)
            {
                switch (currentAttribute.Key)
                {
                    case "Rules":
                        Rules = new List<IRuleDA>();
                        // A null value falls back to an empty "Ruleset" element; a non-null value
                        // that is not an XElement throws InvalidCastException.
                        RulesetElement = (XElement)currentAttribute.Value ?? new XElement("Ruleset");
                        // The rules are rebuilt from the element's contents and then re-parented
                        // to this ruleset's Id.
                        Rules = ConvertUtility.CreateRuleDaFromRulesetElement(RulesetElement);
                        foreach (var rule in Rules)
                        {
                            ((RuleDA)rule).SetParentId(Id);
                        }

                        break;
                    case "Subtype":
                        // Dictionary.Add throws ArgumentException if a "Subtype" key is already
                        // present.
                        MetaInfoAttributes.Add(currentAttribute.Key, currentAttribute.Value.ToString());
                        break;
                    case "MetaInfo":
                        // The raw string is kept in MetaInformation, and the parsed key/value
                        // pairs are merged into MetaInfoAttributes.
                        MetaInformation = currentAttribute.Value.ToString();
                        MetaInfoAttributes.AddRange(ConvertUtility.GetMetaInformation(currentAttribute.Value.ToString()));
                        break;
                }
            }
        }

        /// <summary>
        /// Sets Specified attribute value in Ruleset Destination
        /// </summary>
        /// <param name="actualAttribute">Attribute names of Changes Property</param>
        /// <param name="attributeName">the attribute name</param>
        /// <param name="attributeValue">the attribute value</param>
        private void SetAttribute(List<string> actualAttribute, string attributeName, string attributeValue)
        {
            // Only "MetaInfo" changes state; "Rules", "ApplicationInternalInfo" and any other key
            // are accepted but do nothing.
            switch (attributeName)
            {
                case "MetaInfo":
                    MetaInformation = attributeValue;
                    // The new string is parsed, merged into MetaInfoAttributes, and only keys
                    // whose values changed are reported.
                    var allModifiedAttribute = ConvertUtility.GetMetaInformation(attributeValue);
                    actualAttribute.AddRange(GetModifiedAttributes(allModifiedAttribute));
                    break;
                case "Rules":
                    break;
                case "ApplicationInternalInfo":
                    break;
            }
        }

        /// <summary>
        /// Returns the list of attributes which are modified
        /// </summary>
        /// <param name="newAttributes"> New Attribute Set</param>
        /// <returns>Modified Attribute Set</returns>
        private List<string> GetModifiedAttributes(Dictionary<string, string> newAttributes)
        {
            // Adds or overwrites keys but never removes old ones. With {A:1,B:2} and new
            // {A:1,B:3,C:4}, the result is [B,C] and the dictionary becomes {A:1,B:3,C:4}.
            var modifiedAttributes = new List<string>();
            foreach (var attribute in newAttributes)
            {
                if (!MetaInfoAttributes.ContainsKey(attribute.Key) ||
                    (MetaInfoAttributes[attribute.Key] != attribute.Value))
                {
                    MetaInfoAttributes[attribute.Key] = attribute.Value;
                    modifiedAttributes.Add(attribute.Key);
                }
            }

            return modifiedAttributes;
        }

        /// <summary>
        /// Update ruleset element on delete on undo.
        /// </summary>
        private void DeleteRuleOnUndo(List<IRuleDA> rulesInCache)
        {
            // An empty list returns early, so no deletion event is raised.
            if (rulesInCache.Count <= 0)
            {
                return;
            }

            // The XElement copy constructor makes a deep copy, so rule elements are removed from
            // the copy and the copy replaces the stored element only once all removals are done.
            var rulesetElement = new XElement(RulesetElement);
            var modifiedAttributes = new List<string>();
            foreach (var rule in rulesInCache)
            {
                modifiedAttributes.Add(rule.Id);
                // The rule leaves Rules here, so the removal loop in
                // UpdateRulesetElementByRemovingRules later finds nothing; that call mainly swaps
                // the element and raises the event.
                RemoveRule(rule);
                ConvertUtility.RemoveRuleElement(rulesetElement, rule.Id);
            }

            UpdateRulesetElementByRemovingRules(rulesetElement, EventContext.UndoAction, modifiedAttributes);
        }

        /// <summary>
        /// Update ruleset element on add on undo.
        /// </summary>
        private void AddRuleOnUndo(List<IRuleDA> rulesInCore)
        {
            if (rulesInCore.Count <= 0)
            {
                return;
            }

            // The new rule elements are appended to a deep copy, which
            // UpdateRulesetElementByAddingRules then stores, adding to Rules those rules whose ids
            // are not yet present.
            var rulesetElement = new XElement(RulesetElement);
            foreach (var rule in rulesInCore)
            {
                var ruleElement = ConvertUtility.CreateRuleElementFromRuleDa(rule);                
                rulesetElement.Add(ruleElement);
            }

            UpdateRulesetElementByAddingRules(rulesetElement, EventContext.UndoAction, rulesInCore);
        }
        

        /// <summary>
        /// Callers pass only ids that exist in Rules; Find returns null for any other id, and the
        /// lookups that follow would throw. A type change takes precedence over a name change,
        /// which takes precedence over a plain attribute update.
        /// </summary>
        private void UpdateRuleOnUndo(List<IRuleDA> rulesInCore)
        {
            foreach (var updatedRule in rulesInCore)
            {
                var ruleInCache = Rules.Find(x => x.Id == updatedRule.Id);
                var ruleDaInCache = ruleInCache as RuleDA;
                if (updatedRule.Attributes["Type"] != ruleInCache.Attributes["Type"])
                {
                    ruleDaInCache.UpdateAttributeOnRuleTypeChange(ruleDaInCache, updatedRule as RuleDA);
                }
                else if (updatedRule.Name != ruleInCache.Name)
                {
                    ruleDaInCache.UpdateAttributeOnRuleNameChange(ruleDaInCache, updatedRule as RuleDA, this);
                }
                else
                {
                    ruleDaInCache.UpdateAttributeOnRuleAttributeModified(ruleDaInCache, updatedRule as RuleDA);
                }

                ruleDaInCache.ProcessAdditionalPropertiesOnUndoRedo(updatedRule, CacheName);
                // Unlike the add and delete paths, the rule element is replaced in place inside
                // the stored RulesetElement rather than in a copy.
                ConvertUtility.ReplaceRuleElement(RulesetElement, ruleDaInCache.GetRuleXElement(), ruleDaInCache.Id);
            }
        }


        #region Process Rules On UndRedo

        /// <summary>
        /// The steps run in order: update, add, delete. With core ids {A,B,C} and cached ids
        /// {B,C,D}, rules B and C are updated, A is added and D is deleted, which leaves 3 rules,
        /// matching the core count.
        /// </summary>
        internal void ProcessRulesOnUndoRedo(ICollection<IRuleDA> rulesFromCore)
        {
            var ruleCountFromCore = rulesFromCore.Count;
            var ruleIdsFromCore = rulesFromCore.Select(x => x.Id).ToList();
            var ruleIdsFromCache = Rules.Select(x => x.Id).ToList();
            // Intersect yields distinct ids, so the update set holds each shared id once.
            var commonIds = ruleIdsFromCore.Intersect(ruleIdsFromCache).ToList();
           
            var updateRules = rulesFromCore.Where(x => commonIds.Contains(x.Id)).ToList();
            UpdateRuleOnUndo(updateRules);                       
            
            // Removing the shared ids leaves ruleIdsFromCore with only the ids to add and
            // ruleIdsFromCache with only the ids to delete; List.Remove drops just the first
            // occurrence.
            foreach(var id in commonIds)
            {
                ruleIdsFromCore.Remove(id);
                ruleIdsFromCache.Remove(id);
            }

            var addRules = rulesFromCore.Where(x => ruleIdsFromCore.Contains(x.Id)).ToList();
            AddRuleOnUndo(addRules);

            var deleteRules = Rules.Where(x => ruleIdsFromCache.Contains(x.Id)).ToList();
            DeleteRuleOnUndo(deleteRules);
           
            var cache = CacheProvider.Instance.GetCache<IRulesetDA>(CacheName);
            // Both this instance and the cache entry under this Id must end up with the core
            // count; if either differs, InvalidDataException is thrown after all changes have
            // already been applied.
            if (Rules.Count != ruleCountFromCore || cache[Id].Rules.Count != ruleCountFromCore)
            {
                throw new System.IO.InvalidDataException("Data mismatch in cache and persistence");
            }
        }

        #endregion

        #region IDisposable implementation

        /// <summary>
        /// Dispose the Ruleset.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose the Ruleset and its Children. including unmanage and manage resources.
        /// </summary>
        /// <param name="disposing">true, if managed resource should also be disposed.(called by user); otherwise false (called by destructor)</param>
        protected virtual void Dispose(bool disposing)
        {
            // A repeated Dispose call returns here, so rules and scopes are not disposed twice.
            if (m_Disposed)
            {
                return;
            }

            //Dispose all managed resource here.
            Id = null;
            ParentId = null;
            Name = null;
            MetaInfoAttributes.Clear();

            // Each rule and scope is disposed before its list is cleared; ExecutionScope is the
            // list received through the constructor or UpdateScope.
            foreach (var rule in Rules)
            {
                rule.Dispose();
            }

            Rules.Clear();
            foreach (var scope in ExecutionScope)
            {
                scope.Dispose();
            }

            ExecutionScope.Clear();
            m_Disposed = true;
        }
        #endregion

        /// <summary>
        /// Set once at the end of Dispose and checked at its start.
        /// </summary>
        private bool m_Disposed;
    }
}
