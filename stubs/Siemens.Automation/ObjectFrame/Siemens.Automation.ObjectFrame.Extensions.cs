// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame.Extensions (outside host).
namespace Siemens.Automation.ObjectFrame.Extensions
{
    public static partial class CoreObjectExtensions
    {
        public static T GetAttributeSet<T>(this ICoreObject coreObject) where T : class => coreObject.GetAttributeSet(typeof(T), false) as T;

        public static string GetName(this ICoreObject coreObject) => coreObject.GetAttributeSet<ICoreAttributes>()?.Name;

        public static ICoreObject GetEnvironment(this ICoreObject coreObject)
            => coreObject.GetLinkedObject(global::Siemens.Automation.ObjectFrame.CoreObject.Environment) ?? coreObject.Context.EnvironmentRootObject;
    }
}
