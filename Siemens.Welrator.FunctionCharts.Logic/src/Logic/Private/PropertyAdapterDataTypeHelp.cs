/*
 * Turns the data type of a variable into a help reference string: the help id is looked up from
 * the type info and appended to a fixed prefix. A change to the type or type id attribute raises a
 * notification without a control-state update.
 */
using System;
using System.Globalization;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;


namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class PropertyAdapterDataTypeHelp : PropertyAdapterDomain
    {
        private const int TypeAttribute = 9;
        private const int TypeIdAttribute = 10;

        public PropertyAdapterDataTypeHelp(string name, IDomainObject domainObject)
            : base(name, domainObject, TypeAttribute, typeof(String), null)
        {
        }

        public override object PropertyValue
        {
            get
            {
                IIecTypeInfo typeInfo = Tools.GetService<IIecTypeInfo>(m_DomainObject);
                int helpID = TypeDef.Lookup(typeInfo).HelpId;
                // A type without a positive help id gives an empty string; a help id of 42 gives
                // the prefix followed by 42, formatted with the invariant culture.
                if (helpID <= 0)
                {
                    return String.Empty;
                }
                return "oh-hlp:CTCfcFCP/" + helpID.ToString(CultureInfo.InvariantCulture);
            }
        }

        protected override void OnObjectChanged(object sender, DomainObjectChangedEventArgs e)
        {
            if (e.Contains(TypeAttribute) ||
                e.Contains(TypeIdAttribute))
            {
                OnPropertyChanged(false);
            }
        }
    }
}
