// Stand-in for the engineering platform's Siemens.Automation.DataExchange.Import (outside host).
namespace Siemens.Automation.DataExchange.Import
{
    public enum ImportOptions { Override, SkipExisting }
}
