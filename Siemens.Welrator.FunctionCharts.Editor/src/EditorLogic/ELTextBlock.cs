/*
 * Wraps a text-block domain object owned by an ELSequencer and binds its property container at
 * construction. Attribute reads pass through to the base, except the font attribute, which is
 * assembled from three stored attributes. Chart lookup is delegated to the owning sequencer, and
 * selection is handed the domain object itself. Clipboard and paste targets are null.
 */
using System.Drawing;
using Siemens.Automation.Basics;
using Siemens.Welrator.FunctionCharts.EditorKernel.Interfaces;
using BD = Siemens.Automation.Basics.DataBinding;
using ES = Siemens.Welrator.ES.Interfaces;
using Siemens.Automation.CommonServices.ClipboardService;

namespace Siemens.Welrator.FunctionCharts.EditorLogic
{
    using ES = Siemens.Welrator.ES.Interfaces;
    #region textblock

    internal class ELTextBlock : EL, IELTextBlock
    {
        private ELSequencer m_Sequencer;

        public ES.IDomainObject DomainObject => m_Object as ES.IDomainObject;

        #region construction

        public ELTextBlock(ELSequencer sequencer, ES.IDomainObject domObj, IELEditor editor) : base(domObj, editor)
        {
            m_Sequencer = sequencer;

            // The as cast yields null when the service is missing, and the value is passed on as
            // is.
            var container = DomainObject.GetService(typeof(BD.IPropertyContainer)) as BD.IPropertyContainer;

            SetPropertyContainer(container);
        }

        #endregion

        #region ELElement

        public override void Dispose()
        {
            base.Dispose();
        }


        /// <summary>
        /// "FunctionCharts.Font" is built from three stored attributes into a FontInformation with no
        /// minimum size. These reads always pass true, whatever the caller gave. T must accept a
        /// FontInformation, or the cast throws.
        /// </summary>
        public override T GetAttribute<T>(string name, bool registerOnlyIfVisible)
        {
            if (name == "FunctionCharts.Font")
            {
                var fontS = base.GetAttribute<string>("FunctionCharts.Font", true);
                var fontSizeS = base.GetAttribute<int>("FunctionCharts.FontSize", true);
                var fontStyleS = base.GetAttribute<FontStyle>("FunctionCharts.FontStyle", true);
                var font = new CommonGlobals.FontInformation(fontS, fontSizeS, 0, fontStyleS);

                // Boxing through object lets the concrete FontInformation be cast to the generic
                // T.
                return (T)(object)font;
            }

            return base.GetAttribute<T>(name, registerOnlyIfVisible);
        }

        #endregion

        #region EditorKernel.Interfaces

        public override string Name => DomainObject.Name;

        public override string TestName => "msaa name not defined";

        public override string TestValue => "msaa value not defined";

        /// <summary>
        /// The deleted state is read from the domain object on each access.
        /// </summary>
        public override bool IsDeleted => DomainObject.IsDeleted;

        public override IEL GetChart()
        {
            // A text block has no chart of its own, so the sequencer given at construction
            // answers.
            return m_Sequencer.GetChart();
        }

        internal override object GetPasteTarget()
        {
            return null;
        }

        internal override IClipboardTarget GetClipboardTarget()
        {
            return null;
        }
        public override object GetSelectionObject()
        {
            // Selection receives the domain object itself, not this wrapper.
            return DomainObject;
        }

        #endregion
    }

	#endregion
}
