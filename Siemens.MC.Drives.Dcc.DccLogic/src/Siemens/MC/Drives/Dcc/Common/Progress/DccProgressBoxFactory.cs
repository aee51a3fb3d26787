/*
 * Builds the progress feedback shown during chart import, export and know-how protection, choosing
 * caption and texts by operation type. Every box built here is non-interruptible and uses a
 * marquee bar. The silent flag given to the factory is passed to each box it creates.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.UI.Controls;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Progress;
using Siemens.MC.Drives.Dcc.DccLogic.Export;
using Siemens.MC.Drives.Dcc.DccLogic.Import;
using Siemens.MC.Drives.Dcc.DccLogic.KnowHowProtection;

namespace Siemens.MC.Drives.Dcc.Common.Progress
{
    /// <summary>
    /// This factory is used to create a UiProgressBox corresponding to a DccProgressBoxType
    /// </summary>
    internal class DccProgressBoxFactory
    {
        /// <summary>
        /// Fixed at construction and forwarded unchanged to each DccProgressBox this factory
        /// creates.
        /// </summary>
        private bool Silent { get; set; }

        public DccProgressBoxFactory(bool silent)
        {
            Silent = silent;
        }

        /// <summary>
        /// extraText is passed only into the detailed progress text, together with its resource
        /// string; the caption and core text do not use it. A type without a matching case leaves
        /// feedback null, so callers receive null.
        /// </summary>
        public IDccProgressFeedback CreateDccProgressBox(DccProgressBoxType dccProgressBoxType, string extraText = "")
        {
            IDccProgressFeedback feedback = null;

            switch (dccProgressBoxType)
            {
                case DccProgressBoxType.ImportDccChart:
                    // A marquee bar shows activity without a percentage, and with Interruptible
                    // false the box does not offer cancellation.
                    feedback = new DccProgressBox(Silent)
                               {
                                   Caption = ImportResource.ProgressDialog_ImportChartCaptionText,
                                   Interruptible = false,
                                   Type = ProgressBoxProgressType.Marquee,
                                   MultiLanguageProgressText = new MultiLanguageString(ImportResource.ProgressDialog_ImportChartDetailedText, extraText),
                                   MultiLanguageProgressCoreText = new MultiLanguageString(ImportResource.ProgressDialog_ImportChartCaptionText)
                               };
                    break;
                // Export has the same layout as import but takes all three texts from the export
                // resources.
                case DccProgressBoxType.ExportDccChart:
                    feedback = new DccProgressBox(Silent)
                               {
                                   Caption = ExportResource.ProgressDialog_ExportChartCaptionText,
                                   Interruptible = false,
                                   Type = ProgressBoxProgressType.Marquee,
                                   MultiLanguageProgressText = new MultiLanguageString(ExportResource.ProgressDialog_ExportChartDetailedText, extraText),
                                   MultiLanguageProgressCoreText = new MultiLanguageString(ExportResource.ProgressDialog_ExportChartCaptionText)
                               };
                    break;
                // Classic chart import reuses the import caption and texts, so it looks the same
                // as ImportDccChart.
                case DccProgressBoxType.ImportDccClassicChart:
                    feedback = new DccProgressBox(Silent)
                               {
                                   Caption = ImportResource.ProgressDialog_ImportChartCaptionText,
                                   Interruptible = false,
                                   Type = ProgressBoxProgressType.Marquee,
                                   MultiLanguageProgressText = new MultiLanguageString(ImportResource.ProgressDialog_ImportChartDetailedText, extraText),
                                   MultiLanguageProgressCoreText = new MultiLanguageString(ImportResource.ProgressDialog_ImportChartCaptionText)
                               };
                    break;
                // Know-how protection uses its own resource strings but the same non-interruptible
                // marquee settings as the other cases.
                case DccProgressBoxType.ChartKnowHowProtector:
                    feedback = new DccProgressBox(Silent)
                    {
                        Caption = ChartKhpResources.ProgressDialog_ChartKhpCaptionText,
                        Interruptible = false,
                        Type = ProgressBoxProgressType.Marquee,
                        MultiLanguageProgressText = new MultiLanguageString(ChartKhpResources.ProgressDialog_ChartKhpDetailedText, extraText),
                        MultiLanguageProgressCoreText = new MultiLanguageString(ChartKhpResources.ProgressDialog_ChartKhpCaptionText)
                    };
                    break;
            }

            // Callers must handle null when a DccProgressBoxType value has no case in the switch
            // above.
            return feedback;
        }
    }
}
