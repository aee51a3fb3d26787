namespace Siemens.Welrator.Testsuite.Common.Resources.Enums
{
    /// <summary>
    /// The OPC UA server interface a system test runs against: a user-defined server interface (node sets of the
    /// server interface generation, read by the user-defined reader) or the controller's whole profile (one node set,
    /// read by the profile reader).
    /// </summary>
    public enum ServerInterface
    {
        UserDefined,
        Welrator,

        CFC = UserDefined,
        UserDefinedProfile = UserDefined,
        STEP7 = Welrator,
        WelratorProfile = Welrator,
    }

    /// <summary>
    /// What the import/export file dialog is opened for.
    /// </summary>
    public enum ImportExportDialogModes
    {
        Import,
        Export,

        RuleSetImport = Import,
        RuleSetExport = Export,
        IMPORT = Import,
        Open = Import,
        OpenFile = Import,
        EXPORT = Export,
        Save = Export,
        SaveFileDialog = Export,
    }

    /// <summary>
    /// Where an editor's syntax and semantic messages are published.
    /// </summary>
    public enum PublishContext
    {
        NONE,
        ActiveMessageCellContext,
        SyntaxResults,
        LoadValidation,
        PublishInSyntaxView,
        ReadOutput,
        Editor,
        PartialDocumentRebuild,
        Testresult,

        None = NONE,
        RuleErrors = SyntaxResults,
        Syntax = PublishInSyntaxView,
    }
}
