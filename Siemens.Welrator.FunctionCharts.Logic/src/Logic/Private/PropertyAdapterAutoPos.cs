/*
 * Presents, as a boolean property, whether a positionable element is placed automatically. Reading
 * asks the position helper whether the current location is automatic. Writing true stores the
 * location (-1, -1), writing false stores the element's effective location as its explicit
 * location, and values that are not booleans are ignored.
 */
using System;
using System.Drawing;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.MultiValueStatus;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.DataBinding.Ex;
using Siemens.Welrator.ES;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.ExtensionMethods;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class PropertyAdapterAutoPos : PropertyAdapterDomain
    {
        private readonly IPositionable m_Positionable;


        public PropertyAdapterAutoPos(string name, IPositionable positionable)
            : base(name, positionable.DomainObject, positionable.LocationAttribute, typeof(bool), "UndoLocation")
        {
            m_Positionable = positionable;
        }


        public static PropertyAdapterAutoPos Create(string name, IServiceProvider positionableProvider)
        {
            // Returns null instead of throwing when the provider offers no IPositionable, because
            // the constructor dereferences the positionable to reach its domain object.
            IPositionable positionable = Tools.GetService<IPositionable>(positionableProvider);
            return (positionable == null) ? null : new PropertyAdapterAutoPos(name, positionable);
        }


        public override object PropertyValue
        {
            get
            {
                return PositionHelper.IsAuto(PositionHelper.GetLocation(m_Positionable));
            }
        }


        public override void SetValueWithoutCommand(object value)
        {
            if (value is Boolean)
            {
                PositionHelper.SetLocation(m_Positionable, ((bool)value) ? new Point(-1, -1) : PositionHelper.GetEffectiveLocation(m_Positionable));
            }
        }
    }
}
