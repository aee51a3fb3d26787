namespace Siemens.Welrator.Testsuite.ApplicationTest.Openness
{
    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.Openness.Mapper;
    using Siemens.Welrator.Testsuite.ApplicationTest.Openness.Browsables;
    using Siemens.Welrator.Testsuite.Common.PlatformEntity.Dlc;

    /// <summary>
    /// This class is responsible for resolving the testcase.
    /// </summary>
    internal class TestcaseResolver : BaseDlc, IBrowsableProvider
    {
        /// <inheritdoc />
        protected override IDlc OnClone(IWorkingContext workingContext)
        {
            // Cloning returns the same instance, since the class holds no state of its own.
            return this;
        }

        /// <summary>
        /// Get the class name.
        /// </summary>
        /// <returns>The class name as string.</returns>
        protected override string GetClassName()
        {
            return GetType().FullName;
        }

        /// <summary>
        /// Tries the get the browsable.
        /// </summary>
        /// <param name="inputBrowsable">The input browsable.</param>
        /// <param name="browsableTypeInfo">The browsable type information.</param>
        /// <param name="browsableTypeHint">The browsable type hint.</param>
        /// <param name="browsable">The browsable.</param>
        /// <returns>Returns the Browsable.</returns>
        public bool TryGetBrowsable(IBrowsable inputBrowsable, IBrowsableTypeInfo browsableTypeInfo, string browsableTypeHint, out IBrowsable browsable)
        {
            // Every input is wrapped as an OpennessTestcase without checking its type. The method
            // always returns true, so callers never reach a failure branch.
            browsable = new OpennessTestcase(inputBrowsable);
            return true;
        }
    }
}
