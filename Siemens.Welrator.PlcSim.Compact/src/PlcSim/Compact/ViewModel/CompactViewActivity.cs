namespace PlcSim.Compact.ViewModel {
 /// <summary>
 /// Reasons the compact view is waiting. Each value names what it waits for.
 /// </summary>
 public enum CompactViewActivity {
  /// <summary>
  /// We wait for response from the CPU as it is busy.
  /// </summary>
  CpuBusy,
  /// <summary>
  /// We wait for the CPU to power up because ProjectView is starting.
  /// </summary>
  ProjectViewIsStarting,
  /// <summary>
  /// We wait for the CPU to power up and connect because of the OpenProject command that is processed asynchronously.
  /// </summary>
  OpenProjectAsync 
 }
}
