using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.It.Data;
using Siemens.MC.Drives.Dcc.Common.DataType;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.Bico;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.CommonGen;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.PropertyAdapter;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System;
using System.Windows.Controls;

namespace Siemens.MC.Drives.Dcc.DccLogic.Gen2.ESAdapter.PropertyAdapter
{
    /// <summary>
    /// Provides an adapter for the maximum and minmum value properties of an ES pin object.
    /// </summary>
    class Gen2ParameterMinMaxValuePropertyAdapter : ParameterMinMaxValuePropertyAdapter
    {
        /// <summary>
        /// Initializes a new instance of the Gen2ParameterMinMaxValuePropertyAdapter class.
        /// </summary>
        /// <param name="container">The IPropertyContainer instance that contains this adapter.</param>
        /// <param name="payload">The engineering object that will be be adapted.</param>
        /// <param name="propertyNameId">The property name that will be bound to the currentREpresentatino data template data template.</param>
        /// <param name="targetAttributeName">The attribute name on the engineering object that this adapter will be bound to.</param>
        /// <param name="type">The type that targetAttributeName should be convered into when setting to and retreiving from the engineering object.</param>
        /// <param name="pinNameFormatter">Formatter used to format the name of the pin for indexed parameter.</param>
        public Gen2ParameterMinMaxValuePropertyAdapter(IPropertyContainer container, IDomainObject payload, string propertyNameId, string targetAttributeName, Type type, PinNameFormatter pinNameFormatter)
            : base(container, payload, propertyNameId, targetAttributeName, type, pinNameFormatter)
        {
        }

        /// <summary>
        /// Gets whether this adapter is disabled.
        /// </summary>
        protected override bool IsDisabledAdapter
        {
            get
            {
                // A new UBlockPin is built on every read, so the result follows the pin's current
                // input and bico state, not its state when the adapter was created.
                var pin = new UBlockPin(DomainObject);
                // Disabled only when the pin is both an input and a bico pin; outputs and non-bico
                // inputs stay enabled.
                return pin.IsInput && pin.IsBico;
            }
        }
    }
}
