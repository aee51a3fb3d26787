/*
 * Paste target for a wiring chart's data-flow view that sends every paste to the end of the given
 * chart in the given partition. SpecialPaste handles one case: pasting a single program onto a
 * different program, or onto an SFC program or program inclusion that resolves to one. There it
 * asks the user to confirm, sets the undo text and lets ProgramReplacer replace the target; in
 * every other case it returns null.
 */
using System.Collections.Generic;
using Siemens.Automation.ClipboardService.Drop;
using Siemens.Automation.CommonServices;
using Siemens.Automation.Country;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectManager.Basics;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Private.Replace;
using Siemens.Welrator.FunctionCharts.Logic.Resources;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using FeedbackService = Siemens.Automation.CommonServices.FeedbackService;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Clipboard target for data-flow based FC charts.
    /// </summary>
    internal sealed class DataFlowClipboardTarget : CfcClipboardTarget
    {
        /// <summary>
        /// Returned by GetViewName as this target's view id.
        /// </summary>
        private const string DataFlowViewId = "DataFlow";
        private const int InsertAsLastChild = -1;
        /// <summary>
        /// Type and relation ids that SpecialPaste compares against to recognise programs, SFC
        /// programs and inclusions.
        /// </summary>
        private const int ProgramTypeId = 6;
        private const int ProgramSfcTypeId = 40;
        private const int ProgramInclusionTypeId = 23;
        private const int ProgramSfcProgramRelationId = 40501;

        private readonly DomainObject m_WiringChart;
        private readonly object m_PartitionId;

        /// <summary>
        /// The chart and partition are stored so every paste targets the same place.
        /// </summary>
        public DataFlowClipboardTarget(DomainObject wiringChart, object partitionId)
            : base(wiringChart.WorkingContext)
        {
            m_WiringChart = wiringChart;
            m_PartitionId = partitionId;
        }

        #region CfcClipboardTarget

        protected override string GetViewName()
        {
            return DataFlowViewId;
        }

        protected override (DomainObject, int, object) GetInsertPosition(IDomainObject targetObject)
        {
            // The target object is ignored.
            return (m_WiringChart, InsertAsLastChild, m_PartitionId);
        }

        protected override IEsResult SpecialPaste(bool checkOnly, Automation.CommonServices.ICommand command, List<IDomainObject> sourceObjects, IDomainObject destination, ref DragDropEffects operation)
        {
            // Special case for program replace
            if (sourceObjects.Count == 1 && sourceObjects[0].GetObjectType().Id == ProgramTypeId)
            {
                // An SFC program is resolved to its linked program and an inclusion to its
                // representative.
                if (destination.IsTypeOf(ProgramSfcTypeId))
                    destination = destination.GetLinkedObject(ProgramSfcProgramRelationId);
                else if (destination.IsTypeOf(ProgramInclusionTypeId))
                    destination = destination.GetRepresentative();
                // A failed resolution, a target that is not a program, or a paste onto the same
                // program skips the replacement.
                if (destination != null && destination.GetObjectType().Id == ProgramTypeId && !destination.Equals(sourceObjects[0]))
                {
                    // Check-only runs skip the prompt and undo text and go straight to
                    // ProgramReplacer with checkOnly true.
                    if (!checkOnly)
                    {
                        var parameter = new MessageCellParameters(null, destination.Name);
                        var retVal = EsResultHelper.ShowFeedbackMessage("FunctionCharts", "ReplaceChartDecision", parameter, null, WorkingContext, null,
                            FeedbackDisplayFlags.ShowMessageBoxOnly,
                            new MultiLanguageString("ReplaceChartDecision.Title", typeof(EsResult)));
                        // No answer, or any answer other than Yes, aborts the paste.
                        if (retVal == null || retVal.ConfirmationResult != FeedbackService.ConfirmationResult.Yes)
                            return new EsResult(ResultCode.UserAbort);

                        AbstractCommandTargetBase.SetUndoText(command,
                            UndoText.GetString("UndoReplaceChart", destination.Name));
                    }

                    // The replace is reported to the caller as a copy.
                    operation = DragDropEffects.Copy;
                    return ProgramReplacer.Execute(checkOnly, destination, sourceObjects[0], out _);
                }
            }
            return null;
        }

        #endregion
    }
}
