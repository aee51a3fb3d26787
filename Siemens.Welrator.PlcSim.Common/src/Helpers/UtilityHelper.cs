using System.Reflection;

namespace Siemens.Welrator.PlcSim.Common.Helpers
{
    public static class UtilityHelper
    {
        /// <summary>
        /// Follows a chain of field or property names (public or not) from the object, e.g. from a command's UI
        /// update data to the control it shows. Null when a link of the chain is missing or the end is not a T.
        /// </summary>
        public static T GetMember<T>(this object obj, string[] path) where T : class
        {
            const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
            foreach (string name in path)
            {
                if (obj == null)
                {
                    return null;
                }
                var type = obj.GetType();
                var field = type.GetField(name, Flags);
                var property = field == null ? type.GetProperty(name, Flags) : null;
                obj = field != null ? field.GetValue(obj) : property?.GetValue(obj, null);
            }
            return obj as T;
        }
    }
}
