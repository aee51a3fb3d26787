namespace Siemens.Welrator.PlcSim.Compact.Native {
  /// <summary>
  /// The nCmdShow values of User32.ShowWindow that the code uses.
  /// </summary>
  public static class ShowWindowCommands {
    public const int SW_HIDE = 0;
    public const int SW_SHOWNORMAL = 1;
  }
}
