using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.Printing.Content;
using Siemens.Automation.CommonServices.Printing.Service;
using Siemens.Automation.CommonServices.Printing.Xps.Content;
using Siemens.Automation.DomainServices.DomainGrid;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System;

// Propertyblock / Print

namespace Siemens.Welrator.FunctionCharts.Printing
{
    /// <summary>
    /// Provides Print class for CFC task sequence.
    /// </summary>
    class ESPPOTaskSequence : ESPPrintObjectProgram
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ESPPOTaskSequence"/> class.
        /// </summary>
        /// <param name="workingContext">the working context</param>
        /// <param name="printObject">the element for printing</param>
        /// <param name="targetMeta">the target meta</param>

        public ESPPOTaskSequence(IWorkingContext workingContext, object printObject, ITargetMeta targetMeta) : base(workingContext, printObject, targetMeta)
        {

        }

        /// <summary>
        /// Implement IDisposable.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// The heading is a localized resource looked up against the SequenceView editor type.
        /// ESPPrintManagerProgram appends the resource name to it rather than formatting it.
        /// </summary>
        public override string GetHeaderFormatString()
        {
            MultiLanguageString mls = new MultiLanguageString("HeadingPannelTaskSequence", typeof(Editor.SequenceView));
            return mls.ToString();
        }
        

        /// <summary>
        /// The captioned subsection is added before the grid content, so the extracted rows follow
        /// it in the document.
        /// </summary>
        public override void GetContent(IClientContentDocument contentDocument, IDocumentationEventLogger eventLogger, string caption)
        {
            ClientSubsection cs = new ClientSubsection(caption);
            contentDocument.AddClientContentItem(cs);
            
            // The grid layout comes from the named XML file. Unlike the trend view and watch
            // table, this one extracts from m_PrintObject, the mapped domain object, not from
            // CoreObject.
            IPrintParameters pp = new PrintParameters(this.m_WorkingContext, this.m_PrintObject, @"Welrator-FunctionCharts-TaskSequence-Grid.xml");
            IPrintSupporter print = new PrintSupporter(pp);
            print.DomainGridPrintContentExtractor.GetContent(this.m_PrintObject, contentDocument, eventLogger);

            // The grid is closed only when the supporter created one.
            if (print.DomainGrid != null)
            {
                print.DomainGrid.Close();
            }
        } // method GetContent

    }	// concrete Derive Class ESPPOTaskSequence
} // namespace
