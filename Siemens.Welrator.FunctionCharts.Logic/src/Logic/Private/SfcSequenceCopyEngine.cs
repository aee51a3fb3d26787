/*
 * Copy engine for sequence elements, built on the micro-based engine with the element type, the
 * Elements relation and a fixed hook id. After each successful AddSource, if the context's source
 * root is a Sequence, the base's source sequence id is set to that same hook id.
 */
using Siemens.Automation.MicroFrame;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.MicroModel;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class SfcSequenceCopyEngine : MicroBasedCopyEngine
    {
        /// <summary>
        /// Passed to the base as the copy hook id and reused as the source sequence id.
        /// </summary>
        private const int CopySequenceHookId = 51501;

        public SfcSequenceCopyEngine(DomainCopyContext context)
            : base(context, SequenceElementData.TypeId, SequenceData.Relations.Elements, 0, CopySequenceHookId)
        {
        }


        public override ES.ErrorHandling.IEsResult AddSource(IDomainObject source)
        {
            var result = base.AddSource(source);

            if (result.IsOK)
            {
                if (m_Context.SourceRoot is Sequence)
                {
                    m_SourceSequenceId = CopySequenceHookId;
                }
            }

            return result;
        }
    }
}
