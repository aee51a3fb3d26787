/*
 * Explicit values fix each member's number, with None as zero, the enum default.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  internal enum AttributeMode
  {
    None = 0,
    Set = 1,
    Init = 2,
    InitNested = 3,
    Adjust = 4,
  }
}
