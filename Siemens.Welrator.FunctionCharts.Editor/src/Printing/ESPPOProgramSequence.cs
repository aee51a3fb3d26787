/*
 * Supplies the program sequence section of a printout for a program print object. GetContent adds
 * a captioned subsection, fills it from the program sequence grid layout, and then closes the
 * domain grid the print supporter created. The header text comes from a localized resource of
 * SequenceView.
 */
using System.Windows.Forms;
using System.Drawing.Printing;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Properties.Data;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.Printing.Content;
using Siemens.Automation.CommonServices.Printing.Model;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.FunctionCharts.Editor;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Automation.DomainServices.DomainGrid;
using Siemens.Automation.CommonServices.Printing.Service;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;


namespace Siemens.Welrator.FunctionCharts.Printing
{
    internal class ESPPOProgramSequence : ESPPrintObjectProgram
    {
        public ESPPOProgramSequence(IWorkingContext workingContext, object printObject, ITargetMeta targetMeta) :
            base(workingContext, printObject, targetMeta)
        {
        }

        /// <summary>
        /// Adds nothing to the base cleanup.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
        }

        public override string GetHeaderFormatString()
        {
            MultiLanguageString sequenceEditorMLStr = new MultiLanguageString("HeadingPannelProgramSequence", typeof(SequenceView));
            return sequenceEditorMLStr.ToString();
        }

        public override void GetContent(IClientContentDocument contentDocument, IDocumentationEventLogger eventLogger, string caption)
        {
            ClientSubsection section = new ClientSubsection(caption);
            
            contentDocument.AddClientContentItem(section);

            // The layout file name selects the program sequence grid definition.
            IPrintParameters printParameters = new PrintParameters(m_WorkingContext, m_PrintObject,
                    "Welrator-FunctionCharts-ProgramSequence-Grid.xml");

            IPrintSupporter printSupporter = new PrintSupporter(printParameters);
                 
            printSupporter.DomainGridPrintContentExtractor.GetContent(m_PrintObject, contentDocument, eventLogger);

            // DomainGrid may be null, in which case there is nothing to close.
            if (printSupporter.DomainGrid != null)
            {
                // closes Grid completely  
                printSupporter.DomainGrid.Close();
            }
        }
    }
}
