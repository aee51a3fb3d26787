// Stand-in for the engineering platform's Siemens.Automation.OMSPlus.Managed (outside host).
namespace Siemens.Automation.OMSPlus.Managed
{
    public partial class AbstractTisJob {
        public enum Attribute_Ids { Col_MonResult_Aid = 2695, Col_Error_Aid, Col_Done_Aid }
    }
    public partial class ActivateResponse { }
    public partial class Aid { }
    public partial class ArrayDimension { }
    public partial class ClientSession {
        public delegate void DownloadObjectCBHandler(global::Siemens.Automation.OMSPlus.Managed.ServiceCBData callbackData, global::Siemens.Automation.OMSPlus.Managed.Object objectPtr, global::Siemens.Automation.OMSPlus.Managed.ActivateResponse[] responseList);
    }
    public partial class Error { }
    public partial class Filter : System.IDisposable { }
    public enum FilterOperation { Equal, TYPE }
    public partial class GuardedObject : System.IDisposable { public void Dispose() { } }
    public partial interface IArray { }
    public partial interface IArrayOfScalar { }
    public partial interface IArrayOfString { }
    public partial interface IArrayOfStructure { }
    public partial interface IDataType { }
    public partial interface IDownload { }
    public partial interface IFunctionBlockPadding { }
    public partial interface ILoadCommonData { }
    public partial interface ILoadConnection { }
    public partial interface ILoadData { }
    public partial interface ILoadMessageHeadline { }
    public partial interface IMultiInstanceMember { }
    public partial interface IPlainMember { }
    public partial interface IScalar { }
    public partial interface ISimplePadding { }
    public partial interface IString { }
    public partial interface IStructMember { }
    public partial interface IStructureRef { }
    public partial class IncompleteLink { }
    public partial class Iterator : System.IDisposable { public void Dispose() { } }
    public partial class NotAuthenticatedException : System.Exception { }
    public partial class Object : System.IDisposable { public void Dispose() { } }
    public partial class OomClientEngine { }
    public partial class ProxyRoot { }
    public partial class Rid { }
    public partial class RidNS { }
    public enum ScalarValueType { OSC_BYTE, ST }
    public partial class ServiceCBData { }
    public enum ServiceTransactionType { Write }
    public enum SoftDataType { Custom, DT_AOM_IDENT, DT_BBOOL, DT_BOOL, DT_BYTE, DT_CHAR, DT_DATE, DT_DATE_AND_TIME, DT_DB_ANY, DT_DINT, DT_DTL, DT_DWORD, DT_IEC_COUNTER, DT_IEC_DCOUNTER, DT_IEC_LCOUNTER, DT_IEC_LTIMER, DT_IEC_SCOUNTER, DT_IEC_TIMER, DT_IEC_UCOUNTER, DT_IEC_UDCOUNTER, DT_IEC_ULCOUNTER, DT_IEC_USCOUNTER, DT_INT, DT_LDT, DT_LINT, DT_LREAL, DT_LTIME, DT_LTOD, DT_LWORD, DT_REAL, DT_S5COUNT, DT_S5TIME, DT_SINT, DT_STRING, DT_STRUCT, DT_TIME, DT_TIMER, DT_TIME_OF_DAY, DT_UDINT, DT_UINT, DT_ULINT, DT_UNKNOWN, DT_USINT, DT_WCHAR, DT_WORD, DT_WSTRING }
    public partial class Subscription : global::Siemens.Automation.OMSPlus.Managed.Object { }
    public partial class SubscriptionAttributeReference { }
    public partial class SubscriptionReferenceIterator : System.IDisposable { public void Dispose() { } }
    public enum SubscriptionReferenceTriggerType { EachUpdate }
    public enum SubscriptionRouteMode { SrmOnReg, TargetSide }
    public enum TisClassIdEnum { TIS_SubsRef }
    public enum TisCollOffsetEnum { TIS_SubsRefIsTriggered, TIS_SubsRefTargetRIDs }
    public partial class TypeInfo : System.IDisposable { public void Dispose() { } }
    public partial class Value : System.IDisposable { public void Dispose() { } }
}
