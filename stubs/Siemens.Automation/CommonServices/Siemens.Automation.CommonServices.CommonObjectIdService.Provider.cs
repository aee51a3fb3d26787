// Stand-in for the engineering platform's Siemens.Automation.CommonServices.CommonObjectIdService.Provider (outside host).
namespace Siemens.Automation.CommonServices.CommonObjectIdService.Provider
{
    public partial interface ICommonObjectIdReader { }
    public partial interface ICommonObjectIdResolver { }
    public partial interface ICommonObjectIdSupport { }
    public partial interface ICommonObjectIdWriter { }
    public partial interface IObjectScopeProvider { }
    public partial interface IStrongCommonObjectIdResolver { }
    public partial interface IStrongCommonObjectIdSupport { }
}
