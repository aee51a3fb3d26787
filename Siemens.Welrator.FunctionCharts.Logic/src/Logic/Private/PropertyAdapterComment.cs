using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.AdvancedServices;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Provides access to the comment of a specific domain object in a certain language.
    /// </summary>
    internal sealed class PropertyAdapterComment : PropertyAdapterDomain, IMultilingualTextAccess
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">The name of the property.</param>
        /// <param name="domainObject">The domain object of which the comment is read.</param>
        /// <param name="culture">The language of the comment. It can be null to indicate the editing language.</param>
        /// <param name="undoTextId">The ID of the undo text to be used when setting the comment.</param>
        public PropertyAdapterComment(string name, IDomainObject domainObject, CultureInfo culture = null, string undoTextId = null)
            : base(name, domainObject, DomainObjectIds.Common.Attributes.CommentDictionary, typeof(string), undoTextId)
        {
            // A null culture makes the adapter follow the editing language, both for reading and
            // through the culture change event.
            m_Culture = culture;
        }

        /// <summary>
        /// Gets the value of the property.
        /// </summary>
        public override object PropertyValue
        {
            get
            {
                // A missing comment attribute, or a null text for the culture, is shown as an
                // empty string.
                MultilingualValue value = (MultilingualValue)m_DomainObject.GetAttribute(DomainObjectIds.Common.Attributes.CommentDictionary);
                return value?[GetCulture()] ?? string.Empty;
            }
        }

        /// <summary>
        /// Sets the value of the property.
        /// </summary>
        /// <param name="value">The new value</param>
        public override void SetValueWithoutCommand(object value)
        {
            // The complete multilingual value is written, not the raw string. Texts for other
            // cultures come from the existing attribute, and only the current culture's text is
            // set.
            IEsResult result = GetNewValue(value, out var comments);
            if (!result.IsOK)
            {
                throw EsResultHelper.NewSetPropertyException(PropertyName, value, WorkingContext, result);
            }
            base.SetValueWithoutCommand(comments);
        }

        /// <summary>
        ///     Validates whether the new value is valid.
        /// </summary>
        /// <param name="inputValue">
        ///     The new value.
        /// </param>
        /// <param name="typeContext">
        ///     ITypeDescriptorContext instance that provides the information about the caller's context for the data binding.
        /// </param>
        /// <param name="cultureInfo">
        ///     A culture that is used by the data binding
        /// </param>
        /// <param name="errorInfo">
        ///     The error that was catched during the validation process.
        /// </param>
        /// <returns>
        ///     Returns true, if the value is valid;
        ///     otherwise, returns false.
        /// </returns>
        public override bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
        {
            IEsResult result = GetNewValue(inputValue, out var comments);
            // The same conversion runs here, so the base validates the complete multilingual value
            // rather than the input string.
            return !result.IsOK ? ApplyValidationResult(result, errorInfo) : base.ValidateValue(comments, typeContext, cultureInfo, errorInfo);
        }

        /// <summary>
        /// Gets the service with serviceType
        /// </summary>
        /// <param name="serviceType">Type of service</param>
        /// <returns>The requested service or null</returns>
        public override object GetService(Type serviceType)
        {
            // Lets callers reach the texts of all languages through IMultilingualTextAccess.
            if (serviceType == typeof(IMultilingualTextAccess))
            {
                return this;
            }
            return base.GetService(serviceType);
        }


        /// <summary>
        /// Overrides PropertyAdapterBase.EnableEvent().
        /// </summary>
        protected override void EnableEvent()
        {
            base.EnableEvent();
            // Only an adapter without a fixed culture follows the editing language, and the
            // configuration switch can turn this off. DisableEvent checks the same condition so
            // that removal matches subscription.
            if (m_Culture == null && !Configuration.DisableEditingCultureEvents)
            {
                ICultureManagerReadEvents cultureManager = GetCultureManagerReadEvents();
                if (cultureManager != null)
                {
                    cultureManager.EditingCultureChangedEvent += CultureManager_EditingCultureChangedEvent;
                }
            }
        }

        /// <summary>
        /// Overrides PropertyAdapterBase.DisableEvent().
        /// </summary>
        protected override void DisableEvent()
        {
            if (m_Culture == null && !Configuration.DisableEditingCultureEvents)
            {
                ICultureManagerReadEvents cultureManager = GetCultureManagerReadEvents();
                if (cultureManager != null)
                {
                    cultureManager.EditingCultureChangedEvent -= CultureManager_EditingCultureChangedEvent;
                }
            }
            base.DisableEvent();
        }

        /// <summary>
        /// Gets a dictionary containing all comments for all cultures.
        /// </summary>
        IDictionary<CultureInfo, string> IMultilingualTextAccess.GetTexts()
        {
            // Returns null when no comment has been set yet.
            return (MultilingualValue)m_DomainObject.GetAttribute(DomainObjectIds.Common.Attributes.CommentDictionary);
        }

        /// <summary>
        /// Gets the culture of the comment.
        /// </summary>
        private CultureInfo GetCulture()
        {
            // A fixed culture wins; otherwise the object's default language is used.
            return m_Culture ?? DomainHelper.GetDefaultLanguage(m_DomainObject);
        }

        /// <summary>
        /// Gets the value to assign to the comment.
        /// </summary>
        /// <param name="value">The value being assigned to the property.</param>
        /// <param name="comments">The existing comments.</param>
        private IEsResult GetNewValue(object value, out MultilingualValue comments)
        {
            // When no comment exists yet, a new empty value bound to the object's target is
            // created, so the first comment can be set.
            comments = (MultilingualValue)m_DomainObject.GetAttribute(DomainObjectIds.Common.Attributes.CommentDictionary) ?? new MultilingualValue(Tools.GetTarget(m_DomainObject, false));
            string text = value as string;
            // A null value is passed on as a null text; any value that is not a string is rejected
            // with OperationNotSupported.
            if (text == null && value != null)
            {
                return EsResult.OperationNotSupported;
            }

            return comments.ValidateAndSet(GetCulture(), text);
        }

        private ICultureManagerReadEvents GetCultureManagerReadEvents()
        {
            ICoreObject coreObject = ((IDomainObjectInternal)m_DomainObject).GetContextCoreObject();
            // Without a context core object a null root is passed, and callers check the returned
            // service for null.
            return Tools.GetService<ICultureManagerReadEvents>(coreObject?.Context.EnvironmentRootObject);
        }

        /// <summary>
        /// Called when the current working culture has changed.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event argument.</param>
        private void CultureManager_EditingCultureChangedEvent(object sender, EventArgs e)
        {
            // The displayed language has changed, so the value is reported as changed even though
            // no text was edited.
            OnPropertyChanged(false);
        }

        private readonly CultureInfo m_Culture;
    }
}
