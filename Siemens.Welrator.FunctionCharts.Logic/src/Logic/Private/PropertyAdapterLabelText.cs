/*
 * Shows a fixed localized label text, looked up by resource id rather than read from the domain
 * object. Visibility is decided by property name. The I/O count label follows the variable's
 * instance-count probe, the enable-chart label follows the target's EnableChart feature, and every
 * other label defers to the base.
 */
using System;
using System.ComponentModel;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System.Windows.Forms;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class PropertyAdapterLabelText : PropertyAdapterDomain
    {
        private readonly string m_ResourceId;

        public PropertyAdapterLabelText(string name, IDomainObject domainObject, int attributeId, string resourceId)
            : base(name, domainObject, attributeId, typeof(MultiLanguageString), null)
        {
            m_ResourceId = resourceId;
        }

        public override object PropertyValue
        {
            get
            {
                object returnValue;

                // The attribute id is not consulted; the value is always the resource string for
                // m_ResourceId.
                returnValue = PropertyResource.GetString(m_ResourceId);
                return returnValue;
            }
        }

        public override bool Browsable
        {
            get
            {
                if (this.PropertyName == "FunctionCharts.LabelNumberIOs")
                {
                    // Same test as PropertyAdapterNumberIOs.Browsable: the label is hidden when
                    // probing with count -1 reports NoDetail.
                    var variable = m_DomainObject as IVariable;

                    //
                    // 1108 - Not allowed here/Do not setting count here
                    //
                    return (variable.CanSetInstanceCount(null, -1).Flags & Siemens.Welrator.ES.ErrorHandling.ResultFlags.NoDetail) == 0;
                }

                if (this.PropertyName == "FunctionCharts.LabelTextEnableChart")
                {
                    // Visible only when a target meta service exists and reports EnableChart; a
                    // missing service means hidden.
                    var targetMeta = Tools.GetService<ITargetMeta>(m_DomainObject);
                    if ((targetMeta != null) && ((targetMeta.Features & TargetFeatures.EnableChart) != 0))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }

                //
                // check the browsable status of predefined properties
                //
                return base.Browsable;
            }
        }
    }
}
