/*
 * Holds registry key paths and the names of values read under them: DLL name, class name and
 * address type. The class is internal because it has no access modifier.
 */
namespace Siemens.AutomationInterface
{
    static class AIConstants
    {
        public const string BrowserRegKey = @"SOFTWARE\Siemens\AutomationInterface\Browsers\Managed";
        public const string AddressRegKey = @"SOFTWARE\Siemens\AutomationInterface\AddressTypes\Managed";
        public const string TypeInfoRegKey = @"SOFTWARE\Siemens\AutomationInterface\AddressTypes\TypeInfo";
        // Subkeys of registry entries
        public const string Assembly = "DllName";
        public const string ClassName = "ClassName";
        public const string AddressType = "AddrType";
    }
}
