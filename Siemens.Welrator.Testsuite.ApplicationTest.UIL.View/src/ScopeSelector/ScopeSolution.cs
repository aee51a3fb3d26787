using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using static Siemens.Automation.Basics.Extensions.BasicsExtensions;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.ScopeSelector
{
    /// <summary>
    /// Scope selector solution class.
    /// </summary>
    internal class ScopeSolution : IAutoCompleteSolution, System.IServiceProvider
    {
        /// <summary>
        /// Property container to get scope data.
        /// </summary>
        private readonly IPropertyContainer m_PropertyConatiner;

        /// <summary>
        /// Entered value of scopeselector combobox.
        /// </summary>
        private readonly string m_SolutionValue;

        /// <summary>
        /// Reference of device Browsables.
        /// </summary>
        private readonly IBrowsable m_DeviceBrowsable;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="browsable">Reference on IBrowsable.</param>
        /// <param name="propertyContainer">Reference on property container.</param>
        /// <param name="deviceName">Entered device name of scopeselector combobox.</param>
        internal ScopeSolution(IBrowsable browsable, IPropertyContainer propertyContainer, string deviceName)
        {
            m_DeviceBrowsable = browsable ?? throw new System.ArgumentNullException(nameof(browsable));
            // A null container falls back to the one the browsable provides.
            m_PropertyConatiner = propertyContainer ?? m_DeviceBrowsable.GetService<IPropertyContainer>();
            // A null name falls back to the Name attribute. The provider passes the original-case
            // name, so the shown solution keeps its case while the dictionary key is lower-cased.
            m_SolutionValue = deviceName ?? m_PropertyConatiner["Siemens.Automation.ObjectFrame.ICoreAttributes.Name"].PropertyValue.ToString();
        }

        /// <summary>
        /// IsIntermediate property.
        /// </summary>
        bool IAutoCompleteSolution.IsIntermediate => false;

        /// <summary>
        /// Display data property.
        /// </summary>
        IPropertyContainer IAutoCompleteSolution.DisplayData => m_PropertyConatiner;

        /// <summary>
        /// Returns the solution name.
        /// </summary>
        object IAutoCompleteSolution.Solution => m_SolutionValue;

        /// <summary>
        /// Gets the requested service.
        /// The only supported service is IBrowsable.
        /// </summary>
        /// <param name="serviceType">The service type to return.</param>
        /// <returns>The requested service. Otherwise null.
        /// Currently only IBrowsable is supported. If something else is requested null will be passed back.</returns>
        public object GetService(System.Type serviceType)
        {
            // Any service other than IBrowsable yields null.
            if (serviceType != typeof(IBrowsable))
            {
                return null;
            }
            return m_DeviceBrowsable;
        }
    }
}
