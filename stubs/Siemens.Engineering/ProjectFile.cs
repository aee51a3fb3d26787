// Stand-in for the engineering platform's scripting API: reads a project from the XML file the user writes
// (format: example/Project.xml).
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Siemens.Engineering.HW;
using Siemens.Engineering.HW.Features;
using Siemens.Engineering.SW;
using Siemens.Engineering.SW.Tags;
using Siemens.Engineering.SW.WatchAndForceTables;

namespace Siemens.Engineering
{
    internal static class ProjectFile
    {
        /// <summary>
        /// The real platform opens a project file through its portal instance's Projects.Open; this
        /// stub instead builds the whole object tree from a user-written XML file, so only the
        /// devices, groups, software, tags and table entries listed there exist.
        /// </summary>
        public static Project Load(string path)
        {
            var root = XDocument.Load(path).Root;
            if (root?.Name != "Project")
            {
                throw new FormatException($"{path}: the root element must be <Project>");
            }

            var project = new Project { Name = NameOf(root) };
            ReadDevices(root, project.Devices, project.DeviceGroups);
            return project;
        }

        private static string NameOf(XElement e) => (string)e.Attribute("Name") ?? "";

        private static void ReadDevices(XElement e, DeviceComposition devices, IList<DeviceUserGroup> groups)
        {
            foreach (var d in e.Elements("Device"))
            {
                var device = new Device { Name = NameOf(d) };
                foreach (var i in d.Elements("DeviceItem"))
                {
                    device.DeviceItems.Add(ReadDeviceItem(i));
                }
                devices.Add(device);
            }

            foreach (var g in e.Elements("Group"))
            {
                var group = new DeviceUserGroup { Name = NameOf(g) };
                ReadDevices(g, group.Devices, group.Groups);
                groups.Add(group);
            }
        }

        private static DeviceItem ReadDeviceItem(XElement e)
        {
            var item = new DeviceItem { Name = NameOf(e) };
            var classification = (string)e.Attribute("Classification");
            if (classification != null)
            {
                item.Classification = (DeviceItemClassifications)Enum.Parse(typeof(DeviceItemClassifications), classification);
            }

            var s = e.Element("PlcSoftware");
            if (s != null)
            {
                var software = new PlcSoftware { Name = NameOf(s) };
                ReadTagGroup(s.Element("TagTableGroup"), software.TagTableGroup);
                ReadWatchAndForceGroup(s.Element("WatchAndForceTableGroup"), software.WatchAndForceTableGroup);
                // In the real API the platform supplies the SoftwareContainer through
                // DeviceItem.GetService; here an item only has one when its XML element holds a
                // <PlcSoftware> child.
                item.AddService(new SoftwareContainer { Software = software });
            }

            return item;
        }

        private static void ReadTagGroup(XElement e, PlcTagTableGroup group)
        {
            if (e == null) return;
            group.Name = NameOf(e);
            foreach (var t in e.Elements("TagTable"))
            {
                var table = new PlcTagTable { Name = NameOf(t) };
                foreach (var tag in t.Elements("Tag"))
                {
                    table.Tags.Add(new PlcTag { Name = NameOf(tag), LogicalAddress = (string)tag.Attribute("Address") ?? "" });
                }
                group.TagTables.Add(table);
            }

            foreach (var g in e.Elements("Group"))
            {
                var sub = new PlcTagTableGroup();
                ReadTagGroup(g, sub);
                group.Groups.Add(sub);
            }
        }

        private static void ReadWatchAndForceGroup(XElement e, PlcWatchAndForceTableGroup group)
        {
            if (e == null) return;
            group.Name = NameOf(e);
            foreach (var t in e.Elements("WatchTable"))
            {
                var table = new PlcWatchTable { Name = NameOf(t) };
                foreach (var entry in t.Elements("Entry"))
                {
                    table.Entries.Add(new PlcWatchTableEntry { Name = NameOf(entry), Address = (string)entry.Attribute("Address") ?? "" });
                }
                group.WatchTables.Add(table);
            }

            foreach (var t in e.Elements("ForceTable"))
            {
                var table = new PlcForceTable { Name = NameOf(t) };
                foreach (var entry in t.Elements("Entry"))
                {
                    table.Entries.Add(new PlcForceTableEntry { Name = NameOf(entry), Address = (string)entry.Attribute("Address") ?? "" });
                }
                group.ForceTables.Add(table);
            }

            foreach (var g in e.Elements("Group"))
            {
                var sub = new PlcWatchAndForceTableGroup();
                ReadWatchAndForceGroup(g, sub);
                group.Groups.Add(sub);
            }
        }
    }
}
