/*
 * Import options as a public enum.
 */
namespace Siemens.MC.Drives.Dcc.Openness
{
    public enum ImportOptions
    {
        /// <summary>
        /// Value 0, so an ImportOptions field left at its default is None.
        /// </summary>
        None,

        RenameOnConflict
    }
}
