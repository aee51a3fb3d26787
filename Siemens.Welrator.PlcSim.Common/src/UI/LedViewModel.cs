/*
 * View model that turns an LED state reported by an ILedStateProvider into the brush to display.
 * Subclasses name the provider property they watch and expose its LedState. Each notification for
 * that property or for IsPowerOn re-evaluates the state: any running flash stops, then the LED
 * gets a fixed color or the LedFlasher starts, and its callback writes CurrentColor. Dispose
 * detaches the handler from the provider.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;
using Siemens.Welrator.PlcSim.VplcApi.Types;

namespace Siemens.Welrator.PlcSim.Common.UI
{
    public abstract class LedViewModel : INotifyPropertyChanged, IDisposable
    {
        protected readonly ILedStateProvider LedStateProvider;
        private const int FlashDelay = 500;
        private const int SlowFlashDelay = 1000;
        private const int FastFlashDelay = 200;
        private readonly LedFlasher Flasher;
        private readonly string LedPropertyName;


        protected LedViewModel(string label, string ledPropertyName, ILedStateProvider ledStateProvider, LedColors ledColors)
        {
            Label = label;
            Colors = ledColors;

            LedStateProvider = ledStateProvider;
            LedPropertyName = ledPropertyName;

            // Until the first relevant notification, the LED shows the powered-off color, because
            // the constructor does not evaluate the current state.
            CurrentColor = Colors.CpuPoweredOffColor;

            // The flasher changes the LED only through this callback.
            Flasher = new LedFlasher(c => CurrentColor = c);

            LedStateProvider.PropertyChanged += OnLedChanged;
        }

        public SolidColorBrush CurrentColor { get; private set; }


        public string Label { get; }

        private LedColors Colors { get; }

        protected abstract LedState CurrentLedState { get; }

        public event PropertyChangedEventHandler PropertyChanged;

        public void Dispose()
        {
            LedStateProvider.PropertyChanged -= OnLedChanged;
        }

        private void OnLedChanged(object sender, PropertyChangedEventArgs e)
        {
            // Notifications for other provider properties are ignored, so several LEDs can share
            // one provider.
            if (e.PropertyName == nameof(ILedStateProvider.IsPowerOn) ||
                e.PropertyName == LedPropertyName)
                UpdateLed();
        }

        private void UpdateLed()
        {
            // Stopping first keeps an earlier flash from overwriting the color set below.
            Flasher.StopFlash();

            // Power off overrides whatever state the LED reports.
            if (!LedStateProvider.IsPowerOn)
            {
                CurrentColor = Colors.CpuPoweredOffColor;
                return;
            }
            
            // Any exception, including the one for an unknown state, is swallowed; flashing stays
            // stopped and this method leaves CurrentColor unchanged.
            try
            {
                // Flash delays are 500 normal, 1000 slow and 200 rapid. Single-color flashes
                // alternate with the neutral color, and AlternatingFlash switches between primary
                // and secondary.
                switch (CurrentLedState)
                {
                    case LedState.DoesNotExist:
                    case LedState.Off:
                        CurrentColor = Colors.LedOffColor;
                        break;
                    case LedState.PrimaryColor:
                        CurrentColor = Colors.PrimaryColor;
                        break;
                    case LedState.SecondaryColor:
                        CurrentColor = Colors.SecondaryColor;
                        break;
                    case LedState.PrimaryFlash:
                        Flasher.Flash(Colors.PrimaryColor, Colors.NeutralColor, FlashDelay);
                        break;
                    case LedState.SecondaryFlash:
                        Flasher.Flash(Colors.SecondaryColor, Colors.NeutralColor, FlashDelay);
                        break;
                    case LedState.AlternatingFlash:
                        Flasher.Flash(Colors.PrimaryColor, Colors.SecondaryColor, FlashDelay);
                        break;
                    case LedState.PrimarySlowFlash:
                        Flasher.Flash(Colors.PrimaryColor, Colors.NeutralColor, SlowFlashDelay);
                        break;
                    case LedState.PrimaryRapidFlash:
                        Flasher.Flash(Colors.PrimaryColor, Colors.NeutralColor, FastFlashDelay);
                        break;
                    case LedState.SecondaryRapidFlash:
                        Flasher.Flash(Colors.SecondaryColor, Colors.NeutralColor, FastFlashDelay);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }
    }
}
