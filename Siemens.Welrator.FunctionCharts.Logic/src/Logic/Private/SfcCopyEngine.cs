/*
 * Copies sequencers inside an SFC program. The base engine handles them as sequencer objects under
 * the program's Sequencers relation, with sequence id 11501 on both sides. The destination passed
 * in is replaced by the body of its representative SFC program.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.MicroModel;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Automation.ObjectFrame.ExtensionMethods;
using Siemens.Automation.MicroFrame;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class SfcCopyEngine : MicroBasedCopyEngine
    {
        #region Construction

        public SfcCopyEngine(DomainCopyContext context)
            : base(context, SequencerData.TypeId, ProgramSfcData.Relations.Sequencers,
            11501, 11501)
        {
        }

        #endregion

        #region Public methods

        public override DomainObject GetDestinationRoot(IDomainObject destination)
        {
            // The destination's representative must be a ProgramSfc, or this cast throws.
            ProgramSfc sfc = (ProgramSfc)((DomainObject)destination).GetRepresentative();
            return sfc.Body; // return Sequencer
        }
        #endregion
    }
}
