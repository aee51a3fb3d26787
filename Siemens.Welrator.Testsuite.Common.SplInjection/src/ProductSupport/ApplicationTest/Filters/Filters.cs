using System;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Filters
{
    /// <summary>
    /// Collection of factory methods for concrete filter classes.
    /// </summary>
    internal static class Filters
    {
        /// <summary>
        /// This filter will pass if the browsable has a specific target type.
        /// </summary>
        /// <param name="type">The type of target.</param>
        /// <returns>A new filter.</returns>
        public static AutoCompletionFilter TargetType(string type)
        {
            // The concrete filter constructors assign without checks, so these factories are where
            // null names are rejected; an empty string is still accepted.
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }

            return new TargetTypeFilter(type);
        }

        /// <summary>
        /// This filter tests if OMBrowsable objects have links of a given type.
        /// </summary>
        /// <param name="relation">The name of the relation to test on.</param>
        /// <returns>A new filter.</returns>
        public static AutoCompletionFilter HasLinks(string relation)
        {
            // Same rule for the relation name; HasLinksFilter hashing relies on it.
            if (relation == null)
            {
                throw new ArgumentNullException(nameof(relation));
            }

            return new HasLinksFilter(relation);
        }
    }
}
