using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using Siemens.Welrator.PlcSim.VplcApi.Types;

namespace Siemens.Welrator.PlcSim.VplcApi.Scan
{
    internal class TimeBoundedExecution : INotifyPropertyChanged, IDisposable
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private readonly SimulationRuntimeEvents Events;
        private readonly TimeSpan Length;
        private readonly CurrentOperatingMode OperatingMode;
        private readonly Stopwatch ScanTime = new Stopwatch();
        private readonly SimulationRuntime Runtime;
        
        private bool CancelScan;
        private Thread ClockUpdateThread;
        private bool Halted;
        private Thread ScanThread;
        private TimeSpan remainder;

        public TimeBoundedExecution(SimulationRuntime runtime, TimeSpan time, CurrentOperatingMode operatingMode, SimulationRuntimeEvents events)
        {
            Runtime = runtime;
            Length = time;
            OperatingMode = operatingMode;
            Events = events;
            OperatingMode.PropertyChanged += OnOperatingModeChanged;
            Halted = OperatingMode.Current == OperatingState.Halt;
        }

        public TimeSpan Remainder
        {
            get
            {
              return remainder;
            }
            private set
            {
                if (TimeSpan.Equals(this.remainder, value))
                    return;
                this.remainder = value;
                this.OnPropertyChanged(PropertyChangedEventArgsCache.Remainder);
            }
        }

        public void Dispose()
        {
            OperatingMode.PropertyChanged -= OnOperatingModeChanged;
        }

        private void OnOperatingModeChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (OperatingMode.Current)
            {
                case OperatingState.STOPwithoutODIS:
                case OperatingState.StopFwUpdate:
                case OperatingState.RunODIS:
                case OperatingState.StopSelfInitialization:
                case OperatingState.Run:
                case OperatingState.RunRedundant:
                case OperatingState.Stop:
                case OperatingState.Startup:
                    if (Halted && !CancelScan)
                    {
                        ScanTime.Start();
                    }
                    Halted = false;
                    break;
                case OperatingState.Halt:
                    Halted = true;
                    ScanTime.Stop();
                    break;
                default:
                    Cancel();
                    break;
            }
        }

        public void Start()
        {
            Cancel();
            CancelScan = false;
            ScanTime.Reset();
            ClockUpdateThread = new Thread(ClockUpdateProc);
            ScanThread = new Thread(Scan);
            ClockUpdateThread.Start();
            ScanThread.Start();
        }

        private void Scan()
        {
            using (var singleScan = new SingleScan(Runtime, Events, OperatingMode))
            {
                singleScan.Begin();

                if (OperatingMode.Current != OperatingState.Halt)
                {
                    ScanTime.Start();
                }
                while (singleScan.ScanOnce(ref CancelScan))
                {
                    if (GetRemainder() <= TimeSpan.Zero)
                    {
                        break;
                    }
                }
            }

            ScanTime.Stop();
        }

        private void ClockUpdateProc()
        {
            while (GetRemainder() > TimeSpan.Zero)
            {
                Remainder = GetRemainder();
                if (CancelScan)
                {
                    break;
                }
                Thread.Sleep(100);
            }

            Remainder = GetRemainder();
        }

        private TimeSpan GetRemainder()
        {
            TimeSpan timeSpan = Length - ScanTime.Elapsed;
            return timeSpan >= TimeSpan.Zero ? timeSpan : TimeSpan.Zero;
        }

        public void Cancel()
        {
            CancelScan = true;
            ScanThread?.Join(TimeSpan.FromSeconds(20.0));
            ClockUpdateThread?.Join(TimeSpan.FromSeconds(20.0));
        }

        [GeneratedCode("PropertyChanged.Fody", "3.2.8.0")]
        [DebuggerNonUserCode]
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
