using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Lang.Model.Blocks;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Intellisense
{
    /// <summary>
    /// Static helper-methods for the test-environment.
    /// </summary>
    public static class DataHelper
    {
        /// <summary>
        /// Retrieves the name of all data-block types.
        /// </summary>
        /// <returns>A string representing the full name of all data-block types.</returns>
        public static string GetDataBlockDataName()
        {
            // Used as the target type when filtering data blocks.
            return DataBlockData.FullName;
        }

        /// <summary>
        /// Gets the core object relation.
        /// </summary>
        ///
        /// <returns>The core object relation as a string.</returns>
        public static string GetCoreObjectRelation()
        {
            // Uses the same type-name-dot-member form as AttributeSets: the full name of
            // CoreObject followed by ".IsDerivedFrom".
            return typeof(CoreObject).FullName + "." + "IsDerivedFrom";
        }
    }
}
