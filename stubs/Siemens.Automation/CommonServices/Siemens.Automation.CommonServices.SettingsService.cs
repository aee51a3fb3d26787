// Stand-in for the engineering platform's Siemens.Automation.CommonServices.SettingsService (outside host).
namespace Siemens.Automation.CommonServices.SettingsService
{
    public partial interface ISettingsService { }
    public partial class SettingChangedEventArgs : System.EventArgs { }
    public partial class SettingsServiceException : System.Exception { }
}
