/*
 * Declares two service contracts: one maps a common object to a replacement, and the other reads
 * and writes typed settings by name and notifies listeners per setting.
 */
namespace Siemens.Welrator.FunctionCharts.SystemServices
{
    public interface ICommonObjectIdCustomizer
    {
        object ReplaceCommonObject(object commonObject);
    }

    public interface ICustomSettingsService
    {
        TValue GetValue<TValue>(string setting);
        bool SetValue<TValue>(string setting, TValue value, string templateId);
        void AddValueChangeListener(string setting, System.Action listener);
        void RemoveValueChangeListener(string setting, System.Action listener);
    }
}
