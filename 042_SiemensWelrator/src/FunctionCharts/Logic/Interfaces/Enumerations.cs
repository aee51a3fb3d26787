namespace Siemens.Welrator.FunctionCharts.Logic.Interfaces {
  #region CurveStyle
  public enum CurveStyle {
    Line = 0,
    /// <summary>
    /// Dots is explicitly 5, not 1; keep both numbers when adding or reordering members.
    /// </summary>
    Dots = 5
  }
  #endregion


  #region AxisKind
  public enum AxisKind {
    Analog,
    Digital
  }
  #endregion

  #region AxisPosition
  public enum AxisPosition {
    Left,
    Right
  }
  #endregion

  #region AxisMode
  public enum AxisMode {
    Linear,
    Logarithmic
  }
  #endregion

  #region ConnectionState
  public enum ConnectionState {
    Unknown,
    Offline,
    Online
  }
  #endregion


  #region CopyMoveConflictBehavior
  public enum CopyMoveConflictBehavior {
    /// <summary>
    /// Undefined is 0 and therefore the default of an unset field.
    /// </summary>
    Undefined,
    Rename,
    Replace,
    Cancel
  }

  #endregion

  public enum CompatibilityCallContext {
    None,
    CopyMove,
    Assignment
  }
}
