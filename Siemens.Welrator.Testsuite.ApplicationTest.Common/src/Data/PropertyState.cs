namespace Siemens.Welrator.Testsuite.ApplicationTest.Common.Data
{
    /// <summary>
    /// Defines the different states for Testcase Properties State Machine.
    /// </summary>
    public enum PropertyState
    {
        /// <summary>
        /// Property Name state
        /// </summary>
        PropertyName,

        /// <summary>
        /// Assignment state
        /// </summary>
        PropertyAssignment,

        /// <summary>
        /// Property value state
        /// </summary>
        PropertyValue,

        /// <summary>
        /// Invalid state
        /// </summary>
        Invalid,

        /// <summary>
        /// None-state
        /// </summary>
        None,

        // The names the property block readers give their states.
        UnInitialized = None,
        Unknown = None,
        NameRead = PropertyName,
        ColonRead = PropertyAssignment,
        FindingEndOfValue = PropertyAssignment,
        ReadingValue = PropertyValue
    }
}
