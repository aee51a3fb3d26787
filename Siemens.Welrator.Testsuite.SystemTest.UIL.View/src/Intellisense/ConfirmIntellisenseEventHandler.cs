namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Intellisense
{
    /// <summary>
    /// Handler for the event raised when the intellisense is to be confirmed
    /// </summary>
    /// <param name="sender">sender of the event</param>
    /// <param name="e">event arguments</param>
    internal delegate void ConfirmIntellisenseEventHandler(object sender, ref ConfirmIntellisenseEventArgs e);
}
