/*
 * Contract for hooking a session-info support object up to optional window settings and for
 * undoing that setup through CleanUp.
 */
using Siemens.Automation.UI.Controls;

namespace Siemens.Welrator.Testsuite.Base.UIL.Component.Intellisense.Session
{
  public interface IIntellisenseSessionInfoSupport
  {
    #region Methods

    void Configure(IAutoCompletionSessionInfoSupport support, IAutoCompletionWindowSettings settings = null);

    void CleanUp();

    #endregion
  }
}
