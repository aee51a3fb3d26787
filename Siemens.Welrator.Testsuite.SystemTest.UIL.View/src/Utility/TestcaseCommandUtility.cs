/*
 * Checks that a command has an ID and at least one command object, and reads the selected testcase
 * browsable from its first object. ValidateInputCommand should run before
 * ExtractSelectedBrowsableFromCommand, because the latter indexes CommandObjects[0] without any
 * checks.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.CommandService;
using Siemens.Welrator.Testsuite.SystemTest.Parser;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.EditorRelated;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Browsables;
using Siemens.Automation.CommonServices;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Utility
{
    internal class TestcaseCommandUtility
    {
        /// <summary>
        /// A null command throws ArgumentNullException; a null ID, a null object list or an empty
        /// object list throws ArgumentException.
        /// </summary>
        internal void ValidateInputCommand(ICommand command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));
            if (command.CommandID == null)
                throw new ArgumentException("CommandID is NULL");
            if (command.CommandObjects == null)
                throw new ArgumentException("CommandObjects is NULL");
            if (command.CommandObjects.Count == 0)
                throw new ArgumentException("CommandObjects count is 0");
        }

        internal IBrowsable ExtractSelectedBrowsableFromCommand(ICommand command)
        {
            // Only the first object is examined: an IBrowsable is returned as it is, a
            // SelectionElement yields its SystemTestcaseBrowsable, and any other type or null
            // yields null.
            return (command.CommandObjects[0] as IBrowsable) ??
                   (command.CommandObjects[0] as SelectionElement)?.SystemTestcaseBrowsable;
        }
    }
}
