/*
 * Provides the entry points that compare block types for a type update. Compare checks that
 * neither block is null and that neither is deleted, and that both are organization units. It then
 * builds a source description of the old block and a destination description of the new block over
 * one shared context. It merges the old description into the new one, calculates the mapping, and
 * returns the destination as the root difference. CompareForUpdate instead compares one
 * organization unit against given parameters. StartUpdateProcedure hands this service to a new
 * update procedure.
 */
using System;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.ExceptionManagement;
using Siemens.Welrator.ES.FeatureDetection;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.ES.Multiproject;
using Siemens.Welrator.ES.ST;
using Siemens.Welrator.ES.ST.CollectionTypes.ConstantArray;
using Siemens.Welrator.ES.ST.CollectionTypes.VariableArray;
using Siemens.Welrator.ES.ST.Evaluation;
using Siemens.Welrator.ES.ST.IEC.Instance;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Resources;
using Siemens.Welrator.FunctionCharts.Logic.TypeUpdate;
using Siemens.Welrator.Instance.ES.Instance;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.TypeManagement
{
    internal sealed class TypeUpdateService : ITypeUpdateService
    {
        public TypeUpdateService()
        {}

        public IEsResult<IObjectDifference> Compare(IDomainObject oldBlockType, IDomainObject newBlockType)
        {
            if (oldBlockType == null)
            {
                throw new ArgumentNullException("oldBlockType");
            }
            if (newBlockType == null)
            {
                throw new ArgumentNullException("newBlockType");
            }
            // A deleted block produces an error result rather than an exception. Only null
            // arguments throw.
            if (oldBlockType.IsDeleted || newBlockType.IsDeleted)
            {
                return new EsResult<IObjectDifference>(ResultCode.ObjectHasBeenDeleted);
            }
            OrganizationUnit oldStronglyTypedOrgU;
            OrganizationUnit newStronglyTypedOrgU;
            // Both blocks must be organization units. The check runs before any description is
            // built, so a mismatch costs nothing.
            if ((oldStronglyTypedOrgU = oldBlockType as OrganizationUnit) == null || (newStronglyTypedOrgU = newBlockType as OrganizationUnit) == null)
            {
                return new EsResult<IObjectDifference>(ResultCode.OrganizationUnitExpected);
            }
            // A single context is given to both descriptions so they work against the same
            // type-management state.
            TypeManagementContext context = new TypeManagementContext();
            DescriptionSourceBase old = new DescriptionSourceBase(oldStronglyTypedOrgU, context);
            DescriptionDestinationOrganizationUnit @new = new DescriptionDestinationOrganizationUnit(newBlockType, context);
            // The merge runs before the mapping is calculated, so the mapping visitor sees the old
            // side already merged into the destination tree.
            @new.MergeInternal(old);
            VisitorCalculateMapping calc = new VisitorCalculateMapping(old, @new);
            calc.CalcMapping();
            return new EsResult<IObjectDifference>(@new);
        }

        public IEsResult<IObjectDifference> CompareForUpdate(IDomainObject blockType, OrganizationUnitParams orgUnitParams)
        {
            if (blockType == null)
            {
                throw new ArgumentNullException("blockType");
            }
            if (orgUnitParams == null)
            {
                throw new ArgumentNullException("orgUnitParams");
            }
            if (blockType.IsDeleted)
            {
                return new EsResult<IObjectDifference>(ResultCode.ObjectHasBeenDeleted);
            }
            OrganizationUnit newStronglyTypedOrgU;
            if ((newStronglyTypedOrgU = blockType as OrganizationUnit) == null)
            {
                return new EsResult<IObjectDifference>(ResultCode.OrganizationUnitExpected);
            }
            TypeManagerCompare comparer = new TypeManagerCompare(newStronglyTypedOrgU, orgUnitParams);
            IEsResult compareResult = comparer.Compare(true);
            // The destination organization unit is returned together with the comparison status.
            // Callers must check that status, because the difference value is set whatever the
            // outcome.
            return new EsResult<IObjectDifference>(comparer.DestinationOrganizationUnit, compareResult);
        }

        public ITypeUpdateProcedure StartUpdateProcedure()
        {
            return new TypeUpdateProcedure(this);
        }
    }
}
