/*
 * Contract for saving the autocompletion window and column layout from a session info and for
 * writing it back into another.
 */
using Siemens.Automation.UI.Controls;

namespace Siemens.Welrator.Testsuite.Base.UIL.Component.Intellisense.Session
{
  public interface IAutoCompletionWindowSettings
  {
    #region Methods

    void StoreSettings(AutoCompletionSessionInfo sessionInfo);
    void LoadSettings(AutoCompletionSessionInfo sessionInfo);
    #endregion
  }
}
