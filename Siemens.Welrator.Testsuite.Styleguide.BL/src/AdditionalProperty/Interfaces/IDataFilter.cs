/*
 * Contract shared by the additional property filters: each one narrows or disables the given TIA
 * object for a selector.
 */
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.BL;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Styleguide.BL.AdditionalProperty.Interfaces
{
    internal interface IDataFilter
    {
        void ApplyAdditionalProperty(ITiaObject scopeData, IDictionary<string, object> additionalProperty, string objectSelector);
    }
}
