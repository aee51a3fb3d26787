// Stand-in for the engineering platform's name service (Siemens.Automation.ObjectFrame.NameService, outside host): a
// name attribute's values are unique among the objects of one type below a scope (an object's scope is its parent),
// compared with or without case; a value handed out by GetUniqueValue stays reserved until it is released. A value in
// use gets the next free number at its end ("Chart_1" -> "Chart_2", "CFC" -> "CFC_1").
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Automation.ObjectFrame.NameService
{
    public partial class NameService : ServiceDlc, INameService
    {
        private readonly HashSet<Tuple<ICoreObject, string, string>> m_Reserved = new HashSet<Tuple<ICoreObject, string, string>>();

        public NameServiceResult IsUniqueValue(ICoreObject coreObject, IAttributeInfo attribute, object value, bool ignoreCase)
            => Result(IsFree(coreObject.GetParent(), coreObject.GetObjectType(), attribute, value, ignoreCase, coreObject), value);

        public object IsUniqueValue(ICoreContext context, ICoreObject scope, IObjectTypeInfo type, IAttributeInfo attribute, object value, bool ignoreCase,
            object reserved1, object reserved2, TRefBehaviour behaviour)
            => Result(IsFree(scope, type, attribute, value, ignoreCase, null), value);

        public NameServiceResult GetUniqueValue(ICoreContext context, ICoreObject scope, IObjectTypeInfo type, IAttributeInfo attribute, object suggestedValue,
            object reserved1, object reserved2)
        {
            string value = Unique(scope, type, attribute, suggestedValue as string, true, null);
            if (value != null) m_Reserved.Add(Tuple.Create(scope, type.FullName, value.ToUpperInvariant()));
            return Result(value != null, value);
        }

        public NameServiceResult SetUniqueValue(ICoreObject coreObject, IAttributeInfo attribute, object value, bool ignoreCase)
        {
            var attributes = (IGenericAttributeSet)coreObject.GetAttributeSet(attribute.AttributeSet, GenericInterfaceMode.Write);
            string unique = Unique(coreObject.GetParent(), coreObject.GetObjectType(), attribute, (value ?? attributes.GetAttribute(attribute.Name)) as string, ignoreCase, coreObject);
            if (unique != null) attributes.SetAttribute(attribute.Name, unique);
            return Result(unique != null, unique);
        }

        public void ReleaseValue(ICoreContext context, ICoreObject scope, IObjectTypeInfo type, IAttributeInfo attribute, object value, object reserved1, object reserved2)
            => m_Reserved.Remove(Tuple.Create(scope, type.FullName, (value as string ?? string.Empty).ToUpperInvariant()));

        public ICoreObject[] Lookup(ICoreContext context, ICoreObject scope, IAttributeInfo attribute, object value, IObjectTypeInfo[] types)
            => Objects(scope, types).Where(o => Equals(Value(o, attribute), value)).ToArray();

        private static NameServiceResult Result(bool ok, object value) => new NameServiceResult(ok ? NameServiceReturn.Ok : NameServiceReturn.NotUnique, value);

        private static IEnumerable<ICoreObject> Objects(ICoreObject scope, IObjectTypeInfo[] types)
            => scope == null ? Enumerable.Empty<ICoreObject>()
                : ((CoreContext)scope.Context).LiveObjects.Where(o => o != scope && o.IsAggregated(scope, null) && types.Any(t => t != null && o.IsTypeOf(t)));

        private static object Value(ICoreObject coreObject, IAttributeInfo attribute)
            => ((IGenericAttributeSet)coreObject.GetAttributeSet(attribute.AttributeSet, GenericInterfaceMode.AttributeSet)).GetAttribute(attribute.Name);

        private bool IsFree(ICoreObject scope, IObjectTypeInfo type, IAttributeInfo attribute, object value, bool ignoreCase, ICoreObject self)
        {
            StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            return value is string name && name.Length > 0
                && !Objects(scope, new[] { type }).Any(o => o != self && string.Equals(Value(o, attribute) as string, name, comparison))
                && !m_Reserved.Contains(Tuple.Create(scope, type.FullName, name.ToUpperInvariant()));
        }

        private string Unique(ICoreObject scope, IObjectTypeInfo type, IAttributeInfo attribute, string value, bool ignoreCase, ICoreObject self)
        {
            if (string.IsNullOrEmpty(value) || IsFree(scope, type, attribute, value, ignoreCase, self)) return string.IsNullOrEmpty(value) ? null : value;
            string stem = value.TrimEnd("0123456789".ToCharArray());
            int.TryParse(value.Substring(stem.Length), out int number);
            if (stem.Length == value.Length) stem += "_";
            while (!IsFree(scope, type, attribute, stem + ++number, ignoreCase, self)) { }
            return stem + number;
        }
    }
}
