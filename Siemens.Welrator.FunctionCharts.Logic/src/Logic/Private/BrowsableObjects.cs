/*
 * Names the domain object types by browsable kind, each member's value being the matching
 * DomainObjectIds type id, so a cast to or from int gives the type id directly.
 */
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>The domain types the declarations look up and build by browsable kind.</summary>
    internal enum BrowsableObjects
    {
        Program = DomainObjectIds.Program.Type,
        FunctionBlock = DomainObjectIds.FunctionBlock.Type,
        Function = DomainObjectIds.Function.Type,
        OrganizationUnit = DomainObjectIds.OrganizationUnit.Type,
        ProgramInclusion = DomainObjectIds.ProgramInclusion.Type,
        /// <summary>
        /// CfcInLibrary takes the Cfc type id and ExternalVariableReference the SymbolicReference
        /// id.
        /// </summary>
        CfcInLibrary = DomainObjectIds.Cfc.Type,
        Invocation = DomainObjectIds.Invocation.Type,
        IOVariable = DomainObjectIds.IOVariable.Type,
        Variable = DomainObjectIds.VariableRoot.Type,
        ExternalVariable = DomainObjectIds.ExternalVariable.Type,
        ExternalVariableReference = DomainObjectIds.SymbolicReference.Type,
    }
}
