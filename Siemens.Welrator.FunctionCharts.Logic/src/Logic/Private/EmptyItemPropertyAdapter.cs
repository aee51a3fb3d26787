/*
 * Turns a text value typed into a placeholder item of an interface item collection into a newly
 * created IO variable. ValidateValue and SetValueWithoutCommand both build creation parameters
 * through CreateIOVariableParams from the item's position in its collection. Validation only asks
 * the collection's parent whether the child could be created. Setting creates the child, binds it
 * to the item, and appends a new item when the filled one was last. The adapter also acts as its
 * own prompt text provider, so a grid can show an add-row prompt.
 */
using Siemens.Automation.Basics.DataBinding;
using System;
using System.Globalization;
using Siemens.Automation.Basics;
using System.ComponentModel;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.TrendWatchModel;
using Siemens.Welrator.FunctionCharts.Logic.Resources;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{

	using Private;

    internal sealed class EmptyItemPropertyAdapter : PropertyAdapterBase, IPromptTextServiceProvider
    {
        /// <summary>
        /// The placeholder item whose collection, and that collection's parent, receive the new IO
        /// variable.
        /// </summary>
        private readonly InterfaceItem m_Item;
        private readonly TypeConverter m_TypeConverter;
        private readonly bool m_ReadOnly;
        private readonly bool m_Prompt;

        public EmptyItemPropertyAdapter(string name, Type type, InterfaceItem item, TypeConverter typeConverter, bool readOnly, bool prompt)
            : base(name, type)
        {
            m_Item = item;
            m_TypeConverter = typeConverter;
            m_ReadOnly = readOnly;
            m_Prompt = prompt;
        }

        #region Overrides of PropertyAdapterBase

        /// <summary>
        /// Gets a service.
        /// </summary>
        /// <param name="serviceType">Type of the service.</param>
        /// <returns>obejct which represents the service, null in case the service could not be provided.</returns>
        public override object GetService(Type serviceType)
        {
            // Only the prompt text service is answered here; every other request falls through to
            // the base class.
            if (serviceType == typeof(IPromptTextServiceProvider))
            {
                return this;
            }

            return base.GetService(serviceType);
        }

        /// <summary>
        /// The object owning the data source.
        /// </summary>
        /// <value></value>
        public override object PropertyOwner
        {
            get { return m_Item; }
        }

        /// <summary>
        /// Sets the given value.
        /// </summary>
        /// <param name="value">The value to be set.</param>
        public override void SetValueWithoutCommand(object value)
        {
            // Null, non-string or whitespace values are ignored, so the item stays empty and no
            // error is raised.
            if (!string.IsNullOrWhiteSpace(value as string))
		    {
			    IOVariableParams ioParams;
			    var createIoResult = CreateIOVariableParams(value, out ioParams);
			    if (createIoResult.IsOK)
			    {
				    // Creation is attempted only if the parameters were built, so a failure from
				    // either step reaches the throw below carrying that step's result.
				    createIoResult = m_Item.ParentCollection.Parent.CreateChild(ioParams);
			    }
			    if (!createIoResult.IsOK)
				    throw EsResultHelper.NewSetPropertyException(m_Name, value, WorkingContext, createIoResult);

			    // CreatedObject is read only after CreateChild reported success.
			    m_Item.IOVariable = ioParams.CreatedObject;
			    // Filling the last item appends a new one at index Count, so an empty item remains
			    // at the end; e.g. with three items and m_Item at index 2, the new item goes to
			    // index 3. The Count check keeps the indexer from reading index -1.
			    if (m_Item.ParentCollection.Count > 0 && m_Item == m_Item.ParentCollection[m_Item.ParentCollection.Count - 1])
			    {
				    m_Item.ParentCollection.CreateNewItem(m_Item.ParentCollection.Count);
			    }
            }
        }


        /// <summary>
        /// Tells if the represented value can be changed. For subset property this tells
        /// if the subset property can be changed.
        /// </summary>
        /// <returns></returns>
        public override bool ReadOnly
        {
            // The value is locked if either the constructor flag or the owning collection says so.
            get { return m_ReadOnly || m_Item.ParentCollection.IsReadOnly; }
        }

        /// <summary>
        /// Gets the help object of this item.
        /// </summary>
        /// <returns></returns>
        public override TypeConverter TypeConverter
        {
            get { return m_TypeConverter; }
        }

	    public override bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
	    {
			// Blank input is rejected with the ElementIsReadOnly result rather than being
			// accepted.
			if (string.IsNullOrWhiteSpace(inputValue as string))
			    return ApplyValidationResult(EsResult.ElementIsReadOnly, errorInfo);

			IOVariableParams ioParams;
		    var createIoResult = CreateIOVariableParams(inputValue, out ioParams);
		    if (createIoResult.IsOK)
		    {
		        // CanCreateChild receives the same kind of parameters that SetValueWithoutCommand
		        // passes to CreateChild, without creating anything.
		        createIoResult = m_Item.ParentCollection.Parent.CanCreateChild(ioParams);
		    }

		    return ApplyValidationResult(createIoResult, errorInfo);
	    }

        #region IPromptTextServiceProvider Members

        object IPromptTextServiceProvider.GetPromptText(ITypeDescriptorContext typdeDescriptorContext, CultureInfo cultureInfo)
        {
            return new MultiLanguageString("PromptAddNewRow", typeof(Common.GridResource));
        }

        bool IPromptTextServiceProvider.IsPromptText(ITypeDescriptorContext typdeDescriptorContext)
        {
            // The constructor's prompt flag alone decides whether the prompt text is shown.
            return m_Prompt;
        }

        #endregion

        protected override MultiLanguageString GetUndoText(object value)
        {
            return new MultiLanguageString("UndoTextInsertInterface", typeof(Common.GridResource));
        }

        protected override void EnableEvent()
        {
        }

        protected override void DisableEvent()
        {
        }
	    #endregion


	    private IEsResult CreateIOVariableParams(object inputValue, out IOVariableParams ioParams)
	    {
		    // The item's index is translated by GetIOInsertIndex into the position where the IO
		    // variable is inserted, so m_Item must belong to its ParentCollection.
		    var itemIndex = m_Item.ParentCollection.IndexOf(m_Item);
		    var ioInsertIndex = m_Item.ParentCollection.GetIOInsertIndex(itemIndex);
		    return InterfaceItem.CreateIOVariableParams(m_Name, inputValue, ioInsertIndex, m_Item.ParentCollection.SectionType, m_Item.ParentCollection.DataTypes, out ioParams);
	    }
	}
}
