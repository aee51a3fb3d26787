using Siemens.Automation.Basics.DataBinding;
using Siemens.It.Data;
using Siemens.MC.Drives.Acx.ExecutionSequence.Common;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.Bico;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.CommonGen;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.Gen2.Common;
using Siemens.MC.Drives.Dcc.DccLogic.PropertyAdapter;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.MC.Drives.Dcc.DccLogic.Gen2.ESAdapter.PropertyAdapter
{
    /// <summary>
    /// PinPropertyContainer provides a concrete implementation of the IPropertyContainer interface that is bound to
    ///  a pin object from the engineering system.
    /// </summary>
    class Gen2PinPropertyContainer : PinPropertyContainer
    {
        /// <summary>
        /// Keys seeded in the constructor map to null until a setter stores an adapter. A null
        /// entry sends the getter to the Gen2 switch below.
        /// </summary>
        private readonly Dictionary<string, IPropertyAdapter> m_Adapters;

        /// <summary>
        /// Initializes a new instance of the PinPropertyContainer class with the ES pin object to which it will be bound.
        /// </summary>
        /// <param name="payload">The engineering system pin object that this container adapts.</param>
        public Gen2PinPropertyContainer(IDomainObject payload)
            : base(payload)
        {
            var wrapperFactory = new ESObjectWrapperFactory();
            var domainObjFactory = new DccObjectBLFactoryGen2(new CfcComparerLite(Utilities.LoadCfcDataTypeTools(WorkingContext)));
            // The wrapped pin is decorated by the Gen2 business-logic factory, so it carries Gen2
            // pin logic.
            m_Pin = domainObjFactory.DecoratePin(wrapperFactory.CreatePin(payload));
            m_ParameterNameFormatter = new ParameterNameFormatterGen2();
            m_TextProvider = new TextProviderGen2();
            m_Adapters = new Dictionary<string, IPropertyAdapter>();

            //Initialize all the parameter spare value adapters, because these adapters are
            //not included in the pin type info and therefore cannot be created dynamically.
            m_Adapters["Target.ParameterSpareValueLabel"] = null;  //This is a label/placeholder for a spare bico parameter.
            m_Adapters["Target.ParameterSpareValue"] = null;       //This is the existing or potential spare value connected to a bico pin.
            m_Adapters["Target.MaximumValue"] = null;
            m_Adapters["Target.MinimumValue"] = null;
        }

        /// <inheritdoc/>
        public override IPropertyAdapter this[string name]
        {
            get
            {
                IPropertyAdapter adapter;
                m_Adapters.TryGetValue(name, out adapter);
                // Gen2 handling applies only to type id 27. For other objects a missing or null
                // entry returns null without asking the base.
                if (adapter == null && m_DomainObject.GetObjectType().Id == 27)
                {
                    // Adapters built here are not stored. Each read creates a new one unless a
                    // setter has stored an adapter under that name.
                    UBlockPin pin = new UBlockPin(m_DomainObject);
                    var pinNameFormatter = new PinNameFormatter(pin, m_ParameterNameFormatter);

                    switch (name)
                    {
                        case "Target.ParameterSpareValueLabel":
                        case "Target.ParameterSpareValue":
                        case "Target.IsParameterIndexedLabel":
                        case "Target.IsParameterIndexed":
                        case "Target.IndexNumberLabel":
                        case "Target.IndexNumber":
                        case "Target.IndexTextLabel":
                        case "Target.IndexText":
                            // Spare-value and index properties are hidden for Gen2 pins by an
                            // invisible adapter with an empty name.
                            return new InvisiblePropertyAdapter(this, m_DomainObject, string.Empty, string.Empty, typeof(string));

                        case "Target.MaximumValue":
                            // Min and max use the Gen2 adapter, which is disabled for input bico
                            // pins.
                            return new Gen2ParameterMinMaxValuePropertyAdapter(this, m_DomainObject, "Target.MaximumValue", "ParamMaxValue", typeof(string), pinNameFormatter);
                        case "Target.MinimumValue":
                            return new Gen2ParameterMinMaxValuePropertyAdapter(this, m_DomainObject, "Target.MinimumValue", "ParamMinValue", typeof(string), pinNameFormatter);
                        default:    //All other properties are dynamically created by the base method.
                            return base[name];
                    }
                }

                return adapter;
            }
            set
            {
                // Storing null under a name sends later reads back to the switch above.
                m_Adapters[name] = value;
            }
        }

        /// <inheritdoc/>
        protected override IPropertyAdapter CreatePinPropertyAdapter(string propertyNameId, string targetAttributeName, Type type, bool forceAlwaysReadonly, PinNameFormatter pinNameFormatter)
        {
            // Pin properties always use the plain adapter, with forceAlwaysReadonly passed
            // through.
            return new PinPropertyAdapter(this, m_DomainObject, propertyNameId, targetAttributeName, type, forceAlwaysReadonly, pinNameFormatter);
        }
    }
}
