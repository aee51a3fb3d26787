// Stand-in for the engineering platform's Siemens.Welrator.ES.Introspection (outside host).
namespace Siemens.Welrator.ES.Introspection
{
    public partial interface IAdvancedDomainObject { }
}
