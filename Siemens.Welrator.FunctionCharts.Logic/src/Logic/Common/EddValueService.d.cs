// Description of a EDD value item type:


namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
  /// <summary>
  /// Values are explicit and sparse: Data is 0 and Transparent is 5, with nothing declared for 1 to
  /// 4.
  /// </summary>
  public enum EddValueItemType
  {
    Data = 0,
    Transparent = 5,
  };
}
