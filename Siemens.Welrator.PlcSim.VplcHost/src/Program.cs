/*
 * Hosts a simulation runtime service on a named-pipe WCF endpoint taken from the first
 * command-line argument, and keeps the process alive with a Windows Forms message loop. Main
 * raises the process priority and enables simulation networking, which it disables again on
 * application exit. It then opens the endpoint, signals readiness through a named semaphore and
 * runs the loop until the service raises PoweredOff.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Windows.Forms;
using Siemens.Welrator.PlcSim.NativeWrapper;
using Siemens.Welrator.PlcSim.VplcApi;
using Siemens.Welrator.PlcSim.VplcApi.S7DOS;
using Const = Siemens.Welrator.PlcSim.VplcApi.Const;

namespace Siemens.Welrator.PlcSim.VplcHost
{
  internal static class Program
  {
    /// <summary>
    ///   This application runs the vPLC
    ///
    ///   PlcSim.Core.exe NET.PIPE://127.0.0.1/1/ES_S7_simulation
    /// </summary>
    [DllImport("user32.dll")]
    private static extern ushort GetKeyState(int nVirtKey);

    private static void Main(string[] args)
    {
      Process.GetCurrentProcess().PriorityClass = ProcessPriorityClass.AboveNormal;

      SimulationNetworking.TryEnable();
      Application.ApplicationExit += (sender, e) =>
        SimulationNetworking.TryDisable();

      var service = new SimulationRuntimeService(new NativeVplcFactory());
      // Without an endpoint argument the process exits at once, before any host is opened.
      if (args.Length < 1)
      {
        return;
      }

      var appContext = new ApplicationContext();
      var endpoint = new Uri(args[0]);
      var name = args[0].Split('/').Last(s => !string.IsNullOrEmpty(s));

      var host = new ServiceHost(service, endpoint);
      var binding = new NetNamedPipeBinding
      {
        CloseTimeout = Const.CloseTimeout,
        ReceiveTimeout = Const.ReceiveTimeout,
        SendTimeout = Const.SendTimeout,
        OpenTimeout = Const.OpenTimeout
      };
      host.AddServiceEndpoint(typeof(ISimulationRuntimeService), binding, "Service");
      host.Open();

      service.PoweredOff += () =>
      {
        appContext.ExitThread();
      };

      // The release comes only after host.Open, so a process waiting on this name can connect once
      // the endpoint is listening.
      using (var semaphore = new System.Threading.Semaphore(0, 1, name))
      {
        semaphore.Release();
      }

      Application.Run(appContext);
    }

    /// <summary>
    ///   Press and hold the Shift key when starting PlcSim.Core.exe or the test app.
    /// </summary>
    [Conditional("DEBUG")]
    private static void BreakForDebugging()
    {
      var state = GetKeyState(0x10);
      // The high bit of the result is set while the key is held down.
      if ((state & 0x8000) == 0x8000)
      {
        Debugger.Launch();
      }
    }

    [Conditional("DEBUG")]
    private static void RunWithoutSimClient(SimulationRuntimeService service)
    {
      service.PowerOn(VplcApi.Types.Family.S71500, "");
      ApplicationContext appContext = new ApplicationContext();
      Application.Run(appContext);
    }
  }
}
