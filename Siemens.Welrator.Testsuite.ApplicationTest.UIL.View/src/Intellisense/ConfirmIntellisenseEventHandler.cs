namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense
{
    /// <summary>
    /// Intellisense confirmation event handler
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">Confimation event argument</param>
    internal delegate void ConfirmIntellisenseEventHandler(object sender, ref ConfirmIntellisenseEventArgs e);
}
