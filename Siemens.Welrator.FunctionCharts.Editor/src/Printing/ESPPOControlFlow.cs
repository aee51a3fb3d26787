/*
 * Supplies the control-flow section of a chart printout. The constructor decides once whether the
 * chart may be printed at all, by asking the print object for its IChartLogic. MustPrint then
 * vetoes printing when that check failed and otherwise defers to the base class. GetContent adds a
 * captioned subsection and fills it from the control-flow grid layout, working on the core object
 * mapped from the print object.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Printing;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Properties.Data;
using Siemens.Automation.CommonServices.Printing.Content;
using Siemens.Automation.CommonServices.Printing.Model;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Automation.DomainServices.DomainGrid;
using Siemens.Automation.CommonServices.Printing.Service;
using Siemens.Automation.ObjectFrame;


namespace Siemens.Welrator.FunctionCharts.Printing
{
    internal class ESPPOControlFlow : ESPPrintObjectChart
    {
        /// <summary>
        /// Set once at construction; true when the print object supplies no chart logic or the
        /// chart is not unlocked.
        /// </summary>
        bool              m_DoNotPrint;

        public ESPPOControlFlow(IWorkingContext workingContext,
            ISettingsService settingsService, object printObject, ITargetMeta targetMeta) :
            base(workingContext, settingsService, printObject, targetMeta)
        {
            IChartLogic chartLogic = null;
            // The print object is consulted as an IServiceProvider; a null print object leaves
            // chartLogic null.
            IServiceProvider sp = m_PrintObject;
            if (sp != null)
            {
                chartLogic = sp.GetService(typeof(IChartLogic)) as IChartLogic;
            }

            // Example: chart logic is found but IsUnlocked() returns false, so m_DoNotPrint is
            // true and the section is never printed.
            m_DoNotPrint = chartLogic == null || !(chartLogic.IsUnlocked());
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        protected override string GetSettingsEntry()
        {
            return "Print/ControlFlow";
        }

        public override void GetContent(IClientContentDocument contentDocument, IDocumentationEventLogger eventLogger, string caption)
        {
            ClientSubsection section = new ClientSubsection(caption);

            contentDocument.AddClientContentItem(section);

            // Content comes from the mapped core object, which is passed to both the print
            // parameters and the extractor.
            ICoreObject printCoreObject = Siemens.Welrator.FunctionCharts.Logic.Common.Tools.MapToCoreObject(m_PrintObject);

            IPrintParameters printParameters = new PrintParameters(m_WorkingContext,
                        printCoreObject, "Welrator-FunctionCharts-ControlFlowEditor-Grid.xml");
            IPrintSupporter printSupporter = new PrintSupporter(printParameters);
            printSupporter.DomainGridPrintContentExtractor.GetContent(printCoreObject, contentDocument, eventLogger);
        }

        public override string GetHeaderFormatString()
        {
            MultiLanguageString controlFlowEditorMLStr = new MultiLanguageString("ControlFlowPrinting", typeof(ControlFlowView));
            return controlFlowEditorMLStr.ToString();
        }

        /// <summary>
        /// m_DoNotPrint overrides the base decision; the base setting applies only when it is
        /// false.
        /// </summary>
        public override bool MustPrint
        {
	        get 
	        { 
                if (m_DoNotPrint)
                {
                    return false;
                }

		        return base.MustPrint;
	        }
        }
    }
}
