// Stand-in for the engineering platform's Siemens.Automation.DomainServices.DomainGrid (outside host).
namespace Siemens.Automation.DomainServices.DomainGrid
{
    public partial class DomainGrid : global::Siemens.Automation.DomainServices.DomainGrid.IDomainGrid, global::Siemens.Automation.CommonServices.ICommandTarget, System.IServiceProvider, System.IDisposable { }
    public partial interface IDomainGrid { }
    public partial interface IDomainGridSelectionHelper { }
}
