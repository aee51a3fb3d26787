/*
 * Domain-level view of a rule backed by a rule data-access object, mirroring its name, attributes
 * and child additional properties. The constructor copies the identity fields, takes a snapshot of
 * the attributes, subscribes to the data-access object's change, add and remove events, and wraps
 * each existing child in an AdditionalPropertyDO. Every handler first updates local state from the
 * sender, then re-raises the matching event with this object as sender and the incoming context. A
 * change of the rule Type also drops the attributes tied to the previous type, as listed by
 * GetAttributeDependency.
 */
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Internal;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic
{

    public class RuleDO : IRuleDO
    {
        public string Id { get; private set; }

        public string ParentId { get; private set; }

        public string Name { get; private set; }

        public Dictionary<string, string> Attributes { get; private set; }

        public List<IAdditionalPropertyDO> AdditionalProperties { get; }

        internal IRuleDA RuleDa { get; }

        internal RuleDO(IRuleDA daRule)
        {
            RuleDa = daRule;
            ParentId = daRule.ParentId;
            Id = daRule.Id;
            Name = daRule.Name;
            Attributes = daRule.Attributes.ToDictionary(x => x.Key, x => x.Value);
            AdditionalProperties = new List<IAdditionalPropertyDO>();
            RuleDa.PropertyChanged += RuleDataAccess_PropertyChanged;
            RuleDa.AdditionalPropertyDeletedEventHandler += OnAdditionalPropertyDeleted;
            RuleDa.AdditionalPropertyAddedEventHandler += OnAdditionalPropertyAdded;
            // Existing children are wrapped after the add and remove handlers are attached; later
            // additions reach the list only through OnAdditionalPropertyAdded.
            foreach (var prop in RuleDa.AdditionalProperties)
            {
                AdditionalProperties.Add(new AdditionalPropertyDO(prop));
            }
            
        }

        private void OnAdditionalPropertyAdded(object sender, ChildrenAddedEventArgs e)
        {
            
            // Only children whose Id appears in AddedChildren are wrapped; an id that the sender's
            // collection does not contain is skipped, yet the full id list is still forwarded
            // unchanged.
            foreach (
                IAdditionalPropertyDA AdditionalProperty in ((IRuleDA)sender).AdditionalProperties.Where(x => e.AddedChildren.Contains(x.Id)).ToList())
            {
                var additionalProperty = new AdditionalPropertyDO(AdditionalProperty);
                AdditionalProperties.Add(additionalProperty);
            }
            AdditionalPropertyAddedEventHandler?.Invoke(this, new ChildrenAddedEventArgs(e.AddedChildren, e.Context));
        }
        private void OnAdditionalPropertyDeleted(object sender, ChildrenRemovedEventArgs e)
        {

            // ToList takes a snapshot first, because removing from AdditionalProperties while the
            // Where query is still enumerating it would throw.
            foreach (IAdditionalPropertyDO AdditionalProperty in AdditionalProperties.Where(x => e.RemovedChildren.Contains(x.Id)).ToList())
            {
                AdditionalProperties.Remove(AdditionalProperty);
            }
            AdditionalPropertyDeletedEventHandler?.Invoke(this, new ChildrenRemovedEventArgs(e.RemovedChildren, e.Context));
        }

        private void RuleDataAccess_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IRuleDA ruleDa = (IRuleDA)sender;

            // This must run before the update loop, because Attributes["Type"] still holds the old
            // type here. For example, a change away from CasingRule removes Target, Casing and
            // ViolationCondition before the new Type is stored. A removed key comes back only if
            // it is also in ModifiedAttributes. The lookup expects a Type attribute to be cached.
            if (e.ModifiedAttributes.Contains("Type"))
            {
                foreach (var attributeKey in GetAttributeDependency(Attributes["Type"]))
                {
                    Attributes.Remove(attributeKey);
                }
            }


            foreach (string modifiedAttribute in e.ModifiedAttributes)
            {                    
                // Name is held as a property rather than in Attributes, so it is read from
                // ruleDa.Name; every other key is copied from ruleDa.Attributes.
                if ("Name" == modifiedAttribute)
                {
                    Name = ruleDa.Name;
                }
                else
                {
                    UpdateAttributeInformation(modifiedAttribute, ruleDa.Attributes[modifiedAttribute]);
                }
            }
            OnPropertyChanged(e.ModifiedAttributes, e.Context);
        }

        internal void UpdateAttributeInformation(string key, string value)
        {
            if (Attributes == null)
            {
                Attributes = new Dictionary<string, string>();
            }
            if (Attributes.ContainsKey(key))
            {
                Attributes[key] = value;
            }
            else
            {
                Attributes.Add(key, value);
            }
        }

        public event TestsuitePropertyChangedEventHandler PropertyChanged;
        public event ChildrenRemovedEventHandler AdditionalPropertyDeletedEventHandler;
        public event ChildrenAddedEventHandler AdditionalPropertyAddedEventHandler;

        protected virtual void OnPropertyChanged(List<string> modifiedAttributes, EventContext context)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(modifiedAttributes, context));
        }

        /// <summary>
        /// Maps a rule type to the attribute keys that belong to it; any other value, including
        /// null, matches no case and gives an empty array, so nothing is removed.
        /// </summary>
        internal string[] GetAttributeDependency(string oldRuleType)
        {
            var attributes = new string[0];
            switch (oldRuleType)
            {
                case "NameLengthRule":
                    attributes = new[] { "Target", "ViolationCondition", "Value" };
                    break;
                case "PrefixSuffixRule":
                    attributes = new[] { "Target", "Context", "ViolationCondition", "Value" };
                    break;
                case "CasingRule":
                    attributes = new[] { "Target", "Casing", "ViolationCondition" };
                    break;
                case "NameContainsRule":
                    attributes = new[] { "Target", "ViolationCondition", "Value" };
                    break;
                case "MetaDataRule":
                    attributes = new[] { "Property", "Target", "ViolationCondition", "Value" };
                    break;
            }
            return attributes;
        }
        /// <summary>
        /// Detaches the three handlers from the data-access object's events.
        /// </summary>
        ~RuleDO()
        {
            RuleDa.PropertyChanged -= RuleDataAccess_PropertyChanged;
            RuleDa.AdditionalPropertyDeletedEventHandler -= OnAdditionalPropertyDeleted;
            RuleDa.AdditionalPropertyAddedEventHandler -= OnAdditionalPropertyAdded;
        }
    }
}
