/*
 * Builds the display text "name [device]" for the current CPU from CpuState notifications, using
 * fallbacks where either part is unknown. A name replaces the cached value only when it is
 * non-null, and a product designation only when it is non-empty. A family change clears both, so
 * the fallbacks apply until new values arrive. Each update, and a change to the localized
 * missing-configuration text, raises a change for Current so the binding reads it again.
 */
namespace PlcSim.Compact.ViewModel;

using PlcSim.Compact.Util;
using PlcSim.Interproc;
using System.ComponentModel;

/// <summary>
/// Represents a way to get the current CPU name and device.
/// </summary>
public class PlcNameAndDeviceDisplay : INotifyPropertyChanged
{
    private readonly CpuState CpuState;
    private readonly DynamicLocalizedResourceLoader Resources;
    /// <summary>
    /// Null means no usable value has been received yet, or a family change has cleared it, so
    /// Current uses the fallback.
    /// </summary>
    private string? Device;
    private string? Name;

    /// <summary>
    /// Create a new instance.
    /// </summary>
    public PlcNameAndDeviceDisplay(CpuState cpuState, DynamicLocalizedResourceLoader resources)
    {
        UnitySingletonExtension.RegisterSingleton(this);

        this.CpuState = cpuState;
        this.CpuState.PropertyChanged += this.OnCpuStateChanged;

        this.Resources = resources;
        this.Resources.PropertyChanged += this.OnResourcesChanged;
    }

    /// <summary>
    /// Gets the current name and device of the CPU.
    /// </summary>
    public string Current => (this.Name ?? this.Resources.CpuNameMissingConfiguration) + " [" + (this.Device ?? GetDefaultDevice(this.CpuState.Family.Convert())) + "]";

    /// <summary>
    /// Raised whenever the ViewModel's properties are changed.
    /// </summary>
    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// Only the missing-name text matters, because Current uses no other resource and depends on
    /// this one only while Name is null.
    /// </summary>
    private void OnResourcesChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(this.Resources.CpuNameMissingConfiguration))
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.Current)));
        }
    }

    private void OnCpuStateChanged(object? sender, PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            case nameof(CpuState.Name):
                {
                    // A null name is ignored, so a previously shown name stays in place rather
                    // than falling back to the placeholder.
                    if (this.CpuState.Name is { } name)
                    {
                        this.Name = name;
                        this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.Current)));
                    }

                    break;
                }

            case nameof(CpuState.ProductDesignation):
                {
                    // An empty or null designation keeps the previous device instead of switching
                    // to the family default.
                    if (!string.IsNullOrEmpty(this.CpuState.ProductDesignation))
                    {
                        this.Device = this.CpuState.ProductDesignation;
                        this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.Current)));
                    }

                    break;
                }

            case nameof(CpuState.Family):
                {
                    // Both cached values belong to the old family, so clearing them makes Current
                    // show the placeholder name and the new family's default device.
                    this.Device = null;
                    this.Name = null;
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.Current)));
                    break;
                }
        }
    }

    /// <summary>
    /// Maps a family to the device label used when no product designation is known. Any family not
    /// listed gets the generic "SIM", so a nameless CPU of such a family displays as the
    /// missing-name text followed by " [SIM]".
    /// </summary>
    private static string GetDefaultDevice(Family f)
    {
        return f switch
        {
            Family.WELRATOR_S7_1200 => "SIM-1200",
            Family.WELRATOR_S7_1500 => "SIM-1500",
            Family.WELRATOR_S7_1500_V2 => "SIM-1500R/H",
            Family.WELRATOR_ET200_CPU_SP => "SIM-ET 200SP",
            Family.WELRATOR_ET200_CPU_PRO => "SIM-ET 200pro",
            _ => "SIM",
        };
    }
}
