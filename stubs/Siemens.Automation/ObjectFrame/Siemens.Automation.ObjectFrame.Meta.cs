// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame.Meta (outside host).
namespace Siemens.Automation.ObjectFrame.Meta
{
    public enum Action { Copy, Cut, ExplicitCopy, Flatten, Merge, MergeCopy, Move, Undo }
    public enum AttributeSetId { COMMON, ID_ADDRESS, ID_DEFAULT_INTERVAL, ID_EVENT_DATA, ID_FORMATTABLE_ROW, ID_IMMEDIATEMODIFY, ID_MODIFY, ID_ROW_ACTION_TYPE, ID_ROW_STATE, ID_SLIDER_RANGE, ID_TIME_FORMAT, ID_TRIGGERDATA }
    public partial interface IAttributeSetInfo { }
    public partial interface ICoreFolderMeta { }
    public partial interface IDataTypeInfo { }
    public partial interface IMetaInfo { }
    public partial interface IObjectTypeInfo { }
    public partial interface IRelationInfo { }
    public partial struct RelationId { }
    public partial struct TypeId { }
}
