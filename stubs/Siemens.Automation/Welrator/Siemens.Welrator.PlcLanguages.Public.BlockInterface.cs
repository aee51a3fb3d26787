// Stand-in for the engineering platform's Siemens.Welrator.PlcLanguages.Public.BlockInterface (outside host).
namespace Siemens.Welrator.PlcLanguages.Public.BlockInterface
{
    public enum Accessibility { Extern, InOut }
    public partial interface IMember : System.Collections.Generic.IEnumerable<global::Siemens.Welrator.PlcLanguages.Public.BlockInterface.IMember> { }
    public partial interface IMemberDataView { }
    public partial interface IMemberStructuralView { }
    public enum TypeDataKind { InsideExternalString, InsideExternalUdt, InsideExternalWString, Struct }
    public partial class ViewElements { }
}
