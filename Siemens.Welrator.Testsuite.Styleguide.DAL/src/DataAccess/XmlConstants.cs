namespace Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess
{
    /// <summary>
    /// The keys under which a ruleset's data travels in TestsuiteInformation.Data and the
    /// ruleset's stored attributes.
    /// </summary>
    internal static class XmlConstants
    {
        internal const string Name = "Name";
        internal const string Ruleset = "Ruleset";
        internal const string Rules = "Rules";
        internal const string MetaInfo = "MetaInfo";
        internal const string SchemaVersion = "SchemaVersion";
        internal const string ApplicationInternalInfo = "ApplicationInternalInfo";
        internal const string Subtype = "Subtype";
        internal const string CreateCoreFolder = "CreateCoreFolder";
        internal const string RuleImportOption = "RuleImportOption";
    }
}
