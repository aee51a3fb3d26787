/*
 * Exposes the CPU's power flag and its three LED states as a provider by copying them from a
 * CpuState whenever that state reports a change.
 */
namespace PlcSim.Compact.ViewModel;

using Siemens.Welrator.PlcSim.Common.UI;
using Siemens.Welrator.PlcSim.VplcApi.Types;
using System;
using System.ComponentModel;

public class CpuLedStateProvider : ILedStateProvider, INotifyPropertyChanged, IDisposable
{
    /// <summary>
    /// Until the first change notification arrives, the four values keep their defaults, so the
    /// power flag reads false.
    /// </summary>
    private readonly CpuState CpuState;
    private bool isPowerOn;
    private LedState runStop;
    private LedState error;
    private LedState maint;

    public CpuLedStateProvider(CpuState cpuState)
    {
        this.CpuState = cpuState;
        this.CpuState.PropertyChanged += this.SynchronizeLedRelevantState;
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    public bool IsPowerOn
    {
        get => this.isPowerOn;
        private set => this.isPowerOn = value;
    }

    public LedState RunStop
    {
        get => this.runStop;
        private set => this.runStop = value;
    }

    public LedState Error
    {
        get => this.error;
        private set => this.error = value;
    }

    public LedState Maint
    {
        get => this.maint;
        private set => this.maint = value;
    }

    /// <summary>
    /// Unsubscribes from the CPU state so it stops updating this provider and no longer references
    /// it through the event.
    /// </summary>
    public void Dispose()
    {
        this.CpuState.PropertyChanged -= this.SynchronizeLedRelevantState;
    }

    /// <summary>
    /// Every CpuState property change, whatever its name, copies all four values at once. This
    /// keeps them consistent with one another.
    /// </summary>
    private void SynchronizeLedRelevantState(object? sender, PropertyChangedEventArgs e)
    {
        this.IsPowerOn = this.CpuState.IsPowerOn;
        this.RunStop = this.CpuState.LedRunStop;
        this.Error = this.CpuState.LedError;
        this.Maint = this.CpuState.LedMaint;
    }
}
