/*
 * Type converter for the IEC data type property of one domain object within one section. It lists
 * the standard data types reported by the TargetSystem service, supplies the first one as the
 * default, and parses typed names into IIecTypeInfo. Each method fetches the display items afresh
 * through GetDisplayItems. Array appears only as a fixed template name, which ParseName refuses,
 * while names missing from the standard list can still be resolved by the target system.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using Siemens.Welrator.ES.Interfaces;
#pragma warning disable 168
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Private;
using Siemens.Welrator.ES.Localization;
#pragma warning restore 168
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
    /// <summary>Special converter for handling IEC data types.</summary>
    internal sealed class DataTypeConverter : TypeConverter
    {
        /// <summary>
        /// Display text for the array entry; GetDefault builds the matching array type with bounds
        /// 0 and 1.
        /// </summary>
        private const string ArrayTemplate = "Array[0..1] of ";
        private readonly IDomainObject m_Object;
        private readonly SectionType m_Section;

        /// <summary>Constructor</summary>
        public DataTypeConverter(IDomainObject obj, SectionType section)
        {
            m_Object = obj;
            m_Section = section;
        }

        /// <summary>
        /// Two converters are equal when they serve equal domain objects in the same section.
        /// </summary>
        public override bool Equals(object obj)
        {
            var converter = obj as DataTypeConverter;
            return converter != null && converter.m_Object.Equals(m_Object) && converter.m_Section == m_Section;
        }

        /// <summary>Result: Always true</summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>All supported data types gathered from target system</summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            var displayItems = GetDisplayItems();
            // Without a TargetSystem service or its list, the collection is built from null.
            if (displayItems == null) return new StandardValuesCollection(null);

            var names = new string[displayItems.Count];
            int i = 0;
            foreach (var item in displayItems)
            {
                // Each item's data-type property becomes one name in list order, so names[k]
                // belongs to display item k. An array type shows as the template instead of a
                // concrete name.
                object typeValue = item?.GetPropertyValue(DisplayItemIds.Type.DataType);
                if (Equals(IecDataType.Array, typeValue))
                {
                    names[i++] = ArrayTemplate;
                }
                else
                {
                    names[i++] = TypeDef.GetName(typeValue);
                }
            }
            return new StandardValuesCollection(names);
        }

        /// <summary>Default type corresponds to the first type in <see cref="GetStandardValues(ITypeDescriptorContext)"/></summary>
        /// <returns>Default type</returns>
        public IIecTypeInfo GetDefault()
        {
            var displayItems = GetDisplayItems();
            // Takes the data-type property of the first display item. A missing service, an empty
            // list or a null item falls to the default case, IecDataType.Null.
            var value = displayItems?.FirstOrDefault()?.GetPropertyValue(DisplayItemIds.Type.DataType);

            switch (value)
            {
                case IecDataType simpleType:
                    return simpleType == IecDataType.Array 
                        ? new IecTypeInfo(simpleType, null, null, new[] {0, 1}, null) 
                        : new IecTypeInfo(simpleType);
                case IIecTypeInfo iecTypeInfo:
                    return iecTypeInfo;
                default:
                    return new IecTypeInfo(IecDataType.Null);
            }
        }

        /// <summary>Converts from data type name to <see cref="IIecTypeInfo"/></summary>
        /// <param name="name">Type name</param>
        /// <param name="typeInfo">Retrieved <see cref="IIecTypeInfo"/> if <paramref name="name"/> is a valid data type name, otherwise <c>null</c>.</param>
        /// <returns>Result</returns>
        public IEsResult ParseName(string name, out IIecTypeInfo typeInfo)
        {
            // The array template text itself is rejected with ElementIsReadOnly and no type.
            if (name == ArrayTemplate)
            {
                typeInfo = null;
                return EsResult.ElementIsReadOnly;
            }
            IEsResult result = TypeDef.ParseName(name, out typeInfo);
            if (result.IsOK)
            {
                var displayItems = GetDisplayItems();
                // Without a standard list, any name that TypeDef can parse is accepted.
                if (displayItems == null) return EsResult.OK;

                foreach (var item in displayItems)
                {
                    if (item == null) continue;

                    TypeInfoAspects requiredAspects;
                    IIecTypeInfo type;
                    var value = item.GetPropertyValue(DisplayItemIds.Type.DataType);
                    // Plain IecDataType entries are matched on data type and length only; full
                    // IIecTypeInfo entries must agree in every aspect.
                    if (value is IecDataType dataType)
                    {
                        type = new IecTypeInfo(dataType);
                        requiredAspects = TypeInfoAspects.TypeInfoAspectDataType | TypeInfoAspects.TypeInfoAspectLength;
                    }
                    else
                    {
                        type = value as IIecTypeInfo;
                        requiredAspects = TypeInfoAspects.TypeInfoAspectsEverything;
                    }
                    if (TypeDef.Compare(typeInfo, type, requiredAspects)) return EsResult.OK;
                }
                // The name parsed but matches no standard type, so a type-mismatch result naming
                // it replaces the OK.
                result = new EsResult(ResultCode.IEC61131TypesDoNotMatch, name);
            }

            // S7 complex data types needs to resolve via target system
            var ts = Tools.GetService<TargetSystem>(m_Object);
            if (ts != null && name != null)
            {
                var result2 = ts.ResolveDataType(m_Object, m_Section, name.Trim(), out typeInfo);
                if (result2 != null)
                {
                    if (!result2.IsOK || typeInfo != null)
                        return result2;
                }
            }

            return result;
        }

        private IDisplayItemCollection GetDisplayItems()
        {
            var ts = Tools.GetService<TargetSystem>(m_Object);
            // Null when the domain object offers no TargetSystem service.
            return ts?.GetStandardDataTypes(m_Object, m_Section);
        }
    }
}
