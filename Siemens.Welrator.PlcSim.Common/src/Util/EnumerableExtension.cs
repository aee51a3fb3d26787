using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.PlcSim.Common.Util
{
    public static class EnumerableExtension
    {
        /// <summary>
        /// Every combination that takes one item from each sequence, in the order of the sequences; the combinations
        /// run with the last sequence changing fastest. No sequences give one empty combination.
        /// </summary>
        public static IEnumerable<IEnumerable<T>> CartesianProduct<T>(this IEnumerable<IEnumerable<T>> sequences)
        {
            IEnumerable<IEnumerable<T>> product = new[] { Enumerable.Empty<T>() };
            return sequences.Aggregate(product, (combinations, sequence) =>
                from combination in combinations
                from item in sequence
                select combination.Concat(new[] { item }));
        }

        /// <summary>
        /// The texts in order, with the separator between each two.
        /// </summary>
        public static string JoinStrings(this IEnumerable<string> texts, string separator) => string.Join(separator, texts);
    }
}
