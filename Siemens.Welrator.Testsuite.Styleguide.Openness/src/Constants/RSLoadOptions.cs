using System;

namespace Siemens.Welrator.Testsuite.Styleguide.Openness.Constants
{
    /// <summary>
    /// Options to manage the load from in case of Rules with targets that does not exist anymore.
    /// </summary>
    [Flags]
    public enum RSLoadOptions
    {
        /// <summary>
        /// No option in case where no load options are specified.
        /// </summary>
        None = 0B0,

        /// <summary>
        /// Ignore errors for property with missing source.
        /// </summary>
        IgnorePropertyErrors = 0B1,

        /// <summary>
        /// Ignore errors for attributes with m_IsValidWithoutFile = false.
        /// </summary>
        IgnoreMissingAttributes = 0B10,

        /// <summary>
        /// Skip invalid objects from Ruleset.
        /// </summary>
        SkipInvalidObjects = 0B100
    }
}
