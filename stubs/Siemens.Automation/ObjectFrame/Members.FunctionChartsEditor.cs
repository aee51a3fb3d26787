// Stand-in for the engineering platform's name service (Siemens.Automation.ObjectFrame.NameService, outside host): the DLC
// "Siemens.Automation.ObjectFrame.NameService" keeps an attribute's values (names) unique among the objects of a type in a
// scope, the scope object's subtree (an object's own scope is its parent); a value in use gets the next free "_<n>" suffix.
// Nothing is reserved, so ReleaseValue has nothing to do. A core object's properties (its IPropertyContainer service, where
// no business logic gives one) are its attributes, named "<attribute set>.<attribute>".
// A core object's links in one relation, asked for with a type filter, are a collection that follows the relation.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Automation.ObjectFrame.NameService
{
    public class NameServiceDlc : IDlc, INameService
    {
        public IWorkingContext WorkingContext { get; private set; }
        public string ClassName => GetType().FullName;
        public PreDetachResults CanUnload => PreDetachResults.ResultOk;
        public bool Attach(IWorkingContext workingContext) { WorkingContext = workingContext; return true; }
        public void PostAttach() { }
        public void PreDetach() { }
        public void Detach() { WorkingContext = null; }
        public IDlc Clone(IWorkingContext workingContext) => new NameServiceDlc();

        public NameServiceResult IsUniqueValue(ICoreObject coreObject, IAttributeInfo attribute, object value, bool ignoreCase)
            => Result(value, !Taken(coreObject.Context, coreObject.GetParent(), coreObject.GetObjectType(), attribute, value, ignoreCase, coreObject));

        public object IsUniqueValue(ICoreContext context, ICoreObject scope, IObjectTypeInfo type, IAttributeInfo attribute, object value, bool ignoreCase, object reserved1, object reserved2, TRefBehaviour behaviour)
            => Result(value, !Taken(context, scope, type, attribute, value, ignoreCase, null));

        public NameServiceResult GetUniqueValue(ICoreContext context, ICoreObject scope, IObjectTypeInfo type, IAttributeInfo attribute, object suggestedValue, object reserved1, object reserved2)
            => Result(Unique(context, scope, type, attribute, suggestedValue, true, null), suggestedValue != null);

        public NameServiceResult SetUniqueValue(ICoreObject coreObject, IAttributeInfo attribute, object value, bool ignoreCase)
        {
            var obj = (CoreObject)coreObject;
            object unique = Unique(coreObject.Context, coreObject.GetParent(), coreObject.GetObjectType(), attribute,
                value ?? obj.GetAttributeValue(attribute.AttributeSet.FullName, attribute.Name), ignoreCase, coreObject);
            if (unique != null) obj.SetAttributeValue(attribute.AttributeSet.FullName, attribute.Name, unique);
            return Result(unique, unique != null);
        }

        public void ReleaseValue(ICoreContext context, ICoreObject scope, IObjectTypeInfo type, IAttributeInfo attribute, object value, object reserved1, object reserved2) { }

        public ICoreObject[] Lookup(ICoreContext context, ICoreObject scope, IAttributeInfo attribute, object value, IObjectTypeInfo[] types)
            => InScope(context, scope).Where(o => types == null || types.Any(o.IsTypeOf))
                .Where(o => Same(o.GetAttributeValue(attribute.AttributeSet.FullName, attribute.Name), value, false)).ToArray<ICoreObject>();

        private static NameServiceResult Result(object value, bool ok) => new NameServiceResult(ok ? NameServiceReturn.Ok : value == null ? NameServiceReturn.Invalid : NameServiceReturn.NotUnique, value);

        private static System.Collections.Generic.IEnumerable<CoreObject> InScope(ICoreContext context, ICoreObject scope)
            => ((CoreContext)context).LiveObjects.Where(o => scope == null || (!Equals(o, scope) && o.IsAggregated(scope, null)));

        private static bool Same(object a, object b, bool ignoreCase)
            => a is string s && b is string t ? string.Equals(s.Trim(), t.Trim(), ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal) : Equals(a, b);

        private static bool Taken(ICoreContext context, ICoreObject scope, IObjectTypeInfo type, IAttributeInfo attribute, object value, bool ignoreCase, ICoreObject self)
            => value == null || InScope(context, scope).Any(o => !Equals(o, self) && (type == null || o.IsTypeOf(type))
                && Same(o.GetAttributeValue(attribute.AttributeSet.FullName, attribute.Name), value, ignoreCase));

        // "Chart" stays "Chart" while it is free, else becomes "Chart_1", "Chart_2", ...; "Chart_1" goes on with "Chart_2".
        private static object Unique(ICoreContext context, ICoreObject scope, IObjectTypeInfo type, IAttributeInfo attribute, object value, bool ignoreCase, ICoreObject self)
        {
            if (!(value is string name) || !Taken(context, scope, type, attribute, value, ignoreCase, self)) return value;
            Match match = Regex.Match(name, @"^(.*)_(\d+)$");
            string stem = match.Success ? match.Groups[1].Value : name;
            for (long n = match.Success ? long.Parse(match.Groups[2].Value) + 1 : 1; ; n++)
            {
                string candidate = stem + "_" + n;
                if (!Taken(context, scope, type, attribute, candidate, ignoreCase, self)) return candidate;
            }
        }
    }
}

