using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Services.Caching;
using Siemens.Welrator.Testsuite.Styleguide.Common;
using Siemens.Welrator.Testsuite.Styleguide.Common.ConfigAccess;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Internal;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess
{
    /// <summary>
    /// Rule DataAccess Object
    /// </summary>
    internal class RuleDA : IRuleDA
    {
        private bool m_Disposed;

        /// <summary>
        /// Gets the Rule Id
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// Gets the parent Data Access Object Id
        /// </summary>
        public string ParentId { get; private set; }

        /// <summary>
        /// Gets the Rule Name
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Rule Attributes
        /// </summary>
        public Dictionary<string, string> Attributes { get; private set; }

        /// <summary>
        /// Gets the list of AdditionalProperty DAL
        /// </summary>
        public List<IAdditionalPropertyDA> AdditionalProperties { get; private set; }

        /// <summary>
        /// Gets the last time from the last check for modification out of the file
        /// </summary>
        public string ModifiedTime { get; private set; }

        /// <summary>
        /// RuleDA Ctor required for deserialization
        /// </summary>
        /// <param name="id"></param>
        /// <param name="modifiedTime"></param>
        internal RuleDA(string id, string modifiedTime)
        {
            // Whitespace-only ids are rejected as well as null or empty ones, and all of them
            // raise ArgumentNullException.
            if (string.IsNullOrEmpty(id?.Trim()))
            {
                throw new ArgumentNullException(nameof(id));
            }

            this.Id = id;
            this.ModifiedTime = modifiedTime;
            Attributes = new Dictionary<string, string>();
            this.AdditionalProperties = new List<IAdditionalPropertyDA>();
            AdditionalProperties = new List<IAdditionalPropertyDA>();
        }

        /// <summary>
        /// Set the parent id
        /// </summary>
        /// <param name="id"></param>
        internal void SetParentId(string id)
        {
            if (string.IsNullOrEmpty(id?.Trim()))
            {
                throw new ArgumentNullException(nameof(id));
            }

            this.ParentId = id;
        }

        /// <summary>
        /// Add rule attibute
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="value"></param>
        internal void AddRuleAttribute(string propertyName, string value)
        {
            this.SetAttribute(propertyName, value);
        }

        /// <summary>
        /// Update EventContext sensitive Attributes.
        /// </summary>
        /// <param name="ruleAttributesToUpdate"></param>
        /// <param name="ruleAttributesToDelete"></param>
        /// <param name="context"></param>
        /// <exception cref="ArgumentNullException"></exception>
        internal void UpdateRuleAttribute(List<RuleAttribute> ruleAttributesToUpdate, string[] ruleAttributesToDelete, EventContext context)
        {
            if (ruleAttributesToUpdate == null)
            {
                throw new ArgumentNullException(nameof(ruleAttributesToUpdate));
            }

            // Deletions run before updates, so a name that appears in both lists ends up set, not
            // removed.
            if (ruleAttributesToDelete != null)
            {
                foreach (string attributeName in ruleAttributesToDelete)
                {
                    this.Attributes.Remove(attributeName);
                }
            }

            foreach (RuleAttribute ruleAttribute in ruleAttributesToUpdate)
            {
                this.SetAttribute(ruleAttribute.AttributeName, ruleAttribute.AttributeValue);
            }

            // The event lists only the updated names; deleted names are not reported, and the
            // event is raised even when the update list is empty.
            this.OnPropertyChanged(ruleAttributesToUpdate.Select(x => x.AttributeName).ToList(), context);
        }

        /// <summary>
        /// Updates the attribute and element on undo
        /// </summary>
        /// <param name="ruleDaInCache">The rule da in cache</param>
        /// <param name="updatedRuleInCore">The updated rule in core</param>
        internal void UpdateAttributeOnRuleTypeChange(RuleDA ruleDaInCache, RuleDA updatedRuleInCore)
        {
            // This is a copy, so the cached rule and the core rule each keep their own
            // dictionary.
            ruleDaInCache.Attributes = new Dictionary<string, string>(updatedRuleInCore.Attributes);
            List<RuleAttribute> ruleAttributes = new List<RuleAttribute>();

            // Each pair is applied again through SetAttribute, so a "Name" key updates the Name
            // property, and PropertyChanged is raised with the Undo context.
            foreach (KeyValuePair<string, string> item in updatedRuleInCore.Attributes)
            {
                string attributeName = item.Key;
                string attributeValue = item.Value;
                RuleAttribute ruleAttribute = new RuleAttribute { AttributeName = attributeName, AttributeValue = attributeValue };
                ruleAttributes.Add(ruleAttribute);
            }

            this.UpdateRuleAttribute(ruleAttributes, null, EventContext.UndoAction);
        }

        /// <summary>
        /// Updates the attribute and element on undo
        /// </summary>
        /// <param name="ruleDaInCache">The rule da in cache</param>
        /// <param name="updatedRuleInCore">The updated rule in core</param>
        internal void UpdateAttributeOnRuleNameChange(RuleDA ruleDaInCache, RuleDA updatedRuleInCore, RulesetDA ruleset)
        {
            var ruleXml = ConvertUtility.CreateRuleElementFromRuleDa(ruleDaInCache);
            // Deletions are not applied: null is passed as the delete list, so only the returned
            // attributes are written.
            var attributes = ConvertUtility.UpdateRuleAttribute(ruleset, "Name", ruleDaInCache.Name, updatedRuleInCore.Name, ruleXml, out string[] AttributesToDelete).RuleAttributes;
            this.UpdateRuleAttribute(attributes, null, EventContext.UndoAction);
        }

        /// <summary>
        /// Updates the attribute and element on rule Attribute Modified
        /// </summary>
        /// <param name="ruleDaInCache">The rule da in cache</param>
        /// <param name="updatedRuleInCore">The updated rule in core</param>
        internal void UpdateAttributeOnRuleAttributeModified(RuleDA ruleDaInCache, RuleDA updatedRuleInCore)
        {
            string[] ruleAttributesToDelete = Array.Empty<string>();
            List<RuleAttribute> ruleAttributes = new List<RuleAttribute>();
            
            // A key in the core rule that is missing from the cached rule counts as a changed
            // value.
            foreach (var key in updatedRuleInCore.Attributes)
            {
                // Null values are compared without throwing.
                if (!ruleDaInCache.Attributes.TryGetValue(key.Key, out string cachedValue) || !string.Equals(cachedValue, key.Value))
                {
                    string attributeName = key.Key;
                    string attributeValue = key.Value;
                    RuleAttribute ruleAttribute = new RuleAttribute() { AttributeName = attributeName, AttributeValue = attributeValue };
                    ruleAttributes.Add(ruleAttribute);
                }
            }

            // No PropertyChanged event is raised when no value differs.
            if (ruleAttributes.Any())
            {
                this.UpdateRuleAttribute(ruleAttributes, ruleAttributesToDelete, EventContext.UndoAction);
            }            
        }

        /// <summary>
        /// Add additional property
        /// </summary>
        /// <param name="additionalPropertyDa">additional Property Data access object</param>
        /// <exception cref="ArgumentNullException"></exception>
        internal void AddAdditionalProperty(IAdditionalPropertyDA additionalPropertyDa)
        {
            if (additionalPropertyDa == null)
            {
                throw new ArgumentNullException(nameof(additionalPropertyDa));
            }

            (additionalPropertyDa as AdditionalPropertyDA)?.SetParentId(this.Id);
            // No duplicate check is made here; the Id filter in
            // UpdateRuleByAddingAdditionalProperties is what keeps Ids unique.
            this.AdditionalProperties.Add(additionalPropertyDa);
        }

        /// <summary>
        /// Updates by adding additionalproperty
        /// </summary>
        /// <param name="newAdditionalPropertiesTobeAdded">Additional Additional Properties</param>
        /// <param name="eventContext">Event context</param>
        internal void UpdateRuleByAddingAdditionalProperties(IList<IAdditionalPropertyDA> newAdditionalPropertiesTobeAdded, EventContext eventContext)
        {
            // The query is lazy and reads AdditionalProperties again for each candidate. An Id
            // repeated in the input is therefore added only once: with input [A, A] and A absent,
            // the first A is added and the second is skipped.
            var additionalpropertiesToBeAdded = newAdditionalPropertiesTobeAdded.Where(x => !AdditionalProperties.Select(y => y.Id).Contains(x.Id));
            foreach (IAdditionalPropertyDA additionalPropertydaToBeAdded in additionalpropertiesToBeAdded)
            {
                this.AddAdditionalProperty(additionalPropertydaToBeAdded);
            }

            // The event carries every requested Id, including those skipped because they were
            // already present.
            this.AdditionalPropertyAddedEventHandler?.Invoke(this, new ChildrenAddedEventArgs(newAdditionalPropertiesTobeAdded.Select(x => x.Id).ToList(), eventContext));
        }

        /// <summary>
        /// Updates by deleting additionalproperty
        /// </summary>
        /// <param name="additionalPropertyIdsToBeRemoved">List of additionalpropertyId's</param>
        /// <param name="eventContext">Event context</param>
        internal void UpdateRuleByRemovingAdditionalProperty(List<string> additionalPropertyIdsToBeRemoved, EventContext eventContext)
        {
            // ToList takes a snapshot so that items can be removed from AdditionalProperties
            // inside the loop.
            foreach (var additionalProperty in this.AdditionalProperties.Where(x => additionalPropertyIdsToBeRemoved.Contains(x.Id)).ToList())
            {
                this.AdditionalProperties.Remove(additionalProperty);
            }

            // The event carries every requested Id, including those that were not found.
            this.AdditionalPropertyDeletedEventHandler?.Invoke(this, new ChildrenRemovedEventArgs(additionalPropertyIdsToBeRemoved, eventContext));
        }

        /// <summary>
        /// Updates the cache rule according to the core rule according to the additional properties
        /// </summary>
        /// <param name="modifiedRuleFromCore">The rule from core</param>
        internal void ProcessAdditionalPropertiesOnUndoRedo(IRuleDA modifiedRuleFromCore, string cacheName)
        {
            var additionalPropertyIdsInCore = modifiedRuleFromCore.AdditionalProperties.Select(x => x.Id).ToList();
            var additionalPropertyIdsInCache = this.AdditionalProperties.Select(x => x.Id).ToList();

            // Find the additional properties present in both core and cache
            var commonIds = additionalPropertyIdsInCore.Intersect(additionalPropertyIdsInCache).ToList();
            var commonAdditionalPropertiesInModifiedRuleFromCore = modifiedRuleFromCore.AdditionalProperties.Where(x => commonIds.Contains(x.Id)).ToList();

            // Update the Add Additional Property attributes on undo
            this.UpdateAdditionalPropertiesAttributesOnUndo(commonAdditionalPropertiesInModifiedRuleFromCore);

            // Remove the additional property from the lists
            foreach (string id in commonIds)
            {
                // List.Remove drops only the first occurrence, so an Id listed twice stays in the
                // lists once.
                additionalPropertyIdsInCore.Remove(id);
                additionalPropertyIdsInCache.Remove(id);
            }

            var additionalPropertiesToBeAdded = modifiedRuleFromCore.AdditionalProperties.Where(x => additionalPropertyIdsInCore.Contains(x.Id)).ToList();

            if (additionalPropertiesToBeAdded.Any())
            {
                this.UpdateRuleByAddingAdditionalProperties(additionalPropertiesToBeAdded, EventContext.UndoAction);
            }

            // This is evaluated after the additions, but added Ids come only from the core side,
            // so they never match the cache-only Ids.
            var additionalPropertiesToBeRemoved = this.AdditionalProperties.Where(x => additionalPropertyIdsInCache.Contains(x.Id)).ToList();
            this.DeleteAdditionalPropertyOnUndo(additionalPropertiesToBeRemoved);

            int count = modifiedRuleFromCore.AdditionalProperties.Count;

            // ParentId must already be set, because it is the key into the ruleset cache.
            var rulesetFromCache = CacheProvider.Instance.GetCache<IRulesetDA>(cacheName)[this.ParentId];
            // Both this instance and the rule stored in the cached ruleset must end with the core
            // count, since the cached ruleset may hold a different RuleDA instance for the same
            // Id.
            if (this.AdditionalProperties.Count != count || rulesetFromCache.Rules.Find(rule => rule.Id == this.Id).AdditionalProperties.Count != count)
            {
                throw new InvalidDataException("Data mismatch in cache and persistence");
            }
        }

        /// <summary>
        /// Gets the rule XML element
        /// </summary>
        /// <returns>XML element</returns>
        internal XElement GetRuleXElement()
        {
            return ConvertUtility.CreateRuleElementFromRuleDa(this);
        }

        /// <summary>
        /// Deletes the additional properties on undo
        /// </summary>
        /// <param name="additionalPropertiesInCacheToBeRemoved">The additional properties in cache to be removed</param>
        private void DeleteAdditionalPropertyOnUndo(ICollection<IAdditionalPropertyDA> additionalPropertiesInCacheToBeRemoved)
        {
            if (!additionalPropertiesInCacheToBeRemoved.Any())
            {
                return;
            }

            var additionalPropertyIdsToBeRemoved = additionalPropertiesInCacheToBeRemoved.Select(x => x.Id).ToList();
            this.UpdateRuleByRemovingAdditionalProperty(additionalPropertyIdsToBeRemoved, EventContext.UndoAction);
        }

        /// <summary>
        /// Updates the attributes and elements of Additional Propertoes on undo
        /// </summary>
        /// <param name="modifiedAdditionalPropertiesFromCore">The modified Additional Propertoes</param>
        private void UpdateAdditionalPropertiesAttributesOnUndo(IList<IAdditionalPropertyDA> modifiedAdditionalPropertiesFromCore)
        {
            if (!modifiedAdditionalPropertiesFromCore.Any())
            {
                return;
            }

            foreach (var modifiedAdditionalPropertyFromCore in modifiedAdditionalPropertiesFromCore)
            {
                // The as-cast gives null for a matching item that is not an AdditionalPropertyDA,
                // and that also leads to the exception below.
                AdditionalPropertyDA additionalPropertyTobeModified = this.AdditionalProperties.Find(filter => filter.Id == modifiedAdditionalPropertyFromCore.Id) as AdditionalPropertyDA;

                if (additionalPropertyTobeModified == null)
                {
                    throw new InvalidOperationException("AdditionalPropertyInCache cannot be null");
                }

                additionalPropertyTobeModified.UpdateAttributeAndElementOnUndo(modifiedAdditionalPropertyFromCore);
            }
        }

        /// <summary>
        /// Set the attribute value for the given Propety Name
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="propertyValue"></param>
        /// <exception cref="ArgumentNullException"></exception>
        private void SetAttribute(string propertyName, string propertyValue)
        {
            // Whitespace-only names are rejected as well as null or empty ones.
            if (string.IsNullOrEmpty(propertyName?.Trim()))
            {
                throw new ArgumentNullException(nameof(propertyName));
            }

            // "Name" is matched case-sensitively and is never stored in Attributes; it lives only
            // in the Name property.
            if (propertyName == "Name")
            {
                this.Name = propertyValue;
                return;
            }

            if (this.Attributes.ContainsKey(propertyName))
            {
                this.Attributes[propertyName] = propertyValue;
            }
            else
            {
                this.Attributes.Add(propertyName, propertyValue);
            }
        }

        #region Events

        /// <summary>
        /// Fires when the property is changed.
        /// </summary>
        public event TestsuitePropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Fires when the AdditionalProperty is deleted from the rule.
        /// </summary>
        public event ChildrenRemovedEventHandler AdditionalPropertyDeletedEventHandler;

        /// <summary>
        /// Fires when the AdditionalProperty is added in the rule.
        /// </summary>
        public event ChildrenAddedEventHandler AdditionalPropertyAddedEventHandler;

        /// <summary>
        /// Fires the event for Property change
        /// </summary>
        /// <param name="modifiedAttributes">Modified Attributes</param>
        /// <param name="context">Context of the Event</param>
        protected void OnPropertyChanged(List<string> modifiedAttributes, EventContext context)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(modifiedAttributes, context));
        }

        #endregion  Events

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// On dispose method of the object
        /// </summary>
        /// <param name="disposing">Whether disposing</param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing once the object is marked disposed.
            if (this.m_Disposed)
            {
                return;
            }

            this.Id = null;
            this.ParentId = null;
            this.Name = null;
            // After disposal, Attributes is empty but still non-null; AdditionalProperties and the
            // event subscribers are left unchanged.
            this.Attributes.Clear();

            this.m_Disposed = true;
        }
    }
}
