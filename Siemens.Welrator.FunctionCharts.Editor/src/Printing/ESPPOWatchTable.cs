using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.Printing.Content;
using Siemens.Automation.CommonServices.Printing.Service;
using Siemens.Automation.DomainServices.DomainGrid;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

// Propertyblock / Print

namespace Siemens.Welrator.FunctionCharts.Printing
{
    /// <summary>
    /// Provides Print class for the watch table.
    /// </summary>
    class ESPPOWatchTable : ESPPrintObjectProgram
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ESPPOWatchTable"/> class.
        /// </summary>
        /// <param name="workingContext">the working context</param>
        /// <param name="printObject">the element for printing</param>
        /// <param name="targetMeta">the target meta</param>

        public ESPPOWatchTable(IWorkingContext workingContext, object printObject, ITargetMeta targetMeta) : base(workingContext, printObject, targetMeta)
        {
            // MustPrint is not overridden, so a watch table that the manager creates is always
            // printed. It is created only when TrendWatchHelper.IsWatchTableObject accepts the
            // object.
            m_MustPrint = true;
        }

        /// <summary>
        /// The heading is a localized resource looked up against the WatchTable editor type.
        /// </summary>
        public override string GetHeaderFormatString()
        {
            MultiLanguageString mls = new MultiLanguageString("HeadingPannelWatchTable", typeof(Editor.WatchTable));
            return mls.ToString();
        }

        public override void GetContent(IClientContentDocument contentDocument, IDocumentationEventLogger eventLogger, string caption)
        {
            // The captioned subsection is added before the grid rows so that it heads them.
            ClientSubsection cs = new ClientSubsection(caption);
            contentDocument.AddClientContentItem(cs);

            // The extraction uses CoreObject and the watch table grid layout file.
            IPrintParameters pp = new PrintParameters(this.m_WorkingContext, this.CoreObject, @"Welrator-FunctionCharts-WatchTable-Grid.xml");
            IPrintSupporter print = new PrintSupporter(pp);
            print.DomainGridPrintContentExtractor.GetContent(this.CoreObject, contentDocument, eventLogger);

            // The grid is closed only when the supporter created one.
            if (print.DomainGrid != null)
            {
                print.DomainGrid.Close();
            }
        } // method GetContent

    }	// concrete Derive Class ESPPOWatchTable
} // namespace