namespace Siemens.Automation.ObjectFrame
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using Siemens.Automation.Basics.DataBinding;

    public partial class CoreObject
    {
        internal IPropertyContainer AttributeProperties => new AttributePropertyContainer(this);

        // The collections handed out for a relation with a type filter follow it (044's dynamic collections, the chart
        // editor's, are built on them): a link added or removed changes them and they tell their listeners.
        private readonly List<KeyValuePair<object, WeakReference<CoreObjectCollection>>> m_Following = new List<KeyValuePair<object, WeakReference<CoreObjectCollection>>>();

        private CoreObjectCollection Following(object relation, Func<ICoreObject, bool> match)
        {
            var collection = new CoreObjectCollection(() => Linked(relation).Where(match));
            m_Following.Add(new KeyValuePair<object, WeakReference<CoreObjectCollection>>(RelationKey(m_Context, relation), new WeakReference<CoreObjectCollection>(collection)));
            return collection;
        }

        private void Follow(object relation)
        {
            object key = RelationKey(m_Context, relation);
            m_Following.RemoveAll(f => !f.Value.TryGetTarget(out CoreObjectCollection c) || !c.Follows);
            foreach (var f in m_Following.Where(f => Equals(f.Key, key)).ToList())
            {
                if (f.Value.TryGetTarget(out CoreObjectCollection collection)) collection.Refresh();
            }
        }

        private sealed class AttributePropertyContainer : IPropertyContainer
        {
            private readonly CoreObject m_Owner;
            public AttributePropertyContainer(CoreObject owner) { m_Owner = owner; }
            public event EventHandler ObjectChanged { add { } remove { } }
            public IList<string> Properties => m_Owner.m_Attributes.SelectMany(set => set.Value.Keys.Select(name => set.Key + "." + name)).ToList();
            public IPropertyAdapter this[string name]
            {
                get
                {
                    int dot = name.LastIndexOf('.');
                    return dot < 0 ? null : new AttributePropertyAdapter(m_Owner, name.Substring(0, dot), name.Substring(dot + 1));
                }
            }
        }

        private sealed class AttributePropertyAdapter : IPropertyAdapter
        {
            private readonly CoreObject m_Owner;
            private readonly string m_Set, m_Name;
            public AttributePropertyAdapter(CoreObject owner, string set, string name) { m_Owner = owner; m_Set = set; m_Name = name; }
            public bool Browsable => true;
            public bool Enable => true;
            public bool ReadOnly => m_Owner.IsReadOnly;
            public string PropertyName => m_Set + "." + m_Name;
            public object PropertyOwner => m_Owner;
            public Type PropertyType => PropertyValue?.GetType() ?? typeof(object);
            public object PropertyValue { get => m_Owner.GetAttributeValue(m_Set, m_Name) ?? Default(); set => SetValueWithoutCommand(value); }
            // An attribute never set reads as its type's default (as its attribute set reads it).
            private object Default()
            {
                Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(m_Set)).FirstOrDefault(t => t != null)?.GetProperty(m_Name)?.PropertyType;
                return type != null && type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            public TypeConverter TypeConverter => null;
            public object TypeEditor => null;
            public void SetValueWithoutCommand(object value) { m_Owner.SetAttributeValue(m_Set, m_Name, value); PropertyChanged?.Invoke(this, new PropertyAdapterUpdateEventArgs(true, false)); }
            public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged;
            public object GetService(Type serviceType) => null;
        }
    }

    public partial class CoreObjectCollection
    {
        private Func<IEnumerable<ICoreObject>> m_Source;

        internal CoreObjectCollection(Func<IEnumerable<ICoreObject>> source) : this(source()) { m_Source = source; }

        internal bool Follows => m_Source != null;

        // Reads the relation again (a new list: enumerations under way go on over the old one) and tells what changed.
        internal void Refresh()
        {
            List<ICoreObject> old = m_Items;
            m_Items = new List<ICoreObject>(m_Source());
            var hints = old.Where(o => !m_Items.Contains(o)).Select(o => new CoreObjectCollectionEventArgs(CollectionEventReason.Removed, o, old.IndexOf(o), -1))
                .Concat(m_Items.Where(o => !old.Contains(o)).Select(o => new CoreObjectCollectionEventArgs(CollectionEventReason.Added, o, -1, m_Items.IndexOf(o)))).ToList();
            if (hints.Count > 0) CollectionChangedEvent?.Invoke(this, new Events.CoreObjectCollectionChangedEventArgs(hints));
        }
    }
}
