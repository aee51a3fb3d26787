/*
 * Tracks which compact-view activities are in progress and raises change notifications so bindings
 * can show busy and full-view states. Callers pair Begin and End for their own activities, while
 * the CPU-busy activity is driven by the runtime's IsBusy notifications.
 */
namespace PlcSim.Compact.ViewModel;

using System.Collections.Generic;
using System.ComponentModel;
using Siemens.Welrator.PlcSim.VplcApi;

public class CompactViewStatus : INotifyPropertyChanged
{
    private readonly SimulationRuntimeCallback Runtime;
    /// <summary>
    /// A set, so a second Begin of the same activity adds nothing and one End clears it no matter
    /// how often it began.
    /// </summary>
    private readonly HashSet<CompactViewActivity> Activity = [];

    public CompactViewStatus(SimulationRuntimeCallback runtime)
    {
        UnitySingletonExtension.RegisterSingleton(this);
        this.Runtime = runtime;
        this.Runtime.PropertyChanged += this.OnRuntimeStateChanged;
    }

    public bool IsBusy => this.Activity.Count > 0;

    public bool IsGoingToFullView => this.IsCurrently(CompactViewActivity.ProjectViewIsStarting);

    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// Mirrors the runtime's IsBusy flag into the CpuBusy activity and ignores every other runtime
    /// property.
    /// </summary>
    private void OnRuntimeStateChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(this.Runtime.IsBusy))
        {
            if (this.Runtime.IsBusy)
            {
                this.Begin(CompactViewActivity.CpuBusy);
            }
            else
            {
                this.End(CompactViewActivity.CpuBusy);
            }
        }
    }

    public void Begin(CompactViewActivity activity)
    {
        this.Activity.Add(activity);

        this.Notify(activity);
    }

    /// <summary>
    /// IsBusy is raised on every Begin or End, even when the set did not change. IsGoingToFullView
    /// is raised only for the one activity that affects it.
    /// </summary>
    private void Notify(CompactViewActivity activity)
    {
        this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.IsBusy)));

        if (activity == CompactViewActivity.ProjectViewIsStarting)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.IsGoingToFullView)));
        }
    }

    public void End(CompactViewActivity activity)
    {
        this.Activity.Remove(activity);
        this.Notify(activity);
    }

    public bool IsCurrently(CompactViewActivity activity) => this.Activity.Contains(activity);
}
