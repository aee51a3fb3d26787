/*
 * Acts as the Gen2 boundary component factory. IsResponsible claims a target when the core subtype
 * of its main non-programmable target data starts with the Gen2 prefix. The Create methods and
 * GetService then hand out Gen2 helpers, or shared base helpers where no Gen2 subtype exists. Each
 * call builds new objects, and the only state they share is the WorkingContext this class
 * inherits. Objects that need value comparison get a CfcComparerLite built from the CFC data type
 * tools loaded for that context on each call.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.Bico;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Bico;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter.Bico;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Export;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Import;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.CopyPaste;
using Siemens.MC.Drives.Dcc.DccLogic.Gen2.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Gen2.ESAdapter.CfcObjects;
using Siemens.MC.Drives.Dcc.DccLogic.Gen2.Export;
using Siemens.MC.Drives.Dcc.DccLogic.Gen2.Import;
using Siemens.MC.Drives.Dcc.DccLogic.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.ESAdapter.BrowsingExtension;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System;


namespace Siemens.MC.Drives.Dcc.DccLogic.Gen2.ESAdapter
{
    internal class BoundaryComponentGen2Factory : AbstractDlcBase, IBoundaryComponentFactory
    {
        ///<inheritdoc/>
        public bool IsResponsible(ICoreObject target)
        {
            return IsGen2Device(target);
        }

        /// <inheritdoc/>
        public static bool IsGen2Device(ICoreObject target)
        {
            // A null target is not a Gen2 device, and neither is a target whose main
            // non-programmable target data cannot be found.
            if (target == null)
                return false;
            var coreObject = DccDeviceNavigation.GetMainNonProgrammableTargetData(target);
            if (coreObject == null)
                return false;
            // The subtype is read from the ICoreAttributes attribute set. Only a prefix match
            // against "AcxSinamics.CU.2" is required, not an exact match.
            var coreAttributes = (coreObject.GetAttributeSet(typeof(ICoreAttributes)) as ICoreAttributes);
            return coreAttributes.Subtype.StartsWith("AcxSinamics.CU.2");
        }

        ///<inheritdoc/>
        public TargetSystem CreateTargetSystem(ITargetMeta targetMeta, ICoreObject targetObject)
        {
            // The target system receives this factory's WorkingContext, not a context supplied by
            // the caller.
            return new SinamicsGen2TargetSystem(targetMeta, WorkingContext, targetObject);
        }

        /// <inheritdoc/>
        public IGenericBrowserBrowsingExtension CreateChartFolderBrowsingExtension(IWorkingContext workingContext)
        {
            return new ChartFolderBrowsingExtension (workingContext);
        }

        /// <inheritdoc/>
        public ParameterDescriptionFactory CreateParameterDescriptionFactory()
        {
            return new ParameterDescriptionFactory();
        }

        /// <inheritdoc/>
        public ISdrNotificationClient CreateSdrNotificationClient(ICoreObject driveObject, ISdrNotificationController sdrNotificationController)
        {
            //Create the notificationTargetBL
            UDriveObject uDriveObject = new UDriveObject(driveObject);
            // The synchronizer is built from parts tied to the same drive object: a bico handler
            // for its Device, a refresher for its UDevice, and the working context shared by both.
            UDevice uDevice = uDriveObject.UDevice;
            BicoHandler bicoHandler = BicoHandler.GetHandler(WorkingContext, uDriveObject.Device);
            IBicoConnectionRefresher bicoConnectionRefresher = new BicoConnectionRefresher(WorkingContext, uDevice);
            IBicoConnectionSynchronizer notificationTargetBL = new BicoConnectionSynchronizer(WorkingContext, uDriveObject, bicoConnectionRefresher, bicoHandler);
            // The synchronizer built above becomes the notification target of the returned client.
            return new SdrNotificationClient(driveObject, notificationTargetBL, sdrNotificationController, WorkingContext);
        }

        /// <inheritdoc/>
        public object GetService(Type serviceType)
        {
            // Services are matched by exact Type equality, so a request for a base or derived type
            // of one of these five types falls through to null. Every matched service is a new
            // instance per call.
            if (serviceType.Equals(typeof(IESObjectWrapperFactory)))
            {
                return GetWrapperFactory();
            }
            if (serviceType.Equals(typeof(IDccObjectBLFactory)))
            {
                return GetBLFactory();
            }
            if (serviceType.Equals(typeof(CompoundFactory)))
            {
                // The compound factory gets its own new wrapper factory and BL factory. It does
                // not share them with earlier GetService results.
                return new CompoundFactory(GetWrapperFactory(), GetBLFactory());
            }
            if (serviceType.Equals(typeof(IParameterStateModifier)))
            {
                return new Bico.ParameterStateModifierGen2();
            }
            if (serviceType.Equals(typeof(IDcbLibDownloadExtension)))
            {
                return new DcbLibDownloadExtensionGen2();
            }
            return null;
        }

        /// <inheritdoc/>
        public IBicoConnectionCreator CreateBicoConnectionCreator(IDriveObject driveObject)
        {
            return new Bico.BicoConnectionCreatorGen2();
        }
        /// <inheritdoc/>
        public ITextProvider CreateTextProvider()
        {
            return new TextProviderGen2();
        }

        /// <inheritdoc/>
        public ISpareValueHandler CreateSpareValueHandler(IWorkingContext workingContext, ICoreObject driveObject)
        {
            return new Bico.SpareValueHandlerGen2();
        }

        /// <inheritdoc/>
        public IImportVersionProvider CreateImportVersionProvider()
        {
            return new ImportVersionProviderGen2();
        }

        /// <inheritdoc/>
        public IExportVersionProvider CreateExportVersionProvider(bool containsKhpCharts)
        {
            // The flag telling whether KHP charts are contained is passed through unchanged to the
            // export version provider.
            return new ExportVersionProviderGen2(containsKhpCharts);
        }

        /// <inheritdoc/>
        public IParameterNameFormatter CreateParameterNameFormatter()
        {
            return new ParameterNameFormatterGen2();
        }

        /// <inheritdoc/>
        public IPinDataTypeProvider CreatePinDataTypeProvider(IPin pin)
        {
            // PeelAs unwraps wrapped pins, so a pin that is or wraps a UBlockPin
            // passes. Anything else throws NotImplementedException.
            var ubPin = pin.PeelAs<UBlockPin>();
            if (ubPin == null)
                throw new NotImplementedException("The separation is not complete yet, and a legacy type had to be assumed, which " + pin.GetType().Name + " does not satisfy!");
            return new PinDataTypeProviderGen2(ubPin);
        }

        /// <inheritdoc/>
        public ICopyResolutionLogic CreateCopyResolutionLogic(IDriveObject sourceDriveObject, IDriveObject destinationDriveObject)
        {
            // Gen2 uses the base copy resolution logic directly, with both drive objects passed
            // through.
            return new CopyResolutionLogicBase(sourceDriveObject, destinationDriveObject);
        }

        #region private methods 
        /// <summary>
        /// This method is static because the wrapper factory needs no working context.
        /// </summary>
        private static IESObjectWrapperFactory GetWrapperFactory()
        {
            return new ESObjectWrapperFactoryGen2();
        }

        /// <summary>
        /// Loads the CFC data type tools for the current WorkingContext on every call. It wraps
        /// them in a CfcComparerLite and passes that to DccObjectBLFactoryGen2 as its value
        /// comparer.
        /// </summary>
        private IDccObjectBLFactory GetBLFactory()
        {
            var cfcTools = Utilities.LoadCfcDataTypeTools(WorkingContext);
            var valueComparer = new CfcComparerLite(cfcTools);
            return new DccObjectBLFactoryGen2(valueComparer);
        }
        #endregion
    }
}
