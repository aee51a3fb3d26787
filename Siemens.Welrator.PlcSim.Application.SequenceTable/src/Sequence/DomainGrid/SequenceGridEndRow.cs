/*
 * Defines the closing row of the sequence grid, which is built by an empty factory. It reports
 * itself as an end row and never as a start row, and it does no autofill.
 */
using Siemens.Welrator.PlcSim.BL.VariableService.Implementation;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;

namespace Siemens.Welrator.PlcSim.Sequence.DomainGrid
{
    [UsedImplicitly]
    public class SequenceGridEndRowBlFactory : SimpleBlFactory<SequenceGridEndRow>
    {
    }

    [UsedImplicitly]
    public class SequenceGridEndRow : SequenceGridRowBase
    {
        public const string DlcId = "PlcSim.SequenceTable.DomainGrid.SequenceGridEndRow";

        #region Constructors

        public SequenceGridEndRow(ForceStatus forceStatus)
            : base(forceStatus)
        {
        }

        #endregion

        #region Override methods

        public override bool IsEndRow => true;
        public override bool IsStartRow => false;

        /// <summary>
        /// Left empty so that no address or tag autofill runs for the end row.
        /// </summary>
        protected override void CreateAutoFill(BL.VariableService.AddressAndTagParser tagParser)
        {
            // no autofill
        }

        #endregion
    }
}
