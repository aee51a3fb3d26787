/*
 * Numbers every screen the setup GUI can show. The DebuggerDisplay attribute makes the debugger
 * show the member name. The first twelve members carry explicit values 0x00 to 0x0B, and the rest
 * continue counting from there.
 */
using System.Diagnostics;

namespace Siemens.Automation.Setup.Sia.Gui
{
    /// <summary>
    /// IDs for each dialog that's displayed. 
    /// </summary>
    /// 
    [DebuggerDisplay("{ToString()}")]
    public enum FormTypes
    {
        NoScreen = 0x00,
        SplashScreen = 0x01,
        SetupLanguage = 0x02,
        CheckPrerequisites = 0x03,
        ProductLanguage = 0x04,
        ProductSelection = 0x05,
        ARPMode = 0x06,
        DisplayEula = 0x07,
        Overview = 0x08,
        Billboards = 0x09,
        FinishScreen = 0x0A,           
        ConsoleScreen = 0x0B,
        /// <summary>
        /// From here values are implicit and continue after 0x0B, so SilentScreen is 12.
        /// </summary>
        SilentScreen,
        Maintenance,
        SeCon,
        RunningProcesses,
        LicenseTransfer,
        SaveRecordMode,
        /// <summary>
        /// undef sits mid-list with value 18, and Logview after it is 19.
        /// </summary>
        undef,
        Logview,
        CustomAddOn,
        CustomAddOn_A,
        CustomAddOn_B,
        CustomAddOn_C,
        CustomAddOn_D,
        CustomAddOn_E,
        CustomAddOn_F,
        CustomAddOn_G,
        CustomAddOn_H,
        /// <summary>
        /// CustomAddOn is 20, so CustomAddOn_A through CustomAddOn_I take 21 to 29.
        /// </summary>
        CustomAddOn_I
    }
}
