// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame.Filter (outside host).
namespace Siemens.Automation.ObjectFrame.Filter
{
    public partial class AttributeReferenceExpression : global::Siemens.Automation.ObjectFrame.Filter.FilterExpression { }
    public partial class ConstantExpression : global::Siemens.Automation.ObjectFrame.Filter.FilterExpression { }
    public partial class EqualExpression : global::Siemens.Automation.ObjectFrame.Filter.FilterExpression { }
    public partial class FilterCondition { }
    public partial class FilterExpression { }
    public partial class LogicalAndExpression { }
    public partial class ObjectIdReferenceExpression : global::Siemens.Automation.ObjectFrame.Filter.FilterExpression { }
    public partial class PropertyLinkReferenceExpression { }
    public partial class TypeIterator { }
}
