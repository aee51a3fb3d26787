using Siemens.Welrator.Testsuite.Common.SplInjection.BL;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.Styleguide;
using Siemens.Welrator.Testsuite.Common.SplInjection.UI;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.BL;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.UI;

namespace Siemens.Welrator.Testsuite.Common.SplInjection
{

    /// <summary>
    /// Provides the target specific data which are
    /// required by the test environment.
    /// </summary>
    /// <remarks>
    /// This class must inherit from <see cref="ITargetDataProvider"/>.
    /// </remarks>
    public class SplDataProvider : ITargetDataProvider
    {
        /// <summary>Backing field of the BlDataProvider</summary>
        private BlDataProvider m_BlDataProvider;

        /// <summary>Backing field of the UiDataProvider</summary>
        private UiDataProvider m_UiDataProvider;

        /// <summary>
        /// Backing field of the Styleguide Provider 
        /// </summary>
        private StyleguideConfigInput m_StyleguideProvider;

        /// <summary>
        /// Backing field of the Application Test Provider 
        /// </summary>
        private AtfProvider m_AtfProvider;
        /// <summary>Returns the dataprovider for ApplicationTest</summary>
        public ITestcaseProvider GetApplicationTestProvider()
        {
            // Each provider is created on its first request. Every later call returns the same
            // instance for the life of this object.
            return m_AtfProvider ?? (m_AtfProvider = new AtfProvider());
        }

        /// <summary>Returns the configuration-dataprovider for Styleguide</summary>
        public IConfigInput GetStyleguideProvider()
        {
            // Same lazy pattern: the styleguide input is created once and then reused.
            return m_StyleguideProvider ?? (m_StyleguideProvider = new StyleguideConfigInput());
        }

        /// <summary>Returns the data-provider for all BL-relevant information</summary>
        public ITargetBlDataProvider GetBlDataProvider()
        {
            // Same lazy pattern: the BL data provider is created once and then reused.
            return m_BlDataProvider ?? (m_BlDataProvider = new BlDataProvider());
        }

        /// <summary>Returns the data-provider for all UI-relevant information</summary>
        public ITargetUiDataProvider GetUIDataProvider()
        {
            // Same lazy pattern: the UI data provider is created once and then reused.
            return m_UiDataProvider ?? (m_UiDataProvider = new UiDataProvider());
        }
    }
}
