using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System;

namespace Siemens.Welrator.FunctionCharts.Printing
{
    /// <summary>
    /// Provides the basic functions for chart fitted.
    /// </summary>
    abstract class ESPPrintObjectChart : ESPPrintObject
    {
        private ISettingsService m_SettingsService;

        /// <summary>
        /// Initializes a new instance of the <see cref="ESPPrintObjectChart"/> class.
        /// Base class for all chart print elements.
        /// </summary>
        /// <param name="workingContext">the working context</param>
        /// <param name="settingsService">the settings service</param>
        /// <param name="printObject">the element for printing</param>
        /// <param name="targetMeta">the target meta</param>
        public ESPPrintObjectChart(IWorkingContext workingContext, ISettingsService settingsService, Object printObject, ITargetMeta targetMeta)
            : base(workingContext, printObject, targetMeta)
        {
            // The settings service is kept for the MustPrint lookup. It is read on every access,
            // not once.
            this.m_SettingsService = settingsService;
        }


        /// <summary>
        /// Gibt an, ob laut Einstellungen gedruckt werden soll
        /// </summary>
        public override bool MustPrint
        {
            get {
                // Without a target meta, the settings are not consulted and the object always
                // prints.
                if (this.m_TargetMeta == null)
                {
                    this.m_MustPrint = true;
                }
                else
                {
                    string settingsEntry = GetSettingsEntry();
                    string settingsId = this.GetSettingsId(this.m_TargetMeta, settingsEntry);

                    try
                    {
                        // A missing or unreadable setting raises SettingsServiceException, and the
                        // object is not printed. m_MustPrint is overwritten on every read.
                        this.m_MustPrint = this.m_SettingsService.GetValue<bool>(settingsId);
                    }
                    catch (SettingsServiceException)
                    {
                        this.m_MustPrint = false;
                    }
                }

                return this.m_MustPrint;
            }
        }

        private string GetSettingsId(ITargetMeta meta, string settingsEntry)
        {
            // The target chain is searched from the most specific entry to the least. For meta "A"
            // with base "B" and entry "Print/DataFlow", the order is
            // FunctionCharts/Editor/Cfc/A/Print/DataFlow, then .../B/Print/DataFlow, then
            // FunctionCharts/Editor/Cfc/Print/DataFlow. The last path is returned without checking
            // that it exists.
            string settingsId = @"FunctionCharts/Editor/Cfc/" + meta.Name + @"/" + settingsEntry;
            if (this.m_SettingsService.SettingExists(settingsId))
            {
                return settingsId;
            }
            if (meta.BaseMeta != null)
            {
                return this.GetSettingsId(meta.BaseMeta, settingsEntry);
            }
            return @"FunctionCharts/Editor/Cfc/" + settingsEntry;
        }

        /// <summary>
        /// Subclasses supply the tail of the settings path, for example "Print/DataFlow".
        /// </summary>
        protected abstract string GetSettingsEntry();
    } // class ESPPrintObjectChart
} // namespace
