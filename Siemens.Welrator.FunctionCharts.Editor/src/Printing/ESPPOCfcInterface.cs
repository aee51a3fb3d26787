/*
 * Supplies the interface section of a chart printout. It uses the Print/Interface settings entry,
 * adds a subsection titled with the given caption, and lets a domain grid extractor fill it from
 * the print object using the interface grid layout file. The page header text comes from a
 * localized string resource.
 */
using System.Windows.Forms;
using System.Drawing.Printing;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Properties.Data;
using Siemens.Automation.CommonServices.Printing.Content;
using Siemens.Automation.CommonServices.Printing.Model;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Automation.DomainServices.DomainGrid;
using Siemens.Automation.CommonServices.Printing.Service;


namespace Siemens.Welrator.FunctionCharts.Printing
{
    internal class ESPPOCfcInterface : ESPPrintObjectChart
    {
        public ESPPOCfcInterface(IWorkingContext workingContext,
            ISettingsService settingsService, object printObject, ITargetMeta targetMeta) :
            base(workingContext, settingsService, printObject, targetMeta)
        {
        }

        /// <summary>
        /// Settings path returned for this print section.
        /// </summary>
        protected override string GetSettingsEntry()
        {
            return "Print/Interface";
        }

        public override void GetContent(IClientContentDocument contentDocument, IDocumentationEventLogger eventLogger, string caption)
        {
            ClientSubsection section = new ClientSubsection(caption);
            
            // The subsection is added ahead of the grid content extracted below.
            contentDocument.AddClientContentItem(section);

            // The layout file name selects which grid definition is rendered for the print object.
            IPrintParameters printParameters = new PrintParameters(m_WorkingContext,
                        m_PrintObject, "Welrator-FunctionCharts-Interface-Grid.xml");
            IPrintSupporter printSupporter = new PrintSupporter(printParameters);
            printSupporter.DomainGridPrintContentExtractor.GetContent(m_PrintObject, contentDocument, eventLogger);
        }

        public override string GetHeaderFormatString()
        {
            // The resource key is resolved against InterfaceEditorView's resources.
            MultiLanguageString interfaceEditorMLStr = new MultiLanguageString("InterfaceEditorPrinting", typeof(Editor.InterfaceEditorView));
            return interfaceEditorMLStr.ToString();
        }
    }
}
