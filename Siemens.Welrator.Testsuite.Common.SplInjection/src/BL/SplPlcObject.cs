/*
 * Wraps a controller's core object as an ITiaObject and reads identity, name and read-only state
 * straight from that object on each access. Children and ParentObject are plain settable
 * properties, so whoever builds the tree fills in the nodes above and below this one.
 */
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.BL;
using System;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.BL
{
    internal class SplPlcObject : ITiaObject
    {
        private ICoreObject m_PlcCoreObject;
        private ITiaObjectAttribute m_Attribute;
        private IList<ITiaObjectAttribute> m_Attributes;

        public SplPlcObject(IBrowsable plcBrowsable)
        {
            IsExecutable = true;
            // The cast throws InvalidCastException when the browsable passed in is not an
            // ICoreObject, so construction fails at once instead of on the first property access.
            m_PlcCoreObject = (ICoreObject)plcBrowsable;
        }

        /// <summary>
        /// False both when Children was never assigned and when it holds an empty list.
        /// </summary>
        public bool HasChildren => Children != null && Children.Count > 0;
        public ITiaObject ParentObject { get; set; }

        public bool IsExecutable { get; set; }

        /// <summary>
        /// The core object's own identifier, rendered as text.
        /// </summary>
        public string Id => m_PlcCoreObject.Id.ToString();

        /// <summary>
        /// The controller's own name, read from its core attributes.
        /// </summary>
        public string Name => ((ICoreAttributes)m_PlcCoreObject.GetAttributeSet(typeof(ICoreAttributes))).Name;

        public string Type { get; }
        public List<ITiaObject> Children { get; set; }

        public bool IsReadonly => m_PlcCoreObject.IsReadOnly;

        public ITiaObjectAttribute GetAttribute(string attributeId)
        {
            if (!string.IsNullOrEmpty(attributeId))
            {
                m_Attribute = new SplObjectAttribute();
            }
            return m_Attribute;
        }

        public IList<ITiaObjectAttribute> GetAttributes(IList<string> attributes)
        {
            if (attributes != null && attributes.Count > 0)
            {
                foreach (var item in attributes)
                {
                    m_Attributes = new List<ITiaObjectAttribute>();
                }
                return m_Attributes;
            }
            return m_Attributes;
        }

        public bool GetAttributeValue(string attributeId)
        {
            return false;
        }
    }
}
