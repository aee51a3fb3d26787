/*
 * Base for resolvers that settle a copy's dependencies and return a result.
 */
using System.Collections.Generic;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal abstract class CopyDependencyResolver
	{
		public abstract IEsResult Resolve(IEnumerable<DomainObject> dependencies, Progress progress);
	}
}
