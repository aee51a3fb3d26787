/*
 * Lists block type name and library name as aspects for resolving a child block, and wraps them in
 * a struct that can serve as a resolution key.
 */
namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    public enum BlockResolutionAspect
    {
        BlockTypeName,
        LibraryName
    }

    public readonly struct BlockResolutionAspectBoxedEnum :
        Interfaces.IChildResolutionAspectEnum<IBlock>
    {
        public readonly BlockResolutionAspect Value;

        public BlockResolutionAspectBoxedEnum(BlockResolutionAspect value) { Value = value; }

        public static implicit operator BlockResolutionAspect(BlockResolutionAspectBoxedEnum obj) => obj.Value;

        /// <summary>
        /// Lets a plain enum value be passed wherever the wrapper is expected.
        /// </summary>
        public static implicit operator BlockResolutionAspectBoxedEnum(BlockResolutionAspect value) => new BlockResolutionAspectBoxedEnum(value);
    }
}
