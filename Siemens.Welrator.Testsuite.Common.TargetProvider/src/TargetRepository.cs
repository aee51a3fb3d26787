/*
 * Process-wide registry that maps a product kind to its target data provider, created lazily on
 * first access to GetTargetRepoInstance.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Common.SplInjection;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider;

namespace Siemens.Welrator.Testsuite.Common.TargetProvider
{
    public sealed class TargetRepository
    {
        private static readonly Lazy<TargetRepository> m_Instance =
            new Lazy<TargetRepository>(() => new TargetRepository());

        private Dictionary<ProductSupport, ITargetDataProvider> m_DataProviderCollection;

        private TargetRepository()
        {
            // Only the Spl product is registered, with one provider instance shared by all
            // callers.
            m_DataProviderCollection = new Dictionary<ProductSupport, ITargetDataProvider>()
            {
                    {ProductSupport.Spl, new SplDataProvider()},
            };
        }

        public static TargetRepository GetTargetRepoInstance
        {
            get
            {
                return m_Instance.Value;
            }
        }

        /// <summary>
        /// Returns null for any product without a registered provider, so callers must check the
        /// result.
        /// </summary>
        public ITargetDataProvider GetDataProvider(ProductSupport productSupport)
        {
            if (m_DataProviderCollection.ContainsKey(productSupport))
            {
                return m_DataProviderCollection[productSupport];
            }

            return null;
        }
    }
}
