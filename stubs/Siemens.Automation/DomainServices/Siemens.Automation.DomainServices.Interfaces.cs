// Stand-in for the engineering platform's Siemens.Automation.DomainServices.Interfaces (outside host).
namespace Siemens.Automation.DomainServices.Interfaces
{
    public enum RidTypeEnum : uint { TIS_ClassJob }
}
