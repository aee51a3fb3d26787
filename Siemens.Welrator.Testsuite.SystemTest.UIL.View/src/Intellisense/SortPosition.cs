namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Intellisense
{
    /// <summary>
    /// Defines the order of keyword in the display list within the Intellisense Editor.
    /// Maintained order similar to the Eclipse IDE. 
    /// Keywords and its order in the list are:
    /// 1/.   Earliest 
    /// 2/.   Earlier
    /// 3/.   Normal
    /// 4/.   Later
    /// 5/.   Latest    
    /// </summary>
    internal enum SortPosition
    {
        /// <summary>
        /// Value for sort position in intellisense which has earliest among all
        /// </summary>
        Earliest = -2,

        /// <summary>
        /// Value for sort position in intellisense which has earlier among all
        /// </summary>
        Earlier = -1,

        /// <summary>
        /// Value for sort position in intellisense which has normal among all
        /// </summary>
        Normal = 0,

        /// <summary>
        /// Value for sort position in intellisense which has later among all
        /// </summary>
        Later = 1,

        /// <summary>
        /// Value for sort position in intellisense which has latest among all
        /// </summary>
        Latest = 2,
    }
}
