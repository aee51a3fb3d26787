/*
 * Reads the value identified by m_InfoId from an object-info record that the target system
 * supplies for the domain object. It falls back to the base value when there is no record or the
 * record returns null. While events are enabled the record is cached in m_ObjectInfo, and its
 * change event triggers a property-changed notification; outside that window every read asks the
 * target system again. A supplied type converter takes precedence over the base one.
 */
using System;
using System.ComponentModel;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.AdvancedServices;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal class PropertyAdapterObjectInfo : PropertyAdapterBase
    {
        protected readonly IDomainObject m_DomainObject;
        protected readonly int m_InfoId;
        protected readonly TypeConverter m_TypeConverter;
        /// <summary>
        /// Set only by EnableEvent and cleared by DisableEvent; GetObjectInfo reuses it while the
        /// object is not deleted.
        /// </summary>
        private IObjectInfo m_ObjectInfo;

        public PropertyAdapterObjectInfo(string name, IDomainObject domainObject, int infoId, Type type, TypeConverter typeConverter)
            : base(name, type)
        {
            m_DomainObject = domainObject;
            m_InfoId = infoId;
            m_TypeConverter = typeConverter;
        }

        public override object PropertyOwner
        {
            get
            {
                return m_DomainObject;
            }
        }

        public override object PropertyValue
        {
            get
            {
                object result = this.GetValueFromObjectInfo();
                // A null from the record is treated like a missing record.
                return result ?? base.PropertyValue;
            }
        }

        public override TypeConverter TypeConverter
        {
            get
            {
                return m_TypeConverter ?? base.TypeConverter;
            }
        }

        protected override void EnableEvent()
        {
            m_ObjectInfo = this.GetObjectInfo();
            if (m_ObjectInfo != null)
            {
                m_ObjectInfo.ObjectChangedEvent += new EventHandler<EventArgs>(this.ObjectInfo_ObjectChangedEvent);
            }
        }

        protected override void DisableEvent()
        {
            if (m_ObjectInfo != null)
            {
                // Removal with a new delegate instance works because delegate equality compares
                // the target and the method.
                m_ObjectInfo.ObjectChangedEvent -= new EventHandler<EventArgs>(this.ObjectInfo_ObjectChangedEvent);
                m_ObjectInfo = null;
            }
        }

        protected IObjectInfo GetObjectInfo()
        {
            // A deleted object yields null even when a cached record exists, so reads fall back to
            // the base value.
            if (!m_DomainObject.IsDeleted)
            {
                if (m_ObjectInfo != null)
                {
                    return m_ObjectInfo;
                }

                // A missing TargetSystem service also yields null.
                var targetSystem = Tools.GetService<TargetSystem>(m_DomainObject);
                if (targetSystem != null)
                {
                    return targetSystem.GetObjectInfo(m_DomainObject);
                }
            }
            return null;
        }

        protected object GetValueFromObjectInfo()
        {
            IObjectInfo objectInfo = this.GetObjectInfo();
            if (objectInfo != null)
            {
                return objectInfo.GetPropertyValue(m_InfoId);
            }
            return null;
        }

        protected void ObjectInfo_ObjectChangedEvent(object sender, EventArgs e)
        {
            OnPropertyChanged(true);
        }
    }
}
