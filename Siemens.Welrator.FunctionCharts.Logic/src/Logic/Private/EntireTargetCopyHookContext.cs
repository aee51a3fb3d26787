/*
 * Copy hook context that starts with default copy/move parameters and also acts as a service
 * provider. It serves the ICopyContext passed to its constructor and returns null for any other
 * service type.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.ObjectServices.ServiceManagement;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Module;
using System;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class EntireTargetCopyHookContext : CopyHookContext, IServiceProvider
    {
        private readonly ICopyContext m_CopyContext;

        public EntireTargetCopyHookContext(ICopyContext copyContext) 
            : base(new Interfaces.CopyMoveParams())
        {
            m_CopyContext = copyContext;
        }

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(ICopyContext))
                return m_CopyContext;

            return null;
        }
    }
}
