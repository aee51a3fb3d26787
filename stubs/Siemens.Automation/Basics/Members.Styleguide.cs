// Stand-in for the engineering platform's basics (outside host): members the styleguide parts call.
namespace Siemens.Automation.Basics.Extensions
{
    using System;
    using System.Collections;
    using System.Linq;

    public static partial class BasicsExtensions
    {
        /// <summary>The first element of the given type that matches, or null.</summary>
        public static T FoundOrNull<T>(this IEnumerable collection, Func<T, bool> predicate) where T : class
        {
            return collection.OfType<T>().FirstOrDefault(predicate);
        }
    }
}
