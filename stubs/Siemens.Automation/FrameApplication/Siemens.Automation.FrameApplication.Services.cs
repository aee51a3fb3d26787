// Stand-in for the engineering platform's Siemens.Automation.FrameApplication.Services (outside host).
namespace Siemens.Automation.FrameApplication.Services
{
    // The parts import this namespace; the types they name with it (DomainCollectionFilter, SpecialCondition, IOAssignment) are the product's own (044 Logic.Private).
    internal static class NamespaceAnchor { }
}
