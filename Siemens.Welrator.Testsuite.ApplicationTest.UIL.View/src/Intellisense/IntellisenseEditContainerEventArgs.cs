/*
 * Carries an uninstall notification's data: whether focus returns to the parent control, and the
 * inserted solution text, null when none was given.
 */
using System;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense
{
    internal class IntellisenseEditContainerEventArgs : EventArgs
    {
        public IntellisenseEditContainerEventArgs(bool setFocusToParent, string solution)
        {
            SetFocusToParent = setFocusToParent;
            Solution = solution;
        }

        public bool SetFocusToParent { get; private set; }

        public string Solution { get; private set; }
    }
}
