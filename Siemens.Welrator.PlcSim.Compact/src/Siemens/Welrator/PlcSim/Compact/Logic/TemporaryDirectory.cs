/*
 * Creates a uniquely named directory on the first Get call and deletes it with its contents on
 * Dispose. The directory sits under simtemp in the machine TEMP folder, or in the user temp path
 * when TEMP is not set machine-wide.
 */
using System;
using System.IO;

namespace Siemens.Welrator.PlcSim.Compact.Logic {
 public class TemporaryDirectory : IDisposable {
  private DirectoryInfo Dir;
  public bool Exists {
   get {
    Dir?.Refresh();
    return Dir?.Exists ?? false;
   }
  }

  public void Dispose() {
   if (!this.Exists) {
    return;
   }

   try {
    this.Dir.Delete(true);
   }
   catch (Exception) { }
  }

  public DirectoryInfo Get() {
   Dir = Dir ?? CreateTempDirectory();

   // After Dispose the field still holds the deleted directory, so Get throws instead of creating
   // a new one.
   if (!Exists) {
    throw new ObjectDisposedException("This TemporaryDirectory has been disposed.");
   }

   return Dir;
  }

  DirectoryInfo CreateTempDirectory() {
   var machineTemporaryDirectory = Environment.GetEnvironmentVariable("TEMP", EnvironmentVariableTarget.Machine);
   var userTemporaryDirectory = Path.GetTempPath();
   if (machineTemporaryDirectory == null) {
    machineTemporaryDirectory = userTemporaryDirectory;
   }
   return Directory.CreateDirectory(
    Path.Combine(machineTemporaryDirectory, "simtemp", Path.GetRandomFileName())
   );
  }
 }
}
