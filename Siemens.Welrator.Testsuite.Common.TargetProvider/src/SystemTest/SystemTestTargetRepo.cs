/*
 * Process-wide single instance that hands out the semantic data provider used for system tests;
 * the repo is built lazily on first GetInstance access and the provider on first
 * GetSemanticDataProvider access, after which the same provider object is returned.
 */
using Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest.Interfaces;
using System;

namespace Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest
{
    public sealed class SystemTestTargetRepo
    {
        ISemanticDataProvider m_DataProvider;
        SystemTestTargetRepo() { }
        static readonly Lazy<SystemTestTargetRepo> m_Instance =
            new Lazy<SystemTestTargetRepo>(() => new SystemTestTargetRepo());
        public static SystemTestTargetRepo GetInstance
        {
            get
            {
                return m_Instance.Value;
            }
        }

        public ISemanticDataProvider GetSemanticDataProvider
        {
            get
            {
                if(m_DataProvider == null)
                {
                    m_DataProvider = new SemanticDataProvider();
                }          
                return m_DataProvider;
            }
        }
    }
}
