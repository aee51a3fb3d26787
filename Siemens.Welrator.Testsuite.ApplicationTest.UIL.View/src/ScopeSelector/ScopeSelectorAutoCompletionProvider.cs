using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.GenericBrowser.Extensions;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.UI;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using static Siemens.Automation.Basics.Extensions.BasicsExtensions;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.ScopeSelector
{
    /// <summary>
    /// Provider for the scope selector autocompletion.
    /// </summary>
    internal class ScopeSelectorAutoCompletionProvider : IAutoCompletionSolutionProvider, IServiceProvider, IAutoCompletionDisplayInfo
    {
        /// <summary>
        /// Reference of TargetUiDataProvider.
        /// </summary>
        private ITargetUiDataProvider m_TargetUiDataProvider;

        /// <summary>
        /// Holds all the possible scope selector solutions.
        /// </summary>
        private Dictionary<string, IAutoCompleteSolution> m_ScopeSelectorPossibleSolutions;

        /// <summary>
        /// Holds all the modified scope selector solutions.
        /// </summary>
        private List<IAutoCompleteSolution> m_PlcScopeSolutions;

        /// <summary>
        /// Scope selector column.
        /// </summary>
        private readonly AutoCompleteSolutionColumn m_PlcColumn;

        /// <summary>
        /// Constant scope column name.
        /// </summary>
        private const string c_PlcColumnName = "Name";

        /// <summary>
        /// Testcase browsables as session instance.
        /// </summary>
        private IBrowsable m_Testcase;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="testcase">Testcase browsables as session.</param>
        /// <param name="targetUiDataProvider">Target device data provider.</param>
        internal ScopeSelectorAutoCompletionProvider(IBrowsable testcase, ITargetUiDataProvider targetUiDataProvider)
        {
            m_Testcase = testcase ?? throw new ArgumentNullException(nameof(testcase));
            m_TargetUiDataProvider = targetUiDataProvider ?? throw new ArgumentNullException(nameof(targetUiDataProvider));
            m_ScopeSelectorPossibleSolutions = new Dictionary<string, IAutoCompleteSolution>();
            m_PlcScopeSolutions = new List<IAutoCompleteSolution>();
            // A single display column shows the device name at a fixed width of 200.
            m_PlcColumn = new AutoCompleteSolutionColumn(c_PlcColumnName, AutoCompleteSolutionColumnType.Display)
            {
                ColumnHeaderName = c_PlcColumnName,
                ColumnWidth = 200
            };
            // Solutions are built in the constructor, so Count and the indexer are valid before
            // the first SetFilter.
            CreateFullPlcSolutions();
        }

        /// <summary>
        /// Returns the scope autocompletion provider.
        /// </summary>
        /// <param name="index">Reference on index.</param>
        /// <returns> Reference to IAutoCompleteSolution. </returns>
        public IAutoCompleteSolution this[int index] => m_PlcScopeSolutions[index];

        /// <summary>
        /// Indicates whether intermediate solutions can be contained.
        /// </summary>
        public bool CanContainIntermediateSolution => true;

        /// <summary>
        /// Returns the scope count.
        /// </summary>
        public int Count => m_PlcScopeSolutions.Count;

        /// <summary>
        /// To release the resources.
        /// </summary>
        public void FreeResources() { }

        /// <summary>
        /// Event Handler.
        /// </summary>
        public event EventHandler SolutionsAvailable;

        /// <summary>
        /// To set the filter based on text.
        /// </summary>
        /// <param name="filterInfo">Reference to AutoCompletionFilterInfo.</param>
        public void SetFilter(AutoCompletionFilterInfo filterInfo)
        {
            if (filterInfo == null)
            {
                throw new ArgumentNullException(nameof(filterInfo));
            }

            // The list is rebuilt from scratch on every filter. This picks up changed devices and
            // restores the full list after a previous filter.
            CreateFullPlcSolutions();

            // Any other filter reason, or empty filter text, leaves the full unfiltered list.
            if (filterInfo.FilterReason == AutoCompletionFilterReason.NormalFiltering && !string.IsNullOrEmpty(filterInfo.FilterText))
            {
                CreateFilteredPlcSolutions(filterInfo.FilterText);
            }
            if (SolutionsAvailable == null)
            {
                return;
            }
            // The event is raised only when there is at least one solution to show.
            if (m_PlcScopeSolutions.Count > 0)
            {
                SolutionsAvailable(this, new EventArgs());
            }
        }

        /// <summary>
        /// Returns service type.
        /// </summary>
        /// <param name="serviceType">Reference to service type.</param>
        /// <returns>Type of service type.</returns>
        object IServiceProvider.GetService(Type serviceType)
        {
            if (serviceType == typeof(IAutoCompletionDisplayInfo))
            {
                return this;
            }
            // This exposes the full dictionary, keyed by lower-cased device names.
            if (serviceType == typeof(Dictionary<string, IAutoCompleteSolution>))
            {
                return m_ScopeSelectorPossibleSolutions;
            }
            return null;
        }

        /// <summary>
        /// Returns all virtual display columnes.
        /// </summary>
        /// <returns>String collection column names.</returns>
        StringCollection IAutoCompletionDisplayInfo.GetVirtualDisplayColumnNames()
        {
            return new StringCollection
            {
                c_PlcColumnName
            };
        }

        /// <summary>
        /// Gets column based on virtual name..
        /// </summary>
        /// <param name="virtualColumnName">Virtual name.</param>
        /// <returns>Column.</returns>
        AutoCompleteSolutionColumn IAutoCompletionDisplayInfo.GetColumn(string virtualColumnName)
        {
            // There is only one virtual column, so the same column is returned for any name.
            return m_PlcColumn;
        }

        /// <summary>
        /// To get real attribute name.
        /// </summary>
        /// <param name="virtualColumnName">Virtual column name.</param>
        /// <returns>Returns the string of property.</returns>
        string IAutoCompletionDisplayInfo.GetRealAttributeName(string virtualColumnName)
        {
            // This matches the attribute that CreateFullPlcSolutions reads the device name from.
            return "Siemens.Automation.ObjectFrame.ICoreAttributes.Name";
        }

        /// <summary>
        /// Collects the Plc Solutions List.
        /// </summary>
        private void CreateFullPlcSolutions()
        {
            m_ScopeSelectorPossibleSolutions.Clear();
            TestcaseScopeLogic testcaseScopeLogic = new TestcaseScopeLogic(m_Testcase, m_TargetUiDataProvider);
            IEnumerable<IBrowsable> supportedPlcCollection = testcaseScopeLogic.GetSupportedPlcCollection();
            foreach (IBrowsable current in supportedPlcCollection)
            {
                IPropertyContainer propertyContainerNew = current.GetService<IPropertyContainer>();
                string deviceName = propertyContainerNew["Siemens.Automation.ObjectFrame.ICoreAttributes.Name"].PropertyValue.ToString();
                // Keys are lower-cased with the current culture, so names differing only in case
                // collapse into one entry. For example, "PLC_1" and "plc_1" give one key "plc_1",
                // and the device seen first wins.
                if (!m_ScopeSelectorPossibleSolutions.ContainsKey(deviceName.ToLower(CultureInfo.CurrentCulture)))
                {
                    m_ScopeSelectorPossibleSolutions.Add(deviceName.ToLower(CultureInfo.CurrentCulture), new ScopeSolution(current, propertyContainerNew, deviceName));
                }
            }
            // The list is a separate copy of the values, so Clear in the filtered path leaves the
            // dictionary intact.
            m_PlcScopeSolutions = m_ScopeSelectorPossibleSolutions.Values.ToList();
        }

        /// <summary>
        /// To provide filtered plc list.
        /// </summary>
        /// <param name="filterText">Filter text.</param>
        private void CreateFilteredPlcSolutions(string filterText)
        {
            m_PlcScopeSolutions.Clear();
            // This is a case-insensitive substring match. For example, filter "1" matches both
            // "plc_1" and "plc_10".
            IEnumerable<string> solutions = m_ScopeSelectorPossibleSolutions.Keys.Where(text =>
                                                            text.Contains(filterText.ToLower(CultureInfo.CurrentCulture)));
            foreach (string solution in solutions)
            {
                m_PlcScopeSolutions.Add(m_ScopeSelectorPossibleSolutions[solution]);
            }
        }
    }
}
