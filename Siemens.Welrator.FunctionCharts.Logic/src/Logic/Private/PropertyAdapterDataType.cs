/*
 * Shows and edits the data type of a variable as its full type name. Reading asks the object's IEC
 * type info for its name. Writing and validating parse the entered name with the supplied
 * converter and turn the parsed type into attribute values plus a list of type-info sub-objects.
 * Validation only checks those values against the domain object, while writing sets the attributes
 * and, when sub-objects are needed, deletes the old linked sub-objects before creating the new
 * ones. Without an undo text id or a converter the property cannot be written.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.ES;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.ES.ExtensionMethods;
using Siemens.Welrator.ES.Iec61131_3;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <remarks>
    /// There are two ways to set the data type of a variable attribute:
    /// For "simple" data types, like Int, Bool, or Real, we set the A_Type_Def and the
    /// A_Type_Def_ID. For "complex" data types, like functions, we create type info
    /// sub-objects.
    /// </remarks>
    internal sealed class PropertyAdapterDataType : PropertyAdapterDomain
    {
        private const int TypeAttribute = 9;
        private const int TypeIdAttribute = 10;
        private const int VariableFlagsAttribute = 20;
        private const int NetBitsAttribute = 21;
        private const int LogicalBitsAttribute = 22;
        private const int SubObjectsAttribute = 502;

        private readonly DataTypeConverter m_TypeConverter;


        public PropertyAdapterDataType(string name, IDomainObject domainObject, string undoTextId, DataTypeConverter typeConverter)
            : base(name, domainObject, TypeAttribute, typeof(String), undoTextId, true)
        {
            m_TypeConverter = typeConverter;
        }


        public override object PropertyValue
        {
            get
            {
                IIecTypeInfo typeInfo = Tools.GetService<IIecTypeInfo>(m_DomainObject);
                return TypeDef.GetName(typeInfo, TypeInfoAspects.All);
            }
        }


        public override bool ReadOnly
        {
            get
            {
                // For array element properties, the property is read-only.
                return base.ReadOnly || this.IsArrayElement();
            }
        }


        public override TypeConverter TypeConverter
        {
            get { return m_TypeConverter ?? base.TypeConverter; }
        }


        public override void SetValueWithoutCommand(object value)
        {
            // Writes are skipped without notice when no undo text id or converter was given, which
            // matches ValidateValue reporting such a property as read-only.
            if ((m_UndoTextId != null) && (m_TypeConverter != null))
            {
                // oldType holds the requested name; when it equals the current full type name,
                // nothing is written.
                string oldType = value as String;
                IIecTypeInfo newType = Tools.GetService<IIecTypeInfo>(m_DomainObject);
                if (TypeDef.GetName(newType, TypeInfoAspects.All) == oldType)
                {
                    return;
                }
                // ParseName replaces newType with the parsed type; if parsing fails, the method
                // returns without changing anything.
                IEsResult result = m_TypeConverter.ParseName(oldType, out newType);
                if (result.IsOK)
                {
                    var changedObjectParams = new Dictionary<int, object>(5);
                    var typeSubObjects = new List<ObjectParams>();
                    // The helper splits the parsed type into attribute values and a list of
                    // sub-objects, and that list may stay empty.
                    ConnectorHelper.TypeInfoToObjectParams(newType, changedObjectParams, typeSubObjects);
                    result = m_DomainObject.SetAttributes(changedObjectParams);
                    // Old sub-objects are replaced only when the attributes were set and new
                    // sub-objects exist; if deleting the old ones fails, no new children are
                    // created.
                    if (result.IsOK && typeSubObjects.Count > 0)
                    {
                        using (var oldSubObjects = m_DomainObject.GetLinkedObjects(SubObjectsAttribute))
                        {
                            IFunctionChartsFrame fcFrame = Tools.LoadFunctionChartsFrame(WorkingContext);
                            result = fcFrame.Delete(oldSubObjects);
                            if (result.IsOK)
                            {
                                m_DomainObject.CreateChildren(typeSubObjects);
                            }
                        }
                    }
                }
            }
        }


        public override bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
        {
            if ((m_UndoTextId == null) || (m_TypeConverter == null))
            {
                return ApplyValidationResult(EsResult.ElementIsReadOnly, errorInfo);
            }
            IEsResult result;
            string newTypeName = inputValue as String;
            IIecTypeInfo newType = Tools.GetService<IIecTypeInfo>(m_DomainObject);
            // An unchanged name skips parsing and validates the current type's values instead.
            if (TypeDef.GetName(newType, TypeInfoAspects.All) == newTypeName)
            {
                result = EsResult.OK;
            }
            else
            {
                result = m_TypeConverter.ParseName(newTypeName, out newType);
            }
            if (result.IsOK)
            {
                var changedObjectParams = new Dictionary<int, object>(5);
                var typeSubObjects = new List<ObjectParams>();
                ConnectorHelper.TypeInfoToObjectParams(newType, changedObjectParams, typeSubObjects);
                // Values are only checked by the domain object here; nothing is written during
                // validation.
                result = m_DomainObject.ValidateValues(changedObjectParams);
            }
            return ApplyValidationResult(result, errorInfo);
        }


        protected override void OnObjectChanged(object sender, DomainObjectChangedEventArgs e)
        {
            // A change to any type-related attribute or to the sub-object link raises a
            // notification without a control-state update; a change to the variable flags alone
            // does not.
            if (e.Contains(TypeAttribute) ||
                e.Contains(TypeIdAttribute) ||
                e.Contains(NetBitsAttribute) ||
                e.Contains(LogicalBitsAttribute) ||
                e.Contains(SubObjectsAttribute))
            {
                OnPropertyChanged(false);
            }
        }


        private bool IsArrayElement()
        {
            VariableFlags flags = (VariableFlags)m_DomainObject.GetAttribute(VariableFlagsAttribute);
            // Only the ArrayElement bit of the flags is tested, so other flags never affect
            // ReadOnly.
            return (flags & VariableFlags.ArrayElement) != 0;
        }
    }
}
