/*
 * Exposes a connection's sink and source ends as read-only string properties for data binding.
 * ConnectionPropertyContainer answers the two names by building a new ConnectionPropertyAdapter on
 * every read. The adapter takes the sink or source expression according to its property name, then
 * borrows the logical-path adapter from that expression's own property container as base text. The
 * text is extended for a block pin, replaced for an external variable, and otherwise passed
 * through from the borrowed adapter.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Expression.Syntax;
using Siemens.Automation.Basics.Expression.Tools;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter.SdrObjects;
using Siemens.Welrator.ES.Interface;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.PropertyAdapter
{
    class ConnectionPropertyAdapter : ReadOnlyPropertyAdapterBase
    {
        private readonly IPropertyAdapter m_PropertyAdapterToExtend;
        /// <summary>
        /// Either the sink or the source expression of the connection. When it is null, the
        /// borrowed adapter is also null and the getter returns null.
        /// </summary>
        private IDomainObject m_ExpressionDomainObject;

        public ConnectionPropertyAdapter(IPropertyContainer container, IDomainObject domainObject, string propertyNameId)
            : base(container, propertyNameId, typeof(string))
        {
            // Order matters: GetExpression reads PropertyName, which the base constructor sets,
            // and GetPropertAdapterToExtend needs this field assigned first.
            m_ExpressionDomainObject = GetExpression(domainObject);
            m_PropertyAdapterToExtend = GetPropertAdapterToExtend();
        }

        public override object PropertyValue
        {
            get
            {
                if (m_ExpressionDomainObject != null)
                {
                    if (DomainObjectTools.IsTypeOf(m_ExpressionDomainObject, 27))
                    {
                        UBlockPin blockPin = new UBlockPin(m_ExpressionDomainObject);
                        // A missing settings service is treated the same as ShowPinName being off.
                        IDccSettingsService dccSettingsService = Utilities.LoadService<IDccSettingsService>(Utilities.GetWorkingContext(m_ExpressionDomainObject));
                        // The extended adapter's value is the base text. The pin name below is
                        // used only when that adapter or its value is missing.
                        string result = m_PropertyAdapterToExtend?.PropertyValue?.ToString();

	                    // fallback for the case that PropertyAdapterToExtend is null, should actually never be the case
						result ??= blockPin.Name;

						string pinName = result;

                        // Example: a published pin with ShowPinName off yields base text, then the
                        // separator, then ParameterText; an unpublished pin, or ShowPinName on,
                        // yields the base text alone.
                        if (blockPin.IsPublished)
                        {
                            if (dccSettingsService == null || !dccSettingsService.ShowPinName)
                            {
                                pinName += DccConstants.s_ParameterCommentSeparator;
                                pinName += blockPin.ParameterText;
                            }
                        }

                        return pinName;
                    }

					// External variables ignore the borrowed adapter and show their own display
					// text with header text.
					if (DomainObjectTools.IsTypeOf(m_ExpressionDomainObject, 21))
					{
						UExternalVariable blockExpression = new UExternalVariable(m_ExpressionDomainObject);
						return blockExpression.GetDisplayTextWithHeaderTextForDccParameter;
					}
				}


                
                // Any other expression type passes the borrowed value through unchanged.
                return m_PropertyAdapterToExtend?.PropertyValue;
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Gets the collection propety adapter which should be extended
        /// </summary>
        private IPropertyAdapter GetPropertAdapterToExtend()
        {
            // The pattern match covers a null expression as well as a service that is missing or
            // is not an IPropertyContainer.
            if(m_ExpressionDomainObject?.GetService(typeof(IPropertyContainer)) is IPropertyContainer propertyContainer)           
            {
                return propertyContainer["FunctionCharts.LogicalPath"];
            }
                    
            return null;
        }

        /// <summary>
        /// Returns the Connection's valid expression that represents the Source or the Sink expression
        /// Null, if the Connection's expressions is invalid
        /// </summary>
        private IDomainObject GetExpression(IDomainObject domainObject)
        {
            UConnection connection = new UConnection(domainObject);

            // Only the exact name "Target.Sink" selects the sink; every other name, including
            // "Target.Source", gets the source expression.
            if (this.PropertyName.Equals("Target.Sink"))
            {
                return connection.SinkExpression;
            }

            return connection.SourceExpression;
        }
    }


    internal class ConnectionPropertyContainer : IPropertyContainer
    {
        private readonly IDomainObject m_ConnectionDomainObject;

        #region "Events"

        object m_LockObject = new object();
        private event EventHandler ObjectChangedEvent;

        #endregion

        public ConnectionPropertyContainer(IDomainObject connectionDomainObject)
        {
            m_ConnectionDomainObject = connectionDomainObject;
        }

        #region IPropertyContainer Members

        public IPropertyAdapter this[string name]
        {
            get
            {
                // Names match case-sensitively. There is no cache, so each read builds a new
                // adapter and resolves the expression and borrowed adapter again.
                if (name.Equals("Target.Sink") ||
                    name.Equals("Target.Source"))
                {
                    return new ConnectionPropertyAdapter(this, m_ConnectionDomainObject, name);
                }

                return null;
            }
        }

        System.Collections.Generic.IList<string> IPropertyContainer.Properties
        {
            get
            {
                // A new list is returned on each call, so callers can change it without affecting
                // the container.
                return new System.Collections.Generic.List<string>()
                           {
                               "Target.Sink",
                               "Target.Source"
                           };
            }
        }

        event EventHandler IPropertyContainer.ObjectChanged
        {
            add
            {
                // The lock keeps concurrent subscribe and unsubscribe calls from losing each
                // other's handlers.
                lock (m_LockObject)
                {
                    ObjectChangedEvent += value;
                }
            }

            remove
            {
                lock (m_LockObject)
                {
                    ObjectChangedEvent -= value;
                }
            }
        }

        #endregion

        #region Privates

        private void OnObjectChanged(object sender, EventArgs e)
        {
            // Copying the delegate to a local before the null check keeps a concurrent unsubscribe
            // from nulling it between the check and the call.
            EventHandler handler = ObjectChangedEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion
    }
}
