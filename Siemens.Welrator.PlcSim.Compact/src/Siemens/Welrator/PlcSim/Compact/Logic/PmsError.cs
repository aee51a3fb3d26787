/*
 * Watches CpuState for HasPlcMasterSecretError becoming true and then raises DisplayPmsError with
 * a callback that clears persistence. The handler decides whether and when to call it. The
 * callback powers the PLC off and erases temporary storage only if the PLC is really off. It then
 * runs an optional power-on callback.
 */
using System.ComponentModel;
using PlcSim.Compact;
using PlcSim.Compact.Service;
using PlcSim.Compact.ViewModel;

namespace Siemens.Welrator.PlcSim.Compact.Logic {
 public class PmsError {
  private readonly CpuManager Cpu;
  private readonly CpuState CpuState;
  private readonly CpuPersistence Persistence;

  public PmsError(CpuState cpuState, CpuManager cpu, CpuPersistence persistence, Singleton s) {

   s.Register<PmsError>(this);

   CpuState = cpuState;
   Cpu = cpu;
   Persistence = persistence;
   CpuState.PropertyChanged += OnCpuStateChanged;
  }

  void OnCpuStateChanged(object sender, PropertyChangedEventArgs e) {
   if (e.PropertyName != nameof(CpuState.HasPlcMasterSecretError)) {
    return;
   }

   if (CpuState.HasPlcMasterSecretError) {
    HandlePmsError();
   }
  }

  void HandlePmsError() {
   if(DisplayPmsError == null) {
    return;
   }

   DisplayPmsError(ClearPersistenceAfterPmsError);
  }

  void ClearPersistenceAfterPmsError(PowerOnCallback powerOnPlc) {
   // Wait blocks until the power-off task finishes, so the IsPowerOn check below sees its outcome.
   Cpu.PowerOffVplc(false).Wait();
   if (CpuState.IsPowerOn) {
    return;
   }

   Persistence.EraseTemporaryStorage();
   if (powerOnPlc == null) {
    return;
   }

   powerOnPlc();
  }

  public event PmsErrorHandler DisplayPmsError;

  public delegate void PmsErrorHandler(PmsClearPersistence clearPersistence);

  public delegate void PmsClearPersistence(PowerOnCallback powerOnAfterPersistenceIsCleared);

  public delegate void PowerOnCallback();
 }
}
