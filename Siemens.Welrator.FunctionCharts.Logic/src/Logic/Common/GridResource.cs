/*
 * Builds localizable strings whose resource id is resolved against this class's type, optionally
 * with format parameters; each call creates a new instance.
 */
using System.Resources;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
    static public class GridResource
    {
        static public MultiLanguageString GetString(string id)
        {
            return new MultiLanguageString(id, typeof(GridResource));
        }

        static public MultiLanguageString GetString(string id, params object[] parameters)
        {
            return new MultiLanguageString(id, typeof(GridResource), parameters);
        }
    }
}
