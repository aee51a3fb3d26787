// Stand-in for the engineering platform's Siemens.Automation.CommonServices.CommonObjectIdService (outside host).
namespace Siemens.Automation.CommonServices.CommonObjectIdService
{
    public partial struct CommonObjectId { }
    [System.Flags]
    public enum CommonObjectIdFormat { All = 1 << 0, BinaryWoutFoldersAndAts = 1 << 1, ComponentGuidBased = 1 << 2, D8 = 1 << 3, Es2 = 1 << 4, FcSp2 = 1 << 5, Guid = 1 << 6, HwSp2 = 1 << 7, N8 = 1 << 8, None = 0, RelativePathWithAutoId = 1 << 9, S8 = 1 << 10, StoreReadableDisplayableId = 1 << 11, URN = 1 << 12, WithoutAssignment = 1 << 13, WithoutEditorData = 1 << 14 }
    public partial interface ICommonObjectIdService { }
}
