/*
 * Icon kinds a message box can show beside its text.
 */
namespace Siemens.Welrator.PlcSim.Compact.MessageBox {
 public enum MessageBoxIcon {
  QuestionMark,
  WarningTriangle,
  InfoCircle,
  Success,
  Error
 }
}
