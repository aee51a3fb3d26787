/*
 * Reads the configured hardware devices from the OMS session into a list and offers text search
 * and lookup by Laddr over it. Load runs at construction and on every Oms.Connected event: it
 * clears the list, finds the containers of types 2131 and 2395 under flDevsParentRid, and reads
 * the type-2273 devices of each container through ReadHwObject. Updated fires after every load,
 * even when the session is not connected and the list stays empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.OMSPlus.Managed;
using Siemens.Welrator.PlcSim.Common.Oms;
using Siemens.Welrator.PlcSim.VariableService.Failsafe;
using Object = Siemens.Automation.OMSPlus.Managed.Object;

namespace Siemens.Welrator.PlcSim.Common
{
    [System.Diagnostics.DebuggerDisplay("{ToString()}")]
    public class HardwareObject
    {
        public ushort Laddr { get; set; }
        public string Name { get; set; }

        public override string ToString()
        {
            // Also used for matching: Laddr 261 with Name "Local~DI" gives 261 "Local~DI".
            return $"{Laddr} \"{Name}\"";
        }

        public bool IsMatch(UpperCaseString filterText)
        {
            // filterText is already upper case, so the search ignores case. In the example, "di"
            // and "26" both match, and an empty filter matches every object.
            return ToString().ToUpperInvariant().Contains(filterText.Value);
        }
    }

    public class IoModule : HardwareObject
    {
        public uint IBase { get; set; }
        public ushort ILength { get; set; }

        public uint IMax
        {
            // IBase 100 with ILength 8 gives 108.
            get { return IBase + ILength; }
        }

        public uint QBase { get; set; }
        public ushort QLength { get; set; }

        public uint QMax
        {
            get { return QBase + QLength; }
        }

        public bool IsFailSafe { get; set; }
    }

    public class UpperCaseString
    {
        public UpperCaseString(string value)
        {
            // A null value throws NullReferenceException here, so Match needs a non-null filter.
            Value = value.ToUpperInvariant();
        }

        public string Value { get; }
    }

    public class HardwareObjects
    {
        private readonly List<HardwareObject> Hardware_;

        private readonly OmsSession Oms;

        public event Action Updated = () => { };

        public HardwareObjects(OmsSession oms)
        {
            UnitySingletonExtension.RegisterSingleton(this);

            Oms = oms;
            // Both names refer to the same list: outside code sees it read-only, while Load
            // refills it in place.
            Hardware = Hardware_ = new List<HardwareObject>();

            Oms.Connected += Load;
            Load();
        }

        public IReadOnlyList<HardwareObject> Hardware { get; }

        public IEnumerable<IoModule> IoModules => Hardware.OfType<IoModule>();
        public IEnumerable<IoModule> FModules => IoModules.Where(io => io.IsFailSafe);

        private void Load()
        {
            Hardware_.Clear();
            if (Oms.IsConnected())
            {
                var flDevsParentRid = new Rid(2u);
                using var conns = GetChildObjectsOfType(flDevsParentRid, 2131u);
                if (conns != null)
                foreach (var conn in conns)
                {
                    LoadHardware(conn, "Local~");
                }

                using var subnets = GetChildObjectsOfType(flDevsParentRid, 2395u);
                if (subnets != null)
                foreach (var subnet in subnets)
                {
                    // Devices under these containers get the container's name plus "~" as a
                    // prefix, and those from the first type get "Local~".
                    LoadHardware(subnet, $"{subnet.Name}~");
                }

            }

            Updated();
        }

        private void LoadHardware(Object root, string namePrefix)
        {
            using var devices = GetChildObjectsOfType(root.RID, 2273u);
            if (devices == null) return;
            // AddRange enumerates the lazy Select at once, so every ReadHwObject call runs before
            // devices is disposed when this method ends.
            Hardware_.AddRange(devices.Select(o => ReadHwObject(o, namePrefix)));
        }

        private DisposableEnumerable<Object> GetChildObjectsOfType(Rid root, params uint[] typeRids)
        {
            using var filter = Filters.CreateTypeFilter(typeRids.Select(rid => new Rid(rid)).ToArray()).AsDisposable();
            var objs = new Object[0];
            var objsCount = -1;
            var parentObject = new Object();
            if (Oms.Current.Explore(root, new Aid(0u), false, filter.ToArray(), null, ref objs, ref objsCount, true, false, false, ref parentObject).Succeeded)
            {
                // null marks a failed Explore, and every caller checks for it before iterating.
                return new DisposableEnumerable<Object>(objs);
            }

            return null;
        }

        private HardwareObject ReadHwObject(Object hw, string namePrefix = null)
        {
            HardwareObject res;
            // The single & runs all four reads even after one fails. If any read fails, the device
            // becomes a plain HardwareObject with no I/Q ranges; only when all four succeed does
            // it become an IoModule.
            if (!(
                OmsBlob.ReadUint32(hw, 2316u, 3496u, out var ibase) &
                OmsBlob.ReadUInt16(hw, 2316u, 3497u, out var ilength) &
                OmsBlob.ReadUint32(hw, 2316u, 3498u, out var qbase) &
                OmsBlob.ReadUInt16(hw, 2316u, 3499u, out var qlength)
            ))
            {
                res = new HardwareObject();
            }
            else
            {
                res = new IoModule
                {
                    IBase = ibase,
                    ILength = ilength,
                    QBase = qbase,
                    QLength = qlength,
                    IsFailSafe = IsFailSafe(hw),
                };
            }

            OmsBlob.ReadUInt16(hw, 2266u, out var laddr);

            res.Laddr = laddr;
            res.Name = namePrefix + hw.Name;

            return res;
        }

        private static bool IsFailSafe(Object device)
        {
            var error = new Error();
            // A failed read or an empty blob counts as not fail-safe.
            var len = OmsBlob.ReadLength(device, 7761u, ref error);
            if (error.Failed) return false;
            if (len <= 0) return false;

            var data = OmsBlob.ReadByte(device, 7761u, ref error);
            if (error.Failed) return false;

            // Reads 16-bit values at byte offsets 4 and 10. The device is fail-safe if the first
            // value equals 257, or else if the second is positive.
            var type = BitConverter.ToInt16(data, 4);
            var groupId = BitConverter.ToInt16(data, 10);

            if (type == 257) return true;
            return groupId > 0;
        }

        public IEnumerable<HardwareObject> Match(string filterText)
        {
            var filter = new UpperCaseString(filterText);
            return Hardware.Where(m => m.IsMatch(filter));
        }

        public HardwareObject Find(ushort laddr)
        {
            // Returns the first entry with this Laddr, or null when none matches.
            return Hardware_.FirstOrDefault(m => m.Laddr==laddr);
        }
    }
}
