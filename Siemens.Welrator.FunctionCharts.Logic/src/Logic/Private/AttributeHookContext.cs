/*
 * Carries the data of one attribute change (the object or a type id, the attribute id, and
 * optionally a custom attribute name) to target-module hooks. PrepareHook passes the context to a
 * module's OnChangeAttribute. ExecuteHook runs the given delegate, or the target system's own
 * OnChangeAttribute in check or process mode. Value, Source and TargetSystemData are filled in by
 * internal callers. AdjustAttribute lets a hook write another attribute of the same object.
 */
using System;
using Siemens.Automation.Basics.Basics.Common;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Targets;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Implementation of the OnChangeAttribute hook context
    /// </summary>
    internal sealed class AttributeHookContext : HookDispatcher<IAttributeHookContext>, IAttributeHookContext, IHookOnlineAccess
    {
        private readonly DomainObject m_Object;
        /// <summary>
        /// Not readonly because TypeId fills it on first read; zero means the id is not known yet.
        /// </summary>
        private int m_TypeId;

        public AttributeHookContext(DomainObject obj, int attributeId)
        {
            m_Object = obj;
            AttributeId = attributeId;
        }

        public AttributeHookContext(DomainObject obj, int attributeId, string customAttributeName)
        {
            m_Object = obj;
            AttributeId = attributeId;
            CustomAttributeName = customAttributeName;
        }

        /// <summary>
        /// Without an object, Object is null and AdjustAttribute returns OperationNotSupported.
        /// </summary>
        public AttributeHookContext(int typeId, int attributeId)
        {
            m_TypeId = typeId;
            AttributeId = attributeId;
        }
        
        protected override IEsResult PrepareHook(TargetModule module)
        {
            return module.OnChangeAttribute(this);
        }

        protected override IEsResult ExecuteHook(Func<IAttributeHookContext, IEsResult>hookExecution)
        {
            return hookExecution == null
                ? TargetSystem.OnChangeAttribute(CheckOnly ? HookMode.Check : HookMode.Process, this)
                : hookExecution(this);
        }

        public IDomainObject Object { get { return m_Object; } }

        public int TypeId
        {
            get
            {
                // The object's domain type id is read only while no nonzero typeId was given, then
                // cached.
                if (m_TypeId == 0) m_TypeId = m_Object.DomainType.Id;
                return m_TypeId;
            }
        }

        public int AttributeId { get; }

        public string CustomAttributeName { get; }

        public object Value { get; internal set; }

        public IDomainObject Source { get; internal set; }

        public object TargetSystemData { get; internal set; }

        public IEsResult AdjustAttribute(int attributeId, object value)
        {
            if (m_Object == null)
            {
                return EsResult.OperationNotSupported;
            }

            using (var _ = TargetSystem.Monitor.EnterWriteContext(OperationConstraints.None, args: (m_Object, attributeId, value)))
            { 
                var result = AttributeBuffer.ValidateAndCommitValue(
                    m_Object, AttributeMode.Set, HookCallContext.Offline, attributeId, value);
                // Validation and commit run inside a write context, and CommitOrAbort uses the
                // validation result to complete or abort that context.
                return _.CommitOrAbort(result);
            }
        }
    }
}
