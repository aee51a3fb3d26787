/*
 * Returns the last count elements of a sequence.
 */
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.PlcSim.SimTable.BusinessLogic
{
    internal static class EnumerableExtension
    {
        internal static IEnumerable<T> Tail<T>(this IEnumerable<T> source, int count)
        {
            var len = source.Count();
            // The source is enumerated twice, once to count it and once here. With 5 items and
            // count 2, indices 0–2 are skipped and 3–4 kept; a count at or above the length keeps
            // everything.
            return source.SkipWhile((b, i) => len - i > count);
        }
    }
}
