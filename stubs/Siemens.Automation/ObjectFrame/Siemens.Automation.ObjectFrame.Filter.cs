// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame.Filter (outside host).
namespace Siemens.Automation.ObjectFrame.Filter
{
    public partial class AttributeReferenceExpression { }
    public partial class ConstantExpression { }
    public partial class EqualExpression { }
    public partial class FilterCondition { }
    public partial class FilterExpression { }
    public partial class LogicalAndExpression { }
    public partial class ObjectIdReferenceExpression { }
    public partial class PropertyLinkReferenceExpression { }
    public partial class TypeIterator { }
}
