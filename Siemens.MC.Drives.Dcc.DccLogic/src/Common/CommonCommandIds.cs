namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    /// <summary>
    /// Class with all command IDs which are not part of the named commands of ES (see CommandIds in Siemens.Welrator.Editors.LogicSpecific.CommandIds) or FB_CFC.
    /// </summary>
    internal static class CommonCommandIds
    {
        /// <summary>
        /// ID of setting a property
        /// </summary>
        public const string s_CommonSetPropertyCmd = "Common.SetProperty";

        /// <summary>
        /// ID of paste command
        /// </summary>
        public const string s_CommonPasteCmd = "Common.Paste";

        /// <summary>
        /// ID of create command
        /// </summary>
        public const string s_CommonCreateCmd = "Common.Create";
    }
}
