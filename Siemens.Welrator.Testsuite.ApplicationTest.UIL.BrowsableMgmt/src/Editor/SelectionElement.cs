/*
 * Pairs a node with the testcase browsable it belongs to, so one object can carry both and also
 * act as a service provider. Service lookups go straight to the browsable, and only the
 * working-context provider is passed on.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices.TextEditor;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Editor
{
    internal class SelectionElement :IServiceProvider
    {
        internal IPLINode Node { get; }
        internal IBrowsable TestcaseBrowsable { get; }

        internal SelectionElement(IBrowsable testcaseBrowsable, IPLINode node)
        {
            if (testcaseBrowsable == null) { throw new ArgumentNullException("testcaseBrowsable"); }
            if (node == null) { throw new ArgumentNullException("node"); }
            
            Node = node;
            TestcaseBrowsable = testcaseBrowsable;
        }

        /// <summary>
        /// For IWorkingContextProvider this asks the testcase browsable for the provider. Every
        /// other service type gets null, even ones the browsable could supply.
        /// </summary>
        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IWorkingContextProvider))
                return TestcaseBrowsable.GetService<IWorkingContextProvider>();

            return null;
        }
    }
}
