using System;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.CommandHandlingLogic.Import
{
    /// <summary>
    /// These options can be used during the ruleset import.
    /// </summary>
    /// <include file="../../Resources/DocComments/UIL/ViewLogic/CommandHandlingLogic/Import/RulesetLoadOptions.xml" path="//enum[@name='RulesetLoadOptions']/doc/summary" />
    [Flags]
    public enum RulesetLoadOptions
    {
        /// <summary>
        /// No action required
        /// </summary>
        None = 0,

        /// <summary>
        /// Used for casting while loading Rulesets
        /// </summary>
        /// <include file="../../Resources/DocComments/UIL/ViewLogic/CommandHandlingLogic/Import/RulesetLoadOptions.xml" path="//enum[@name='RulesetLoadOptions']/doc/summary/block[@name='IgnorePropertyErrors']/para" />
        IgnorePropertyErrors = 1,

        /// <summary>
        /// Used while importing pnf files, when a required attribute is missing
        /// </summary>
        /// <include file="../../Resources/DocComments/UIL/ViewLogic/CommandHandlingLogic/Import/RulesetLoadOptions.xml" path="//enum[@name='RulesetLoadOptions']/doc/summary/block[@name='IgnoreMissingAttributes']/para" />
        IgnoreMissingAttributes = 2,

        /// <summary>
        /// Used while importing pnf files, when a corrupted rules are there in the file
        /// </summary>
        /// <include file="../../Resources/DocComments/UIL/ViewLogic/CommandHandlingLogic/Import/RulesetLoadOptions.xml" path="//enum[@name='RulesetLoadOptions']/doc/summary/block[@name='SkipInvalidObjects']/para" />
        SkipInvalidObjects = 4
    }

    /// <summary>
    /// These options can be used during the pnv file import.
    /// </summary>
    public enum FileLoadOptions
    {
        /// <summary>
        /// No action required
        /// </summary>
        None = 0,

        /// <summary>
        /// Used to override the existing pnv file
        /// </summary>
        Override = 1,

        // 052's name for it: a ruleset that exists already stops the import.
        StopProcessing = None
    }
}
