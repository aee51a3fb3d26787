/*
 * Maps one domain attribute onto a named attribute of a core attribute set, with optional
 * converters applied on the way in and out. The constructor resolves the set's meta info through
 * the persistence loaded for the working context. Reads and writes then go through the core
 * object's generic attribute set, by index when the attribute is known in the meta data and by
 * name otherwise. Uniqueness checks and unique assignment are handed to the name service of the
 * object's working context. The data id, a tuple of set id and attribute name, has the same shape
 * CoreEventSource builds to map attribute change notifications back to domain ids.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.NameService;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class CoreAttributeAccess : AttributeDataAccess
    {
        #region Public Construction

        public CoreAttributeAccess(IWorkingContext workingContext, Type coreAttributeSet,
                                   string coreAttributeName,
                                   Converter<object, object> inConverter = null,
                                   Converter<object, object> outConverter = null)
        {
            ICorePersistence    persistence = Tools.LoadCorePersistence(workingContext);
            IAttributeSetInfo   attributeSetInfo = persistence.Meta.GetAttributeSet(coreAttributeSet.FullName);

            m_AttributeSetInfo = attributeSetInfo;
            m_Name = coreAttributeName;
            // When this is null, reads and writes fall back to access by m_Name, while the
            // name-service methods pass it on as it is.
            m_AttributeInfo = attributeSetInfo.Attributes[coreAttributeName];
            m_InConverter = inConverter;
            m_OutConverter = outConverter;
        }

        #endregion

        #region AttributeDataAccess Members

        public override object ReadValue(DomainObject obj)
        {
            ICoreObject        coreObject = obj.CoreObject;
            IGenericAttributeSet  attributeSet;

            // Without a core object the value is null, and the out converter is not applied.
            if (coreObject == null)
            {
                return null;
            }

            attributeSet = (IGenericAttributeSet)coreObject.GetAttributeSet(m_AttributeSetInfo,
                GenericInterfaceMode.Write);

            object returnValue;
            if (m_AttributeInfo != null)
            {
                returnValue = attributeSet.GetAttribute(m_AttributeInfo.Index);
            }
            else
            {
                returnValue = attributeSet.GetAttribute(m_Name);
            }

            // The out converter is applied to the stored value after lookup by either index or
            // name.
            if (m_OutConverter != null)
            {
                returnValue = m_OutConverter(returnValue);
            }
            return returnValue;
        }

        public override void WriteValue(DomainObject obj, object value)
        {
            // Writing takes the core object from GetData(true), while ReadValue uses
            // obj.CoreObject directly.
            ICoreObject coreObject = DataHelper.ToCoreObject(obj.GetData(true));
            var attributeSet = (IGenericAttributeSet)coreObject.GetAttributeSet(m_AttributeSetInfo,
                GenericInterfaceMode.Write);

            // The in converter runs before the value is stored, mirroring m_OutConverter on read.
            if (m_InConverter != null)
            {
                value = m_InConverter(value);
            }

            if (m_AttributeInfo != null)
            {
                attributeSet.SetAttribute(m_AttributeInfo.Index, value);
            }
            else
            {
                attributeSet.SetAttribute(m_Name, value);
            }
        }

        public override bool IsUniqueValue(DomainObject obj, object suggestedValue)
        {
            ICoreObject         coreObject = obj.CoreObject;
            INameService        nameService = Tools.LoadNameService(Tools.GetWorkingContext(coreObject));
            NameServiceResult   result;

            // Only a name-service result of Ok counts as unique; any other return means not
            // unique.
            result = nameService.IsUniqueValue(coreObject, m_AttributeInfo, suggestedValue, true);

            return (result.Return == NameServiceReturn.Ok);
        }

        public override object SetUniqueValue(DomainObject obj, object suggestedValue)
        {
            ICoreObject         coreObject = DataHelper.ToCoreObject(obj.GetData(true));
            INameService        nameService = Tools.LoadNameService(Tools.GetWorkingContext(coreObject));
            NameServiceResult   result;

            // A non-null suggestion is first written to the attribute, and then the name service
            // is asked to make the value unique with a null suggestion. A null suggestion skips
            // the write.
            if (suggestedValue != null)
            {
                IGenericAttributeSet attributeSet = (IGenericAttributeSet)coreObject.GetAttributeSet(
                    m_AttributeInfo.AttributeSet, GenericInterfaceMode.Write);

                attributeSet.SetAttribute(m_AttributeInfo.Index, suggestedValue);
            }

            result = nameService.SetUniqueValue(coreObject, m_AttributeInfo, null, true);

            // Returns the value the service settled on, or null when it did not return Ok.
            return (result.Return == NameServiceReturn.Ok) ? result.Value : null;
        }

        public override object GetDataId()
        {
            // The data id is the attribute set id paired with the attribute name given at
            // construction.
            return new Tuple<AttributeSetId, string>(m_AttributeSetInfo.Id, m_Name);
        }

        #endregion

        #region Private Fields

        private readonly IAttributeSetInfo  m_AttributeSetInfo;
        private readonly string             m_Name;
        private readonly IAttributeInfo     m_AttributeInfo;
        private readonly Converter<object, object> m_InConverter;
        private readonly Converter<object, object> m_OutConverter;
        #endregion
    }
}
