/*
 * Turns a combined state flag value into the list of banner tooltip strings, one per active flag,
 * in a fixed order. Each entry joins a resource header and a resource message with a newline. The
 * chart-sequence variant reports sequence inconsistency and the two device protections. The
 * chart-editor variant adds chart inconsistency and monitoring mode, and uses the
 * online-engineering-disabled message for both protections. A state of None yields an empty list.
 */
using System;
using System.Collections.Generic;
using Siemens.MC.Drives.Dcc.DccLogic.UI;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.OnlineContextState
{
    internal static class OnlineContextUIBannerTooltipProvider
    {
        public static List<string> UIBannerXmlTooltipsForChartSequenceView(OnlineContextStates state)
        {
            List<string> tooltipMessages = new List<string>();
            // Show the right messages...
            if (state.HasFlag(OnlineContextStates.ChartSequenceIsInconsistent))
            {
                // For state ChartSequenceIsInconsistent together with
                // DeviceWriteProtectionIsActive, the list holds the inconsistency entry followed
                // by the write-protection entry.
                tooltipMessages.Add(string.Join(Environment.NewLine, Resources.OnlineContext_ErrorMessageHeader_SequenceInconsistency, Resources.OnlineContext_ErrorMessage_SequenceInconsistency));
            }
            if (state.HasFlag(OnlineContextStates.DeviceKnowHowProtectionIsActive))
            {
                tooltipMessages.Add(string.Join(Environment.NewLine, Resources.OnlineContext_ErrorMessageHeader_KnowHowProtection, Resources.OnlineContext_ErrorMessage_KnowHowProtection));
            }
            if (state.HasFlag(OnlineContextStates.DeviceWriteProtectionIsActive))
            {
                tooltipMessages.Add(string.Join(Environment.NewLine, Resources.OnlineContext_ErrorMessageHeader_WriteProtection, Resources.OnlineContext_ErrorMessage_WriteProtection));
            }

            return tooltipMessages;
        }


        public static List<string> UIBannerXmlTooltipsForChartEditor(OnlineContextStates state)
        {
            List<string> tooltipMessages = new List<string>();
            // Show the right messages...
            if (state.HasFlag(OnlineContextStates.ChartSequenceIsInconsistent))
            {
                // The editor also reports sequence inconsistency, although its own handler
                // registers consistency only under ChartIsInconsistent.
                tooltipMessages.Add(string.Join(Environment.NewLine, Resources.OnlineContext_ErrorMessageHeader_SequenceInconsistency, Resources.OnlineContext_ErrorMessage_SequenceInconsistency));
            }
            if (state.HasFlag(OnlineContextStates.ChartIsInconsistent))
            {
                tooltipMessages.Add(string.Join(Environment.NewLine, Resources.OnlineContext_ErrorMessageHeader_ChartInconsistency, Resources.OnlineContext_ErrorMessage_ChartInconsistency));
            }
            if (state.HasFlag(OnlineContextStates.DeviceKnowHowProtectionIsActive))
            {
                // Protection entries in the editor use the online-engineering-disabled message in
                // place of the protection-specific text.
                tooltipMessages.Add(string.Join(Environment.NewLine, Resources.OnlineContext_ErrorMessageHeader_KnowHowProtection, Resources.OnlineContext_BannerMessage_OnlineEngineeringDisabled));
            }
            if (state.HasFlag(OnlineContextStates.DeviceWriteProtectionIsActive))
            {
                tooltipMessages.Add(string.Join(Environment.NewLine, Resources.OnlineContext_ErrorMessageHeader_WriteProtection, Resources.OnlineContext_BannerMessage_OnlineEngineeringDisabled));
            }
            // This is exact equality, not HasFlag. With ChartEditorIsOnline and
            // DeviceWriteProtectionIsActive both set, only the write-protection entry is added.
            if (state == OnlineContextStates.ChartEditorIsOnline)
            {
                tooltipMessages.Add(string.Join(Environment.NewLine, Resources.OnlineContext_BannerMessageHeader_MonitoringMode, Resources.OnlineContext_BannerMessage_MonitoringMode));
            }
            return tooltipMessages;
        }
    }
}
