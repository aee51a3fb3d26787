using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.ESAdapter;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.CommonGen
{
    /// <summary>
    /// This is an experimental component intended to optimize code within generations.
    /// It allows to register specializations of the created objects per requested object type,
    /// falling back to a default factory for all types without a registered specialization.
    /// </summary>
    internal class DynamicESObjectWrapperFactory : ESObjectWrapperFactoryBase
    {
        /// <summary>
        /// This represents a function that takes two object as determinants (one of which is a domain object - probably the most sensible choice to be used in finding
        /// a unique description of every possible specialization).
        /// </summary>
        /// <typeparam name="T">Type of the return value, swhoud be derived from <see cref="IDccObject"/>, itself derived from such.</typeparam>
        /// <param name="domainObject">A domain object based on which it is possible to derive an exact description of the object.</param>
        /// <param name="factoryPassthrough">A passthrough factory - used only in cases in which it's possible to pass it anyway.</param>
        public delegate T DccObjectCreator<out T>(IDomainObject domainObject, IESObjectWrapperFactory factoryPassthrough) where T : IDccObject;

        /// <summary>
        /// Factory that lets callers register a creator per requested wrapper interface. Any type
        /// without a registration, or whose creator returns null, goes to the default factory.
        /// </summary>
        public DynamicESObjectWrapperFactory(IESObjectWrapperFactory defaultFactory = null)
        {
            // Without an explicit default, a plain ESObjectWrapperFactory handles every
            // unregistered type.
            m_DefaultFactory = defaultFactory ?? new ESObjectWrapperFactory();
            m_Prototypes = new Dictionary<Type, DccObjectCreator<IDccObject>>();
        }

        /// <summary>
        /// The class constraint is what allows a creator of TObject to be stored as a creator of
        /// IDccObject through the covariant out parameter. The key is typeof(TObject), and lookups
        /// use IPin, IBlock, IConnection, IExternalVariable, IPinType or IChart. A creator
        /// registered under any other type, such as a concrete class, is therefore never called.
        /// </summary>
        public DynamicESObjectWrapperFactory WithObjectPrototype<TObject>(DccObjectCreator<TObject> prototype)
            where TObject : class, IDccObject
        {
            // Registering a second creator for the same type replaces the first one.
            m_Prototypes[typeof(TObject)] = prototype;
            return this;
        }

        protected override IPin CreatePinImpl(IDomainObject variableMember, IESObjectWrapperFactory factoryContact)
        {
            // A registered creator that returns null does not stop creation: the default factory
            // is used instead.
            return CreatePrototypeIfDefined<IPin>(variableMember, factoryContact) ??
                   m_DefaultFactory.CreatePin(variableMember, factoryContact);
        }

        protected override IBlock CreateBlockImpl(IDomainObject variableRoot, IESObjectWrapperFactory factoryContact)
        {
            return CreatePrototypeIfDefined<IBlock>(variableRoot, factoryContact) ??
                   m_DefaultFactory.CreateBlock(variableRoot, factoryContact);
        }

        protected override IConnection CreateConnectionImpl(IDomainObject assignment, IESObjectWrapperFactory factoryContact)
        {
            return CreatePrototypeIfDefined<IConnection>(assignment, factoryContact) ??
                   m_DefaultFactory.CreateConnection(assignment, factoryContact);
        }

        protected override IExternalVariable CreateExtvarImpl(IDomainObject externalVariable, IESObjectWrapperFactory factoryContact)
        {
            return CreatePrototypeIfDefined<IExternalVariable>(externalVariable, factoryContact) ??
                   m_DefaultFactory.CreateExtvar(externalVariable, factoryContact);
        }

        protected override IPinType CreatePinTypeImpl(IDomainObject ioVariable, IESObjectWrapperFactory factoryContact)
        {
            return CreatePrototypeIfDefined<IPinType>(ioVariable, factoryContact) ??
                   m_DefaultFactory.CreatePinType(ioVariable, factoryContact);
        }

        protected override IChart CreateChartImpl(IDomainObject program, IESObjectWrapperFactory factoryContact)
        {
            return CreatePrototypeIfDefined<IChart>(program, factoryContact) ??
                   m_DefaultFactory.CreateChart(program, factoryContact);
        }

        /// <summary>
        /// Parameters and drive objects never consult registered creators; they always come from
        /// the default factory.
        /// </summary>
        protected override IParameter CreateParameterImpl(
            CfcPin associatedPin,
            IESObjectWrapperFactory factoryContact)
        {
            return m_DefaultFactory.CreateParameter(associatedPin, factoryContact);
        }

        protected override IDriveObject CreateDriveObjectImpl(ICoreObject driveObject, IESObjectWrapperFactory factoryContact)
        {
            return m_DefaultFactory.CreateDriveObject(driveObject, factoryContact);
        }

        private T CreatePrototypeIfDefined<T>(IDomainObject domainObject, IESObjectWrapperFactory factoryContact)
            where T: class, IDccObject
        {
            // The cast always matches the stored creator, because the entry under typeof(T) was
            // registered as a creator of T.
            if (m_Prototypes.TryGetValue(typeof(T), out var prototype))
            {
                return (T)prototype(domainObject, factoryContact);
            }

            return default(T);
        }

        private readonly IDictionary<Type, DccObjectCreator<IDccObject>> m_Prototypes;

        private readonly IESObjectWrapperFactory m_DefaultFactory;
    }
}
