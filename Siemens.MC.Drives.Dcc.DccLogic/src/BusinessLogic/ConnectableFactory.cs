using System;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    /// <summary>
    /// Creates instance of <see cref="IConnectableObject"/>
    /// </summary>
    internal static class ConnectableFactory
    {
        #region Internal methods

        /// <summary>
        /// Creates a instance of <see cref="IConnectableObject"/> for given
        /// domain object.
        /// </summary>
        /// <param name="domainObject">.</param>
        /// <returns>Instance of <see cref="IConnectableObject"/> with the type of given domain object.</returns>
        internal static IConnectableObject CreateConnectableObject(IDomainObject domainObject)
        {
            //Chart interface
            int id = domainObject.GetObjectType().Id;
            // Only object type ids 23 and 27 map to a connectable object, and any other id throws
            // ArgumentException. A null domainObject throws NullReferenceException before this
            // check.
            if (id == 23)
            {
                return new UChartInterface(domainObject);
            }
            if (id == 27)
            {
                return new UBlockPin(domainObject);
            }
            throw new ArgumentException("The type of the IDomainObject have to be VariableMember or IOVariable!");
        }
        #endregion Internal methods
    }
}
