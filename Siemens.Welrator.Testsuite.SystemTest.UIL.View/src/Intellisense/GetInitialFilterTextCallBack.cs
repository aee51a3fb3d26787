namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Intellisense
{
    /// <summary>
    /// Delegate for getting Intelligence Text
    /// </summary>
    /// <param name="viaTimer">The viaTimer for checking if Intellisense windows is minimized</param>
    /// <param name="initialFilterText">The initialFilterText for getting empty intellisense text</param>
    /// <returns>Bool if initialFilterText is null or empty for Intellisense</returns>
    internal delegate bool GetInitialFilterTextCallBack(bool viaTimer, out string initialFilterText);
}
