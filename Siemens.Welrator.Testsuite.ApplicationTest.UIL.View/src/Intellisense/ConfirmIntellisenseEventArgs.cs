using System;
namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense
{
    /// <summary>
    /// EventArgs to confirm the intellisense windows or not
    /// </summary>
    internal class ConfirmIntellisenseEventArgs : EventArgs 
    {
        /// <summary>
        /// Whether to execute the intellisense dialog
        /// </summary>
        bool m_ExecuteIntellisense = true;

        /// <summary>
        /// Event to confirm the Intellisense window
        /// </summary>
        public ConfirmIntellisenseEventArgs()
        { }

        /// <summary>
        /// Whether to execute the intellisense dialog
        /// </summary>
        public bool ExecuteIntellisense
        {
            // Starts as true, so the answer is to execute the intellisense dialog unless a handler
            // sets this to false.
            get { return this.m_ExecuteIntellisense; }
            set { this.m_ExecuteIntellisense = value; }
        }
    }
}
