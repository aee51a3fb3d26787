/*
 * Delays shutdown while the service is connected to the full view, polling once per second for at
 * most 30 seconds.
 */
using System.Threading;
using PlcSim.Compact.Service;

namespace Siemens.Welrator.PlcSim.Compact.Service {
 internal class ShutdownDelay {
  private readonly CompactService CompactService;

  public ShutdownDelay(CompactService cs) {
   CompactService = cs;
  }

  public void WaitOnProjectView() {
   int remain = 30;
   while (CompactService.IsConnectedToFullView && remain-- > 0) {
    Thread.Sleep(1000);
   }
  }
 }
}
