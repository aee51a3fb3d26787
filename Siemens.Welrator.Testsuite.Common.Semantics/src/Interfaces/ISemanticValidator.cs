using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices.TextEditor.Tree;

namespace Siemens.Welrator.Testsuite.Common.Semantics.Interfaces
{
    /// <summary>
    /// Full semantic check; unlike IPreSemanticValidator it also receives the scope the user
    /// selected.
    /// </summary>
    public interface ISemanticValidator
    {
        /// <summary>
        ///Validates Semantics using Semantic Tree 
        /// </summary>
        /// <param name="logicalRoot"> Logical Root</param>
        /// <param name="selectedScope">Browsable selected in ITEditorUsage or programProvider</param>
        void ValidateSemantics(PLINode logicalRoot, IBrowsable selectedScope = null);
    }
}
