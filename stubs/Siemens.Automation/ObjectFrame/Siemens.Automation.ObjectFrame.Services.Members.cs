// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame events, business logic, name service, filter and data interfaces (outside host).
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Automation.ObjectFrame.Events
{
    public partial class CoreObjectCollectionChangedEventArgs
    {
        public CoreObjectCollectionChangedEventArgs(IList<global::Siemens.Automation.ObjectFrame.CoreObjectCollectionEventArgs> hints) { Hints = hints; }
        public IList<global::Siemens.Automation.ObjectFrame.CoreObjectCollectionEventArgs> Hints { get; }
        public bool HasHints => Hints != null && Hints.Count > 0;
    }

    public partial class CoreObjectEventArgs
    {
        public CoreObjectEventArgs(ICoreObject obj) { Object = obj; }
        public ICoreObject Object { get; }
    }

    public partial interface ICoreObjectCollectionEvents
    {
        event CollectionChangedEventHandler CollectionChangedEvent;
    }
}

namespace Siemens.Automation.ObjectFrame.BusinessLogic
{
    public partial interface IBusinessLogicConnector
    {
        IBusinessLogicObject GetBusinessLogic();
        object GetBusinessLogic(int cookie);
        object GetBusinessLogic(string id);
        void SetBusinessLogic(int cookie, object businessLogic);
        void SetBusinessLogic(string id, object businessLogic);
    }

    public partial interface IBusinessLogicObject
    {
        ICoreObject CoreObject { get; set; }
    }

    public partial interface IBusinessLogicObjectFactory
    {
        IBusinessLogicObject CreateBusinessLogicObject(ICoreObject coreObject, int serviceCookie);
    }
}

namespace Siemens.Automation.ObjectFrame.NameService
{
    public enum NameServiceReturn { Ok, NotUnique, Invalid }
    public enum TRefBehaviour { OnlyOne, All }

    public partial class NameServiceResult
    {
        public NameServiceResult(NameServiceReturn result, object value)
        {
            Return = result;
            Value = value;
        }

        public NameServiceReturn Return { get; }
        public object Value { get; }
    }

    public partial interface INameService
    {
        NameServiceResult IsUniqueValue(ICoreObject coreObject, IAttributeInfo attribute, object value, bool ignoreCase);
        object IsUniqueValue(ICoreContext context, ICoreObject scope, IObjectTypeInfo type, IAttributeInfo attribute, object value, bool ignoreCase, object reserved1, object reserved2, TRefBehaviour behaviour);
        NameServiceResult GetUniqueValue(ICoreContext context, ICoreObject scope, IObjectTypeInfo type, IAttributeInfo attribute, object suggestedValue, object reserved1, object reserved2);
        NameServiceResult SetUniqueValue(ICoreObject coreObject, IAttributeInfo attribute, object value, bool ignoreCase);
        void ReleaseValue(ICoreContext context, ICoreObject scope, IObjectTypeInfo type, IAttributeInfo attribute, object value, object reserved1, object reserved2);
        ICoreObject[] Lookup(ICoreContext context, ICoreObject scope, IAttributeInfo attribute, object value, IObjectTypeInfo[] types);
    }
}

namespace Siemens.Automation.ObjectFrame.Data
{
    public partial interface IStructureData
    {
        int ElementCount { get; }
        void GetData(object[] data);
        void SetData(object[] data);
    }
}

namespace Siemens.Automation.ObjectFrame.Filter
{
    // Filter expressions of core queries; each gives its value for one object.
    public partial class FilterExpression
    {
        /// <summary>
        /// A base expression gives null, and FilterCondition.IsTrue needs exactly true. An
        /// expression that does not override Evaluate therefore never matches.
        /// </summary>
        public virtual object Evaluate(ICoreObject coreObject) => null;
    }

    public partial class ConstantExpression
    {
        private readonly object m_Value;
        public ConstantExpression(object value) { m_Value = value; }
        public override object Evaluate(ICoreObject coreObject) => m_Value;
    }

    public partial class AttributeReferenceExpression
    {
        private readonly string m_AttributeSet;
        private readonly string m_Attribute;

        /// <summary>
        /// The iterator is ignored in this stub. The expression reads the attribute of whatever
        /// object it is evaluated on.
        /// </summary>
        public AttributeReferenceExpression(IAttributeInfo attribute, TypeIterator iterator)
        {
            m_AttributeSet = attribute.AttributeSet.FullName;
            m_Attribute = attribute.Name;
        }

        /// <summary>
        /// The context and iterator are ignored in this stub.
        /// </summary>
        public AttributeReferenceExpression(ICoreContext context, Type attributeSet, string attribute, TypeIterator iterator)
        {
            m_AttributeSet = attributeSet.FullName;
            m_Attribute = attribute;
        }

        public override object Evaluate(ICoreObject coreObject) => (coreObject as CoreObject)?.GetAttributeValue(m_AttributeSet, m_Attribute);
    }

