using Siemens.Welrator.Testsuite.Base.UIL.ViewLogic.CommandHandler;

namespace Siemens.Welrator.Testsuite.Base.UIL.Actions
{
    /// <summary>
    /// The name the application test's dispatcher registers the disabled platform commands under.
    /// </summary>
    internal class DisableContextMenu : DisableContextMenuHandler
    {
    }
}
