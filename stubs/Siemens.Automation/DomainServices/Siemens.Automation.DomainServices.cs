// Stand-in for the engineering platform's Siemens.Automation.DomainServices (outside host).
namespace Siemens.Automation.DomainServices
{
    public enum AesGcmKeySizes { SIZE_256BITS }
    public partial class AesGcmOpenSSLCryptoServiceProvider { }
    public partial class DomainGridObjectCollectionEventArgs : System.EventArgs { }
    public delegate void DomainGridObjectCollectionEventHandler(object sender, global::Siemens.Automation.DomainServices.DomainGridObjectCollectionEventArgs e);
    public partial class DomainGridObjectEventArgs : System.EventArgs { }
    public delegate void DomainGridObjectEventHandler(object sender, global::Siemens.Automation.DomainServices.DomainGridObjectEventArgs e);
    public partial interface IBLTag { }
    public partial interface IDomainGridObject { }
    public partial interface IDomainGridObjectAutoFill { }
    public partial interface IDomainGridObjectCollection : System.Collections.IList { }
    public partial interface IDomainGridObjectCollectionContext { }
    public partial interface IDomainGridObjectCollectionEvents { }
    public partial interface IDomainGridObjectEvents { }
    public partial interface IDomainGridObjectFactory { }
    public partial interface ILifelistService { }
    public partial interface IOnlineNotification { }
    public partial interface IOnlineService { }
    public partial interface IStructureItem { }
    public partial interface IUserDefinedDataType { }
    public enum OnlineUpdatePriority { CompilationUnit, Independent, Normal }
    public partial class SecurePassword : System.IDisposable { }
}
