/*
 * Presents the chart's integer margin-lines attribute as a bool. A stored value of 2 reads as
 * true, and a write maps true to 2 and anything else to 1. The property is hidden while the margin
 * mode is ForceTwoLine. It raises change notifications for both the lines attribute and the mode
 * because the mode decides its visibility.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.AdvancedServices;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class PropertyAdapterMarginTwoLine : PropertyAdapterDomain
    {
        public PropertyAdapterMarginTwoLine(string name, IDomainObject cfc)
            : base(name, cfc, DomainObjectIds.Cfc.Attributes.MarginLines, typeof(bool), "UndoMarginTwoLine")
        {
        }

        public override object PropertyValue
        {
            get
            {
                object value = base.PropertyValue;
                // A non-int, or any int other than 2 (for example 1 or 3), reads as false.
                return (value is int) && ((int)value == 2);
            }
        }

        public override void SetValueWithoutCommand(object value)
        {
            base.SetValueWithoutCommand((value is bool) && ((bool)value) ? 2 : 1);
        }

        public override bool Browsable
        {
            get
            {
                // Bug 12024:Two line input is not allowed for unconvertible input type
                object value = m_DomainObject.GetAttribute(DomainObjectIds.Cfc.Attributes.MarginMode);
                // Hidden in ForceTwoLine mode; in every other mode the base visibility applies.
                MarginMode mode = (MarginMode)value;
                if (mode == MarginMode.ForceTwoLine)
                {
                    return false;
                }
                return base.Browsable;
            }
        }

        protected override void OnObjectChanged(object sender, DomainObjectChangedEventArgs e)
        {
            // The MarginMode check is needed because a mode change alters Browsable without
            // touching the lines attribute; without it the display would not refresh.
            if (e.Contains(m_AttributeId) || e.Contains(DomainObjectIds.Cfc.Attributes.MarginMode))
            {
                OnPropertyChanged(true);
            }
        }

        public override bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
        {
            return inputValue is bool;
        }
    }
}
