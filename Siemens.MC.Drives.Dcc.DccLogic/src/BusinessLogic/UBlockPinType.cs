namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.Extensions;
    using Siemens.MC.Drives.Dcc.Common.DataType;
    using Siemens.MC.Drives.Dcc.Common.Tools;
    using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.CommonGen;
    using Siemens.MC.Drives.Dcc.DccLogic.Common;
    using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
    using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter.CfcObjects;
    using Siemens.MC.Drives.Dcc.DccLogic.Common.Navigation;
    using Siemens.Welrator.ES.Interfaces;
    using System;
    using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

    /// <summary>
    /// Representation of the function block's signal with regards to properties of the block type.
    /// </summary>
    /// <remarks>
    /// <para>
    ///   New FI4 constants for the access of manually configured block pins.
    ///   Define behavior and properties for pins which are instantiated cloned from a predecessor:
    /// </para>
    /// <para>
    ///   Retain Without this flag on instantiation neither a predecessor is cloned
    /// having this flag set, nor the cloned pin is connected. Hence PotCtrl speed
    /// control will always start at 0 in case of a cyclic connection.
    /// </para>
    /// <para>
    ///   ProtectedOnClone This flag causes a cloning not connected to the run sequence for any cloned pin.
    /// The cloned pin flag is also set. For all pins not cloned this flag has no effect.
    /// </para>
    /// <para>
    ///   ProtectedOnClone and ProtectAgainstCloneSearch
    /// This combination excludes pins to be cloned from a predecessor at the
    /// next search but allows the connection of a changed or manually created
    /// cloned pin to the run sequence, if this has been done reliably.
    /// </para>
    /// </remarks>
    internal class UBlockPinType : IPinType, IDccObject
    {
        /// <summary>
        /// A reference to the decorated pin.
        /// </summary>
        private readonly IPinType m_DecoratedPinType;

        /// <summary>
        /// The object factory for object instantiation.
        /// </summary>
        private readonly IDccObjectBLFactory m_ObjectFactory;

        /// <summary>
        /// A reference to the ES layer object.
        /// </summary>
        private readonly IDomainObject idomainObj;

        private readonly IWorkingContext m_WorkingContext;

        /// <summary>
        /// Initializes a new instance of the UBlockPinType class.
        /// </summary>
        /// <param name="decoratedPinType">A reference to the wrapped CfcPinType</param>
        /// <param name="objectFactory">a reference to the <see cref="DccObjectBLFactory"/></param>
        /// <remarks>
        /// This class is only instantiated by an object factory.
        /// </remarks>
        public UBlockPinType(IPinType decoratedPinType, DccObjectBLFactory objectFactory)
        {
            this.m_DecoratedPinType = decoratedPinType;
            this.m_ObjectFactory = objectFactory;
            this.idomainObj = HackDomainObjectFromBLPinType(decoratedPinType);
        }

        #region Statement => DataPoint

        #region Decorations
        /// <summary>
        /// Gets the default value.
        /// </summary>
        public object DefaultValue
        {
            get
            {
                return this.m_DecoratedPinType.DefaultValue;
            }
        }

        /// <summary>
        /// Gets the minimum value.
        /// </summary>
        public object MinValue
        {
            get
            {
                return this.m_DecoratedPinType.MinValue;
            }
        }

        /// <summary>
        /// Gets the maximum value.
        /// </summary>
        public object MaxValue
        {
            get
            {
                return this.m_DecoratedPinType.MaxValue;
            }
        }

        /// <summary>
        /// Gets the data type.
        /// </summary>
        public DccDataType DataType
        {
            get
            {
                return this.m_DecoratedPinType.DataType;
            }
        }
        #endregion

        #region UBlockPinType functionality

        /// <summary>
        /// Output ToString()
        /// </summary>
        /// <returns> Debug version of the ToString method</returns>
        public override string ToString()
        {
            return this.ToDebugString();
        }

        /// <summary>
        /// Make ToString() a little more detailed about this object.
        /// </summary>
        /// <returns>A string with details about this object</returns>
        private string ToDebugString()
        {
            // The text after the prefix comes from the decorated pin type's own ToString.
            return "a UBlockPinType decorating " + this.m_DecoratedPinType;
        }
        #endregion

        /// <summary>
        /// Name of the pin
        /// </summary>
        internal string Name
        {
            get
            {
                // Convert.ToString turns a missing attribute into an empty string, not null;
                // Comment, Unit and Direction behave the same.
                return Convert.ToString(this.idomainObj.GetAttribute(DomainObjectIds.IOVariable.Attributes.Name));
            }
        }

        /// <summary>
        /// Determines whether the Pin is visible to the test framework
        /// </summary>
        internal bool ForTest
        {
            get
            {
                // Convert.ToBoolean(null) is false, so an unset attribute reads as false;
                // IsInvisible behaves the same.
                return Convert.ToBoolean(this.idomainObj.GetAttribute(DomainObjectIds.IOVariable.Attributes.ForTest));
            }
        }

        /// <summary>
        /// Determines whether the Pin is invisible for the target system
        /// </summary>
        internal bool IsInvisible
        {
            get
            {
                return Convert.ToBoolean(this.idomainObj.GetAttribute(DomainObjectIds.IOVariable.Attributes.Invisible));
            }
        }

        /// <summary>
        /// Description of the pin's purpose
        /// </summary>
        internal string Comment
        {
            get
            {
                return Convert.ToString(this.idomainObj.GetAttribute(DomainObjectIds.IOVariable.Attributes.Comment));
            }
        }

        /// <summary>
        /// The unit of the pin
        /// </summary>
        internal string Unit
        {
            get
            {
                return Convert.ToString(this.idomainObj.GetAttribute(DomainObjectIds.IOVariable.Attributes.Unit));
            }
        }

        /// <summary>
        /// The direction of the pin
        /// </summary>
        internal string Direction
        {
            get
            {
                return Convert.ToString(this.idomainObj.GetAttribute(DomainObjectIds.IOVariable.Attributes.SectionType));
            }
        }

        /// <summary>
        /// The block type the pin belongs to.
        /// </summary>
        internal UBlockType UBlockType
        {
            get
            {
                // A pin type's grandparent is its block type; a new UBlockType is built on every
                // access.
                return new UBlockType(this.idomainObj.GetParent().GetParent());
            }
        }

        /// <summary>
        /// Gets the UChartContainer.
        /// </summary>
        /// <value>
        /// The UChartContainer.
        /// </value>
        internal UChartContainer UChartContainer
        {
            get
            {
                return this.UBlockType.UChartContainer;
            }
        }

        /// <summary>
        /// True if the pin is a generic pin.
        /// </summary>
        public bool IsGeneric
        {
            get
            {
                bool retValue = false;

                // A block type has at most one generic pin, compared by exact, case-sensitive
                // name; a type without one yields false.
                if (this.UBlockType.GenericPin != null)
                {
                    if (this.UBlockType.GenericPin.Name.Equals(this.Name))
                    {
                        retValue = true;
                    }
                }

                return retValue;
            }
        }
        #endregion

        #region Legacy constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="UBlockPinType"/> class.
        /// </summary>
        /// <param name="pinType">PinType represented as IDomainObject.</param>
        public UBlockPinType(IDomainObject pinType)
        {
            // Both null and any object type other than DomainObjectIds.IOVariable.Type throw ArgumentException.
            if (pinType == null || pinType.GetObjectType().Id != DomainObjectIds.IOVariable.Type)
            {
                throw new ArgumentException(
                          "IOVariable is required as IDomainObject!");
            }

            this.idomainObj = pinType;
            // m_WorkingContext is assigned only here; the factory constructor leaves it null.
            this.m_WorkingContext = Utilities.GetWorkingContext(pinType);

            // Determine drive model specific extension modules:
            IBusinessLogicServiceProviderQuarantine isolatedRegistry = TargetSystemResolver.HackInBLServiceProvider(
                m_WorkingContext,
                () => NavigationHelper.GetDriveObject(pinType));

            // NOTE: this.m_DecoratedPinType can not be created by newing the instance instead of using the object factory
            // as inheriting classes might call members of the object
            // factory. e.g. new DccObject() -> DccObjectNamed() calls name setter which is overloaded in inheriting classes.
            IESObjectWrapperFactory shadowFactory = isolatedRegistry.GetService<IESObjectWrapperFactory>();

            // The decorated pin type and the object factory come from the drive-specific registry
            // resolved from this pin type's drive object.
            this.m_DecoratedPinType = shadowFactory.CreatePinType(pinType);
            this.m_ObjectFactory = isolatedRegistry.GetService<IDccObjectBLFactory>();
        }
        #endregion

        /// <summary>
        /// decoratedPinType must be a CfcPinType: otherwise as yields null, the cast keeps null and
        /// reading DomainObject throws NullReferenceException. Unlike UBlock, no layers are peeled
        /// here.
        /// </summary>
        private static IDomainObject HackDomainObjectFromBLPinType(IPinType cfcPinType) => (cfcPinType as CfcPinType).DomainObject;
    }
}
