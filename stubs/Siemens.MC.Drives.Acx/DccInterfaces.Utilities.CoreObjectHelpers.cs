// Stand-in for the drive-configuration host: Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities.CoreObjectHelpers (what a hardware object is, read from the host's model).
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.ObjectFrame;

namespace Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities.CoreObjectHelpers
{
    public static class DriveObjectCoreObjHelper
    {
        public static string FullName(bool withAssembly) => ModelTypeName("DriveObject", withAssembly);

        // the control unit (the main non-programmable target) is drive object 1
        public static bool IsDriveObject(this ICoreObject coreObject) => AcxObjectModel.KindOf(coreObject) == AcxObjectKind.DriveObject || AcxObjectModel.KindOf(coreObject) == AcxObjectKind.MainNonProgrammableTarget;

        // A drive object whose online state is the one asked for (false: an offline drive object).
        public static bool IsDriveObject(this ICoreObject coreObject, bool online) => coreObject.IsDriveObject() && AcxObjectModel.IsOnline(coreObject) == online;

        public static ushort GetDriveObjectNumber(ICoreObject driveObject) => AcxObjectModel.NumberOf(driveObject);

        public static IEnumerable<ICoreObject> GetDriveObjectParts(ICoreObject driveObject)
        {
            return AcxObjectModel.Children(driveObject).Where(child => AcxObjectModel.KindOf(child) == AcxObjectKind.DriveObjectPart).ToList();
        }

        internal static string ModelTypeName(string type, bool withAssembly)
        {
            string name = "Siemens.MC.Drives.Acx.Model.I" + type;
            return withAssembly ? name + ", Siemens.MC.Drives.Acx" : name;
        }
    }

    public static class DeviceCoreObjHelper
    {
        public static string FullName(bool withAssembly) => DriveObjectCoreObjHelper.ModelTypeName("Device", withAssembly);

        public static bool IsDevice(ICoreObject coreObject) => AcxObjectModel.KindOf(coreObject) == AcxObjectKind.Device;
    }

    public static class RackCoreObjHelper
    {
        public static string FullName(bool withAssembly) => DriveObjectCoreObjHelper.ModelTypeName("Rack", withAssembly);

        // A drive object's rack is the device item that holds it and carries its name; the stand-in's drive object is that item.
        public static bool IsRack(this ICoreObject coreObject) => coreObject.IsDriveObject();

        public static ICoreObject GetDriveObjectCoreObj(ICoreObject rack) => rack;
    }

    public static class ControlUnitCoreObjHelper
    {
        public static string FullName(bool withAssembly) => DriveObjectCoreObjHelper.ModelTypeName("ControlUnit", withAssembly);

        // a SINAMICS control unit is its device's main non-programmable target
        public static bool IsControlUnit(ICoreObject coreObject) => AcxObjectModel.KindOf(coreObject) == AcxObjectKind.ControlUnit || AcxObjectModel.KindOf(coreObject) == AcxObjectKind.MainNonProgrammableTarget;
    }

    public static class HwCoreObjHelper
    {
        public static bool IsOnline(ICoreObject coreObject) => AcxObjectModel.IsOnline(coreObject);

        public static string GetSubtype(ICoreObject coreObject) => AcxObjectModel.SubtypeOf(coreObject);
    }
}
