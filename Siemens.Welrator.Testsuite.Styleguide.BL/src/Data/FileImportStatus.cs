/*
 * Status enums for file and ruleset imports, each with alias members that share the numeric value
 * of a primary member.
 */
namespace Siemens.Welrator.Testsuite.Styleguide.BL.Data
{
    public enum FileImportStatus
    {
        None,
        FileImportStarted,
        FileImportFinished,
        ContentNotUniqueInFile,
        ContentNotUniqueInStorage,

        // The names the import commands (029) read them under.
        StartImport = FileImportStarted,
        /// <summary>
        /// StartImport and Importing both equal FileImportStarted (1). A switch may therefore hold
        /// only one of these labels, and ToString may give any of the three names.
        /// </summary>
        Importing = FileImportStarted,
        Finished = FileImportFinished,
        RulesetNameNotUniqueInFile = ContentNotUniqueInFile,
        RulesetNameNotUniqueInComposition = ContentNotUniqueInStorage
    }

    public enum RulesetImportStatus
    {
        None,
        RulesetImportFailed,
        RulesetImportInProgress,
        RulesetImportFinished,
        RulesetImportSaving,

        // The names the import commands (029) read them under.
        Failed = RulesetImportFailed,
        InProgress = RulesetImportInProgress,
        /// <summary>
        /// Generating and InProgress both equal RulesetImportInProgress (2), so comparisons cannot
        /// tell them apart.
        /// </summary>
        Generating = RulesetImportInProgress,
        Finished = RulesetImportFinished
    }
}
