namespace Siemens.Welrator.Testsuite.ApplicationTest.Common.Constants
{
    /// <summary>
    /// Defines the TestcaseAttribute.
    /// </summary>
    internal class TestcaseAttribute
    {
        /// <summary>
        /// Defines the Id.
        /// </summary>
        internal const string Id = "ID";

        /// <summary>
        /// Defines the Subtype.
        /// </summary>
        internal const string Subtype = "Subtype";

        /// <summary>
        /// Defines the Icon.
        /// </summary>
        internal const string Icon = "Icon";

        /// <summary>
        /// Defines the Name.
        /// </summary>
        internal const string Name = "Name";

        /// <summary>
        /// Defines the Scope.
        /// </summary>
        internal const string Scope = "Scope";

        /// <summary>
        /// Defines the TestcaseData.
        /// </summary>
        internal const string TestcaseData = "TestcaseData";

        /// <summary>
        /// Defines the Testcase FoldingInformation.
        /// </summary>
        internal const string TestcaseFoldingInformation = "FoldingInformation";

        /// <summary>
        /// Defines the Author.
        /// </summary>
        internal const string Author = "Author";

        /// <summary>
        /// Defines the Comment.
        /// </summary>
        internal const string Comment = "Comment";

        /// <summary>
        /// Defines the Version.
        /// </summary>
        internal const string Version = "Version";

        /// <summary>
        /// Defines the count of dependent attributes.
        /// </summary>
        internal const int CoreAttributeCount = 2;

        /// <summary>
        /// Defines the count of dependent attributes.
        /// </summary>
        internal const int ExpandoAttributeCount = 3;

        /// <summary>
        /// Defines the internal attribute.
        /// </summary>
        internal const string ApplicationInternalInfo = "ApplicationInternalInfo";

        /// <summary>
        /// Defines the metainfo.
        /// </summary>
        internal const string MetaInfo = "MetaInfo";
    }
}
