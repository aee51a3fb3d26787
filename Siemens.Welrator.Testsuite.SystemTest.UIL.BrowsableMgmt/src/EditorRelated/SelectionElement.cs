/*
 * Wraps an editor selection as a node paired with the testcase browsable it belongs to. As a
 * service provider it answers only working-context provider requests, which it forwards to that
 * browsable.
 */
using System;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.EditorRelated
{   
    internal class SelectionElement : IServiceProvider
    {
        internal IPLINode Node { get; }
        internal IBrowsable SystemTestcaseBrowsable { get; }

        internal SelectionElement(IBrowsable testcaseBrowsable, IPLINode node)
        {
            // Both references are required, so a null argument fails at construction rather than
            // later in GetService.
            Node = node ?? throw new ArgumentNullException("node");
            SystemTestcaseBrowsable = testcaseBrowsable ?? throw new ArgumentNullException("testcaseBrowsable");
        }

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IWorkingContextProvider))
            {                
                return SystemTestcaseBrowsable.GetService<IWorkingContextProvider>();
            }
            // Every other service type yields null, so callers must check the result.
            return null;
        }
    }
}
