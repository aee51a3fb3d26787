using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.MC.Drives.Dcc.Common.Utilities;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.KnowHowProtection;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.CopyPaste.CopyHandlers
{
    /// <summary>
    /// Represents the dcc copy hook context.
    /// </summary>
    internal class DccCopyHookContext : IDccCopyHookContext
    {
        /// <summary>
        /// Gets or sets the WOK working context.
        /// </summary>
        public IWorkingContext WorkingContext { get; set; }

        /// <summary>
        /// Gets or sets the copy type.
        /// </summary>
        public CopyType CopyType { get; set; }

        /// <summary>
        /// Gets the copy hook context from the fchart library.
        /// </summary>
        public ICopyHookContext CopyHookContext { get; }

        /// <summary>
        /// Gets or sets the mapping from destination to source domain objects.
        /// </summary>
        public IDictionary<IDomainObject, IDomainObject> DestToSourceDomainObjectMap { get; set; }

        /// <summary>
        /// Gets or sets the chart kh protection copy handler.
        /// </summary>
        public ChartKhpCopyHandler ChartKhpCopyHandler { get; set; }

        /// <summary>
        /// Gets or sets sorted dictionary with destination charts sorted by chart id.
        /// </summary>
        public SortedDictionary<int, UChart> DestinationChartsSortedByChartId { get; set; }

        /// <summary>
        /// Gets or sets the parameter change notifier.
        /// </summary>
        public ParameterChangeNotifier ParameterChangeNotifier { get; set; }

        /// <summary>
        /// Gets or sets destination and source drive object.
        /// </summary>
        public KeyValuePair<UDriveObject, UDriveObject> DestinationAndSourceDriveObject { get; set; }

        /// <summary>
        /// Gets or sets destination to source charts.
        /// </summary>
        public IDictionary<UChart, UChart> DestToSourceCharts { get; set; }

        /// <summary>
        /// Gets or sets destination to source logic blocks.
        /// </summary>
        public IDictionary<UBlock, UBlock> DestToSourceUBlocks { get; set; }

        /// <summary>
        /// Gets or sets the destination to source published pins
        /// </summary>
        public IDictionary<UBlockPin, UBlockPin> DestToSourcePublishedPins { get; set; }

        /// <summary>
        /// Gets or sets the copied parameter numbers
        /// </summary>
        public IDictionary<ushort, UBlockPin> CopiedParameterNumbers { get; set; }

        /// <summary>
        /// Gets the first destination UChart.
        /// </summary>
        public UChart FirstDestinationUChart
        {
            // Each read goes through the cached lookup and throws when no destination block or
            // chart exists yet.
            get { return GetFirstDestinationUChart(); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DccCopyHookContext" /> class.
        /// </summary>
        /// <param name="workingContext">The working context.</param>
        /// <param name="copyHookContext">The copy hook context.</param>
        /// <param name="destToSourceDomainObjectMap">Mapping from destination to source domain objects.</param>
        internal DccCopyHookContext(IWorkingContext workingContext, ICopyHookContext copyHookContext, Dictionary<IDomainObject, IDomainObject> destToSourceDomainObjectMap)
        {
            // These three values are kept. Initialize then resets everything else, so CopyType is
            // UnknownCopy until a caller sets it.
            this.WorkingContext = workingContext;
            this.CopyHookContext = copyHookContext;
            this.DestToSourceDomainObjectMap = destToSourceDomainObjectMap;

            Initialize();
        }

        /// <summary>
        /// Initializes the properties of new instance.
        /// </summary>
        private void Initialize()
        {
            // Collections start empty rather than null, so handlers can enumerate them without
            // checks. ChartKhpCopyHandler stays null until set, and users test for null.
            this.CopyType = CopyType.UnknownCopy;
            this.ChartKhpCopyHandler = null;
            this.DestinationChartsSortedByChartId = new SortedDictionary<int, UChart>();
            // The default pair holds null for both the destination and the source drive object.
            this.DestinationAndSourceDriveObject = default(KeyValuePair<UDriveObject, UDriveObject>);
            this.DestToSourceCharts = new Dictionary<UChart, UChart>();
            this.DestToSourceUBlocks = new Dictionary<UBlock, UBlock>();
            this.DestToSourcePublishedPins = new Dictionary<UBlockPin, UBlockPin>();
            this.CopiedParameterNumbers = new Dictionary<ushort, UBlockPin>();
        }

        /// <summary>
        /// Fetches the first destination UChart.
        /// </summary>
        /// <returns>The first destination UChart.</returns>
        private UChart GetFirstDestinationUChart()
        {
            // The cached chart is returned even if the dictionaries change later.
            if (m_FirstUChart != null)
            {
                return m_FirstUChart;
            }

            // Blocks take precedence over charts. The root chart of whichever entry enumerates
            // first is used.
            if (DestToSourceUBlocks.Count > 0)
            {
                m_FirstUChart = DestToSourceUBlocks.First().Key.URootChart;
            }
            else if (DestToSourceCharts.Count > 0)
            {
                m_FirstUChart = DestToSourceCharts.First().Key.URootChart;
            }

            // With both dictionaries empty this throws. Nothing is cached, so a later call tries
            // again.
            if (m_FirstUChart == null)
            {
                throw new ObjectNullException("m_FirstUChart", "Object is null");
            }

            return m_FirstUChart;
        }

        private UChart m_FirstUChart;
    }
}
