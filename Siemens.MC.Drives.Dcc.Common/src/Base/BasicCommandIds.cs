namespace Siemens.MC.Drives.Dcc.Common.Base
{
    /// <summary>
    /// IDs of the commands which could be reused in different projects. Should NOT contains any
    /// common commands which are not limited only to this base.
    /// </summary>
    public static class BasicCommandIds
    {
        /// <summary>
        /// Command ID to edit an object.
        /// </summary>
        public static readonly string s_ApplicationEditObject = "Application.EditObject";

        /// <summary>
        /// Command ID to get the working context for specified business logic objects.
        /// </summary>
        public static readonly string s_GetViewWorkingContextFromBLObject = "Application.GetViewWorkingContextFromBLObject";
    }
}
