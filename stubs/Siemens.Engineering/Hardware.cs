// Stand-in for the engineering platform's scripting API: devices, device items and device groups.
using System.Collections.Generic;

namespace Siemens.Engineering.HW
{
    /// <summary>
    /// A plain list in this stub, so devices are added directly, unlike the platform's device
    /// composition, which is not a List.
    /// </summary>
    public class DeviceComposition : List<Device>
    {
    }

    public class Device
    {
        public string Name { get; set; }
        public IList<DeviceItem> DeviceItems { get; } = new List<DeviceItem>();
    }

    public enum DeviceItemClassifications
    {
        None,
        CPU
    }

    public class DeviceItem
    {
        private readonly List<object> services = new List<object>();

        public string Name { get; set; }
        public DeviceItemClassifications Classification { get; set; }

        /// <summary>The item's service of type T, or null when it has none.</summary>
        public T GetService<T>() where T : class
        {
            return services.Find(s => s is T) as T;
        }

        internal void AddService(object service)
        {
            services.Add(service);
        }
    }

    public class DeviceUserGroup
    {
        public string Name { get; set; }
        public DeviceComposition Devices { get; } = new DeviceComposition();
        public IList<DeviceUserGroup> Groups { get; } = new List<DeviceUserGroup>();
    }
}

namespace Siemens.Engineering.HW.Features
{
    public class SoftwareContainer
    {
        public SW.Software Software { get; set; }
    }
}
