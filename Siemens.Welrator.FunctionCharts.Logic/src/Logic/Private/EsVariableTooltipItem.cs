/*
 * Builds tooltip entries for a variable. A factory picks the value source from the variable's IEC
 * data type, and each entry shows a path name, a lazily read value and unit, and can list entries
 * for its members. The value comes from a property adapter: a live adapter is used only when the
 * online target reports the value as available, and otherwise a constant adapter shows fixed text.
 * A caller registers one change callback, which re-reads the value and validation state when the
 * adapter changes, and Dispose unregisters it.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "API")]
    internal sealed class EsVariableTooltipItem : IEsVariableTooltipItem
    {
        private readonly IDomainObject m_DomainObject;
        private readonly string m_Name;
        private readonly IPropertyAdapter m_ProbeAdapter;
        private string m_Value;
        private string m_Unit;
        private ValueChangedCallback m_ValueChangedHandler;

        /// <summary>
        /// Returns an item with a constant "[…]" adapter for Struct types. UDT or TypeDef types get
        /// a live ProbeValue adapter when the online target proxy reports a value. Otherwise the
        /// result is a constant "—" adapter if allowEmptyItem is set, or null. A missing type info
        /// service counts as Undefined, and the live adapter is itself null when the object has no
        /// property container.
        /// </summary>
        public static EsVariableTooltipItem Create(IDomainObject domainObject, IDomainObject contextObject, bool allowEmptyItem)
        {
            var typeInfo = Tools.GetService<IIecTypeInfo>(domainObject);

            // valid item name?
            IecDataType iqmType = typeInfo?.DataType ?? IecDataType.Undefined;
            if (iqmType == IecDataType.Struct)
            {
                return new EsVariableTooltipItem(domainObject, contextObject, new Common.PropertyAdapterConstant("FunctionCharts.ProbeValue", domainObject, typeof(string), "[…]"));
            }
            else
            if (iqmType == IecDataType.UDT || TypeDef.HasValue(iqmType))
            {
                // valid target indentification?
                IWorkingContext workingContext = Tools.GetWorkingContext(domainObject);
                TargetBroker broker = TargetBroker.Load(workingContext);
                OnlineTargetProxy target = broker.GetOnlineTargetProxy(domainObject);
                if (target.IsValueAvailable(new OnlineValueIdentifier(domainObject)))
                {
                    return new EsVariableTooltipItem(domainObject, contextObject, GetPropertyAdapter(domainObject, "FunctionCharts.ProbeValue"));
                }
            }

            // empty item?
            if (allowEmptyItem)
            {
                return new EsVariableTooltipItem(domainObject, contextObject, new PropertyAdapterConstant("FunctionCharts.ProbeValue", domainObject, typeof(string), "—"));
            }
            return null;
        }

        private readonly IErrorInfo m_ErrorInfo = new ErrorInfo();

        private EsVariableTooltipItem(IDomainObject domainObject, IDomainObject contextObject, IPropertyAdapter probeAdapter)
        {
            m_DomainObject = domainObject;
            // The name is the object's path relative to contextObject; GetWatchItem passes null as
            // context.
            m_Name = PathHelper.GetPath(domainObject, contextObject);
            m_ProbeAdapter = probeAdapter;
        }

        #region IEsVariableTooltipItem

        public string Name
        {
            get
            {
                return m_Name;
            }
        }

        public string Value
        {
            get
            {
                // Read on first access; after that it is refreshed only by the adapter change
                // handler.
                if (m_Value == null)
                {
                    UpdateValue();
                }
                return m_Value;
            }
        }

        public IErrorInfo ErrorInfo
        {
            get
            {
                return m_ErrorInfo;
            }
        }

        public string Unit
        {
            get
            {
                if (m_Unit == null)
                {
                    // Empty is stored first so that a missing adapter is not looked up again. If
                    // the adapter value is not a string, m_Unit becomes null and the lookup
                    // repeats on the next read.
                    m_Unit = string.Empty;
                    var unitFirstMemberAdapter = GetPropertyAdapter(m_DomainObject, "FunctionCharts.UnitFirstMember");
                    if (unitFirstMemberAdapter != null)
                    {
                        m_Unit = unitFirstMemberAdapter.PropertyValue as string;
                    }
                }
                return m_Unit;
            }
        }

        public bool HasChildren
        {
            get
            {
                // True when the object has at least one Members link, which is the relation
                // GetChildren enumerates.
                return DomainObjectTools.GetLinkedObjectCount(m_DomainObject, DomainObjectIds.Common.Relations.Members, null) > 0;
            }
        }

        /// <summary>
        /// Only the first non-null callback is stored and subscribed; further non-null callbacks
        /// are ignored until null is passed, which unsubscribes and clears it. Without a probe
        /// adapter nothing is subscribed.
        /// </summary>
        public void SetValueChangedHandler(ValueChangedCallback callback)
        {
            if (callback != null)
            {
                if (m_ValueChangedHandler == null && m_ProbeAdapter != null)
                {
                    m_ValueChangedHandler = callback;
                    m_ProbeAdapter.PropertyChanged += ProbeAdapter_PropertyChanged;
                }
            }
            else
            {
                if (m_ValueChangedHandler != null && m_ProbeAdapter != null)
                {
                    m_ProbeAdapter.PropertyChanged -= ProbeAdapter_PropertyChanged;
                }
                m_ValueChangedHandler = callback;
            }
        }

        public IList<IEsVariableTooltipItem> GetChildren()
        {
            using (var linkedObjects = m_DomainObject.GetLinkedObjects(DomainObjectIds.Common.Relations.Members))
            {
                // Returns null, not an empty list, when there are no members.
                if (linkedObjects == null || linkedObjects.Count <= 0)
                    return null;

                IList<IEsVariableTooltipItem> result = new List<IEsVariableTooltipItem>(linkedObjects.Count);
                foreach (var item in linkedObjects)
                {
                    // Because allowEmptyItem is true, Create never returns null here, so the list
                    // has one entry per member, each named relative to this object.
                    result.Add(Create(item, m_DomainObject, allowEmptyItem: true));
                }
                return result;
            }
        }

        public IEsVariableTooltipItem GetWatchItem()
        {
            // Returns a separate instance for the same object, with its own cached value and
            // handler, and with no context object for its name.
            return Create(m_DomainObject, null, allowEmptyItem: true);
        }

        public IErrorInfo SetValue(string value)
        {
            // Errors for this call go into a new ErrorInfo that is returned; m_ErrorInfo only
            // holds the validation result of the displayed value.
            var errorInfo = new ErrorInfo();
            // Both constant adapters and a missing adapter are reported as read-only.
            if (m_ProbeAdapter == null || m_ProbeAdapter.ReadOnly)
            {
                EsResultHelper.FillErrorInfo(Tools.GetWorkingContext(m_DomainObject), EsResult.ElementIsReadOnly, errorInfo);
                return errorInfo;
            }

            // valid value
            var validateValue = Tools.GetService<IPropertyValidateValue>(m_ProbeAdapter);
            // Without a validation service the value is written unchecked. If validation fails,
            // the adapter is left untouched and the filled errorInfo is returned.
            if (validateValue == null || validateValue.ValidateValue(value, null, null, errorInfo))
            {
                m_ProbeAdapter.PropertyValue = value; // will reset m_Value by event handler
            }
            return errorInfo;
        }

        #endregion

        public void Dispose()
        {
            // Unsubscribes from the adapter through the null path of SetValueChangedHandler.
            SetValueChangedHandler(null);
        }

        private static IPropertyAdapter GetPropertyAdapter(IDomainObject domainObject, string name)
        {
            var pc = Tools.GetService<IPropertyContainer>(domainObject);
            if (pc == null)
                return null;

            return pc[name];
        }

        /// <summary>
        /// A non-string adapter value gives null. Validation results go into the shared m_ErrorInfo
        /// that the ErrorInfo property exposes.
        /// </summary>
        private void UpdateValue()
        {
            m_Value = m_ProbeAdapter != null ? m_ProbeAdapter.PropertyValue as string : string.Empty;
            var validateValue = Tools.GetService<IPropertyValidateValue>(m_ProbeAdapter);
            validateValue?.ValidateValue(m_Value, null, null, m_ErrorInfo);
        }

        /// <summary>
        /// The cached value is refreshed before the callback runs, so a callback that reads Value
        /// sees the new text.
        /// </summary>
        private void ProbeAdapter_PropertyChanged(object sender, PropertyAdapterUpdateEventArgs e)
        {
            UpdateValue();
            m_ValueChangedHandler?.Invoke(this);
        }
    }
}
