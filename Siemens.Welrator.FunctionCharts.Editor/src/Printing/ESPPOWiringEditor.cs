/*
 * Prints a chart's data flow view as one section per partition. The constructor decides whether
 * the chart can be printed: it needs unlocked chart logic and a linked element of the expected
 * type. It then builds and initializes one CfcEditor per linked partition element, each set to the
 * given online state. GetContent prints each editor in turn and Dispose releases them. MustPrint
 * combines the DoNotPrint flag with the settings lookup inherited from ESPPrintObjectChart.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.Printing.Content;
using Siemens.Automation.CommonServices.Printing.Service;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System;
using System.Collections.Generic;

// Propertyblock / Print

namespace Siemens.Welrator.FunctionCharts.Printing
{
    /// <summary>
    /// Provides Print class for CFC chart.
    /// </summary>
    class ESPPOWiringEditor : ESPPrintObjectChart
    {
        /// <summary>
        /// Stays null when the constructor returns early, and both GetContent and Dispose test for
        /// that.
        /// </summary>
        private List<EsEditorView> m_Partitions;

        private bool m_DoNotPrint;

        /// <summary>
        /// Gibt an, ob das Diagramm nicht gedruckt werden soll.
        /// </summary>
        public bool DoNotPrint
        {
            get { return this.m_DoNotPrint; }
        }

        public ESPPOWiringEditor(IWorkingContext workingContext, Automation.CommonServices.SettingsService.ISettingsService settingsService, object printObject, ITargetMeta targetMeta, bool online)
            : base(workingContext, settingsService, printObject, targetMeta)
        {
            IChartLogic chartLogic = Tools.GetService<IChartLogic>((IServiceProvider)this.m_PrintObject);
            // Missing or locked chart logic marks the chart as not printable before any editor is
            // created.
            if (chartLogic == null || !chartLogic.IsUnlocked())
            {
                this.m_DoNotPrint = true;
                return;
            }
            IDomainObject uccsElement = this.m_PrintObject?.GetRepresentative()?.GetLinkedObject(5504);
            if (uccsElement == null || uccsElement.GetObjectType().Id != 10)
            {
                this.m_DoNotPrint = true;
                return;
            }
            // An element with no linked partitions yields an empty list, so DoNotPrint stays false
            // but GetContent writes nothing.
            IEnumerable<IDomainObject> partitionElements = DomainObjectTools.EnumerateLinkedObjects(uccsElement, 10505);
            this.m_Partitions = new List<EsEditorView>();
            foreach (IDomainObject partitionElement in partitionElements)
            {
                CfcEditor coreWiringEditor = new Siemens.Welrator.FunctionCharts.Editor.CfcEditor(null, uccsElement, this.m_WorkingContext, true);
                coreWiringEditor.Init(chartLogic, partitionElement);
                coreWiringEditor.SetOnline(online);

                this.m_Partitions.Add(coreWiringEditor);
            }

            this.m_DoNotPrint = false;
        }

        /// <summary>
        /// Implement IDisposable.
        /// </summary>
        public override void Dispose()
        {
            // The editors are disposed inside try so that base.Dispose still runs in finally if
            // one of them throws.
            try
            {
                if (this.m_Partitions != null)
                {
                    foreach (EsEditorView editor in this.m_Partitions)
                    {
                        if (editor != null)
                        {
                            editor.Dispose();
                        }
                    }
                }
            }
            finally
            {
                base.Dispose();
            }
        }

        protected override string GetSettingsEntry()
        {
            // ESPPrintObjectChart turns this into "FunctionCharts/Editor/Cfc/<meta
            // name>/Print/DataFlow". If that setting does not exist, it tries each base meta and
            // finally falls back to "FunctionCharts/Editor/Cfc/Print/DataFlow".
            return @"Print/DataFlow";
        }

        public override void GetContent(IClientContentDocument contentDocument, IDocumentationEventLogger eventLogger, string caption)
        {
            if (this.m_Partitions == null)
            {
                return;
            }
            foreach (EsEditorView editor in this.m_Partitions)
            {
                // Each partition gets its own caption; for example, caption "Chart C1" and
                // partition name "Left" give "Chart C1 - Left".
                editor.Print(contentDocument, eventLogger, caption + @" - " + Tools.GetPropertyValue(editor.PropertyContainer, @"FunctionCharts.PartitionName"));
            }
        }

        public override string GetHeaderFormatString()
        {
            MultiLanguageString mls = new MultiLanguageString("DataFlowPrinting", typeof(CfcEditor));
            return mls.ToString();
        }

        public override bool MustPrint
        {
            get
            {
                // A chart rejected by the constructor is never printed, whatever the settings say.
                if (m_DoNotPrint)
                {
                    return false;
                }
                return base.MustPrint;
            }
        }
    } // concrete Derive Class ESPPOWiringEditor
} // namespace
