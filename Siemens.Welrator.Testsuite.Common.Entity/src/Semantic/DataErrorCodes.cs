namespace Siemens.Welrator.Testsuite.Common.Entity.Semantic
{
    /// <summary>
    /// This enum lists all the possible data access errors.
    /// </summary>
    public enum DataErrorCodes
    {
        /// <summary>
        /// No errors.
        /// </summary>
        None,

        /// <summary>
        /// Variable value(s) not available.
        /// </summary>
        UnAvailable,

        /// <summary>
        /// The end portion of the variable is out of range.
        /// </summary>
        OutOfIndex,

        // The names the data providers and semantic checks use for the same outcomes.
        NONE = None,
        NoError = None,
        Success = None,
        Fail = UnAvailable,
        ARRAY_ELEMENT_DOES_NOT_EXIST = OutOfIndex
    }
}
