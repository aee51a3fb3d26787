/*
 * Builds wrapper objects in two stages: each creation call goes to the lower
 * IESObjectWrapperFactory, and its result is passed through the matching Decorate method of the
 * higher IDccObjectBLFactory before it reaches the caller. Because the class itself implements
 * IESObjectWrapperFactory, it can be used anywhere a plain wrapper factory is expected, such as
 * the factory CfcPin and CfcBlock call for linked pins, blocks and charts. The factoryContact
 * argument is forwarded unchanged, so the lower factory decides how a null contact is handled.
 */
using System;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter
{
    /// <summary>
    /// Compound Factory: the lower factory creates the objects, the higher factory decorates them
    /// </summary>
    public class CompoundFactory: IESObjectWrapperFactory
    {
        /// <summary>
        /// Does the actual construction and is the only one that receives the domain or core object
        /// and the caller's factoryContact.
        /// </summary>
        private readonly IESObjectWrapperFactory m_LowerFactory;
        /// <summary>
        /// Only ever receives finished wrappers from the lower factory, never the underlying
        /// objects.
        /// </summary>
        private readonly IDccObjectBLFactory m_HigherFactory;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="lowerFactory">lower factory</param>
        /// <param name="higherFactory">higher factory</param>
        public CompoundFactory(IESObjectWrapperFactory lowerFactory, IDccObjectBLFactory higherFactory)
        {
            // Both factories are checked here, so the Create methods can use them without null
            // checks, and a missing factory fails at construction rather than at the first
            // creation call.
            this.m_LowerFactory = lowerFactory ?? throw new ArgumentNullException(nameof(lowerFactory));
            this.m_HigherFactory = higherFactory ?? throw new ArgumentNullException(nameof(higherFactory));
        }


        /// <summary>
        /// The two CreateDccObject overloads differ only in the source object they accept, a domain
        /// object or a core object, and both end in the same DecorateObject call.
        /// </summary>
        public IDccObject CreateDccObject(IDomainObject domainObject, IESObjectWrapperFactory factoryContact = null)
        {
            return this.m_HigherFactory.DecorateObject(this.m_LowerFactory.CreateDccObject(domainObject, factoryContact));
        }

        public IDccObject CreateDccObject(ICoreObject coreObject, IESObjectWrapperFactory factoryContact = null)
        {
            return this.m_HigherFactory.DecorateObject(this.m_LowerFactory.CreateDccObject(coreObject, factoryContact));
        }

        public IBlock CreateBlock(IDomainObject variableRoot, IESObjectWrapperFactory factoryContact = null)
        {
            return this.m_HigherFactory.DecorateBlock(this.m_LowerFactory.CreateBlock(variableRoot, factoryContact));
        }

        public IConnection CreateConnection(IDomainObject assignment, IESObjectWrapperFactory factoryContact = null)
        {
            return this.m_HigherFactory.DecorateConnection(this.m_LowerFactory.CreateConnection(assignment, factoryContact));
        }

        public IExternalVariable CreateExtvar(IDomainObject externalVariable, IESObjectWrapperFactory factoryContact = null)
        {
            return this.m_HigherFactory.DecorateExtvar(this.m_LowerFactory.CreateExtvar(externalVariable, factoryContact));
        }

        public IPinType CreatePinType(IDomainObject ioVariable, IESObjectWrapperFactory factoryContact = null)
        {
            return this.m_HigherFactory.DecoratePinType(this.m_LowerFactory.CreatePinType(ioVariable, factoryContact));
        }

        /// <summary>
        /// Takes the concrete CfcPin rather than IPin, which matches CfcPin.Parameter passing
        /// itself in once IsPublished is true.
        /// </summary>
        public IParameter CreateParameter(CfcPin associatedPin, IESObjectWrapperFactory factoryContact = null)
        {
            return this.m_HigherFactory.DecorateParameter(this.m_LowerFactory.CreateParameter(associatedPin, factoryContact));
        }

        public IPin CreatePin(IDomainObject variableMember, IESObjectWrapperFactory factoryContact = null)
        {
            return this.m_HigherFactory.DecoratePin(this.m_LowerFactory.CreatePin(variableMember, factoryContact));
        }

        public IDriveObject CreateDriveObject(ICoreObject driveObject, IESObjectWrapperFactory factoryContact = null)
        {
            return this.m_HigherFactory.DecorateDriveObject(this.m_LowerFactory.CreateDriveObject(driveObject, factoryContact));
        }

        public IChart CreateChart(IDomainObject program, IESObjectWrapperFactory factoryContact = null)
        {
            return this.m_HigherFactory.DecorateChart(this.m_LowerFactory.CreateChart(program, factoryContact));
        }
    }
}
