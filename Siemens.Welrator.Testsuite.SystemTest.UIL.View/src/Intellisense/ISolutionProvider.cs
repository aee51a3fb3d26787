using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor.Intellisense;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Intellisense
{
    /// <summary>
    /// Interface of the solution provider. Solution provider is something that live longs as long as the system test case
    /// editor control. Provides intellisense solutions
    /// </summary>
    internal interface ISolutionProvider
    {
        /// <summary>
        /// Event to be triggered when user selects a button in intellisense list
        /// </summary>
        event System.EventHandler ButtonPressed;

        /// <summary>
        /// Event to be triggered when the intellisense pops up
        /// </summary>
        event ConfirmIntellisenseEventHandler ConfirmIntellisense;

        /// <summary>
        /// Gets//Sets the working context.
        /// </summary>
        IWorkingContext WorkingContext { get; set; }

        /// <summary>
        /// Gets/Sets search kind for intellisene depending upon Keyword, Parameter or Operation
        /// </summary>
        SearchKind KindOfSearch { get; set; }

        /// <summary>
        /// Possible Intellisense list items.
        /// </summary>
        IList<IDataAccess> Keywords { get; }
    }
}
