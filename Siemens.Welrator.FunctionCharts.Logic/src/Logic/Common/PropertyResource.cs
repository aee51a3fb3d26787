using Siemens.Automation.Basics;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
    /// <summary>
    /// Both overloads pass typeof(PropertyResource), so every id is resolved against the resources
    /// tied to this class. A call with a single argument binds to the parameterless overload.
    /// </summary>
    public static class PropertyResource
    {
        /// <summary>
        /// This method provides a shortcut to retrieve a resource string without parameter
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static MultiLanguageString GetString(string id)
        {
            return new MultiLanguageString(id, typeof(PropertyResource));
        }

        /// <summary>
        /// This method provides a shortcut to retrieve a resource string with parameter
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static MultiLanguageString GetString(string id, params object[] parameters)
        {
            return new MultiLanguageString(id, typeof(PropertyResource), parameters);
        }
    }
}
