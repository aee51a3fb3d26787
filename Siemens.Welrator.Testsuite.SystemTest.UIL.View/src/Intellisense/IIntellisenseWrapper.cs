using System;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Intellisense
{
    /// <summary>
    /// Interface to access the intellisense subsystem
    /// </summary>
    internal interface IIntellisenseWrapper
    {
        /// <summary>
        /// Raised when a solution was selected
        /// </summary>
        event EventHandler<IntellisenseResultEventArgs> SolutionSelected;

        /// <summary>
        /// Raised after the intellisense wrapper was closed 
        /// </summary>
        event EventHandler Closed;

        /// <summary>
        /// Updates the displayed intellisense list items. Should be called, whenever a character is added/removed to the
        /// displayed text. In fact, this method triggers the intellisense to find appropriate solutions corresponding to the
        /// given text.
        /// </summary>
        /// <param name="text">text to update</param>
        /// <param name="reason">reason for updation</param>
        /// <param name="location">location</param>
        /// <param name="startedWithShortcut">for starting the intellisense with short cut</param>
        void Update(string text, AutoCompletionFilterReason reason, System.Drawing.Point location, bool startedWithShortcut);

        /// <summary>
        /// Close the intellisense object
        /// </summary>
        void Close();

        /// <summary>
        /// Attach a solution provider object.
        /// </summary>
        /// <param name="solutionProvider"> the object for attaching the solution provider.</param>
        void AttachSolutionProvider(IAutoCompletionSolutionProvider solutionProvider);

        /// <summary>
        /// To stop the intilence service
        /// </summary>
        void StopStarting();
    }
}
