/*
 * Base class for elements placed in a sequence: deletion is always enabled, and delete preparation
 * is handed to SfcDeleteHandler for the element's micro object, always reporting OK.
 */
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal abstract class SequenceElement : DomainObject
	{
		protected SequenceElement()
		{
		}

		public override bool IsDeleteEnabled() => true;

		public override IEsResult PrepareDelete(DeleteSet deleteSet)
		{
			var handler = new SfcDeleteHandler(deleteSet);
			handler.PrepareElement(MicroObject, Monitor);
			return EsResult.OK;
		}
	}
}
