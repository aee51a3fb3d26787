namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    using Siemens.Automation.Basics;

    /// <summary>
    /// Provides a method to break the undostack
    /// </summary>
    internal interface IUndoBreaker
    {
        /// <summary>
        /// Breaks undo.
        /// </summary>
        /// <param name="workingContext">The working context.</param>
        void BreakUndo(IWorkingContext workingContext);
    }
}
