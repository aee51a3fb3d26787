// Stand-in for the engineering platform's Siemens.Welrator.PlcLanguages.Public.BlockInterface (outside host).
namespace Siemens.Welrator.PlcLanguages.Public.BlockInterface
{
    public enum Accessibility { Public, Extern, InOut, InsideExternal }
    public partial interface IMember : System.Collections.Generic.IEnumerable<global::Siemens.Welrator.PlcLanguages.Public.BlockInterface.IMember> { }
    public partial interface IMemberDataView { }
    public partial interface IMemberStructuralView { }
    public enum TypeDataKind { None, InsideExternalString, InsideExternalUdt, InsideExternalWString, Struct, Udt, BlockFb }
}
