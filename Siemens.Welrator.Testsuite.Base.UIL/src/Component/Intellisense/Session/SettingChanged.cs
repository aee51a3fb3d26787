/*
 * Handler signature for a display setting change, whose name and value arrive in
 * DisplaySettingChangedEventArgs.
 */
namespace Siemens.Welrator.Testsuite.Base.UIL.Component.Intellisense.Session
{
  public delegate void SettingChanged(object sender, DisplaySettingChangedEventArgs argument);
}
