/*
 * Concrete CFC invocation for function block types; the Builder creates it when the parent isn't a
 * loupe chart.
 */
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	sealed class FbInvocationCfc : InvocationCfc
	{
		public FbInvocationCfc()
		{
		}
	}
}