    public partial class PropertyLinkReferenceExpression : FilterExpression
    {
        private readonly string m_Property;
        public PropertyLinkReferenceExpression(IAttributeInfo attribute, TypeIterator iterator) { m_Property = attribute.Name; }
        public override object Evaluate(ICoreObject coreObject) => m_Property == "Parent" ? coreObject.GetParent() : coreObject.GetLinkedObject(m_Property);
    }

    public partial class ObjectIdReferenceExpression
    {
        public ObjectIdReferenceExpression(TypeIterator iterator) { }
        public override object Evaluate(ICoreObject coreObject) => coreObject.Id;
    }

    public partial class EqualExpression
    {
        private readonly FilterExpression m_Left;
        private readonly FilterExpression m_Right;
        public EqualExpression(FilterExpression left, FilterExpression right) { m_Left = left; m_Right = right; }
        public override object Evaluate(ICoreObject coreObject) => Equals(m_Left.Evaluate(coreObject), m_Right.Evaluate(coreObject));
    }

    public partial class LogicalAndExpression : FilterExpression
    {
        private readonly FilterExpression m_Left;
        private readonly FilterExpression m_Right;
        public LogicalAndExpression(FilterExpression left, FilterExpression right) { m_Left = left; m_Right = right; }
        public override object Evaluate(ICoreObject coreObject) => m_Left.Evaluate(coreObject) is true && m_Right.Evaluate(coreObject) is true;
    }

    // Functions of filter expressions; HASLINKS(object, relation) tells whether the object has links in the relation.
    public partial class FunctionExpression : FilterExpression
    {
        private readonly string m_Name;
        private readonly FilterExpression[] m_Arguments;

        private FunctionExpression(string name, FilterExpression[] arguments)
        {
            m_Name = name;
            m_Arguments = arguments;
        }

        public static FunctionExpression Create(string name, FilterExpression[] arguments)
        {
            // Only HASLINKS is accepted in this stub; any other function name throws
            // ArgumentException at creation.
            if (name != "HASLINKS") throw new ArgumentException("Unknown filter function " + name, nameof(name));
            return new FunctionExpression(name, arguments);
        }

        public override object Evaluate(ICoreObject coreObject)
            => m_Arguments[0].Evaluate(coreObject) is ICoreObject target && m_Arguments[1].Evaluate(coreObject) is RelationId relation
               && target.GetLinkedObjects(relation).Count > 0;
    }

    public partial class FilterCondition
    {
        private readonly FilterExpression m_Expression;
        /// <summary>
        /// The context and persistence are ignored in this stub. The condition is evaluated in
        /// memory, one object at a time.
        /// </summary>
        public FilterCondition(ICoreContext context, FilterExpression expression) { m_Expression = expression; }
        public FilterCondition(ICorePersistence persistence, FilterExpression expression) { m_Expression = expression; }
        public bool IsTrue(ICoreObject coreObject) => m_Expression.Evaluate(coreObject) is true;
    }

    // The object types a query iterates over.
    public partial class TypeIterator
    {
        private readonly IObjectTypeInfo[] m_Types;
        private readonly bool m_IncludeDerived;

        public TypeIterator(IObjectTypeInfo type) : this(type, true, false) { }
        /// <summary>
        /// includeDeleted is dropped in this stub, so deleted objects are not treated differently.
        /// </summary>
        public TypeIterator(IObjectTypeInfo type, bool includeDerived, bool includeDeleted) : this(new[] { type }, includeDerived) { }

        protected TypeIterator(IObjectTypeInfo[] types, bool includeDerived)
        {
            m_Types = types;
            m_IncludeDerived = includeDerived;
        }

        public bool Includes(ICoreObject coreObject)
            => m_Types.Any(t => m_IncludeDerived ? coreObject.IsTypeOf(t) : coreObject.GetObjectType().Id == t.Id);
    }
}

namespace Siemens.Automation.ObjectFrame
{
    public partial class DescendantIterator : global::Siemens.Automation.ObjectFrame.Filter.TypeIterator
    {
        public DescendantIterator(IObjectTypeInfo[] types, ICoreContext context) : base(types, true) { }
    }

    public partial class ObjectReferenceExpression : global::Siemens.Automation.ObjectFrame.Filter.FilterExpression
    {
        public ObjectReferenceExpression(global::Siemens.Automation.ObjectFrame.Filter.TypeIterator iterator) { }
        public override object Evaluate(ICoreObject coreObject) => coreObject;
    }

    public partial class NotExpression : global::Siemens.Automation.ObjectFrame.Filter.FilterExpression
    {
        private readonly global::Siemens.Automation.ObjectFrame.Filter.FilterExpression m_Operand;
        public NotExpression(global::Siemens.Automation.ObjectFrame.Filter.FilterExpression operand) { m_Operand = operand; }
        public override object Evaluate(ICoreObject coreObject) => !(m_Operand.Evaluate(coreObject) is true);
    }
}
