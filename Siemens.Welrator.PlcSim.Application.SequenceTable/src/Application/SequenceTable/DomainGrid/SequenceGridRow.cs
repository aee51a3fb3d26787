/*
 * Grid row of the sequence table that takes part in auto-fill by delegating to an AutoFill helper
 * built from the row's SetAttribute. IsAutoFillAllowed records the grid's insert mode before
 * FillAttributes runs. WasEndRowHit and IsInsertMode are static, so this state is shared by every
 * SequenceGridRow rather than held per row.
 */
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.BL.VariableService;
using Siemens.Welrator.PlcSim.BL.VariableService.Implementation;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;
using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.DomainGrid;
using System.Collections.Generic;
using Siemens.Welrator.PlcSim.Sequence.DomainGrid;

namespace Siemens.Welrator.PlcSim.Application.SequenceTable.DomainGrid
{
    [UsedImplicitly]
    public class SequenceGridRowBlFactory : SimpleBlFactory<SequenceGridRow>
    {
    }

    [UsedImplicitly]
    public class SequenceGridRow : SequenceGridRowBase, IDomainGridObjectAutoFill
    {
        public const string DlcId = "PlcSim.SequenceTable.DomainGrid.SequenceGridRow";

        #region Fields

        /// <summary>
        /// Assigned only in CreateAutoFill; FillAttributes and IsAutoFillAllowed dereference it.
        /// </summary>
        private AutoFill AutoFill;
        /// <summary>
        /// Once any end row has been skipped during a fill, later rows use one repetition less;
        /// cleared only by ResetRepititionCredentials.
        /// </summary>
        private static bool WasEndRowHit;
        private static bool IsInsertMode;
        #endregion

        #region Public Methods

        public void ResetRepititionCredentials()
        {
            WasEndRowHit = false;
        }

        /// <summary>
        /// Outside insert mode, the end row is never overwritten. Instead it sets the shared flag,
        /// and every row filled after it gets repetitionCount minus one. For example, a row with
        /// repetitionCount 4 passes 3 as the adjusted count, while the original 4 is still passed
        /// alongside it.
        /// </summary>
        public void FillAttributes(IDomainGridObject sourceForAttributeValues, int repetitionCount, IList<string> attributeIds)
        {
            if (IsEndRow && !(IsInsertMode))
            {
                WasEndRowHit = true;
                return;
            }
            int modRepetitionCount = repetitionCount;
            if (WasEndRowHit)
            modRepetitionCount = repetitionCount - 1; 
            AutoFill.FillAttributes(sourceForAttributeValues, modRepetitionCount, repetitionCount, attributeIds);
        }

        /// <summary>
        /// Stores insertMode in the shared static field so that the FillAttributes calls that
        /// follow know whether the end row may be filled.
        /// </summary>
        public bool IsAutoFillAllowed(IList<IDomainGridObject> sourceObjects, IList<IDomainGridObject> targetObjects, IList<string> attributeIds, int rowCountMarginGrid, bool insertMode)
        {
            IsInsertMode = insertMode;
            return AutoFill.IsAutoFillAllowed(sourceObjects, targetObjects, attributeIds, rowCountMarginGrid, insertMode);
        }

        #endregion

        #region Constructors & destructors

        public SequenceGridRow(ForceStatus forceStatus) : base(forceStatus)
        {
        }

        #endregion

        public static SequenceGridRow GetBl(ICoreObject coreObject)
        {
            return coreObject.GetBl<SequenceGridRow>(DlcId);
        }

        protected override void CreateAutoFill(AddressAndTagParser tagParser)
        {
            AutoFill = new AutoFill(SetAttribute, tagParser);
        }

        public override bool IsEndRow => IsRowEndRow;

        public override bool IsStartRow => IsRowStartRow;
    }
}
