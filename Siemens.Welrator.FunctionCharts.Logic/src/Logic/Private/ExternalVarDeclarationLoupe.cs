/*
 * Adapts an external variable declaration for the loupe model and supplies its relation
 * implementations as nested Implements classes. Relation 502 reads core external variables, and
 * relation 20501 reuses that access as an alias. Relations 20502 and 20503 read transient micro
 * relations for hard and symbolic references. Child lookup and child building route type ids 21,
 * 46 and 47 to these relations.
 */
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.Expression;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta;
using Siemens.Welrator.FunctionCharts.MicroModel;

namespace Siemens.Welrator.FunctionCharts.Logic.Private;

internal sealed class ExternalVarDeclarationLoupe : ExternalVarDeclaration
{
    /// <summary>
    /// Subclassed by the alias below, so both ids build access to the same core relation.
    /// </summary>
    [Implements(502)]
    private class MembersRelation : DomainRelation
    {
        public override RelationDataAccess CreateDataAccess(IWorkingContext workingContext)
        {
            return new CoreRelationAccess(Siemens.Welrator.FunctionCharts.CoreModel.LoupeData.ExternalVariables);
        }
    }

    [Implements(20501)]
    private sealed class ExternalVariablesRelation : MembersRelation
    {
        /// <summary>
        /// The non-zero alias id keeps this relation out of the data-id table, leaving that data id
        /// mapped to 502.
        /// </summary>
        public override int IsAliasOf => 502;
    }

    [Implements(20502)]
    private sealed class HardReferencesRelation : DomainRelation
    {
        public override RelationDataAccess CreateDataAccess(IWorkingContext workingContext)
        {
            return new MicroRelationAccess(Siemens.Welrator.FunctionCharts.MicroModel.LoupeData.Relations.HardReferences, 0, transient: true);
        }
    }

    [Implements(20503)]
    private sealed class SymbolicReferencesRelation : DomainRelation
    {
        public override RelationDataAccess CreateDataAccess(IWorkingContext workingContext)
        {
            return new MicroRelationAccess(OrgUnitData.Relations.SymbolicReferences, 0, transient: true);
        }
    }

    protected override IDomainObject LookupChild(int[] typeIds, object id)
    {
        // An Expression key means a hard-reference lookup, tried only when no type filter is given
        // or the filter includes type id 47. Any other key goes to the base lookup.
        if (id is Expression expression && (typeIds == null || System.Array.IndexOf(typeIds, 47) >= 0))
        {
            return HardReference.Lookup(MicroObject, expression.MicroObject);
        }
        return base.LookupChild(typeIds, id);
    }

    public override DomainBuilder GetChildBuilder(ObjectParams objectParams)
    {
        // Each child type id is paired with the relation id its builder attaches to, matching the
        // nested relation classes: 21 to 502, 46 to 20503, and 47 to 20502.
        switch (objectParams.TypeId)
        {
            case 21:
                return new ExternalVariable.Builder(objectParams, this, 502);
            case 46:
                return new SymbolicReference.Builder(objectParams, this, 20503);
            case 47:
                return new HardReference.Builder(objectParams, this, 20502);
            default:
                return base.GetChildBuilder(objectParams);
        }
    }
}
