/*
 * Contract for a validation pass that takes the logical root node of a parsed tree.
 */
using Siemens.Automation.CommonServices.TextEditor.Tree;

namespace Siemens.Welrator.Testsuite.Common.Semantics.Interfaces
{
    public interface IPreSemanticValidator
    {
        void ValidateSemantics(PLINode logicalRoot);
    }
}
