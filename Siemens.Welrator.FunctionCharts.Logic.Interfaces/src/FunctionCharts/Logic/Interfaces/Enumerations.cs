namespace Siemens.Welrator.FunctionCharts.Logic.Interfaces {
  #region CurveStyle
  public enum CurveStyle {
    Line = 0,
    /// <summary>
    /// Dots is explicitly 5, not 1; keep both numbers when adding or reordering members.
    /// </summary>
    Dots = 5,
    // The names the callers use: other names of the values above, and the further values they need.
    Steps = 6,
    Transparent = 7,
    Unknown = 8,
  }
  #endregion


  #region AxisKind
  public enum AxisKind {
    Analog,
    Digital,
    // The names the callers use: other names of the values above, and the further values they need.
    AnalogAxis = Analog,
    DigitalAxis = Digital,
  }
  #endregion

  #region AxisPosition
  public enum AxisPosition {
    Left,
    Right,
    // The names the callers use: other names of the values above, and the further values they need.
    AxisLeft = Left,
    AxisRight = Right,
  }
  #endregion

  #region AxisMode
  public enum AxisMode {
    Linear,
    Logarithmic,
    // The names the callers use: other names of the values above, and the further values they need.
    Automatic = 2,
  }
  #endregion

  #region ConnectionState
  public enum ConnectionState {
    Unknown,
    Offline,
    Online,
    // The names the callers use: other names of the values above, and the further values they need.
    Connected = Online,
    IsOnline = Online,
    Disconnected = Unknown, // a new online proxy's state (044 OnlineTargetProxy starts from the default value) and a chart's without one
    Unconnected = Connecting, // what a client sees of a proxy that isn't connected (OnlineTargetProxy.GetClientState: Connected or Connecting)
    Connecting = 3,
    Monitoring = Online, // a chart monitored online: its target connected (DCC's MonitoringModeTracker reads the connection state the online target is told)
    Automatic = 5,
    Parameterization = 6,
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
    Cancel,
    // The names the callers use: other names of the values above, and the further values they need.
    Overwrite = Replace,
    KeepBoth = Rename,
    Add = Rename,
    ThrowException = Cancel,
    AbortWithoutConflictExport = Cancel,
    Skip = 4,
    IgnoreConflicts = 5,
    ExcludeConflicts = 6,
    PromptUser = 7,
    AbortWithConflictExport = 8,
    Modified = 9,
  }

  #endregion

  public enum CompatibilityCallContext {
    None,
    CopyMove,
    Assignment,
    // The names the callers use: other names of the values above, and the further values they need.
    Copy = CopyMove,
    Paste = CopyMove,
    ExternalReference = 3,
  }
}
