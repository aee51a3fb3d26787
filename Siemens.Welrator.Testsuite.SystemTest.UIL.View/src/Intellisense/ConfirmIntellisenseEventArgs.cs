using System;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Intellisense
{
    /// <summary>
    /// Class for holding the arguments for <see cref="IntellisenseEditor.OnConfirmIntellisense(object, ConfirmIntellisenseEventArgs)"/> event
    /// </summary>
    internal partial class ConfirmIntellisenseEventArgs : EventArgs
    {
        /// <summary>
        /// Defaults to true, so the drop-down runs again after confirming unless a handler sets
        /// this to false.
        /// </summary>
        private bool m_ExecuteIntellisense = true;

        public ConfirmIntellisenseEventArgs()
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether drop down of Intellisense should be executed after confirming intellisense.
        /// </summary>
        public bool ExecuteIntellisense
        {
            get { return m_ExecuteIntellisense; }
            set { m_ExecuteIntellisense = value; }
        }
    }
}
