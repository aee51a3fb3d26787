using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Internal;

namespace Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess
{
    /// <summary>
    /// An extra property with its ID, parent ID and a name-to-value attribute map. Attribute
    /// updates raise PropertyChanged with the names passed.
    /// </summary>
    public class AdditionalPropertyDA : IAdditionalPropertyDA
    {
        #region IAdditionalPropertyDA

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public string Id { get; private set; }

        /// <summary>
        /// Gets the identifier of parent object
        /// </summary>
        /// <value>The parent identifier.</value>
        public string ParentId { get; private set; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the attributes.
        /// </summary>
        /// <value>The attributes.</value>
        public Dictionary<string, string> Attributes { get; private set; }

        /// <summary>
        /// Gets the last modified time.
        /// </summary>
        /// <value>The time of last modification.</value>
        public string ModifiedTime { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdditionalPropertyDA"/> class.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="modifiedTime">The last modified time.</param>
        public AdditionalPropertyDA(string id, string modifiedTime)
        {
            // Whitespace-only IDs are rejected here, while SetParentId accepts them. ModifiedTime
            // is not checked and may be null.
            if(string.IsNullOrEmpty(id?.Trim()))
            {
                //// Exception if argument is null.
                throw new ArgumentNullException("id");
            }
            this.Id = id;
            this.ModifiedTime = modifiedTime;
            this.Attributes = new Dictionary<string, string>();
        }

        /// <summary>
        /// Sets the identifier of the parent object.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <exception cref="System.ArgumentNullException">id</exception>
        internal void SetParentId(string id)
        {
            // Only null and empty are rejected; a whitespace ID is stored.
            if(string.IsNullOrEmpty(id))
            {
                //// Exception if argument is null.
                throw new ArgumentNullException("id");
            }
            this.ParentId = id;
        }

        /// <summary>
        /// Adds the additional property attribute.
        /// </summary>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <param name="attributeValue">The attribute value.</param>
        internal void AddAdditionalPropertyAttribute(string attributeName, string attributeValue)
        {
            // Unlike the update method, adding raises no PropertyChanged; an existing name is
            // overwritten.
            this.SetAttribute(attributeName, attributeValue);
        }

        /// <summary>
        /// Updates the additional property attributes.
        /// </summary>
        /// <param name="additionalPropertyAttributesToUpdate">The additional property attributes to update.</param>
        /// <param name="context">The <see cref="EventContext" />.</param>
        /// <exception cref="System.ArgumentNullException">additionalPropertyAttributesToUpdate</exception>
        internal void UpdateAdditionalPropertyAttribute(ICollection<AdditionalPropertyAttribute> additionalPropertyAttributesToUpdate, EventContext context)
        {
            if(additionalPropertyAttributesToUpdate == null)
            {
                //// Exception if argument is null.
                throw new ArgumentNullException("additionalPropertyAttributesToUpdate");
            }
            // Items are applied in order, so a repeated name keeps its last value. The event lists
            // every name passed, changed or not, and is raised even for an empty collection.
            foreach(AdditionalPropertyAttribute additionalPropertyAttribute in additionalPropertyAttributesToUpdate)
            {
                this.SetAttribute(additionalPropertyAttribute.AttributeName, additionalPropertyAttribute.AttributeValue);
            }
            ////Notify the changes as it is updated
            this.OnPropertyChanged(additionalPropertyAttributesToUpdate.
                Select(x => x.AttributeName).ToList(), context);
        }

        /// <summary>
        /// Updates the common attribute and element on undo.
        /// </summary>
        /// <param name="modifiedAdditionalPropertyFromCore">The modified AdditionalProperty from core.</param>
        internal void UpdateAttributeAndElementOnUndo(IAdditionalPropertyDA modifiedAdditionalPropertyFromCore)
        {
            // Only attributes whose value differs from the core object are collected, yet
            // PropertyChanged is raised even if none differ. Example: here A=1, B=2, and in core
            // A=1, B=3, so only B is set and the event lists B. A key of the core object that is
            // missing here is added. Keys present only here are left as they are.
            List<AdditionalPropertyAttribute> additionalPropertyAttribute = new List<AdditionalPropertyAttribute>();
            foreach(KeyValuePair<string, string> keyValuePair in modifiedAdditionalPropertyFromCore.Attributes)
            {
                if (!this.Attributes.TryGetValue(keyValuePair.Key, out string currentValue) || !string.Equals(currentValue, keyValuePair.Value))
                {
                    string key = keyValuePair.Key;
                    string value = keyValuePair.Value;
                    additionalPropertyAttribute.Add(new AdditionalPropertyAttribute { AttributeName = key,
                                                    AttributeValue = value});
                }
            }
            this.UpdateAdditionalPropertyAttribute(additionalPropertyAttribute, EventContext.UndoAction);
        }
        #endregion IAdditionalPropertyDA
        
        #region Private Methods

        /// <summary>
        /// Sets the attribute.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="propertyValue">The property value.</param>
        /// <exception cref="ArgumentNullException">propertyName</exception>
        private void SetAttribute(string propertyName, string propertyValue)
        {
            // Whitespace-only names are rejected; the value may be null.
            if(string.IsNullOrEmpty(propertyName?.Trim()))
            {
                ////Exception if argument is null.
                throw new ArgumentNullException("propertyName");
            }
            bool isExists = this.Attributes.ContainsKey(propertyName);
            if(isExists)
            {
                //// if key is found rewrite the value with latest.
                this.Attributes[propertyName] = propertyValue;
                return;
            }
            this.Attributes.Add(propertyName, propertyValue);
        }
        #endregion Private Methods

        #region IDataAccess

        /// <summary>
        /// Occurs when [property changed].
        /// </summary>
        public event TestsuitePropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="modifiedAttributes">The modified attributes.</param>
        /// <param name="context">The <see cref="EventContext" />.</param>
        protected void OnPropertyChanged(List<string> modifiedAttributes, EventContext context)
        {
            this.PropertyChanged?.
                Invoke(this, new Testsuite.Common.Entity.PropertyChangedEventArgs(modifiedAttributes, context));
        }
        #endregion IDataAccess

        #region IDisposable Support

        /// <summary>
        /// To detect redundant calls
        /// </summary>
        private bool m_Disposed = false;

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged
        /// resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if(this.m_Disposed)
            {
                return;
            }
            // After disposal the identifiers are null and Attributes is an empty map, not null.
            this.Id = null;
            this.ParentId = null;
            this.Name = null;
            this.Attributes.Clear();
            this.m_Disposed = true;
        }
        #endregion IDisposable Support
    }
}
