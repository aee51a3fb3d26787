/*
 * Two adapters report whether a variable's attribute value is inherited. The base adapter exposes
 * that state as a bool, becomes read-only once the value is inherited, and on write accepts only
 * true, which sets the attribute to null. The image subclass reuses IsValueInherited to return a
 * dictionary of three pictures keyed normal, down and hover, and it rejects every write.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.AdvancedServices;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal class PropertyAdapterIsInherited : PropertyAdapterDomain
    {
        /// <summary>
        /// The public constructor fixes the property type to bool; the protected one lets a
        /// subclass choose another type.
        /// </summary>
        public PropertyAdapterIsInherited(string name, IVariable variable, int attributeId, string undoTextId)
            : base(name, variable, attributeId, typeof(bool), undoTextId)
        {
        }

        protected PropertyAdapterIsInherited(string name, IVariable variable, int attributeId, Type type, string undoTextId)
            : base(name, variable, attributeId, type, undoTextId)
        {
        }

        public override object PropertyValue
        {
            get
            {
                return this.IsValueInherited();
            }
        }

        public override void SetValueWithoutCommand(object value)
        {
            IEsResult result;

            // Only a boxed true is accepted, and it writes null to the attribute. false or a
            // non-bool produces an InvalidParameterValue result, which is thrown like any failed
            // set.
            if ((value is bool) && ((bool)value))
            {
                result = m_DomainObject.SetAttribute(m_AttributeId, null);
            }
            else
            {
                result = new EsResult(ResultCode.InvalidParameterValue);
            }

            if (!result.IsOK)
            {
                throw EsResultHelper.NewSetPropertyException(this.PropertyName, value, this.WorkingContext, result);
            }
        }

        public override bool ReadOnly
        {
            get
            {
                // Read-only when the base says so or the value is already inherited, so a write is
                // offered only while the value is not inherited.
                return base.ReadOnly || this.IsValueInherited();
            }
        }

        public override bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
        {
            return inputValue is bool;
        }

        /// <summary>
        /// Asks the variable whether the attribute m_AttributeId is inherited; both PropertyValue
        /// and ReadOnly depend on this.
        /// </summary>
        protected bool IsValueInherited()
        {
            return ((IVariable)m_DomainObject).IsValueInherited(m_AttributeId);
        }
    }

    internal sealed class PropertyAdapterIsInheritedImage : PropertyAdapterIsInherited
    {
        public PropertyAdapterIsInheritedImage(string name, IVariable variable, int attributeId)
            : base(name, variable, attributeId, typeof(System.Drawing.Bitmap), null)
        {
        }

        /// <summary>
        /// Each read builds a new dictionary and ResourceManager. The inherited state uses one
        /// image for all three keys, while the non-inherited state has separate down and hover
        /// images.
        /// </summary>
        public override object PropertyValue
        {
            get
            {
                System.Collections.Generic.Dictionary<PropertyValueKeys, object> propertyValue = new System.Collections.Generic.Dictionary<PropertyValueKeys, object>();
                System.Resources.ResourceManager rm = new System.Resources.ResourceManager(typeof(PropertyResource));
                if (this.IsValueInherited())
                {
                    propertyValue.Add(PropertyValueKeys.PictureNormal, rm.GetObject("ImageDerivedFrom"));
                    propertyValue.Add(PropertyValueKeys.PictureDown, rm.GetObject("ImageDerivedFrom"));
                    propertyValue.Add(PropertyValueKeys.PictureHover, rm.GetObject("ImageDerivedFrom"));
                }
                else
                {
                    propertyValue.Add(PropertyValueKeys.PictureNormal, rm.GetObject("ImageNotDerived"));
                    propertyValue.Add(PropertyValueKeys.PictureDown, rm.GetObject("ImageNotDerivedDown"));
                    propertyValue.Add(PropertyValueKeys.PictureHover, rm.GetObject("ImageNotDerivedHover"));
                }

                return propertyValue;
            }
        }

        /// <summary>
        /// Always throws with ElementIsReadOnly, whatever the value.
        /// </summary>
        public override void SetValueWithoutCommand(object value)
        {
            throw EsResultHelper.NewSetPropertyException(this.PropertyName, value, this.WorkingContext, EsResult.ElementIsReadOnly);
        }
    }
}
