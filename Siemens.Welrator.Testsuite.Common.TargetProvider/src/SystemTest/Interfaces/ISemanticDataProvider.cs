/*
 * Contract for resolving a variable name to its block variable within a given scope.
 */
using Siemens.Welrator.Testsuite.Common.Entity.Semantic;

namespace Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest.Interfaces
{
    public interface ISemanticDataProvider
    {
        BlockVariable GetDataType(string variableName, ScopeData scopeData);
    }
}
