/*
 * Mirrors the power and LED states of a FullViewService into its own properties, which it exposes
 * through ILedStateProvider to LED view models such as those LedClusterControl builds. Any
 * property change on the service, whatever its name, copies all four values at once. Dispose
 * detaches the handler from the service; until then the service keeps this object subscribed.
 */
using System;
using System.ComponentModel;
using PropertyChanged;
using Siemens.Welrator.PlcSim.BusinessLogic;
using Siemens.Welrator.PlcSim.Common.UI;
using Siemens.Welrator.PlcSim.VplcApi.Types;

namespace Siemens.Welrator.PlcSim.Application.Application.TaskCard
{
    class FullViewLedStateProvider : ILedStateProvider, INotifyPropertyChanged, IDisposable
    {
        private readonly FullViewService FullView;
        public bool IsPowerOn { get; private set; }
        public LedState RunStop { get; private set; }
        public LedState Error { get; private set; }
        public LedState Maint { get; private set; }

        public FullViewLedStateProvider(FullViewService fullView)
        {
            FullView = fullView;
            fullView.PropertyChanged += SynchronizeLedRelevantState;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void Dispose()
        {
            FullView.PropertyChanged -= SynchronizeLedRelevantState;
        }

        private void SynchronizeLedRelevantState(object sender, PropertyChangedEventArgs e)
        {
            IsPowerOn = FullView.CpuIsPoweredOn;
            RunStop = FullView.LedRunStop;
            Error = FullView.LedError;
            Maint = FullView.LedMaint;
        }
    }
}
