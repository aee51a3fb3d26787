/*
 * Fixed sizes, column keys and accessible names for a dialog that shows DCB extension versions in
 * a grid, with an online and an offline version column and a minimum version column for each.
 */
using Siemens.Automation.CommonServices.Service;
using Siemens.Automation.OnlineHelp;
using Siemens.MC.Drives.Dcc.DccLogic.Export;
using Siemens.Automation.Archiving;
using Siemens.Automation.Basics;
using Siemens.Automation.Multiuser.Session;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;
using Siemens.Welrator.ES.Interfaces;
using Siemens.MC.Drives.Dcc.Common;
using Siemens.Automation.CommonServices;

namespace Siemens.MC.Drives.Dcc.DccLogic.DcbExtensionVersions.Logic
{
    internal static class DcbExtensionVersionsDialogConstants
    {
        #region control for window
        /// <summary>
        /// With padding of 5 on each side, 790 leaves 780 across; the five column widths below add
        /// up to 230 + 90 + 170 + 90 + 170 = 750, 30 short of that.
        /// </summary>
        internal const int s_DialogWidth = 790;
        internal const int s_DialogHeight = 400;
        internal const int s_DialogPaddingX = 5;
        internal const int s_DialogPaddingY = 5;
        internal const string s_DialogAccessibleName = "DcbExtensionVersionsViewData";
        #endregion

        #region controls for description
        /// <summary>
        /// The description and caption are both 48 high and the footer 80, together 176 of the
        /// dialog's 400.
        /// </summary>
        internal const int s_DescriptionHeight = 48;
        internal const string s_InfoTextLabelAccessibleName = "DcbExtensionInfoTextLabel";
        #endregion

        #region controls for caption
        internal const int s_CaptionHeight = 48;
        internal const int s_FontHeight = 12;
        internal const int s_FooterHeight = 80;
        internal const string s_CaptionLabelAccessibleName = "DcbExtensionCaptionLabel";
        #endregion

        #region controls for grid view


        /// <summary>
        /// Each column key pairs with the width constant at the same position below: Name with 230,
        /// each version column with 90 and each minimum version column with 170.
        /// </summary>
        internal const string GridColumnHeder_Name = "Name";
        internal const string GridColumnHeder_OnlineVersion = "OnlineVersion";
        internal const string GridColumnHeder_OnlineMinimumSinamicsVersion = "OnlineMinimumSinamicsVersion";
        internal const string GridColumnHeder_OfflineVersion = "OfflineVersion";
        internal const string GridColumnHeder_OfflineMinimumSinamicsVersion = "OfflineMinimumSinamicsVersion";

        internal const int s_NameColumnWidth = 230;
        internal const int s_OnlineVersionColumnWidth = 90;
        internal const int s_OnlineMinimumSinamicsVersionColumnWidth = 170;
        internal const int s_OfflineVersionColumnWidth = 90;
        internal const int s_OfflineMinimumSinamicsVersionColumnWidth = 170;
        #endregion
    }
}
