using System;
using System.ComponentModel;
using System.Globalization;

using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// property container for symbolic reference properties.
    /// </summary>
    internal sealed class PropertyAdapterSymbolicReferencePath : PropertyAdapterDomain
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">the name of the property</param>
        /// <param name="domainObject">the domain object the property refers to</param>
        /// <param name="attributeId">the id of the value attribute this property refers to</param>
        /// <param name="type">the property's type. Applications might use this hint provided by the adapter for
        /// editor selection</param>
        public PropertyAdapterSymbolicReferencePath(string name, IDomainObject domainObject, int attributeId, Type type) :
            base(name, domainObject, attributeId, type, null)
        {
        }

        /// <summary>
        /// Every input is rejected with a warning carrying the open-symbolic-reference text, so the
        /// path is never changed through this adapter. errorInfo must not be null.
        /// </summary>
        public override bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
        {
            errorInfo.ErrorState = ErrorState.Warning;
            errorInfo.ErrorDescription = PropertyResource.GetString("OpenSymbolicReference").ToString();
            return false;
        }
    }
}
