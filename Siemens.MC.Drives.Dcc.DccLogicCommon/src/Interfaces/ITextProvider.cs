/*
 * Looks up texts by string entry ID and exposes a resource type. The TextEntryId class holds the
 * IDs as constants: undo texts, a parameter type label and radio button labels.
 */
using System;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.Interfaces
{
    public interface ITextProvider
    {
        /// <summary>
        /// Pass one of the TextEntryId constants; for example, s_UndoText_PublishAsBico is the key
        /// UndoText_PublishAsBico.
        /// </summary>
        string this[string textEntryId] { get; }

        Type GenSpecificResourcesType { get; }
    }

    /// <summary>
    /// Each value equals its constant's name without the s_ prefix; being const, the strings are
    /// compiled into calling assemblies.
    /// </summary>
    public static class TextEntryId
    {
        #region Text Entries
        public const string s_UndoText_ChangeBicoConnection = "UndoText_ChangeBicoConnection";
        public const string s_UndoText_PublishParameterAsBico = "UndoText_PublishParameterAsBico";
        public const string s_UndoText_PublishAsBicoAndConnect = "UndoText_PublishAsBicoAndConnect";
        public const string s_UndoText_PublishParameterAsFixedBico = "UndoText_PublishParameterAsFixedBico";
        public const string s_UndoText_PublishAsFixedBico = "UndoText_PublishAsFixedBico";
        public const string s_UndoText_BicoConnectionsDeleted = "UndoText_BicoConnectionsDeleted";
        public const string s_UndoText_PublishAsBico = "UndoText_PublishAsBico";

        public const string s_UndoText_ParameterTypeChangeToBico = "UndoText_ParameterTypeChangeToBico";
        #endregion

        public const string s_ParameterType_Bico = "ParameterType_Bico";

        #region Radio button text entries for parameter type
        public const string s_RadioButtonText_NotPublished = "RadioButtonText_NotPublished";
        public const string s_RadioButtonText_Bico = "RadioButtonText_Bico";
        public const string s_RadioButtonText_PublishedAsOutput = "RadioButtonText_PublishedAsOutput";
        public const string s_RadioButtonText_PublishedAsInput = "RadioButtonText_PublishedAsInput";
        #endregion
    }
}
