using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities.CoreObjectHelpers;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter.SdrObjects;
using Siemens.MC.Drives.Dcc.DccLogic.CoreModel;
using static Siemens.MC.Drives.Dcc.DccLogic.Tools.ValidateArgument;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    /// <summary>
    /// Decorator around an IDriveObject. Id queries go to the decorated object, and core-object
    /// access uses the ICoreObject resolved at construction. Equality and hashing use only that
    /// core object.
    /// </summary>
    internal class UDriveObject : IDriveObject
    {
        readonly IDccObjectBLFactory m_DccObjectBlFactory;
        readonly IDriveObject m_DecoratedDriveObject;
        readonly ICoreObject m_DriveObject;

        public TSoughtImplementation PeelAs<TSoughtImplementation>() where TSoughtImplementation : class, IDriveObject
        {
            // Checks this layer first and then recurses into the decorated object, so the
            // outermost layer of the sought type wins.
            var soughtImpl = this as TSoughtImplementation;

            if (soughtImpl != null)
            {
                return soughtImpl;
            }

            return m_DecoratedDriveObject.PeelAs<TSoughtImplementation>();
        }

        public ushort DriveObjectId 
        {
            get
            {
                return m_DecoratedDriveObject.DriveObjectId;
            }
        }

        /// <summary>
        /// Virtual. Defaults to DriveObjectId unless a derived class overrides it.
        /// </summary>
        public virtual ushort SysDoId
        {
            get
            {
                return DriveObjectId;
            }
        }

        public UDriveObject(IDriveObject decorandumDriveObject, IDccObjectBLFactory dccObjectBlFactory)
        {
            m_DecoratedDriveObject = decorandumDriveObject;
            m_DccObjectBlFactory = dccObjectBlFactory;
            // decorandumDriveObject must be an SdrDriveObject, otherwise the cast in
            // HackCoreObjectFromBLDriveObject throws.
            m_DriveObject = HackCoreObjectFromBLDriveObject(decorandumDriveObject);
        }

        /// <summary> Returns the core GetResource object data.</summary>
        /// <returns>ResourceData if successful, else null</returns>
        public IDomainObject GetResourceData(IWorkingContext workingContext)
        {
            // Null means either the function charts frame could not be loaded or it has no
            // resource for this drive object. Callers such as IsChartContainerAvailable treat both
            // as "no chart container".
            IFunctionChartsFrame funcChartsFrame = Utilities.LoadFunctionChartsFrame(workingContext);

            if (funcChartsFrame == null)
            {
                return null;
            }

            return funcChartsFrame.GetResource(m_DriveObject);
        }

        /// <summary>
        /// Determines if a ResourceData instance exists and matches a NodeData instance of a SINAMCIS device.
        /// </summary>
        public bool IsChartContainerAvailable(IWorkingContext workingContext)
        {
            return (GetResourceData(workingContext) != null);
        }

        /// <summary> Returns UChartContainer object data.</summary>
        /// <returns>UChartContainer if successful, else null</returns>
        public UChartContainer GetUResource(IWorkingContext workingContext)
        {
            IDomainObject resource = GetResourceData(workingContext);

            if (resource == null)
            {
                return null;
            }

            return new UChartContainer(resource);
        }

        /// <summary>Gets core object.</summary>
        public ICoreObject CoreObject
        {
            get
            {
                return m_DriveObject;
            }
        }

        /// <summary>Gets the type name as string.</summary>
        public object TypeName
        {
            get
            {
                ICoreObject drvObject = CoreObject;
                // The attribute set is looked up by its full type name. TypeName is null when the
                // set is not an IGenericAttributeSet.
                IAttributeSetInfo executionAttributeSetInfo = drvObject.Context.Meta.GetAttributeSet("Siemens.MC.Drives.Acx.Model.IPersistentExpandoAttributeSet");

                IGenericAttributeSet attributeSet = drvObject.GetAttributeSet(executionAttributeSetInfo, 
                                                                               GenericInterfaceMode.Instance, 
                                                                               GenericAccessMode.ReadWrite) as IGenericAttributeSet;

                return attributeSet?.GetAttribute("TypeName");
            }
        }

        /// <summary>
        /// Gets the core object representing the BICO RackData as ICoreObject
        /// </summary>
        public ICoreObject DriveObjectDeviceItem
        {
            get { return DccDeviceNavigation.GetRack(m_DriveObject); }
        }

        /// <summary>
        /// Gets the core object holding the the informations of a drive object as ICoreObject 
        /// </summary>
        public ICoreObject Device
        {
            get { return DccDeviceNavigation.GetDevice(m_DriveObject); }
        }

        /// <summary>
        /// The same as function MainNonProgrammableTargetData 
        /// but provided as UMainNonProgramableTarget object
        /// </summary>
        public UMainNonProgramableTarget UMainNonProgrammableTargetData
        {
            get { return new UMainNonProgramableTarget(MainNonProgrammableTargetData); }
        }

        /// <summary>
        /// Gets the core object for the main non programmable target
        /// </summary>
        public ICoreObject MainNonProgrammableTargetData
        {
            get { return DccDeviceNavigation.GetMainNonProgrammableTargetData(CoreObject); }
        }

        /// <summary>
        /// The same as function Device (core object holding infos of a drive object down the strean) 
        /// but provided as UDevice object
        /// </summary>
        public UDevice UDevice
        {
            get { return new UDevice(Device); }
        }

        /// <summary>
        /// Gets the name of the current drive object.
        /// </summary>
        public string Name
        {
            get
            {
                // The name comes from the rack's core attributes, not from the drive object
                // itself.
                ICoreObject rack = DccDeviceNavigation.GetRack(m_DriveObject);

                return ((ICoreAttributes)rack.GetAttributeSet(typeof(ICoreAttributes))).Name;
            }
        }

        /// <summary>
        /// Gets the DCC Chart Container Data
        /// </summary>
        public ICoreObject DccChartContainerData
        {
            get
            {
                return CoreObject.GetLinkedObject(CoreModel.DccChartContainerData.InRelations.DriveObject2DccChartContainer);
            }
        }

        /// <summary>
        /// Checks whether the current drive object is Control Unit
        /// </summary>
        public bool IsControlUnit
        {
            get
            {
                // Ids outside device won't be used -> no check for master object
                const int c_cuDoId = 1;
                // Drive object id 1 is treated as the control unit.
                return DriveObjectId == c_cuDoId;
            }
        }

        /// <summary>Initializes a new instance of the UDriveObject class.</summary>
        /// <param name="driveObject">Core object of the drive object.</param>
        public UDriveObject(ICoreObject driveObject)
        {
            // Only offline drive objects are accepted. Anything else throws before any service
            // lookup.
            if (!ValidateArgumentObject.IsOfflineDriveObject(driveObject))
            {
                throw new ArgumentException("ICoreObject must be DriveObjectData!");
            }

            // Assigned before the provider lookup because the callback passed to
            // HackInBLServiceProvider reads CoreObject.
            m_DriveObject = driveObject;


            IWorkingContext workingContext = Utilities.GetWorkingContextOfCoreObject(driveObject);

            IBusinessLogicServiceProviderQuarantine sdrDriveObjectBusinessLogicServiceProvider =
                TargetSystemResolver.HackInBLServiceProvider(workingContext, () =>
                {
                    return CoreObject;
                });

            // The "as" cast leaves the decorated reference null if the created wrapper is not an
            // IDriveObject. Delegating members such as DriveObjectId then throw.
            m_DecoratedDriveObject = sdrDriveObjectBusinessLogicServiceProvider.GetService<IESObjectWrapperFactory>().CreateDccObject(driveObject, null) as IDriveObject;

            m_DccObjectBlFactory = sdrDriveObjectBusinessLogicServiceProvider.GetService<IDccObjectBLFactory>();
        }

        /// <summary>
        /// Returns all charts assigned to the drive object data, or empty.
        /// </summary>
        public IEnumerable<IDomainObject> GetCharts(IWorkingContext workingContext)
        {
            const int c_Resource2Chart = 1502;
            const int c_RecursiveChartsBelowLibrary = 4502;

            IFunctionChartsFrame funcChartsFrame = Utilities.LoadFunctionChartsFrame(workingContext);

            if (funcChartsFrame == null)
            {
                // Returns an empty array rather than null, so callers can enumerate without a null
                // check.
                return new IDomainObject[0];
            }

            IDomainObject resourceData = GetResourceData(workingContext);

            if (resourceData == null)
            {
                return new IDomainObject[0];
            }

            IDomainObject firstChart = resourceData.GetLinkedObject(c_Resource2Chart);

            return DomainObjectTools.EnumerateLinkedObjects(firstChart, c_RecursiveChartsBelowLibrary);
        }

        /// <summary>
        /// Gets all charts assigned to the drive object.
        /// </summary>
        public IEnumerable<UChart> GetUCharts(IWorkingContext workingContext)
        {
            // Deferred iterator. Charts are reloaded from the working context on every
            // enumeration.
            foreach (IDomainObject chart in GetCharts(workingContext))
            {
                yield return new UChart(chart);
            }
        }

        /// <summary>
        /// Gets a chart by its name.
        /// </summary>
        public IDomainObject FindChart(IWorkingContext workingContext, string chartName)
        {
            foreach (UChart uChart in GetUCharts(workingContext))
            {
                // Uses the string == operator, so matching is exact and case-sensitive. The first
                // match wins, and null means no chart has that name.
                if (uChart.Name == chartName)
                {
                    return uChart.Program;
                }
            }
            return null;
        }

        public UDccChartContainerData GetOrCreateDccChartContainerData()
        {
            ICoreObject dccChartContainerData = DccChartContainerData;
            // Reuses an existing linked container. A new one is created only when the link yields
            // null.
            if (dccChartContainerData == null)
            {
                ICoreContext coreContext = CoreObject.Context;
                dccChartContainerData = coreContext.CreateInstance(
                    coreContext.Meta.GetObjectType(CoreModel.DccChartContainerData.TypeId), CoreObject);
            }

            return new UDccChartContainerData(dccChartContainerData);
        }

        public static bool IsOnlineObjectData(ICoreObject driveObject)
        {
            // Throws for a null drive object, and for an object whose type information is null.
            Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities.Argument.VerifyNotNull(driveObject, "coreObject");
            IObjectTypeInfo objectTypeInfo = driveObject.GetObjectType();
            Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities.Result.VerifyNotNull(objectTypeInfo, "objectTypeInfo");

            return objectTypeInfo.IsTypeOf(typeof(Siemens.Automation.DomainModel.OnlineObjectData));
        }

        internal static bool IsDriveObjectOfflineAndSupportsDcc(ICoreObject driveObject)
        {
            if (driveObject != null && DriveObjectCoreObjHelper.IsDriveObject(driveObject))
            {
                UDevice dev = new UDriveObject(driveObject).UDevice;

                // check if device is offline and supports dcc
                if (dev.IsOffline() && dev.SupportsDcc)
                {
                    return true;
                }
            }
            return false;
        }

        public override bool Equals(object obj)
        {
            UDriveObject uDriveObject = obj as UDriveObject;
            if (uDriveObject == null)
            {
                return false;
            }

            // Two wrappers are equal when they share a core object, even if their decorated
            // objects differ. GetHashCode is consistent with this.
            return CoreObject.Equals(uDriveObject.CoreObject);
        }

        public override int GetHashCode()
        {
            return CoreObject.GetHashCode();
        }

        /// <summary>
        /// This is an adapter function to support the transition of GetCoreObjectFromDriveObject 
        /// to GetCoreObjectFromBLDriveObject. It works by casting so is hackish.
        /// </summary>
        private ICoreObject HackCoreObjectFromBLDriveObject(IDriveObject sdrDriveObject)
        {
            return ((SdrDriveObject)sdrDriveObject).CoreObject;
        }
    }
}
