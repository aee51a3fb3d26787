/*
 * Produces the printed section for a trend view: a subsection titled with the caller's caption,
 * followed by the trend view's data grid, which the grid print support renders from a layout file.
 * The print manager reads the heading from GetHeaderFormatString and appends the resource name. It
 * passes the result to GetContent as the caption and then disposes the object.
 */
using System;

using Siemens.Automation.Basics;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Automation.CommonServices.Printing.Service;
using Siemens.Automation.CommonServices.Printing.Content;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.CommonServices.Printing.Xps.Content;
using Siemens.Automation.DomainServices.DomainGrid;

namespace Siemens.Welrator.FunctionCharts.Printing
{
    /// <summary>
    /// Provides Print class for Trend View.
    /// </summary>
    class ESPPOTrendView : ESPPrintObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ESPPOTrendView"/> class.
        /// </summary>
        /// <param name="workingContext">the working context</param>
        /// <param name="printObject">the element for printing</param>
        /// <param name="targetMeta">the target meta</param>
        public ESPPOTrendView(IWorkingContext workingContext, object printObject, ITargetMeta targetMeta)
            : base(workingContext, printObject, targetMeta)
        {
            // MustPrint is not overridden, so the manager's MustPrint check always passes once
            // this object has been created.
            m_MustPrint = true;
        }

        /// <summary>
        /// Implement IDisposable.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
        }

        public override string GetHeaderFormatString()
        {
            MultiLanguageString mls = new MultiLanguageString("HeadingPannelTrendView", typeof(Editor.TrendViewGrid));
            return mls.ToString();
        }

        public override void GetContent(IClientContentDocument contentDocument, IDocumentationEventLogger eventLogger, string caption)
        {
            ClientSubsection cs = new ClientSubsection(caption);
            // The subsection is added before the grid so that the grid content follows its caption
            // in the document.
            contentDocument.AddClientContentItem(cs);

            // The grid is built from the core object, not the domain object, using the named
            // layout file.
            IPrintParameters pp = new PrintParameters(this.m_WorkingContext, this.CoreObject, @"Welrator-FunctionCharts-TrendView-Grid.xml");
            IPrintSupporter print = new PrintSupporter(pp);
            print.DomainGridPrintContentExtractor.GetContent(this.CoreObject, contentDocument, eventLogger);

            // The grid is closed once its content has been extracted, and only if the supporter
            // actually created one.
            if (print.DomainGrid != null)
            {
                print.DomainGrid.Close();
            }
        } // method GetContent
    }	// concrete Derive Class ESPPOTrendView 
}
