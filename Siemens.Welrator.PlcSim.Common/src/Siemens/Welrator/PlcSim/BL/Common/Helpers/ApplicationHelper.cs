using System.Windows.Forms;

namespace Siemens.Welrator.PlcSim.BL.Common.Helpers
{
    /// <summary>
    /// Shows the user that a longer operation runs (wait cursor) and that it has ended.
    /// </summary>
    public static class ApplicationHelper
    {
        public static void Busy()
        {
            Cursor.Current = Cursors.WaitCursor;
        }

        public static void Default()
        {
            Cursor.Current = Cursors.Default;
        }
    }
}
