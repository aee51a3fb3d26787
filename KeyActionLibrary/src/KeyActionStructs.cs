/*
 * Declares the enums that describe what a configurable key can do and the commands exchanged over
 * the key-action pipe. PredefinedKeyAction and KeyActionType members carry LocalizedDescription
 * attributes that name a resource key in Strings, so their display text comes from localized
 * resources rather than from the member names. The quick-action controls send the Toggle members
 * of KeyActionCommands through KeyActionPipeClient.
 */
using Microsoft.Win32;
using ControlCenterInterfaces;
using System.Management;
using System.Windows;
using System.Management.Instrumentation;
using System.Runtime.Versioning;
using KeyActionLibrary.Lan;

namespace KeyActionLibrary
{
    #region Supporting Enums
    public enum PredefinedKeyAction
    {
        [LocalizedDescription("FunctionTriggerScanner", typeof(Strings))]
        TriggerScanner,
        [LocalizedDescription("FunctionLock", typeof(Strings))]
        Lock,
        [LocalizedDescription("FunctionHome", typeof(Strings))]
        Home,
        [LocalizedDescription("FunctionShowDesktop", typeof(Strings))]
        ShowDesktop,
        [LocalizedDescription("FunctionToggleRfidEnable", typeof(Strings))]
        ToggleRfidEnable,
        [LocalizedDescription("FunctionToggleBarcodeEnable", typeof(Strings))]
        ToggleBarcodeEnable,
        [LocalizedDescription("FunctionToggleKeyboardLock", typeof(Strings))]
        ToggleKeyboardLock,
        [LocalizedDescription("FunctionToggleTorch", typeof(Strings))]
        ToggleTorch,
        [LocalizedDescription("FunctionShowQuickActionBar", typeof(Strings))]
        QuickActionBar,
        [LocalizedDescription("FunctionToggleWifi", typeof(Strings))]
        ToggleWifi,
        [LocalizedDescription("FunctionToggleBT", typeof(Strings))]
        ToggleBT,
    }
     
    /// <summary>
    /// No member has an explicit value, so each number follows declaration order. Inserting or
    /// reordering members changes the numbers of every later member wherever the numeric value is
    /// stored or sent.
    /// </summary>
    public enum KeyActionCommands
    {
        InitTabletStates,
        ShowQuickActionBar,
        ToggleTorch,
        TorchEnabled,
        TorchWaitTime,
        TorchDisabled,
        ToggleRFID,
        ToggleWifi,
        ToggleBT,
        RfidEnabled,
        RfidWaitTime,
        RfidDisabled,
        WifiEnabled,
        WifiDisabled,
        BTEnabled,
        BTDisabled,
        Error
    }

    /// <summary>
    /// None is 0 and so is the default value of an unassigned KeyActionType field. Adding members
    /// anywhere but the end renumbers the ones after them.
    /// </summary>
    public enum KeyActionType
    {
        [LocalizedDescription("KeyNone", typeof(Strings))]
        None,
        [LocalizedDescription("KeyKeyCode", typeof(Strings))]
        SendKey,
        [LocalizedDescription("KeyPredefined", typeof(Strings))]
        Predefined,
        [LocalizedDescription("KeyApp", typeof(Strings))]
        StartApplication,
    };
    #endregion
}
