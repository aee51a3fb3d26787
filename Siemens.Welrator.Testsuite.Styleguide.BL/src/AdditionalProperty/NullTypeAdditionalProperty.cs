/*
 * Fallback filter that rejects use outright: calling ApplyAdditionalProperty through IDataFilter
 * always throws InvalidOperationException, whatever the arguments, and never reads or changes
 * scopeData.
 */
using System;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.BL;
using Siemens.Welrator.Testsuite.Styleguide.BL.AdditionalProperty.Interfaces;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Styleguide.BL.AdditionalProperty
{
    internal class NullTypeAdditionalProperty : IDataFilter
    {
        void IDataFilter.ApplyAdditionalProperty(ITiaObject scopeData, IDictionary<string, object> additionalProperty, string objectSelector)
        {
                throw new InvalidOperationException("Selected additional property is invalid");
        }
    }
}
