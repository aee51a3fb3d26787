/*
 * Abstract base for domain attributes that never carry a value: the default is null, validation
 * passes only values the context accepts as no value, and every commit is refused with
 * ElementHasNoValue.
 */
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using CoreAssert = Siemens.Automation.Basics.Diagnostics.CoreAssert;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal abstract class DomainAttributeNoValue : DomainAttribute
    {
        protected DomainAttributeNoValue()
        {
        }

        public override object DefaultValue
        {
            get { return null; }
        }

        public override IEsResult ValidateValue(AttributeContext context, object value)
        {
            if (context.ViolatesNoValue(value))
            {
                return EsResult.ElementHasNoValue;
            }

            // A null result means the value passed validation.
            return null;
        }

        public override IEsResult CommitValue(AttributeContext context, object value)
        {
            return EsResult.ElementHasNoValue;
        }
    }
}
