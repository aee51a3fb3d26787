/*
 * Base for per-object copy hooks that receive the shared copy context; each stage defaults to
 * doing nothing and succeeding.
 */
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal abstract class CopyObjectHandler
	{
		public virtual void Prepare(bool checkOnly, DomainCopyContext context)
		{
		}

		public virtual IEsResult PostCopy(DomainCopyContext context)
		{
			return EsResult.OK;
		}

		public virtual void Restore(DomainCopyContext context)
		{
		}
	}
}
