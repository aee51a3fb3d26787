namespace Siemens.Welrator.Testsuite.ApplicationTest.Common.Constants
{
    using System;

    /// <summary>
    /// Defines the Browsable Type constants.
    /// </summary>
    internal class BrowsableType
    {
        /// <summary>
        /// Defines the Testcase.
        /// </summary>
        internal const string Testcase = "ApplicationTest.Browsable.Testcase";

        /// <summary>
        /// Defines the ApplicationTestFolder.
        /// </summary>
        internal const string ApplicationTestFolder = "Siemens.Automation.DomainModel.FolderData.ApplicationTestFolder";

        /// <summary>
        /// Identifier of the virtual folder; its prefix differs from the ApplicationTestFolder
        /// value, so the two cannot be matched by one prefix.
        /// </summary>
        internal const string ApplicationTestVirtualFolder = "Siemens.Welrator.Testsuite.ApplicationTestVirtualFolder";
    }
}
