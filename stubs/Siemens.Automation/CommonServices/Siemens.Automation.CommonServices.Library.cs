// Stand-in for the engineering platform's Siemens.Automation.CommonServices.Library (outside host).
namespace Siemens.Automation.CommonServices.Library
{
    public partial interface IInstanceObject { }
    public partial interface ITypeInfo { }
    public partial interface ITypeObject { }
    public partial interface IVersionCreator { }
    public partial interface IVersionInfo { }
    public partial interface IVersionObject { }
    public partial class LibraryVersion { }
    public partial class VersionData { }
}
