/*
 * Creates localized strings by id, with the Resource type telling MultiLanguageString where to
 * look them up.
 */
using System.Resources;

using Siemens.Automation.Basics;

namespace Siemens.Automation.AutomationInterface
{
    internal static class Resource
    {
        public static MultiLanguageString GetString(string id)
        {
            return new MultiLanguageString(id, typeof(Resource));
        }
    }
}
