// Stand-in for the engineering platform's Siemens.Automation.CommonServices.Library.Support.Type (outside host).
namespace Siemens.Automation.CommonServices.Library.Support.Type
{
    public partial class ByRefTypeLogicObject { }
    public partial class ByRefTypeSupportProviderBase { }
    public partial interface ITypeCreator { }
    public partial interface ITypeSupportProvider { }
}
