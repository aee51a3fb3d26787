// Stand-in for the engineering platform's Siemens.Welrator.Lang.API.TypeSystem (outside host).
namespace Siemens.Welrator.Lang.API.TypeSystem
{
    public enum BlockClass { DataBlock, DataType, FB, FC, OB }
    public partial interface IBlockLookupLegacy { }
}
