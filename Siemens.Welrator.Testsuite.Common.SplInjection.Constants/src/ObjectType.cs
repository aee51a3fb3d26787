namespace Siemens.Welrator.Testsuite.Common.SplInjection
{
    /// <summary>
    /// Describes the target type for the SPL Injector
    /// </summary>
    public enum ObjectType
    {
        /// <summary>
        /// Data block target
        /// </summary>
        DataBlock = 0,

        /// <summary>
        /// Tag target
        /// </summary>
        Tag,

        // The name the member navigator reads data blocks under.
        Datablock = DataBlock,
        // The names the editor asks for tags under.
        Variable = Tag,
        Plc_Tag = Tag
    }
}
