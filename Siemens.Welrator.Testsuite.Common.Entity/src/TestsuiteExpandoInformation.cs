namespace Siemens.Welrator.Testsuite.Common.Entity
{
    /// <summary>
    /// Represents the test suite expando information.
    /// </summary>
    public struct TestsuiteExpandoInformation
    {
        /// <summary>
        /// Gets or sets the property name.
        /// </summary>
        public string PropertyName { get; set; }

        /// <summary>
        /// Gets or sets the property value.
        /// </summary>
        public object PropertyValue { get; set; }
    }
}
