namespace Siemens.Welrator.FunctionCharts.Targets.Config
{
    public enum HookObjectStrategy
    {
        RootOnly = 0,
        RootAndAggregated = 1,
        // The names the callers use: other names of the values above, and the further values they need.
        DontCare = RootOnly,
        HookAllAndTraverseIfEqual = RootAndAggregated,
    }

    public interface ICallOrderConfiguration
    {
        /// <summary>
        /// Keyed by method name as a string; using nameof keeps a key in step when a method is
        /// renamed.
        /// </summary>
        int GetCallOrderId(string methodName);
    }

    public interface ICustomAttributeConfiguration
    {
        System.Collections.Generic.IEnumerable<Siemens.Welrator.FunctionCharts.Targets.Config.CustomAttributeSettings> GetCustomAttributeSettings();
    }

    public interface IHookObjectConfiguration
    {
        System.Collections.Generic.IEnumerable<Siemens.Welrator.FunctionCharts.Targets.Config.HookObjectSettings> GetHookObjectSettings(string methodName);
    }
}
