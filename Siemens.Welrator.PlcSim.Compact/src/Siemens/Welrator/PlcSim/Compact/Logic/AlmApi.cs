/*
 * Wraps one AlmAPILoader licensing session. The constructor initializes the library, then a
 * session, then AlmCrypto, and Dispose cleans up the session before the library. Grant sends one
 * XML grant request through that session, with a lock allowing one request at a time, and reports
 * the outcome as a bool.
 */
using System;
using System.Xml;
using Siemens.Automation.Basics.Licensing;

namespace Siemens.Welrator.PlcSim.Compact.Logic {
 public class AlmApi: IDisposable {
  private readonly AlmAPILoader ApiLoader;
  private readonly object Sync = new object();
  private readonly uint SessionId;

  public AlmApi() {
   global::PlcSim.Compact.UnitySingletonExtension.RegisterSingleton(this);
   ApiLoader = AlmAPILoader.Instance();
   ApiLoader.AlmGlobalInit();
   SessionId = 0;
   // AlmSessionInit fills SessionId, which every later AlmExec and cleanup call passes back.
   ApiLoader.AlmSessionInit(ref SessionId);
   AlmCrypto.Init();
  }

  public void Dispose() {
   ApiLoader.AlmSessionCleanup(SessionId);
   ApiLoader.AlmGlobalCleanup();
  }

  public bool Grant(string licenseType, string version, Mode mode) {
   lock (Sync) {
    try {
     var req = new XmlDocument();
     var grant = req.CreateElement("grant");
     grant.SetAttribute("MODUL_ID", licenseType);
     grant.SetAttribute("VERSION", version);
     grant.SetAttribute("FLAGS", GetFlags(mode));

     var blobs = new AlmCrypto.ExchangeBlobs();
     var caller = req.CreateElement("caller_data");
     // The caller_data element carries the export blob from a new AlmCrypto exchange object made
     // for each request.
     caller.InnerText = blobs.getExportBlob();
     grant.AppendChild(caller);

     req.AppendChild(grant);

     string response = null;
     var res = ApiLoader.AlmExec(SessionId, req.OuterXml, ref response);

     if (res != ALMAPICode.ALM_NOERROR) {
      return false;
     }

     var resp = new XmlDocument();
     resp.LoadXml(response);
     // The license counts as granted only when ERRORCODE in the result element is 0. A missing
     // node or an unparsable number throws, and the catch returns false.
     return long.Parse(resp.DocumentElement.SelectSingleNode("result").Attributes["ERRORCODE"].InnerText) == 0;
    }
    catch {
     return false;
    }
   }
  }

  private static string GetFlags(Mode mode) {
   var grantMode = GrantModes.IsApplicationAllowedToStart;
   if (mode == Mode.HideTrialDialog) {
    grantMode |= GrantModes.SuppressTrialDialog;
   }
   // Enum hex formatting pads to the ushort width, so AllowTrialDialog gives "0x0010" and
   // HideTrialDialog gives "0x8010".
   return "0x" + grantMode.ToString("x");
  }

  public enum Mode {
   AllowTrialDialog,
   HideTrialDialog
  }

  [Flags]
  enum GrantModes : ushort {
   None = 0x0000,
   NagBoxEnabled = 0x0001,
   CyclicNagBox = 0x0002,
   GrantSimulate = 0x0004,
   HideUCLSplash = 0x0008,
   IsApplicationAllowedToStart = 0x0010,
   NoErrorBox = 0x0020,
   TrialTopMost = 0x0040,
   NoHistory = 0x0080,
   OnlyRemote = 0x0100,
   HistoryFirst = 0x0200,
   LocalFirst = 0x0400,
   NagBoxDelayed = 0x0800,
   TrialWarning = 0x2000,
   AutoTrial = 0x4000,
   SuppressTrialDialog = 0x8000
  }
 }
}
