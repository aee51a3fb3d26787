/*
 * Gives callers a chart container for a drive object whether or not a real one exists yet. The
 * overrides supply the base proxy with three things: a lookup of the existing container in the
 * drive's function-charts frame, a test for whether a container is usable, and a
 * DummyChartContainer substitute. Reads and PeelAs go to FunctionalObject, which is either the
 * real container or the substitute. CreateChild makes the real container on demand when
 * FunctionalObject cannot create children. Deletion state comes from the drive's core object, not
 * from the container.
 */
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;

namespace Siemens.MC.Drives.Dcc.Openness
{

    internal class ChartContainerAvailabilityProxy: GenericAvailabilityProxy<IChartContainer>,
                            IChartContainer, IChildCreator<IChart>, IDeletable
    {
        /// <summary>
        /// Drive object whose core object is used to look up and create the real container and to
        /// report deletion.
        /// </summary>
        private readonly IDriveObject m_DriveObject;

        //this can be only used for returning results or being compared
        private IChartContainer m_SubstituteDummyContainer;

        public ChartContainerAvailabilityProxy(IDriveObject driveObject)
        {
            m_DriveObject = driveObject;
        }

        public IDriveObject DriveObject
        {
            get { return FunctionalObject.DriveObject; }
        }

        public IEnumerable<IChart> Charts
        {
            get { return FunctionalObject.Charts; }
        }

        /// <summary>
        /// The real container is used directly when it can create children. DummyChartContainer
        /// does not implement IChildCreator, so while the substitute is active the real container
        /// is created first and the child is created on it.
        /// </summary>
        public object CreateChild(out IChart createdChild, ChildResolutionInformation<IChart> childResolutionInformation = null)
        {
            IChildCreator<IChart> creator = FunctionalObject as IChildCreator<IChart>;
            if (creator != null)
            {
                return creator.CreateChild(out createdChild, childResolutionInformation);
            }

            //create the actual chart container and do the call on that
            IChildCreator<IChart> actual = CreateActualChartContainer();
            return actual.CreateChild(out createdChild, childResolutionInformation);
        }

        bool IDeletable.IsDeleted
        {
            get
            {
                // Deletion follows the drive, so the proxy reads as deleted even when no real
                // container was ever created.
                ICoreObject coreObject = m_DriveObject.PeelAs<UDriveObject>().CoreObject;
                return coreObject.IsDeleted || coreObject.IsDeleting; //IsDeleting is true when the drive is not valid (for example after switching the hardware type)
                                                                      // in this case we need to return true here also
            }
        }

        object IDeletable.Delete()
        {
            IDeletable deletable = FunctionalObject as IDeletable;
            // With no deletable functional object, such as the dummy, nothing is deleted and
            // OperationNotSupported is returned.
            return deletable != null ? deletable.Delete() : SinamicsResult.OperationNotSupported;
        }

        protected override IChartContainer SubstituteObject
        {
            get
            {
                // Created once and then reused, so every read returns the same dummy instance.
                if (m_SubstituteDummyContainer == null)
                {
                    m_SubstituteDummyContainer = new DummyChartContainer(m_DriveObject);
                }
                return m_SubstituteDummyContainer;
            }
        }

        /// <summary>
        /// A null container or one reporting IsDeleted is not usable. A non-null container that
        /// does not implement IDeletable counts as usable.
        /// </summary>
        protected override bool IsFunctionalObject(IChartContainer chartContainer)
        {
            if (chartContainer == null)
            {
                return false;
            }
            IDeletable deletable = chartContainer as IDeletable;
            if (deletable != null && deletable.IsDeleted)
            {
                return false;
            }
            return true;
        }

        protected override bool TryAttainingActualObject(out IChartContainer chartContainer)
        {
            // Only looks up an existing container and never creates one. If none exists,
            // IsFunctionalObject(null) returns false.
            chartContainer = TryGetActualChartContainer();
            return IsFunctionalObject(chartContainer);
        }

        private UChartContainer CreateActualChartContainer()
        {
            ICoreObject driveObject = m_DriveObject.PeelAs<UDriveObject>().CoreObject;

            var workingContext = Common.Tools.Utilities.GetWorkingContextOfCoreObject(driveObject);
            var fc = Common.Tools.Utilities.LoadFunctionChartsFrame(workingContext);

            // Creates a "SinamicsTarget" resource for the drive's core object in the frame of that
            // object's working context, and wraps the new object in UChartContainer.
            return new UChartContainer(fc.CreateResource(driveObject, "SinamicsTarget", null).Object);
        }

        private IChartContainer TryGetActualChartContainer()
        {
            ICoreObject driveObject = m_DriveObject.PeelAs<UDriveObject>().CoreObject;
            var fc = Common.Tools.Utilities.LoadFunctionChartsFrame(Common.Tools.Utilities.GetWorkingContextOfCoreObject(driveObject));

            // A null resource means the drive has no chart container yet. The null goes back to
            // TryAttainingActualObject.
            var chartContainer = fc.GetResource(driveObject);
            if (chartContainer == null)
            {
                return null;
            }
            return new UChartContainer(chartContainer);
        }

        /// <summary>
        /// Returns the proxy itself when it already satisfies the requested type. Otherwise the
        /// request goes to the real container or the dummy.
        /// </summary>
        TSoughtImplementation ILayeredLogic<IChartContainer>.PeelAs<TSoughtImplementation>()
        {
            //If this object can cast itself, it knows it is the right implementation
            var result = this as TSoughtImplementation;
            if (result != null)
            {
                return result;
            }
            return FunctionalObject.PeelAs<TSoughtImplementation>();
        }
    }
}
