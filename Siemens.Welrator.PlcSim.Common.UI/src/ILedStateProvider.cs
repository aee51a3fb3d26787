using System.ComponentModel;
using Siemens.Welrator.PlcSim.VplcApi.Types;

namespace Siemens.Welrator.PlcSim.Common.UI
{
    /// <summary>
    /// The CPU's LED states and power flag that the LED view models show; a change of each is
    /// notified under the member's name.
    /// </summary>
    public interface ILedStateProvider : INotifyPropertyChanged
    {
        bool IsPowerOn { get; }

        LedState RunStop { get; }

        LedState Error { get; }

        LedState Maint { get; }
    }
}
