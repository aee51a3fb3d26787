namespace Siemens.MC.Drives.Dcc.DccLogic.Common.Interfaces
{
    /// <summary>
    /// Key of the information that resolves a child of type <typeparamref name="TChild"/> when it is
    /// created (for a block: its type name and library, see BlockResolutionAspect).
    /// </summary>
    public interface IChildResolutionAspectEnum<TChild>
    {
    }
}
