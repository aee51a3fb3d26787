using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Siemens.Welrator.PlcSim.VplcApi
{
    [GeneratedCode("PropertyChanged.Fody", "3.2.8.0")]
    [DebuggerNonUserCode]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    internal static class PropertyChangedEventArgsCache
    {
        internal static readonly PropertyChangedEventArgs CountRemaining = new PropertyChangedEventArgs("CountRemaining");

        internal static readonly PropertyChangedEventArgs CpuName = new PropertyChangedEventArgs("CpuName");

        internal static readonly PropertyChangedEventArgs Current = new PropertyChangedEventArgs("Current");

        internal static readonly PropertyChangedEventArgs ErrorLed = new PropertyChangedEventArgs("ErrorLed");

        internal static readonly PropertyChangedEventArgs HasPlcMasterSecretError = new PropertyChangedEventArgs("HasPlcMasterSecretError");

        internal static readonly PropertyChangedEventArgs IsBooting = new PropertyChangedEventArgs("IsBooting");

        internal static readonly PropertyChangedEventArgs IsBoundedScanRunning = new PropertyChangedEventArgs("IsBoundedScanRunning");

        internal static readonly PropertyChangedEventArgs IsBusy = new PropertyChangedEventArgs("IsBusy");

        internal static readonly PropertyChangedEventArgs IsFailSafe = new PropertyChangedEventArgs("IsFailSafe");

        internal static readonly PropertyChangedEventArgs IsFrozen = new PropertyChangedEventArgs("IsFrozen");

        internal static readonly PropertyChangedEventArgs IsPoweredOn = new PropertyChangedEventArgs("IsPoweredOn");

        internal static readonly PropertyChangedEventArgs IsResettingMemory = new PropertyChangedEventArgs("IsResettingMemory");

        internal static readonly PropertyChangedEventArgs IsResettingToFactoryCondition = new PropertyChangedEventArgs("IsResettingToFactoryCondition");

        internal static readonly PropertyChangedEventArgs IsRunningBoundedScan = new PropertyChangedEventArgs("IsRunningBoundedScan");

        internal static readonly PropertyChangedEventArgs MaintLed = new PropertyChangedEventArgs("MaintLed");

        internal static readonly PropertyChangedEventArgs OperatingMode = new PropertyChangedEventArgs("OperatingMode");

        internal static readonly PropertyChangedEventArgs ProductDesignation = new PropertyChangedEventArgs("ProductDesignation");

        internal static readonly PropertyChangedEventArgs Remainder = new PropertyChangedEventArgs("Remainder");

        internal static readonly PropertyChangedEventArgs RunStopLed = new PropertyChangedEventArgs("RunStopLed");

        internal static readonly PropertyChangedEventArgs ScanDurationCountRemainder = new PropertyChangedEventArgs("ScanDurationCountRemainder");

        internal static readonly PropertyChangedEventArgs ScanDurationTimeRemainder = new PropertyChangedEventArgs("ScanDurationTimeRemainder");

        internal static readonly PropertyChangedEventArgs SequenceState = new PropertyChangedEventArgs("SequenceState");

        internal static readonly PropertyChangedEventArgs TimeRemaining = new PropertyChangedEventArgs("TimeRemaining");
    }
}
