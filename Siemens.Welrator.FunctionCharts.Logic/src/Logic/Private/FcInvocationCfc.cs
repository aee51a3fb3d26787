/*
 * Concrete CFC invocation for function types, or for no type at all; the Builder creates it
 * outside loupe charts.
 */
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	sealed class FcInvocationCfc : InvocationCfc
	{
		public FcInvocationCfc()
		{
		}
	}
}
