/*
 * Validates, buffers and commits attribute values of a domain object, and supplies base classes
 * for custom attribute sets, relations and attributes that delegate storage to data-access
 * objects. AttributeBuffer is used in a fixed order, as its two static helpers show: validate one
 * or several values, which also re-adjusts dependent attributes; PrepareHook for the recorded
 * hooks; CommitValues to write the buffered entries; then ExecuteHook. Each step returns the first
 * failing result, enriched with the object path or attribute display name, and a failure stops the
 * sequence. The two custom attribute set classes adapt core and micro object attribute sets,
 * fetched anew in Refresh when the underlying data object changes. DomainAttribute subclasses
 * validate through the protected SetValue helpers, which report type, length, control-character
 * and range violations as result codes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;

using Siemens.Welrator.ES.Definitions;
using Siemens.Welrator.ES.Domains;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;

using MicroFrame = Siemens.Automation.MicroFrame;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Keyed by attribute id; a buffer serves one validate-prepare-commit-execute pass for a single
    /// domain object, and its mode and check-only flag are fixed at construction.
    /// </summary>
    internal class AttributeBuffer : Dictionary<int, object>
    {
        private DomainObject m_DomainObject;
        /// <summary>
        /// Mode used for every supplied value; dependents that are only re-adjusted are validated
        /// in AttributeMode.Adjust instead.
        /// </summary>
        private readonly AttributeMode m_Mode;
        private TargetProxy m_TargetSystem;
        private Interfaces.HookCallContext m_CallContext;
        private readonly bool m_CheckOnly;
        /// <summary>
        /// Cleared before each attribute is validated and set by SetModified; if it is set once
        /// validation succeeds, that attribute gets a hook context.
        /// </summary>
        private bool m_Modified;
        /// <summary>
        /// Null until the first hook context is added; PrepareHook and ExecuteHook do nothing while
        /// it is null.
        /// </summary>
        private List<AttributeHookContext> m_HookList;

        /// <summary>
        /// Highest Area among the attributes validated outside Adjust mode; it only ever grows.
        /// </summary>
        private Targets.AccessArea m_Area;
        /// <summary>
        /// The capacity is only the initial dictionary size, e.g. 1 for a single value or the count
        /// of supplied values.
        /// </summary>
        public AttributeBuffer(DomainObject obj, AttributeMode mode, bool checkOnly, int capacity)
            : base(capacity)
        {
            m_DomainObject = obj;
            m_Mode = mode;
            m_CheckOnly = checkOnly;
        }

        #region extended attributes

        public DomainObject DomainObject { get { return m_DomainObject; } set { m_DomainObject = value; } }
        public Targets.AccessArea Area { get { return m_Area; } }
        public bool CheckOnly { get { return m_CheckOnly; } }

        /// <summary>
        /// Hooks are collected during validation only after this has set a call context; the target
        /// system is passed to each hook in PrepareHook.
        /// </summary>
        public void RecordHooks(TargetProxy targetSystem, Interfaces.HookCallContext callContext)
        {
            m_TargetSystem = targetSystem;
            m_CallContext = callContext;
        }

        public void SetModified()
        {
            m_Modified = true;
        }
        #endregion

        /// <summary>
        /// Checks the id against the implementation's attribute chain first and returns an
        /// invalid-id result if it is unknown.
        /// </summary>
        public IEsResult ValidateValue(int attributeId, Object value)
        {
            IEsResult result = null;
            DomainAttribute domainAttribute = m_DomainObject.Implementation.GetAttribute(attributeId);
            if (domainAttribute == null)
                return DomainHelper.InvalidAttributeId(m_DomainObject.DomainType, attributeId);

            ValidateValue(domainAttribute, value, m_Mode, ref result);

            // Dependents are re-adjusted transitively by walking forward along NextAttribute, so
            // only dependents that come after the changed attribute in the chain are reached.
            // Example: A has dependents B and C, and B has dependent D; the set becomes {B, C},
            // visiting B adjusts it and adds D, then C and D are adjusted, and the loop ends once
            // the set is empty.
            HashSet<int> dependentIdsToAdjust = null;
            CollectDependentAttributes(domainAttribute, ref dependentIdsToAdjust);
            for (domainAttribute = domainAttribute.NextAttribute;
                 domainAttribute != null && dependentIdsToAdjust != null && dependentIdsToAdjust.Count > 0;
                 domainAttribute = domainAttribute.NextAttribute)
            {
                if (dependentIdsToAdjust.Remove(domainAttribute.Id))
                {
                    ValidateValue(domainAttribute, null, AttributeMode.Adjust, ref result);
                    CollectDependentAttributes(domainAttribute, ref dependentIdsToAdjust);
                }
            }

            // A null result means every validation passed.
            return result ?? Common.EsResult.OK;
        }

        /// <summary>
        /// Walks the whole attribute chain in order. In Init and InitNested mode every attribute is
        /// validated, with null when no value is supplied, and no dependents are adjusted. In other
        /// modes only supplied attributes, and dependents of attributes validated earlier that have
        /// no supplied value, are validated.
        /// </summary>
        public IEsResult ValidateValues(IDictionary<int, Object> attributes)
        {
            IEsResult result = null;
            int validatedAttributeCount = 0;

            HashSet<int> dependentIdsToAdjust = null;
            bool initMode = m_Mode == AttributeMode.Init || m_Mode == AttributeMode.InitNested;

            for (DomainAttribute attribute = m_DomainObject.Implementation.FirstAttribute; attribute != null; attribute = attribute.NextAttribute)
            {
                object value = null;
                bool valueSupplied = attributes != null && attributes.TryGetValue(attribute.Id, out value);
                if (valueSupplied)
                {
                    ++validatedAttributeCount;
                }

                if (initMode)
                {
                    ValidateValue(attribute, value, m_Mode, ref result);
                }
                else
                {
                    // The && order matters: Remove runs before the check on valueSupplied, so a
                    // supplied dependent is also taken out of the set and is validated once, in
                    // the buffer's own mode.
                    bool needsAdjust = dependentIdsToAdjust != null && dependentIdsToAdjust.Remove(attribute.Id) && !valueSupplied;
                    if (valueSupplied || needsAdjust)
                    {
                        ValidateValue(attribute, value, needsAdjust ? AttributeMode.Adjust : m_Mode, ref result);
                        CollectDependentAttributes(attribute, ref dependentIdsToAdjust);
                    }
                }
            }

            // A supplied id that matched nothing in the chain leaves the count short. Example:
            // keys {1, 99} with only attribute 1 in the chain gives 1 < 2, so the keys are
            // scanned. Ids unknown to the DomainType return an invalid-id result, which replaces
            // any validation result. Ids the type knows are ignored.
            if (attributes != null && attributes.Count > validatedAttributeCount)
            {
                foreach (int invalidId in attributes.Keys)
                {
                    if (m_DomainObject.DomainType.GetAttribute(invalidId) == null)
                        return DomainHelper.InvalidAttributeId(m_DomainObject.DomainType, invalidId);
                }
            }

            return result ?? Common.EsResult.OK;
        }

        /// <summary>
        /// Writes each buffered entry through its attribute's CommitValue in the buffer's mode and
        /// stops at the first failure. Entries already written by then are not undone here.
        /// </summary>
        public IEsResult CommitValues()
        {
            foreach (KeyValuePair<int, object> kvp in this)
            {
                DomainAttribute attribute = m_DomainObject.Implementation.GetAttribute(kvp.Key);
                IEsResult result = attribute.CommitValue(new AttributeContext(this, m_Mode), kvp.Value);
                if (!Common.EsResultHelper.IsNullOrOK(result))
                    return EnrichResult(result, attribute);
            }
            return Common.EsResult.OK;
        }

        /// <summary>
        /// Gives each hook context the buffered value for its attribute, or null when the buffer
        /// has no entry for it, plus the source object and target data. The first non-OK result is
        /// returned, enriched with that attribute.
        /// </summary>
        public IEsResult PrepareHook(IDomainObject source, object targetSystemData)
        {
            if (m_HookList != null)
            {
                foreach (AttributeHookContext context in m_HookList)
                {
                    object value;
                    TryGetValue(context.AttributeId, out value);
                    context.Value = value;
                    context.Source = source;
                    context.TargetSystemData = targetSystemData;
                    IEsResult result = context.PrepareHook(m_TargetSystem, m_CallContext, m_CheckOnly);
                    if (!result.IsOK)
                        return EnrichResult(result, m_DomainObject.Implementation.GetAttribute(context.AttributeId));
                }
            }
            return Common.EsResult.OK;
        }

        /// <summary>
        /// Runs after CommitValues, so a context without a buffered value reads the value now
        /// stored on the object. With check-only set, that read is skipped.
        /// </summary>
        public IEsResult ExecuteHook()
        {
            if (m_HookList != null)
            {
                foreach (AttributeHookContext context in m_HookList)
                {
                    if (!m_CheckOnly && context.Value == null)  // only changed attribute will be validated and its value be in the AttributeBuffer
                        context.Value = m_DomainObject.GetAttribute(context.AttributeId);
                    IEsResult result = context.ExecuteHook();
                    if (!result.IsOK)
                        return EnrichResult(result, m_DomainObject.Implementation.GetAttribute(context.AttributeId));
                }

                // In a multiuser session with modification tracking, the id of every hooked
                // attribute is merged into the object's sorted list of modified elements. The list
                // is written back only if at least one id was new.
                if (!m_CheckOnly && m_DomainObject.Monitor.InMultiuserSession && m_DomainObject.Implementation.SupportsModificationTracking)
                {
                    CoreArrayInt32 modifiedElements = m_DomainObject.Implementation.ReadModifiedElements(m_DomainObject);
                    bool modified = false;
                    foreach (AttributeHookContext context in m_HookList)
                    {
                        modified |= DataHelper.AddToSortedSet(ref modifiedElements, context.AttributeId);
                    }
                    if (modified)
                        m_DomainObject.Implementation.WriteModifiedElements(m_DomainObject, modifiedElements);
                }
            }
            return Common.EsResult.OK;
        }

        /// <summary>
        /// Prepare failures return before CommitValues, so nothing is written. Hooks are recorded
        /// only for a call context other than None, and the buffer is never check-only here.
        /// </summary>
        public static IEsResult ValidateAndCommitValue(DomainObject obj, AttributeMode mode, Interfaces.HookCallContext callContext, int attributeId, Object value)
        {
            AttributeBuffer buffer = new AttributeBuffer(obj, mode, false, 1);
            if (callContext != Interfaces.HookCallContext.None)
                buffer.RecordHooks(obj.GetTargetSystem(), callContext);

            IEsResult result = buffer.ValidateValue(attributeId, value);
            if (!result.IsOK)
                return result;
            result = buffer.PrepareHook(null, null);
            if (!result.IsOK)
                return result;
            result = buffer.CommitValues();
            if (!result.IsOK)
                return result;
            return buffer.ExecuteHook();
        }

        /// <summary>
        /// Same sequence as the single-value helper, but the optional source object is passed on to
        /// the hook contexts. The attributes dictionary must not be null, because its Count sizes
        /// the buffer.
        /// </summary>
        public static IEsResult ValidateAndCommitValues(DomainObject obj, AttributeMode mode, Interfaces.HookCallContext callContext, IDictionary<int, Object> attributes, IDomainObject source = null)
        {
            AttributeBuffer buffer = new AttributeBuffer(obj, mode, false, attributes.Count);

            if (callContext != Interfaces.HookCallContext.None)
                buffer.RecordHooks(obj.GetTargetSystem(), callContext);

            IEsResult result = buffer.ValidateValues(attributes);
            if (!result.IsOK)
                return result;
            result = buffer.PrepareHook(source, null);
            if (!result.IsOK)
                return result;
            result = buffer.CommitValues();
            if (!result.IsOK)
                return result;
            return buffer.ExecuteHook();
        }

        /// <summary>
        /// The Area is raised even when an earlier failure skips validation. Once result holds a
        /// failure, no later attribute is validated, so only the first error is reported.
        /// </summary>
        private void ValidateValue(DomainAttribute attribute, Object value, AttributeMode mode, ref IEsResult result)
        {
            if (mode != AttributeMode.Adjust)
            {
                if (attribute.Area > m_Area)
                    m_Area = attribute.Area;
            }
            if (Common.EsResultHelper.IsNullOrOK(result))
            {
                try
                {
                    m_Modified = false;

                    // Each attribute validates through a context bound to this buffer and the
                    // given mode, which may differ from m_Mode for adjusted dependents.
                    result = attribute.ValidateValue(new AttributeContext(this, mode), value);
                    if (!Common.EsResultHelper.IsNullOrOK(result))
                        result = EnrichResult(result, attribute);
                    else if (m_CallContext != Interfaces.HookCallContext.None && mode != AttributeMode.Adjust && m_Modified)
                    {
                        // Adjust-mode validations never add hooks, so only attributes validated in
                        // the buffer's own mode can trigger hooks.
                        Common.Tools.AddToList(ref m_HookList, new AttributeHookContext(m_DomainObject, attribute.Id));
                    }
                }
                catch (InvalidCastException)
                {
                    result = EnrichResult(new Common.EsResult(Interfaces.ResultCode.DomainType_ValueTypeMismatch, attribute.Type.FullName), attribute);
                }
            }
        }

        /// <summary>
        /// The object path is added only in Init, InitNested or Import contexts. With a path, the
        /// result names the path plus the display name, or only the path if the result carries
        /// NoDetail. Without a path, it names the display name unless NoDetail is set, and
        /// otherwise the result is returned unchanged.
        /// </summary>
        private IEsResult EnrichResult(IEsResult result, DomainAttribute attribute)
        {
            String path = m_Mode == AttributeMode.Init || m_Mode == AttributeMode.InitNested || m_CallContext == Interfaces.HookCallContext.Import ? Common.PathHelper.GetPath(m_DomainObject) : null;
            bool hasDetailMessage = (result.Flags & Siemens.Welrator.ES.ErrorHandling.ResultFlags.NoDetail) == 0;

            if (!string.IsNullOrEmpty(path))
            {
                result = hasDetailMessage
                    ? new Common.RichResult(result, "FunctionCharts", "RichResult_NameDetailMessage",
                            path, attribute.GetDisplayName())
                    : new Common.RichResult(result, "FunctionCharts", "RichResult_NameMessage",
                            path);
            }
            else if (hasDetailMessage)
            {
                result = new Common.RichResult(result, "FunctionCharts", "RichResult_DetailMessage",
                        attribute.GetDisplayName());
            }

            return result;
        }

        /// <summary>
        /// Creates the set only when there is a dependent to add, so it stays null for attributes
        /// without dependents. A HashSet keeps ids added from several sources unique.
        /// </summary>
        private static void CollectDependentAttributes(DomainAttribute attribute, ref HashSet<int> adjustSet)
        {
            if (attribute.Dependents != null)
            {
                foreach (DomainAttribute dependent in attribute.Dependents)
                {
                    if (adjustSet == null)
                        adjustSet = new HashSet<int>();
                    adjustSet.Add(dependent.Id);
                }
            }
        }
    }

    //***********************************************************

    internal sealed class CoreCustomAttributeSet : CustomAttributeSet
    {
        /// <summary>
        /// Attribute-set type requested from the core object; together with the domain object it
        /// defines equality.
        /// </summary>
        private readonly Type m_ExpandoType;
        private IGenericAttributeSet m_Expando;

        public CoreCustomAttributeSet(DomainObject obj, int attributeSetId, Type expandoType)
            : base(obj, attributeSetId)
        {
            m_ExpandoType = expandoType;
        }

        public override bool Equals(Object obj)
        {
            CoreCustomAttributeSet another = obj as CoreCustomAttributeSet;
            return another != null && m_DomainObject.Equals(another.m_DomainObject) && m_ExpandoType == another.m_ExpandoType;
        }

        /// <summary>
        /// Combines the same two parts that Equals compares, so equal instances hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return m_DomainObject.GetHashCode() ^ m_ExpandoType.GetHashCode();
        }

        /// <summary>
        /// Re-fetches the expando set only when there is none yet or the core object has changed,
        /// and drops it when the domain object has no data.
        /// </summary>
        protected override void Refresh(bool forWrite)
        {
            ICoreObject gdoObject = (ICoreObject) m_DomainObject.GetData(forWrite);
            if (gdoObject == null)
                m_Expando = null;
            else if (m_Expando == null || gdoObject != m_Expando.CoreObject)
                m_Expando = (IGenericAttributeSet) gdoObject.GetAttributeSet(m_ExpandoType, false);
        }

        protected override int ReadCount()
        {
            return m_Expando == null ? 0 : m_Expando.AttributeCount;
        }

        /// <summary>
        /// Copies the non-generic names collection into a string array, and returns an empty array
        /// when no set is loaded.
        /// </summary>
        protected override ICollection<String> ReadNames()
        {
            if (m_Expando == null)
                return new String[0];

            ICollection names = m_Expando.Names;
            String[] namesArray = new String[names.Count];
            names.CopyTo(namesArray, 0);
            return namesArray;
        }

        protected override object ReadValue(string name)
        {
            if (m_Expando == null)
                return null;

            object value = m_Expando.GetAttribute(name);
            return ToDomainValue(value);
        }

        /// <summary>
        /// Unlike the read methods, this and ClearValues do not check for a missing set and expect
        /// Refresh to have loaded one.
        /// </summary>
        protected override void WriteValue(string name, object value)
        {
            value = ToDataValue(value);
            m_Expando.SetAttribute(name, value);
        }

        protected override void ClearValues()
        {
            m_Expando.ResetToDefaultValues();
        }

        protected override IBinaryData CreateBinaryData()
        {
            return new BinaryData(new CoreBlob());
        }

        protected override IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            if (m_Expando != null)
            {
                IGenericAttributeSetEnumerator enumerator = m_Expando.GetEnumerator();
                while (enumerator.MoveNext())
                    yield return new KeyValuePair<string, object>(enumerator.Name, ToDomainValue(enumerator.Value));
            }
        }
    }

    //***********************************************************

    internal sealed class MicroCustomAttributeSet : CustomAttributeSet
    {
        private readonly MicroFrame.MicroAttributeSetId m_MicroAttributeSetId;
        private MicroFrame.IMicroAttributeSet m_MicroAttributeSet;

        public MicroCustomAttributeSet(DomainObject obj, int attributeSetId, MicroFrame.MicroAttributeSetId microAttributeSetId)
            : base(obj, attributeSetId)
        {
            m_MicroAttributeSetId = microAttributeSetId;
        }

        public override bool Equals(Object obj)
        {
            MicroCustomAttributeSet another = obj as MicroCustomAttributeSet;
            return another != null && m_DomainObject.Equals(another.m_DomainObject) && m_MicroAttributeSetId == another.m_MicroAttributeSetId;
        }

        /// <summary>
        /// Compares with Equals rather than by reference to decide whether the cached micro
        /// attribute set still belongs to the current object.
        /// </summary>
        protected override void Refresh(bool forWrite)
        {
            MicroFrame.IMicroObject microObject = (MicroFrame.IMicroObject)m_DomainObject.GetData(forWrite);
            if (microObject == null)
                m_MicroAttributeSet = null;
            else if (m_MicroAttributeSet == null || !microObject.Equals(m_MicroAttributeSet.Object))
                m_MicroAttributeSet = microObject.GetAttributeSet(m_MicroAttributeSetId);
        }

        protected override int ReadCount()
        {
            return m_MicroAttributeSet == null ? 0 : m_MicroAttributeSet.GetCount();
        }

        protected override ICollection<String> ReadNames()
        {
            return m_MicroAttributeSet == null ? new String[0] : m_MicroAttributeSet.GetNames();
        }

        protected override object ReadValue(string name)
        {
            if (m_MicroAttributeSet == null)
                return null;

            object value = m_MicroAttributeSet.GetAttribute(name);
            return ToDomainValue(value);
        }

        protected override void WriteValue(string name, object value)
        {
            value = ToDataValue(value);
            m_MicroAttributeSet.SetAttribute(name, value);
        }

        protected override void ClearValues()
        {
            m_MicroAttributeSet.Clear();
        }

        protected override IBinaryData CreateBinaryData()
        {
            return new BinaryData(new CoreBlob());
        }

        /// <summary>
        /// Hands back the micro set's own enumerator unchanged, or an empty one when no set is
        /// loaded.
        /// </summary>
        protected override IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            if (m_MicroAttributeSet == null)
                return Enumerable.Empty<KeyValuePair<string, object>>().GetEnumerator();
            return m_MicroAttributeSet.GetEnumerator();
        }
    }

    //***********************************************************

    internal abstract class DomainRelation
    {
        /// <summary>
        /// Both fields are set only by Initialize, and the Id, Name, Kind, Cardinality and
        /// TargetTypeId properties read from m_Info.
        /// </summary>
        private DomainRelationInfo m_Info;
        private RelationDataAccess m_DataAccess;

        protected DomainRelation()
        {
        }


        #region extended properties

        public virtual Targets.AccessArea Area { get { return Targets.AccessArea.Undefined; } }

        // to be defined in a concrete subclass and a concrete derived class of RelationDataAccess
        public virtual int IsAliasOf { get { return 0; } }

        // to be defined in a concrete subclass (and its concrete derived class of RelationDataAccess):
        // the ID of the sequence relation in the parent context,
        // zero means no sequence relation in the parent context, negative number means not to care
        public virtual int SequenceId { get { return 0; } }

        /// <summary>
        /// The read methods return null when there is no data access, whereas PersistInstance,
        /// InsertLink and RemoveLinks call it directly and require one.
        /// </summary>
        public virtual DomainObject GetLinkedObject(DomainObject obj)
        {
            return m_DataAccess == null ? null : m_DataAccess.GetLinkedObject(obj);
        }

        public virtual DomainCollection GetLinkedObjects(DomainObject obj, DomainCollectionKind kind)
        {
            return m_DataAccess == null ? null : m_DataAccess.GetLinkedObjects(obj, kind);
        }

        public virtual void PersistInstance(DomainObject child, DomainImplementation childImplementation, int index, object instanceId)
        {
            m_DataAccess.PersistInstance(child, childImplementation, index, instanceId);
        }

        public virtual int InsertLink(DomainObject obj, DomainObject linkTarget, int index)
        {
            return m_DataAccess.InsertLink(obj, linkTarget, index);
        }

        public virtual void RemoveLinks(DomainObject obj)
        {
            m_DataAccess.RemoveLinks(obj);
        }

        // used only if SequenceId < 0: a specific implementation is to be defined in the concrete subclass
        public virtual int GetInsertIndex(DomainObject obj, IDomainObjectCollection collection, IDomainObject newObject)
        {
            // -1 is the base result when a subclass does not supply an insert position.
            return -1;
        }


        public virtual IEsResult CanInsert(DomainObject obj, IEnumerable<IDomainObject> preview, int count)
        {
            return Common.EsResult.OK;
        }

        /// <summary>
        /// The base returns null, meaning the relation has no storage of its own; subclasses return
        /// their specific data access.
        /// </summary>
        public virtual RelationDataAccess CreateDataAccess(IWorkingContext workingContext)
        {
            return null;
        }

        #endregion

        #region extended properties delegates

        public int Id { get { return m_Info.Id; } }

        public String Name { get { return m_Info.Name; } }

        public DomainIdKind Kind { get { return m_Info.Kind; } }

        public int Cardinality { get { return m_Info.Cardinality; } }

        public int TargetTypeId { get { return m_Info.TargetTypeId; } }

        #endregion

        public RelationDataAccess DataAccess { get { return m_DataAccess; } }

        internal void Initialize(DomainRelationInfo info, RelationDataAccess dataAccess)
        {
            m_Info = info;
            m_DataAccess = dataAccess;
        }
    }


    internal abstract class DomainAttribute
    {
        private DomainAttributeInfo m_Info;
        /// <summary>
        /// Attributes to re-adjust after this one changes; filled by AddDependent and read by
        /// AttributeBuffer.CollectDependentAttributes.
        /// </summary>
        private DomainAttribute[] m_Dependents;
        /// <summary>
        /// Links the attributes of an implementation into the chain that AttributeBuffer walks from
        /// FirstAttribute.
        /// </summary>
        private DomainAttribute m_NextAttribute;
        private AttributeDataAccess m_DataAccess;

        protected DomainAttribute()
        {
        }


        #region extended properties

        public virtual Targets.AccessArea Area { get { return Targets.AccessArea.Undefined; } }

        /// <summary>
        /// For value types this is a fresh default instance, e.g. 0 for int or false for bool; for
        /// reference types it is null.
        /// </summary>
        public virtual object DefaultValue
        {
            get
            {
                return Type.IsValueType ? Activator.CreateInstance(Type) : null;
            }
        }

        public virtual int[] DependsOn() { return null; }

        /// <summary>
        /// Falls back to DefaultValue when there is no data access or the stored value is null.
        /// </summary>
        public virtual Object GetValue(DomainObject obj)
        {
            Object value = m_DataAccess == null ? null : m_DataAccess.ReadValue(obj);
            return value ?? DefaultValue;
        }

        /// <summary>
        /// A null return counts as success for the callers, which test with IsNullOrOK. The base
        /// only checks the read-only rule and does not call SetValue.
        /// </summary>
        public virtual IEsResult ValidateValue(AttributeContext context, Object value)
        {
            if (context.ViolatesReadOnly(value))
                return Common.EsResult.ElementIsReadOnly;
            return null;
        }

        /// <summary>
        /// Without a data access the attribute cannot be written and reports read-only. A null
        /// value is stored as DefaultValue.
        /// </summary>
        public virtual IEsResult CommitValue(AttributeContext context, Object value)
        {
            if (m_DataAccess == null)
                return Common.EsResult.ElementIsReadOnly;
            m_DataAccess.WriteValue(context.Object, value ?? DefaultValue);
            return null;
        }

        /// <summary>
        /// Example for an int attribute: a stored 5 gives IndividualValue with 5, while a stored 0
        /// or null gives DefaultValue with 0. Without a data access the quality is None.
        /// </summary>
        public virtual Logic.DataExchange.AttributeExportInfo GetExportInfo(DomainObject obj)
        {
            if (m_DataAccess == null)
                return new Logic.DataExchange.AttributeExportInfo(Logic.DataExchange.AttributeExportQuality.None, null);

            Object value = m_DataAccess.ReadValue(obj);
            Object defaultValue = DefaultValue;

            if (value != null && !value.Equals(defaultValue))
                return new Logic.DataExchange.AttributeExportInfo(Logic.DataExchange.AttributeExportQuality.IndividualValue, value);
            return new Logic.DataExchange.AttributeExportInfo(Logic.DataExchange.AttributeExportQuality.DefaultValue, defaultValue);
        }

        // only required if the implementation of Equals does not consider DomainObject
        // (see, e.g., DomainString attributes storing their data in different data access kinds),
        // not required if DomainObject is dereferenced during Equals
        public virtual bool ValuesEqual(Object value1, Object value2)
        {
            return Object.Equals(value1, value2);
        }

        public virtual AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
        {
            return null;
        }

        #endregion

        #region extended properties delegates

        public int Id { get { return m_Info.Id; } }

        public String Name { get { return m_Info.Name; } }

        public Type Type { get { return m_Info.Type; } }

        public DomainAttribute[] Dependents { get { return m_Dependents; } }

        public DomainAttribute NextAttribute { get { return m_NextAttribute; } set { m_NextAttribute = value; } }

        #endregion

        public AttributeDataAccess DataAccess { get { return m_DataAccess; } }

        /// <summary>
        /// Uses the localized text looked up by the attribute name when ForceValidation accepts it,
        /// and otherwise falls back to the plain name.
        /// </summary>
        public MultiLanguageString GetDisplayName()
        {
            MultiLanguageString value = new MultiLanguageString(Name, typeof(DomainAttribute));
            return value.ForceValidation() ? value : (MultiLanguageString)Name;
        }

        internal void Initialize(DomainAttributeInfo info, AttributeDataAccess dataAccess)
        {
            m_Info = info;
            m_DataAccess = dataAccess;
        }

        /// <summary>
        /// Duplicates are detected by reference, so adding the same dependent twice leaves one
        /// entry.
        /// </summary>
        internal void AddDependent(DomainAttribute dependent)
        {
            if (m_Dependents != null)
            {
                foreach (DomainAttribute d in m_Dependents)
                {
                    if (d == dependent)
                        return;
                }
            }
            Common.Tools.AddToArray(ref m_Dependents, dependent);
        }

        protected IEsResult SetValue(AttributeContext context, Object value)
        {
            context.SetValue(Id, value);
            return null;
        }

        /// <summary>
        /// Null is accepted as "no value"; any other value must be a T.
        /// </summary>
        protected IEsResult SetValue<T>(AttributeContext context, Object value)
        {
            if (value != null && !(value is T))
                return new Common.EsResult(Interfaces.ResultCode.DomainType_ValueTypeMismatch, typeof(T).FullName);
            context.SetValue(Id, value);
            return null;
        }

        /// <summary>
        /// Example with maxLength 10: an 11-character string gives ValueTooLong. Null skips all
        /// checks and is stored as is.
        /// </summary>
        protected IEsResult SetStringValue(AttributeContext context, Object value, int maxLength)
        {
            if (value != null)
            {
                String str = value as String;
                if (str == null)
                    return new Common.EsResult(Interfaces.ResultCode.DomainType_ValueTypeMismatch, typeof(String).FullName);
                if (str.Length > maxLength)
                    return new Common.EsResult(Interfaces.ResultCode.ElementAttribute_ValueTooLong, maxLength);
                if (DomainHelper.ContainsControlChars(str, false))
                    return new Common.EsResult(Interfaces.ResultCode.ElementAttribute_ValueContainsControlCharacters);
            }
            context.SetValue(Id, value);
            return null;
        }

        /// <summary>
        /// Bounds are inclusive. Example with min 1 and max 10: 0 fails because 1.CompareTo(0) &gt;
        /// 0, and 11 fails because 10.CompareTo(11) &lt; 0. An ArgumentException from CompareTo,
        /// such as an int compared with a string, is reported as a type mismatch.
        /// </summary>
        protected IEsResult SetValueInRange<T>(AttributeContext context, Object value, T min, T max) where T : IComparable
        {
            try
            {
                if (value != null)
                {
                    if (min.CompareTo(value) > 0 || max.CompareTo(value) < 0)
                        return new Common.EsResult(Interfaces.ResultCode.ElementAttribute_ValueMustBeInRange, min, max);
                }
                context.SetValue(Id, value);
                return null;
            }
            catch (ArgumentException)
            {
                return new Common.EsResult(Interfaces.ResultCode.DomainType_ValueTypeMismatch, typeof(T).FullName);
            }
        }

        /// <summary>
        /// Rejects the value as read-only in Set mode, while Init and other modes go through the
        /// same range check.
        /// </summary>
        protected IEsResult InitValueInRange<T>(AttributeContext context, Object value, T min, T max) where T : IComparable
        {
            if (context.Mode == AttributeMode.Set)
                return Common.EsResult.ElementIsReadOnly;
            return SetValueInRange(context, value, min, max);
        }
    }


    internal abstract class DomainBoolAttribute : DomainAttribute
    {
        protected DomainBoolAttribute()
        {
        }

        /// <summary>
        /// Accepts only a bool or null.
        /// </summary>
        public override IEsResult ValidateValue(AttributeContext context, Object value)
        {
            return SetValue<bool>(context, value);
        }
    }
}
