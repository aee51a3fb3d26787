/*
 * Factory contract that supplies the pre-semantic validator and the semantic validator.
 */
namespace Siemens.Welrator.Testsuite.Common.Semantics.Interfaces
{
    public interface ISemanticValidatorCreator
    {
        IPreSemanticValidator GetPreSemanticValidator();
        ISemanticValidator GetSemanticValidator();
    }
}
