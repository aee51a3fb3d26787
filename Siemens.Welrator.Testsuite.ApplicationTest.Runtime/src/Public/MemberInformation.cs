namespace Siemens.Welrator.Testsuite.ApplicationTest.Runtime.Public
{
    /// <summary>
    /// Struct to store details of a member, its name and value.
    /// </summary>
    public struct MemberInformation
    {
        /// <summary>
        /// Gets or sets the full name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public MemberValue Value { get; set; }
    }
}
