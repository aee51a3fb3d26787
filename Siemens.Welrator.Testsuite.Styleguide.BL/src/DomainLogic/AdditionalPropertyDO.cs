/*
 * Wraps an additional-property data-access object as a domain object and keeps a private copy of
 * its attributes in step with it. The constructor copies the identity fields, takes a snapshot of
 * the attribute dictionary and subscribes to the data-access object's change event. On each
 * change, the handler copies the modified values into the snapshot. It then re-raises the event
 * with this object as sender, so listeners already see the updated attributes.
 */
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Internal;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic
{
    internal class AdditionalPropertyDO : IAdditionalPropertyDO
    {
        public string Id { get; }

        public string ParentId { get; }

        public string Name { get; }

        public Dictionary<string, string> Attributes { get; set; }

        internal IAdditionalPropertyDA AdditionalPropertyDa { get; }

        public AdditionalPropertyDO(IAdditionalPropertyDA additionalPropertyDa)
        {
            AdditionalPropertyDa = additionalPropertyDa;
            Id = additionalPropertyDa.Id;
            ParentId = additionalPropertyDa.ParentId;
            Name = additionalPropertyDa.Name;
            // ToDictionary builds a separate dictionary, so later edits on the data-access side
            // reach this copy only through the change handler.
            Attributes = additionalPropertyDa.Attributes.ToDictionary(x => x.Key, x => x.Value);
            additionalPropertyDa.PropertyChanged += AdditionalPropertyDa_PropertyChanged;
        }

        private void AdditionalPropertyDa_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var additionalProperty = (IAdditionalPropertyDA)sender;
            foreach (var modifiedAttribute in e.ModifiedAttributes)
            {
                // Each new value is read by key from the sender's attributes, and the local copy
                // is updated before listeners are notified below.
                UpdateAttributeInformation(modifiedAttribute, additionalProperty.Attributes[modifiedAttribute]);
            }
            OnPropertyChanged(e.ModifiedAttributes, e.Context);
        }

        internal void UpdateAttributeInformation(string key, string value)
        {
            // Attributes has a public setter and may have been set to null, in which case an empty
            // dictionary is created; keys are only added or overwritten, never removed here.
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

        protected virtual void OnPropertyChanged(List<string> modifiedAttributes, EventContext context)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(modifiedAttributes, context));
        }

        ~AdditionalPropertyDO()
        {
            AdditionalPropertyDa.PropertyChanged -= AdditionalPropertyDa_PropertyChanged;
        }
    }
}
