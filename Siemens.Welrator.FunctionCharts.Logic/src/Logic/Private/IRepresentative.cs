/*
 * Combines domain-object, service-provider and environment-change contracts with two hooks that
 * return an IEsResult when an access area is accessed for reading or writing, or edited with
 * target-system data.
 */
using System;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Targets;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal interface IRepresentative : IDomainObjectInternal, IDomainObject, IServiceProvider, IEnvironmentChangeProvider
    {
        IEsResult OnAccess(AccessArea area, bool forWrite);

        IEsResult OnEdit(AccessArea area, object targetSystemData);
    }
}
