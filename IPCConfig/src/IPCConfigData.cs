/*
 * Defines the fixed binary message passed over the named pipes: a command code, a device record
 * and the sender's client Guid. Fields are laid out in order with one-byte packing, so no padding
 * sits between them.
 */
using System;
using System.Runtime.InteropServices;

namespace IPCConfig
 {
     public enum IPCConfigCommand : UInt32
     {
         Get = 0,
         Set, 
         StateInfo,
         RegisterDeviceChange,
         DeregisterDeviceChange,
     };
 
    /* IPCConfigDeviceType:
     * Enumeration of all the devices that this service supports.
     */ 
     public enum IPCConfigDeviceType : UInt32
     {
         Bluetooth = 0,
     };
 
     [StructLayout(LayoutKind.Sequential, Pack = 1)]
     public struct IPCConfigData
     {
         public IPCConfigCommand Command;
         public IPCConfigDevice Device;
         public Guid ClientIdentifier;
     }

     [StructLayout(LayoutKind.Sequential, Pack = 1)]
     public struct IPCConfigDevice
     {
         public IPCConfigDeviceType DeviceType;
         /// <summary>
         /// By default this marshals as a four-byte Win32 BOOL, not one byte.
         /// </summary>
         public bool DeviceState;
     }
}
