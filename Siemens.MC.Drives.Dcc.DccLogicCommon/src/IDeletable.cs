/*
 * An object that can be deleted and reports whether it has been.
 */
namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    public interface IDeletable
    {
        bool IsDeleted { get; }
        object Delete();
    }
}
