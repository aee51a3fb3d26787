/*
 * Keeps a list of granted licenses so repeated checks avoid new grant requests. The first
 * Initialize starts a background enumeration that tries the Pro license and then Basic, with the
 * trial dialog hidden. Check waits for that enumeration and needs Pro for every family except
 * WinAC. If the needed license is not cached, it asks for a grant with the trial dialog allowed.
 */
using System.Collections.Generic;
using System.Threading;
using PlcSim.Compact;
using PlcSim.Compact.Annotations;
using PlcSim.Interproc;
using Siemens.Welrator.PlcSim.VplcApi.Types;
using Family = Siemens.Welrator.PlcSim.VplcApi.Types.Family;

namespace Siemens.Welrator.PlcSim.Compact.Logic {
 [UsedImplicitly]
 public class CachingLicenseCheck {
  private const string ProLicense = "S7PRO1";
  private const string BasicLicense = "S7BASC";
  private const string Version = "1500";
  private readonly AlmApi Alm;
  private readonly ManualResetEvent EnumerationComplete = new ManualResetEvent(false);
  private readonly List<string> LicenseList = new List<string>();
  private bool Initialized;

  public CachingLicenseCheck(AlmApi alm) {
   Alm = alm;
   UnitySingletonExtension.RegisterSingleton(this);
  }
  
  public void Initialize() {
   if (Initialized) {
    return;
   }

   Initialized = true;
   new System.Action(EnumerateLicenses).BeginInvoke(null, null);
  }

  void EnumerateLicenses() {
   lock (LicenseList) {
    LicenseList.Clear();
    
    var mode = AlmApi.Mode.HideTrialDialog;
    
    if(Alm.Grant(ProLicense, Version, mode)) {
     LicenseList.Add(ProLicense);
     // A granted Pro license also counts as Basic, so the Basic grant is skipped.
     LicenseList.Add(BasicLicense);
    } else if (Alm.Grant(BasicLicense, Version, mode))   {
     LicenseList.Add(BasicLicense);
    }
   }

   EnumerationComplete.Set();
  }

  bool CheckLicense(string license) {
   lock (LicenseList) {
    if (LicenseList.Contains(license)) {
     return true;
    }

    var mode = AlmApi.Mode.AllowTrialDialog;
    var result = Alm.Grant(license, Version, mode);

    if (result) {
     // Only grants are cached, so a denied license is requested again on every check.
     LicenseList.Add(license);
    }
    return result;
   }
  }

  public LicenseCheckResult Check(Family family) {
   Initialize();


   // Waits at most 60000 ms, then continues even if the enumeration has not signalled.
   EnumerationComplete.WaitOne(60000);

   bool needPro = RequiresProLicense(family);

   var license = needPro ? ProLicense : BasicLicense;
   if (!CheckLicense(license)) {
    return needPro ? LicenseCheckResult.ProLicenseRequired : LicenseCheckResult.BasicLicenseRequired;
   }

   return LicenseCheckResult.RunWithNoLimitations;
  }


  bool RequiresProLicense(Family fam) {
   return fam != Family.WinAC;
  }
 }
}
