using System;
using Siemens.Automation.Basics.DataBinding;
namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Intellisense
{
    /// <summary>
    /// Event argument required for triggering ConfirmIntellisense event
    /// </summary>
    internal partial class ConfirmIntellisenseEventArgs : EventArgs
    {
        /// <summary>
        /// This event to signify the intellisense
        /// </summary>
        public IAutocompletionFilterInfo FInfo { get; private set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfirmIntellisenseEventArgs"/> class.
        /// </summary>
        /// <param name="info">Filter info containing condidates to initiate event.</param>
        public ConfirmIntellisenseEventArgs(IAutocompletionFilterInfo info)
        {
            // The filter info is stored as passed, with no null check. The private setter means it
            // cannot be replaced from outside afterwards.
            this.FInfo = info;
        }

        /// <summary>
        /// Gets or sets confirmationToFinish callback
        /// </summary>
        public ConfirmToFinishCallback ConfirmationToFinish { get; set; }
    }
}
