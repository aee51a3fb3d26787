namespace Siemens.Automation.Setup.Sia.Gui.Properties
{
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The icons and pictures of the setup (Resources.resx).
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("Siemens.Automation.Setup.Sia.Gui.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static Icon ARP { get { return (Icon)ResourceManager.GetObject("ARP", Culture); } }
        internal static Icon ICO_PE_SetupChange { get { return (Icon)ResourceManager.GetObject("ICO_PE_SetupChange", Culture); } }
        internal static Icon ICO_PE_SetupComponentInfo { get { return (Icon)ResourceManager.GetObject("ICO_PE_SetupComponentInfo", Culture); } }
        internal static Icon ICO_PE_SetupDeinstall { get { return (Icon)ResourceManager.GetObject("ICO_PE_SetupDeinstall", Culture); } }
        internal static Icon ICO_PE_SetupFolderClose { get { return (Icon)ResourceManager.GetObject("ICO_PE_SetupFolderClose", Culture); } }
        internal static Icon ICO_PE_SetupInstall { get { return (Icon)ResourceManager.GetObject("ICO_PE_SetupInstall", Culture); } }
        internal static Icon ICO_PE_SetupInstalled { get { return (Icon)ResourceManager.GetObject("ICO_PE_SetupInstalled", Culture); } }
        internal static Icon ICO_PE_SetupModify { get { return (Icon)ResourceManager.GetObject("ICO_PE_SetupModify", Culture); } }
        internal static Icon ICO_PE_SetupNotInstalled { get { return (Icon)ResourceManager.GetObject("ICO_PE_SetupNotInstalled", Culture); } }
        internal static Icon ICO_PE_SetupNothing { get { return (Icon)ResourceManager.GetObject("ICO_PE_SetupNothing", Culture); } }
        internal static Icon StatusError { get { return (Icon)ResourceManager.GetObject("StatusError", Culture); } }
        internal static Icon StatusFinished { get { return (Icon)ResourceManager.GetObject("StatusFinished", Culture); } }
        internal static Icon StatusNone { get { return (Icon)ResourceManager.GetObject("StatusNone", Culture); } }
        internal static Icon StatusRun { get { return (Icon)ResourceManager.GetObject("StatusRun", Culture); } }
        internal static Icon SubStatusFinished { get { return (Icon)ResourceManager.GetObject("SubStatusFinished", Culture); } }
        internal static Icon SubStatusNone { get { return (Icon)ResourceManager.GetObject("SubStatusNone", Culture); } }
        internal static Icon SubStatusRun { get { return (Icon)ResourceManager.GetObject("SubStatusRun", Culture); } }

        internal static Bitmap ICO_PE_InfoError { get { return (Bitmap)ResourceManager.GetObject("ICO_PE_InfoError", Culture); } }
        internal static Bitmap ICO_PE_InfoInformation { get { return (Bitmap)ResourceManager.GetObject("ICO_PE_InfoInformation", Culture); } }
        internal static Bitmap ICO_PE_InfoSuccess { get { return (Bitmap)ResourceManager.GetObject("ICO_PE_InfoSuccess", Culture); } }
        internal static Bitmap ICO_PE_InfoWarning { get { return (Bitmap)ResourceManager.GetObject("ICO_PE_InfoWarning", Culture); } }
        internal static Bitmap ICO_PE_ProgressFinite { get { return (Bitmap)ResourceManager.GetObject("ICO_PE_ProgressFinite", Culture); } }
        internal static Bitmap ICO_PE_SetupReboot { get { return (Bitmap)ResourceManager.GetObject("ICO_PE_SetupReboot", Culture); } }
        internal static Bitmap ICO_PE_SetupRecord { get { return (Bitmap)ResourceManager.GetObject("ICO_PE_SetupRecord", Culture); } }
        internal static Bitmap MM_Title { get { return (Bitmap)ResourceManager.GetObject("MM_Title", Culture); } }
        internal static Bitmap Modify { get { return (Bitmap)ResourceManager.GetObject("Modify", Culture); } }
        internal static Bitmap Remove { get { return (Bitmap)ResourceManager.GetObject("Remove", Culture); } }
        internal static Bitmap Repair { get { return (Bitmap)ResourceManager.GetObject("Repair", Culture); } }
        internal static Bitmap SetupType_Min { get { return (Bitmap)ResourceManager.GetObject("SetupType_Min", Culture); } }
        internal static Bitmap SetupType_Typical { get { return (Bitmap)ResourceManager.GetObject("SetupType_Typical", Culture); } }
        internal static Bitmap SetupType_User { get { return (Bitmap)ResourceManager.GetObject("SetupType_User", Culture); } }
        internal static Bitmap Treeview_Change { get { return (Bitmap)ResourceManager.GetObject("Treeview_Change", Culture); } }
        internal static Bitmap Treeview_Checkbox_CantCheck { get { return (Bitmap)ResourceManager.GetObject("Treeview_Checkbox_CantCheck", Culture); } }
        internal static Bitmap Treeview_Checkbox_CantUnCheck { get { return (Bitmap)ResourceManager.GetObject("Treeview_Checkbox_CantUnCheck", Culture); } }
        internal static Bitmap Treeview_Checkbox_False { get { return (Bitmap)ResourceManager.GetObject("Treeview_Checkbox_False", Culture); } }
        internal static Bitmap Treeview_Checkbox_Indeterminate { get { return (Bitmap)ResourceManager.GetObject("Treeview_Checkbox_Indeterminate", Culture); } }
        internal static Bitmap Treeview_Checkbox_IndeterminateLocked { get { return (Bitmap)ResourceManager.GetObject("Treeview_Checkbox_IndeterminateLocked", Culture); } }
        internal static Bitmap Treeview_Checkbox_True { get { return (Bitmap)ResourceManager.GetObject("Treeview_Checkbox_True", Culture); } }
        internal static Bitmap Treeview_CheckedRadio { get { return (Bitmap)ResourceManager.GetObject("Treeview_CheckedRadio", Culture); } }
        internal static Bitmap Treeview_CheckedRadioLocked { get { return (Bitmap)ResourceManager.GetObject("Treeview_CheckedRadioLocked", Culture); } }
        internal static Bitmap Treeview_Drive { get { return (Bitmap)ResourceManager.GetObject("Treeview_Drive", Culture); } }
        internal static Bitmap Treeview_Drive_DeInstall { get { return (Bitmap)ResourceManager.GetObject("Treeview_Drive_DeInstall", Culture); } }
        internal static Bitmap Treeview_Drive_Install { get { return (Bitmap)ResourceManager.GetObject("Treeview_Drive_Install", Culture); } }
        internal static Bitmap Treeview_Drive_Installed { get { return (Bitmap)ResourceManager.GetObject("Treeview_Drive_Installed", Culture); } }
        internal static Bitmap Treeview_Drive_Installed_Newer { get { return (Bitmap)ResourceManager.GetObject("Treeview_Drive_Installed_Newer", Culture); } }
        internal static Bitmap Treeview_Drive_Installed_Older { get { return (Bitmap)ResourceManager.GetObject("Treeview_Drive_Installed_Older", Culture); } }
        internal static Bitmap Treeview_Folder_Close { get { return (Bitmap)ResourceManager.GetObject("Treeview_Folder_Close", Culture); } }
        internal static Bitmap Treeview_Folder_New { get { return (Bitmap)ResourceManager.GetObject("Treeview_Folder_New", Culture); } }
        internal static Bitmap Treeview_Folder_Open { get { return (Bitmap)ResourceManager.GetObject("Treeview_Folder_Open", Culture); } }
        internal static Bitmap Treeview_NotInstalled { get { return (Bitmap)ResourceManager.GetObject("Treeview_NotInstalled", Culture); } }
        internal static Bitmap Treeview_Nothing { get { return (Bitmap)ResourceManager.GetObject("Treeview_Nothing", Culture); } }
        internal static Bitmap Treeview_Triangel { get { return (Bitmap)ResourceManager.GetObject("Treeview_Triangel", Culture); } }
        internal static Bitmap Treeview_UncheckedRadio { get { return (Bitmap)ResourceManager.GetObject("Treeview_UncheckedRadio", Culture); } }
        internal static Bitmap Treeview_UncheckedRadioLocked { get { return (Bitmap)ResourceManager.GetObject("Treeview_UncheckedRadioLocked", Culture); } }
    }
}
