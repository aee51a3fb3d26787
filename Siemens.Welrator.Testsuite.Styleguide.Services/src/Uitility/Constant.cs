using System;
namespace Siemens.Welrator.Testsuite.Styleguide.Services.Uitility
{
    /// <summary>
    /// This class is used to hold all common shared string & values used in multiple classes in this project
    /// </summary>
    internal static class Constant
    {
        #region Constant Strings
        /// <summary>
        /// Two dot-separated groups of one or two digits, for example "3.14". "1.2.3" does not
        /// match.
        /// </summary>
        internal const string VersionRegularExpression = @"^\d{1,2}\.\d{1,2}$";
        internal const string Version = "Version";
        #endregion
    }
}
