/*
 * Base factory that turns domain and core objects into engineering-system wrappers. Each public
 * Create method returns null for a null argument and substitutes this factory when factoryContact
 * is null. It then hands both to the matching abstract Impl method, so derived classes supply the
 * wrapping and never receive nulls. CreateDccObject picks the Impl method itself: a domain object
 * by its object type id, a core object only if it is an offline drive object. Parameters and pin
 * types are never produced through CreateDccObject.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Tools;
using Siemens.Welrator.ES.Base;
using Siemens.Welrator.ES.Enums;
using Siemens.Welrator.ES.Helpers;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter
{
    /// <summary>
    /// Factory to create wrapper objects for DCC engineering system.
    /// </summary>
    public abstract class ESObjectWrapperFactoryBase : IESObjectWrapperFactory
    {
        /// <summary>
        /// Derived classes implement these. Each receives a non-null source object and the factory
        /// the public method resolved, which may be a factory the caller passed in rather than this
        /// one.
        /// </summary>
        protected abstract IParameter CreateParameterImpl(CfcPin associatedPin, IESObjectWrapperFactory factoryContact);

        protected abstract IPin CreatePinImpl(IDomainObject variableMember, IESObjectWrapperFactory factoryContact);

        protected abstract IExternalVariable CreateExtvarImpl(IDomainObject externalVariable, IESObjectWrapperFactory factoryContact);

        protected abstract IBlock CreateBlockImpl(IDomainObject variableRoot, IESObjectWrapperFactory factoryContact);

        protected abstract IPinType CreatePinTypeImpl(IDomainObject ioVariable, IESObjectWrapperFactory factoryContact);

        protected abstract IConnection CreateConnectionImpl(IDomainObject assignment, IESObjectWrapperFactory factoryContact);

        protected abstract IDriveObject CreateDriveObjectImpl(ICoreObject driveObject, IESObjectWrapperFactory factoryContact);

        protected abstract IChart CreateChartImpl(IDomainObject program, IESObjectWrapperFactory factoryContact);

        /// <summary>
        /// Creates a dcc-wrapper-object from the given domain object.
        /// </summary>
        public IDccObject CreateDccObject(IDomainObject domainObject, IESObjectWrapperFactory factoryContact = null)
        {
            if (domainObject == null)
            {
                // A null domain object returns null before the type id is read, so
                // CreateDccObjectImpl can call GetObjectType without a check.
                return null;
            }

            // Defaulting to this means the Impl method always gets a factory to hand on. If a
            // caller passes its own factory, the Impl method receives that one instead.
            factoryContact = factoryContact ?? this;

            return CreateDccObjectImpl(domainObject, factoryContact);
        }

        /// <summary>
        /// Create a dcc-wrapper-object from the given core object.
        /// </summary>
        public IDccObject CreateDccObject(ICoreObject coreObject, IESObjectWrapperFactory factoryContact = null)
        {
            if (coreObject == null)
            {
                return null;
            }

            // Same defaulting as the domain-object overload; the private CreateDccObjectImpl then
            // decides whether a wrapper is made at all.
            factoryContact = factoryContact ?? this;

            return CreateDccObjectImpl(coreObject, factoryContact);
        }

        /// <summary>
        /// Creates a parameter from the pin object of the chart.
        /// </summary>
        public IParameter CreateParameter(CfcPin associatedPin, IESObjectWrapperFactory factoryContact = null)
        {
            // The source here is a CfcPin rather than a domain or core object, and CreateDccObject
            // never reaches this path.
            if (associatedPin == null)
            {
                return null;
            }

            factoryContact = factoryContact ?? this;

            return CreateParameterImpl(associatedPin, factoryContact);
        }

        /// <summary>
        /// Creates a pin from a domain objet (i.e. variable member).
        /// </summary>
        public IPin CreatePin(IDomainObject variableMember, IESObjectWrapperFactory factoryContact = null)
        {
            if (variableMember == null)
            {
                return null;
            }

            factoryContact = factoryContact ?? this;

            return CreatePinImpl(variableMember, factoryContact);
        }

        /// <summary>
        /// Creates a external var from a domain object (i.e. variable member).
        /// </summary>
        public IExternalVariable CreateExtvar(IDomainObject externalVariable, IESObjectWrapperFactory factoryContact = null)
        {            
            if (externalVariable == null)
            {
                return null;
            }

            factoryContact = factoryContact ?? this;

            return CreateExtvarImpl(externalVariable, factoryContact);
        }

        /// <summary>
        /// Creates a block from a domain objet (i.e. variable root).
        /// </summary>
        public IBlock CreateBlock(IDomainObject variableRoot, IESObjectWrapperFactory factoryContact = null)
        {
            if (variableRoot == null)
            {
                return null;
            }

            factoryContact = factoryContact ?? this;

            return CreateBlockImpl(variableRoot, factoryContact);
        }

        /// <summary>
        /// Creates a pin instance from a domain.
        /// </summary>
        public IPinType CreatePinType(IDomainObject ioVariable, IESObjectWrapperFactory factoryContact = null)
        {
            // No type id in CreateDccObject leads to CreatePinTypeImpl, so a pin type is only
            // produced by calling this method directly.
            if (ioVariable == null)
            {
                return null;
            }

            factoryContact = factoryContact ?? this;

            return CreatePinTypeImpl(ioVariable, factoryContact);
        }

        /// <summary>
        /// Creates a connection from an assignment domain object.
        /// </summary>
        public IConnection CreateConnection(IDomainObject assignment, IESObjectWrapperFactory factoryContact = null)
        {
            if (assignment == null)
            {
                return null;
            }

            factoryContact = factoryContact ?? this;

            return CreateConnectionImpl(assignment, factoryContact);
        }

        /// <summary>
        /// Creates an instance of drive object.
        /// </summary>
        public IDriveObject CreateDriveObject(ICoreObject driveObject, IESObjectWrapperFactory factoryContact = null)
        {
            if (driveObject == null)
            {
                return null;
            }

            factoryContact = factoryContact ?? this;

            return CreateDriveObjectImpl(driveObject, factoryContact);
        }

        /// <summary>
        /// Creates an instance of a chart.
        /// </summary>
        public IChart CreateChart(IDomainObject program, IESObjectWrapperFactory factoryContact = null)
        {
            if (program == null)
            {
                return null;
            }

            factoryContact = factoryContact ?? this;

            return CreateChartImpl(program, factoryContact);
        }

        private IDccObject CreateDccObjectImpl(IDomainObject domainObject, IESObjectWrapperFactory factoryContact)
        {
            // Routes by the object type id. For example, an object whose id is 31 or 32 becomes a
            // connection through CreateConnectionImpl, and one whose id is 6 becomes a chart.
            switch (domainObject.GetObjectType().Id)
            {
                case 27:
                    return CreatePinImpl(domainObject, factoryContact);

                case 21:
                    return CreateExtvarImpl(domainObject, factoryContact);

                case 26:
                    return CreateBlockImpl(domainObject, factoryContact);

                case 31:
                case 32:
                    return CreateConnectionImpl(domainObject, factoryContact);

                case 6:
                    return CreateChartImpl(domainObject, factoryContact);
            }

            // Any id not listed, say 99, yields null rather than an exception, so callers must
            // handle a null wrapper.
            return null;
        }

        /// <summary>
        /// The default null for factoryContact is never used here, because the public overload has
        /// already replaced null with this.
        /// </summary>
        private IDccObject CreateDccObjectImpl(ICoreObject coreObject, IESObjectWrapperFactory factoryContact = null)
        {
            // Only objects that pass this offline drive object check are wrapped; every other core
            // object gives null.
            if (ValidateArgument.ValidateArgumentObject.IsOfflineDriveObject(coreObject))
            {
                return CreateDriveObjectImpl(coreObject, factoryContact);
            }

            return null;
        }
    }
}
