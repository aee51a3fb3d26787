/*
 * Button sets a custom message box can offer the user.
 */
namespace CustomMessageBox
{
  public enum ButtonOptions {
    YesNo,
    Ok,
    OKCancel,
    OKCheckbox,
    YesNoCancel
  }
}
