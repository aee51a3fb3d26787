using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter
{
    /// <summary>
    /// Adapter of a domain object to IConnection interface.
    /// </summary>
    public class CfcConnection : CfcObject, IConnection
    {
        private readonly IESObjectWrapperFactory m_ObjectFactory;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="domainObject">wrapped object</param>
        /// <param name="objectFactory">lower local object adapter factory (see <see cref="IESObjectWrapperFactory"/>)</param>
        public CfcConnection(IDomainObject domainObject, IESObjectWrapperFactory objectFactory)
            : base(domainObject, false)
        {
            // Connections pass false to the base constructor, so unlike blocks and pins they do
            // not suppress target system hooks.
            m_ObjectFactory = objectFactory;
        }

        /// <summary>
        /// Target Connectable object.
        /// </summary>
        public IConnectablePartner Sink
        {
            get
            {
                // If the wrapped linked object is not an IConnectablePartner, the as-cast yields
                // null instead of throwing.
                return m_ObjectFactory.CreateDccObject(m_DomainObject.GetLinkedObject(30504), null) as IConnectablePartner;
            }
        }

        /// <summary>
        /// Source connectable object.
        /// </summary>
        public IConnectablePartner Source
        {
            get
            {
                // Source and Sink differ only in the relation id they follow;
                // CfcPin.ConnectedPartners relies on the same pair.
                return m_ObjectFactory.CreateDccObject(m_DomainObject.GetLinkedObject(30503), null) as IConnectablePartner;
            }
        }
    }
}
