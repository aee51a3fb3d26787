using System;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;


namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Property adapter for online sub values (ARRAY components, struct members).
    /// </summary>
    internal sealed class PropertyAdapterOnlineSubValue : PropertyAdapterOnlineValue
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Property name</param>
        /// <param name="onlineValueIdentifier">Online value identifier.</param>
        /// <param name="type">Type of value</param>
        /// <param name="onlineProxy">OnlineTargetProxy</param>
        public PropertyAdapterOnlineSubValue(string name, OnlineValueIdentifier onlineValueIdentifier, Type type,
            OnlineTargetProxy onlineProxy)
            : base(name, onlineValueIdentifier, OnlineCycleType.FastCyclic, type, onlineProxy)
        {
        }

        /// <summary>
        /// Gets the value of the property.
        /// </summary>
        public override object PropertyValue
        {
            // The base value is raw target text and must not be null; it is converted into the
            // semantic value for this identifier.
            get
            {
                return OnlineProxy.ConvertToSemanticValue(base.PropertyValue.ToString(), OnlineValueIdentifier);
            }
            // Writes go straight to the target through SetValueWithoutCommand, with no command or
            // undo.
            set
            {
                SetValueWithoutCommand(value);
            }
        }

        /// <summary>
        /// Sets the value of the property without command.
        /// </summary>
        /// <param name="value">The new value</param>
        public override void SetValueWithoutCommand(object value)
        {
            // Inverse of the getter: the value is turned back into target text before writing.
            string valueStr = OnlineProxy.ConvertToTargetValue(value, OnlineValueIdentifier);
            OnlineProxy.WriteValue(OnlineValueIdentifier, valueStr);
        }
    }
}
