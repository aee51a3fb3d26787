// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame.Private (outside host): helpers that generated code calls, and the base of generated attribute sets.
using System;
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Automation.ObjectFrame.Private
{
    public static partial class GeneratedCodeHelper
    {
        public static TypeId CreateTypeId(long bits) => new TypeId(bits);
        public static RelationId CreateRelationId(long bits) => new RelationId(bits);
        public static TypeId CreateCustomDataTypeId(long bits) => new TypeId(bits);

        public static ICoreObject CreateInstance(ICoreContext context, TypeId typeId) => CreateInstance(context, typeId, null, null);
        public static ICoreObject CreateInstance(ICoreContext context, TypeId typeId, ICoreObject parent) => CreateInstance(context, typeId, parent, null);
        public static ICoreObjectCollection CreateInstances(ICoreContext context, TypeId typeId, ICoreObject parent, int count) => CreateInstances(context, typeId, parent, count, null);

        public static ICoreObject CreateInstance(ICoreContext context, TypeId typeId, ICoreObject parent, ICreateParams createParams)
            => context.CreateInstance(context.Meta.GetObjectType(typeId), parent, createParams);

        public static ICoreObjectCollection CreateInstances(ICoreContext context, TypeId typeId, ICoreObject parent, int count, ICreateParams createParams)
        {
            var instances = new CoreObjectCollection();
            for (int i = 0; i < count; i++) instances.Add(CreateInstance(context, typeId, parent, createParams));
            return instances;
        }

        public static ICoreText CreateInstanceCoreText(ICoreContext context, TypeId typeId, ICoreObject parent, ICoreObject category, string defaultText)
        {
            var text = (ICoreText)CreateInstance(context, typeId, parent, null);
            if (category != null) text.AddLink(nameof(category), category);
            SetDefaultText(text, defaultText);
            return text;
        }

        public static ICoreText CreateInstanceCoreTextWithCategoryString(ICoreContext context, TypeId typeId, ICoreObject parent, string category, string defaultText)
        {
            var text = (ICoreText)CreateInstance(context, typeId, parent, null);
            ((CoreObject)text).SetAttributeValue(typeof(ICoreText).FullName, "Category", category);
            SetDefaultText(text, defaultText);
            return text;
        }

        public static ICoreObjectCollection CreateInstancesCoreText(ICoreContext context, TypeId typeId, ICoreObject parent, int count, ICoreObject category)
        {
            var instances = new CoreObjectCollection();
            for (int i = 0; i < count; i++) instances.Add(CreateInstanceCoreText(context, typeId, parent, category, null));
            return instances;
        }

        public static ICoreObjectCollection CreateInstancesCoreTextWithCategoryString(ICoreContext context, TypeId typeId, ICoreObject parent, int count, string category)
        {
            var instances = new CoreObjectCollection();
            for (int i = 0; i < count; i++) instances.Add(CreateInstanceCoreTextWithCategoryString(context, typeId, parent, category, null));
            return instances;
        }

        private static void SetDefaultText(ICoreText text, string defaultText)
        {
            if (defaultText != null) ((CoreObject)text).SetAttributeValue(typeof(ICoreText).FullName, "DefaultText", defaultText);
        }

        // Comparison, equality and size helpers of generated structures: each folds one member into the result so far.
        public static int CompareStrings(int previous, string left, string right) => previous != 0 ? previous : string.CompareOrdinal(left, right);
        public static bool EquateStrings(bool previous, string left, string right) => previous && string.Equals(left, right, StringComparison.Ordinal);
        public static bool EquateStructureMembers<T>(bool previous, T left, T right) => previous && EqualityComparer<T>.Default.Equals(left, right);
        public static int AlignedSize(int size) => (size + IntPtr.Size - 1) / IntPtr.Size * IntPtr.Size;
        public static int EstimateSizeOfString(string value) => value == null ? 0 : AlignedSize(3 * IntPtr.Size + 2 * (value.Length + 1));
    }

    public static partial class NormalizationHelper
    {
        public static string Normalize(string value) => value?.Normalize(System.Text.NormalizationForm.FormC);
    }

    public partial interface IAttributeSetFactory
    {
        IAttributeSet CreateAttributeSet(ICoreObject obj);
    }

    public partial interface ICopyOnModifySupport
    {
        object Clone();
        void RemoveFromMemory();
    }

    public partial interface ICopyOnModifySupport<T>
    {
        T Clone();
    }

    public partial interface IEnumerationFactory { object CreateEnumeration(int value); }
    public partial interface IStructureFactory { object CreateStructure(); }

    public partial interface IDynamicTypeInfo { IDataTypeInfo GetDataType(IMetaInfo meta); }
    public partial interface IManagedMemoryInfo { int GetEstimatedSize(); }
    public partial interface IMetaInfoSupport { IDataTypeInfo GetCustomDataType(TypeId dataTypeId); }

    // Base of the attribute sets the code generator writes: attribute values by index, kept in the owner's
    // attribute table under the set's interface name; the generated properties come in index order, so
    // index i is stored under the name of the i-th property.
    public partial class FixedAttributeSet : IAttributeSet
    {
        private readonly string m_SetName;
        private readonly System.Reflection.PropertyInfo[] m_Properties;
        private readonly Dictionary<int, object> m_Values = new Dictionary<int, object>();

        protected FixedAttributeSet(ICoreObject coreObject, AttributeSetId attributeSetId)
        {
            CoreObject = coreObject;
            AttributeSetId = attributeSetId;
            Type setInterface = Array.Find(GetType().GetInterfaces(), i => i != typeof(IAttributeSet) && typeof(IAttributeSet).IsAssignableFrom(i))
                ?? Array.Find(GetType().GetInterfaces(), i => i != typeof(IAttributeSet));
            m_SetName = setInterface?.FullName ?? GetType().FullName;
            m_Properties = GetType().GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly);
        }

        private string AttributeName(int index) => index < m_Properties.Length ? m_Properties[index].Name : "#" + index;

        public ICoreObject CoreObject { get; }
        public AttributeSetId AttributeSetId { get; }

        /// <summary>
        /// The returned scope's Dispose does nothing in this stub, so a read entered this way takes
        /// no state and releases nothing.
        /// </summary>
        protected IDisposable StateEnterForRead() => new ReadState();

        protected object ProtectedGetAttribute(int index)
        {
            // If the owner is not this stub's CoreObject, values live only in this set's own
            // dictionary. Another set for the same object does not see them.
            object value = CoreObject is CoreObject owner ? owner.GetAttributeValue(m_SetName, AttributeName(index)) : m_Values.TryGetValue(index, out var own) ? own : null;
            // an unset map attribute reads as an empty map
            return value ?? (index < m_Properties.Length && m_Properties[index].PropertyType == typeof(CoreMap) ? new CoreMap() : null);
        }

        protected bool ProtectedGetAttributeBool(int index) => ProtectedGetAttribute(index) is bool value && value;
        protected byte ProtectedGetAttributeByte(int index) => ProtectedGetAttribute(index) is object value ? Convert.ToByte(value) : (byte)0;
        protected byte ProtectedGetAttributeEnumByte(int index) => ProtectedGetAttributeByte(index);
        protected int ProtectedGetAttributeInt32(int index) => ProtectedGetAttribute(index) is object value ? Convert.ToInt32(value) : 0;
        protected long ProtectedGetAttributeInt64(int index) => ProtectedGetAttribute(index) is object value ? Convert.ToInt64(value) : 0L;
        protected double ProtectedGetAttributeDouble(int index) => ProtectedGetAttribute(index) is object value ? Convert.ToDouble(value) : 0.0;
        // An unset string attribute reads as empty, as an unset number reads as 0.
        protected string ProtectedGetAttributeString(int index) => ProtectedGetAttribute(index) as string ?? string.Empty;

        protected void ProtectedSetAttributeWithStateHandling(int index, object value, bool checkWrite, bool notify, bool undo)
        {
            // The checkWrite, notify and undo arguments are ignored in this stub. The value is
            // written straight into the owner's attribute table, or into this set's own
            // dictionary, with no write check, change notification or undo entry.
            if (CoreObject is CoreObject owner) owner.SetAttributeValue(m_SetName, AttributeName(index), value);
            else m_Values[index] = value;
        }

        private sealed class ReadState : IDisposable { public void Dispose() { } }
    }
}
