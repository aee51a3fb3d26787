using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Bico;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.Bico;
using Siemens.MC.Drives.Dcc.DccLogic.Bico;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.CommandExecutors;
using Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement;
using Siemens.MC.Drives.Dcc.DccLogic.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.UI;
using Siemens.MC.Drives.Dcc.Common.DataType;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.Welrator.ES.Interfaces;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    /// <summary>
    /// Support class for publishing/unpublishing parameters.
    /// </summary>
    /// 
    internal class ParameterHandler
    {
        private readonly ICoreObject m_DriveObject;
        private readonly ParameterManager m_ParameterManager;

        private static readonly DccConditionalWeakTableHelper<ICoreObject, ParameterHandler> s_ParameterHandlers = new DccConditionalWeakTableHelper<ICoreObject, ParameterHandler>();
        private readonly IWorkingContext m_WorkingContext;
        private readonly IParameterDescriptionFactory m_ParameterDescriptionFactory;

        /// <summary>
        /// Maps parameter numbers to the pin's variable member. Entries are kept in step by
        /// publish, unpublish, create and renumber, and rebuilt from the charts when a lookup
        /// misses.
        /// </summary>
        private readonly ConcurrentDictionary<ushort, IDomainObject> m_DccParameterPinMap = new ConcurrentDictionary<ushort, IDomainObject>();

        /// <summary>
        /// To access the parameter description factory from outside.
        /// </summary>
        /// 
        public IParameterDescriptionFactory ParameterDescriptionFactory => m_ParameterDescriptionFactory;

        private ParameterHandler(IWorkingContext workingContext, ICoreObject driveObject, IParameterDescriptionFactory parameterDescriptionFactory)
        {
            m_DriveObject = driveObject;
            m_WorkingContext = workingContext;

            // The manager is created once per handler, while several methods create a fresh
            // manager per call.
            m_ParameterManager = new ParameterManager(workingContext, driveObject);
            m_ParameterDescriptionFactory = parameterDescriptionFactory;
        }

        /// <summary>
        /// Attaches and returns the attached instance of this parameter handler.
        /// </summary>
        /// <param name="workingContext">The working context.</param>
        /// <param name="driveObject">The drive object.</param>
        /// <returns>The attached parameter handler.</returns>
        /// 
        internal static ParameterHandler GetInstance(IWorkingContext workingContext, UDriveObject driveObject, bool initParameterMap = false)
        {
            // One handler exists per core object, held in a weak table. The factory, and so
            // workingContext and the description factory lookup, only runs for the first call on a
            // drive object. Later calls reuse that instance whatever context they pass.
            ParameterHandler instance = s_ParameterHandlers.GetOrCreateObject(driveObject.CoreObject,
                () => new ParameterHandler(workingContext, driveObject.CoreObject, new ParameterDescriptionFactoryWrapper(((ISdrComponentFactory)ESAdapterUtility.LoadResponsibleBoundaryComponentFactoryDlc(workingContext, driveObject.CoreObject)).CreateParameterDescriptionFactory())));

            // Passing true rebuilds the whole map on every call, not just when the instance is
            // created.
            if (initParameterMap)
                instance.InitParameterPinMap();

            return instance;
        }

        internal static ParameterHandler GetInstance(IWorkingContext workingContext, ICoreObject driveObject, bool initParameterMap = false)
        {
            ParameterHandler instance = s_ParameterHandlers.GetOrCreateObject(driveObject, 
                () => new ParameterHandler(workingContext, driveObject, new ParameterDescriptionFactoryWrapper(((ISdrComponentFactory)ESAdapterUtility.LoadResponsibleBoundaryComponentFactoryDlc(workingContext, driveObject)).CreateParameterDescriptionFactory())));

            if (initParameterMap)
                instance.InitParameterPinMap();

            return instance;
        }

        /// <summary>
        /// Drops the cached handler, so the next GetInstance builds a new one with an empty map.
        /// </summary>
        internal static void RemoveInstance(ICoreObject driveObject) => s_ParameterHandlers.Remove(driveObject);

        /// <summary>
        /// Gets pin by parameter number. If the pin isn't in the map and 'rebuildParamMapIfPinNotFound' is 'true',
        /// the map will be rebuilt and the pin search will be repeated. This can resolve additional pins,
        /// that haven't been found due to copy-paste actions.
        /// </summary>
        /// <param name="parameterNumber">The parameter number.</param>
        /// <param name="rebuildParamMapIfPinNotFound">if set to <c>true</c> [rebuild parameter map if pin not found].</param>
        /// <returns>IDomainObject.</returns>
        /// 
        internal IDomainObject GetPinByParameterNumber(ushort parameterNumber, bool rebuildParamMapIfPinNotFound = true)
        {
            var foundPin = m_DccParameterPinMap.TryGetValue(parameterNumber, out IDomainObject pin);

            // we may have to rebuild the map due to copy paste and that stuff done manually by user
            if (foundPin && !pin.IsDeleted)
            {
                var uPin = new UBlockPin(pin);
                if (uPin.ParameterNumber == parameterNumber)
                    return pin;
            }

            // A rebuild clears and refills the whole map from all charts. A number that is still
            // unknown afterwards returns null.
            if (rebuildParamMapIfPinNotFound)
            {
                InitParameterPinMap();
            }

            return m_DccParameterPinMap.TryGetValue(parameterNumber, out pin) ? pin : null;
        }

        /// <summary>
        /// Publishes the pin under a fixed parameter address. Made internal for testing purposes.
        /// </summary>
        /// <param name="workingContext">The working context</param>
        /// <param name="pin">The pin.</param>
        /// <param name="parameterNumber">The parameter number.</param>
        /// <param name="parameterText">The parameter text.</param>
        /// <param name="silentSyncToSdr">Whether parameter creation should be silent, regarding notifications coming back from SDR sync.</param>
        /// <returns>True, if the pin has been published. False otherwise.</returns>
        /// 
        internal bool Publish(IWorkingContext workingContext, UBlockPin pin, ushort? parameterNumber = null, string parameterText = null, bool silentSyncToSdr = false, ParameterChangeNotifier parameterChangeNotifier = null)
        {
            if (pin.IsPublished)
                return false;

            var uChart = pin.URootChart;
            if (parameterNumber == null)
            {
                var parameterManager = new ParameterManager(workingContext, uChart.DriveObject.CoreObject);
                parameterNumber = parameterManager.GetNextFreeParameterNumber();
                // GetNextFreeParameterNumber returns 0 when no number is free. The method then
                // returns false before anything is written to the pin.
                if (parameterNumber == 0)
                {
                    return false;
                }
            }

            // parameterNumber always has a value at this point, so Published is always set to
            // true.
            pin.SetTargetAttribute("Published", parameterNumber.HasValue);
            pin.SetTargetAttribute("ParameterNumber", parameterNumber);
            
            // An explicit text replaces the pin's text. Otherwise an existing text is kept, and
            // only an empty one gets the default.
            if (!string.IsNullOrEmpty(parameterText))
            {
                pin.ParameterText = parameterText;
            }

            if (string.IsNullOrEmpty(pin.ParameterText))
            {
                pin.ParameterText = Resources.DefaultParameterText;
            }

            // The pin attributes are written before the drive parameter is created. A failed
            // creation throws ArgumentException from CreateParameterOnPin instead of returning
            // false.
            CreateParameterOnPin(workingContext, pin, parameterNumber, silentSyncToSdr, parameterChangeNotifier);

            return true;
        }

        /// <summary>
        /// This function first saves the pinTypeCommentHandlers parameterText and parameterNumber to the pin.
        /// Afterwards it checks, whether a fixed bico parameter has to be created and creates it if so.
        /// Afterwards it creates the actual parameter in our DC chart with the pin parameter information.
        /// It returns true if all was OK. If a "Publish" command returns an error, it will return false.
        /// </summary>
        /// <param name="workingContext"></param>
        /// <param name="pin"></param>
        /// <param name="pinTypeCommentHandler"></param>
        /// <returns></returns>
        /// 
        internal SinamicsResult PublishPredefinedParameter(IWorkingContext workingContext, UBlockPin pin, PinTypeCommentHandler pinTypeCommentHandler)
        {
            ParameterManager parameterManager = new ParameterManager(workingContext, pin.DriveObject.CoreObject);
            // The collision is checked before Publish, so a taken number gives the collision error
            // and leaves the pin untouched.
            if (!parameterManager.CanCreateDccParameter(pinTypeCommentHandler.ParameterNumber))
            {
                return new SinamicsResult
                (
                   SinamicsResultCode.Error_ParameterNumberCollisionDuringAutomaticPublish, new object[]
                   {
                        pin.Name,
                        pinTypeCommentHandler.ParameterNumber
                   }
                );
            }

            bool operationSucceded = Publish(workingContext, pin, pinTypeCommentHandler.ParameterNumber, pinTypeCommentHandler.ParameterText);

            // The conversion to a fixed BICO parameter only happens after a successful publish.
            // Publish returns false for an already published pin, which gives
            // OperationNotSupported.
            if (operationSucceded && pinTypeCommentHandler.IsBico)
            {
                operationSucceded = BicoHandler.GetHandler(workingContext, pin.VariableMember)
                    .ChangeToFixedBicoParameter(pin, true);
            }

            return operationSucceded ? SinamicsResult.Ok : SinamicsResult.OperationNotSupported;
        }

        /// <summary>
        /// Unpublishes the pin.
        /// </summary>
        /// <param name="workingContext">The working context.</param>
        /// <param name="pin">The pin.</param>
        /// <param name="syncToSdr">if set to <c>true</c> changes will be synced to SDR.</param>
        /// <param name="silentSyncToSdr">if set to <c>true</c> changes will be silently synced to SDR.</param>
        /// <param name="parameterChangeNotifier"></param>
        /// <returns>True if pin has been unpublished (i.e. corresponding SINAMICS parameter has been deleted). False otherwise.</returns>
        /// 
        internal bool Unpublish(IWorkingContext workingContext, UBlockPin pin, bool syncToSdr = true, bool silentSyncToSdr = false, ParameterChangeNotifier parameterChangeNotifier = null)
        {
            if (!pin.IsPublished)
                return false;

            var uChart = pin.URootChart;
            var paramNumber = pin.ParameterNumber.Value;

            if (syncToSdr)
            {
                // The definition is built while the pin still carries its published attributes.
                // Calling GetParameterDefinition after the clear would return null.
                DeleteDccParameterExecutor.DeleteParameter(workingContext, uChart.DriveObject.CoreObject,
                    uChart.Name, GetParameterDefinition(pin, workingContext), pin, silentSyncToSdr);

                // The notifier is only told when the deletion was silent.
                if (parameterChangeNotifier != null && silentSyncToSdr)
                    parameterChangeNotifier.ParametersHaveBeenChangedSilently();
            }

            // The assigned min and max are unset while the pin is still published.
            pin.UnsetAssignedParamMinValue(workingContext, true);
            pin.UnsetAssignedParamMaxValue(workingContext, true);
            var guid = pin.GetTargetAttribute("DccPinId");
            // Clearing the attribute set would also drop the pin identity, so DccPinId is read
            // first and written back. The parameter number is captured above for the same reason,
            // since ParameterNumber is gone after the clear.
            pin.ClearTargetAttributeSet();
            pin.SetTargetAttribute("DccPinId", guid);
            // The map entry is removed from the handler of the chart's drive object, which need
            // not be this instance.
            GetInstance(workingContext, uChart.DriveObject.CoreObject, false).m_DccParameterPinMap.TryRemove(paramNumber, out IDomainObject _);
            uChart.UpdateParameterGuid();

            return true;
        }

        internal void MoveParameter(IWorkingContext workingContext, UBlockPin sourcePin, UBlockPin destinationPin)
        {
            // first unpublish source
            Unpublish(workingContext, sourcePin, true, true);
            // then publish it on the destination
            CreateParameterOnPin(workingContext, destinationPin, destinationPin.ParameterNumber.Value, true);
        }

        internal bool ModifyParameter(IWorkingContext workingContext, UBlockPin pin,
                                               ParameterDefinition previousParameterDefinition,
                                               bool paramStructRelevantChage = true,
                                               bool silentSyncToSdr = false)
        {
            if (!pin.IsPublished)
                return false;

            var uChart = pin.URootChart;
            if (previousParameterDefinition.ParameterNumber != pin.ParameterNumber.Value)
            {
                ParameterHandler handler = GetInstance(workingContext, uChart.DriveObject.CoreObject);
                // The new number is mapped before the drive is touched, so lookups by the new
                // number find this pin during the reassignment. The update lambda keeps an entry
                // that already exists for that number. The entry for the previous number is
                // removed only afterwards.
                handler.m_DccParameterPinMap.AddOrUpdate(pin.ParameterNumber.Value, pin.VariableMember, (key, value) => value);

                if (pin.IsBico)
                {
                    ReassignBicoParameterNumber(workingContext, pin, previousParameterDefinition, silentSyncToSdr);
                }
                else
                {
                    ExecuteModifyParameter(workingContext, pin, previousParameterDefinition, silentSyncToSdr);
                }

                handler.m_DccParameterPinMap.TryRemove(previousParameterDefinition.ParameterNumber, out IDomainObject _);

                // On renumbering the chart GUID is always updated, whatever
                // paramStructRelevantChage says.
                uChart.UpdateParameterGuid();
            }
            else
            {
                var newDefinition = GetParameterDefinition(pin, workingContext);

                ModifyDccParameterExecutor.ModifyParameter(workingContext, uChart.DriveObject.CoreObject, 
                    newDefinition, previousParameterDefinition, uChart.Name, pin, silentSyncToSdr);

                if (paramStructRelevantChage)
                {
                    uChart.UpdateParameterGuid();
                }
            }
            return true;
        }

        /// <summary>
        /// Gets the SINAMICS value object of the specified pin.
        /// </summary>
        /// <param name="uPin">The u pin.</param>
        /// <returns>SINAMICS value object of the specified pin.</returns>
        /// 
        internal static object GetSinamicsValue(UBlockPin uPin) => uPin.GetParameterSinamicsValue();

        /// <summary>
        /// Get the spare value of the specified IParameter (IPin).
        /// </summary>
        /// <param name="parameter">IDccParameter for whom the spare value has to be determined</param>
        /// <returns>The spare value if IParameter is a sink and spare values are available, null otherwise</returns>
        /// 
        internal static object GetSpareValue(IParameter parameter)
        {
            // Only UBlockPin-backed parameters are handled. A null parameter takes this path too
            // and throws NotImplementedException.
            if (!(parameter?.AssociatedPin is UBlockPin uPin))
                throw new NotImplementedException("Handling IPins that are not UBlockPins isn't implemented yet!");

            if (!parameter.IsInput || !parameter.IsBico)
                throw new ArgumentException("Can only get spare value of published signal sink!");

            var paramIdentifier = GetParameterIdentifier(uPin);
            // Without an identifier, which means an unpublished pin, the result is null.
            return paramIdentifier.HasValue ? GetSpareValueHandler(uPin).GetSpareValue(paramIdentifier.Value) : null;
        }

        /// <summary>
        /// Updates the SINAMICS parameter value according to the PIN value.
        /// </summary>
        /// <param name="workingContext"></param>
        /// <param name="uPin">The U pin.</param>
        /// <returns>Returns true if the function succeeded. Returns false if the specified PIN is not published or any
        /// error occured during communication.</returns>
        /// 
        internal static bool UpdateParameterValue(
            IWorkingContext workingContext,
            UBlockPin uPin) => ChangeParameterValue(workingContext, uPin, GetSinamicsValue(uPin));

        /// <summary>
        /// Changes the parameter value associated with the specified UBlockPin.
        /// </summary>
        /// <param name="workingContext"></param>
        /// <param name="uPin">UBlockPin for whom the parameter value needs to be changed.</param>
        /// <param name="value">New value for the parameter.</param>
        /// <returns>Returns true if the function succeeded.
        /// This function also returns true if the UBlockPin is not published.</returns>
        /// 
        internal static bool ChangeParameterValue(IWorkingContext workingContext, UBlockPin uPin, object value, bool preventLoopback = false)
        {
            // An unpublished pin counts as success without contacting the drive.
            if (!uPin.IsPublished)
                return true;

            UDriveObject driveObject = uPin.URootChart.DriveObject;

            IParameterManager paramManager = new OnlineMirroringParameterManager(workingContext, driveObject);

            // With preventLoopback the manager is wrapped so the resulting drive notification is
            // not echoed back into the editor.
            if (preventLoopback)
            {
                var notificationController = Utilities.LoadService<ISdrNotificationController>(workingContext);
                paramManager = new SilentParameterManager(paramManager, notificationController, driveObject.Device);
            }

            // BICO ? arrayIndex : fullAdressIndex 
            DccParameterIdentifier paramId = GetParameterIdentifier(uPin).Value;
            bool result = paramManager.ChangeParameterValue(paramId, value);

            return result;
        }

        /// <summary>
        /// Computes the parameter identifier of the passed pin.
        /// </summary>
        /// <param name="pin">The pin for whom the parameter identifier has to be computed.</param>
        /// <returns>The DccParameterIdentifier of the pin if it's published,null otherwise.</returns>
        /// 
        internal static DccParameterIdentifier? GetParameterIdentifier(IPin pin)
        {
            if (!pin.IsPublished)
            {
                return null;
            }

            return GetParameterIdentifierWithGivenNumber(pin.Parameter.ParameterNumber, pin);
        }

       internal static DccParameterIdentifier GetParameterIdentifierWithGivenNumber(ushort parameterNumber, IPin pin, bool isPinAboutToBeBico = false)
        {
            DccDataType type = pin.DataType;
            // isPinAboutToBeBico applies BICO rules before the pin's own BICO flag is set.
            var isBico = isPinAboutToBeBico || pin.Parameter?.IsBico == true;
            /**
             * The BICO subsystem does only work with bit numbers in indices of bit arrays.
             * The MBMGR subsystem needs the bit number in the high byte of the subindex.
             * The necessity for bit numbers can also be indicated through an explicitly set flag in the header of the paramId.
             * HasParameterBitNumber() applies BICO rules and MBMGR rules,
             * taking into account the explicitly set flag in the header if set.
             * Hence, we only have to set the bit number if necessary;
             * we don't have to set the flag in the header explicitly.
             */
            if (ParameterDefinition.HasParameterBitNumber(type, isBico, pin.IsInput))
            {
                //Bit numbers on BICO parameters (i.e. parameters which can be linked to a BICO source/sink) are always located at the high byte of the subindex
                return new DccParameterIdentifier(parameterNumber, 0);
            }
            else
            {
                return new DccParameterIdentifier(parameterNumber);
            }
        }

        /// <summary>
        /// Gets the parameter definition of the specified pin. The returned value is null if the pin is unpublished.
        /// </summary>
        /// <param name="uPin">The U pin.</param>
        /// <param name="workingContext">The IWorkingContext to look for the relevant dlc.</param>
        /// <returns>Parameter definition of the specified pin. The returned value is null if the pin is unpublished.</returns>
        /// 
        internal ParameterDefinition? GetParameterDefinition(UBlockPin uPin, IWorkingContext workingContext)
        {
            if (!uPin.IsPublished)
                return null;

            ushort? paramNumber = uPin.ParameterNumber;

            if (paramNumber == null)
            {
                return null;
            }

            string paramText = uPin.ParameterText;

            // A text that is empty or only whitespace gets the default parameter text.
            if (string.IsNullOrWhiteSpace(paramText))
                paramText = Resources.DefaultParameterText;

            object paramValue = uPin.Parameter.DefaultValue;
            object minValue;
            object maxValue;

            // Outputs of a known data type get the full range of their parameter data type, not
            // the pin's own min and max, in the form the parameter's values take (bool as uint).
            if (uPin.IsOutput && uPin.DataType != DccDataType.TYPE_UNKNOWN)
            {
                var dataType = uPin.ParameterDataType;
                minValue = UParameter.PinValueToParameterValue(DataTypeHelper.GetMinValue(dataType));
                maxValue = UParameter.PinValueToParameterValue(DataTypeHelper.GetMaxValue(dataType));
            }
            else
            {
                minValue = uPin.Parameter.MinValue;
                maxValue = uPin.Parameter.MaxValue;
            }

            // The default value is clamped into the range, so a default of 150 with a max of 100
            // becomes 100.
            paramValue = EnsureValueIsBetweenMinMax(paramValue, minValue, maxValue);

            return new ParameterDefinition(
                m_ParameterDescriptionFactory.CreateDccParameterDescriptionHolder(
                paramNumber.Value,
                paramText,
                uPin.VariableDataType,
                uPin.IsBico,
                uPin.IsInput,
                paramValue,
                minValue,
                maxValue,
                uPin.Unit));
        }

        /// <summary>
        /// Gets the Parameter Object for the given BicoReference from ES
        /// </summary>
        /// <param name="chartContainer"></param>
        /// <param name="bicoParameterReference"></param>
        /// <returns>IDccParameter if found, null if not</returns>
        /// 
        internal static IDccParameter GetParameterObject(UChartContainer chartContainer,
                                                     BicoParameterReference bicoParameterReference,
                                                     IWorkingContext workingContext)
        {
            UDriveObject currentDriveObject = chartContainer.DriveObject;
            UDevice device = currentDriveObject.UDevice;
            UDriveObject referencedDriveObject = device.GetDriveObjectById(bicoParameterReference.DriveObjectId, currentDriveObject);
            // A referenced drive object that cannot be found gives null, not an exception.
            if (referencedDriveObject == null)
            {
                return null;
            }

            ParameterManager parameterManager = new ParameterManager(workingContext, referencedDriveObject.CoreObject);

            // get literal parameter from ExCo
            IDccParameter parameterObject = parameterManager.GetParameter(bicoParameterReference.ParameterIdentifier);
            // A CI connection may point at an array rather than a literal parameter. In that case
            // the array header is looked up, keeping the index when there is one.
            if (parameterObject is null && bicoParameterReference.ConnectionType == BicoConnectionType.CICONNECTION)
            {
                //Get array header in case of CI connection
                var paramIdToFind = bicoParameterReference.ParameterIdentifier.HasIndex
                    ? new DccParameterIdentifier(bicoParameterReference.ParameterIdentifier.ParameterNumber, bicoParameterReference.ParameterIdentifier.ParameterIndex, DccParameterIdentifier.HeaderType.ArrayHeader)
                    : new DccParameterIdentifier(bicoParameterReference.ParameterIdentifier.ParameterNumber, DccParameterIdentifier.HeaderType.ArrayHeader);
                parameterObject = parameterManager.GetParameter(paramIdToFind);
            }
            return parameterObject;
        }

        internal static string GetConnectedSourceText(ICoreObject driveObjectCoreObject,DccParameterIdentifier sinkParameterIdentifier)
        {
            var bicoService = Utilities.GetDriveObjectService<IDccBicoServerAdapter>(driveObjectCoreObject);
            var driveObject = new UDriveObject(driveObjectCoreObject);
            var sourceText = bicoService.GetBicoSinkDisplayTextRelative(driveObject, sinkParameterIdentifier);

            // When the service has no display text, the fallback text names the drive object and
            // the sink identifier.
            return sourceText ?? $"(Sink not exists: {driveObject.Name}: {sinkParameterIdentifier})";
        }

        private static string FormatText(IList<string> parameters)
        {
            string separator = string.Empty;

            StringBuilder builder = new StringBuilder(string.Empty);

            // Null or empty items are skipped, and the separator only goes between kept items. For
            // example, "a", "", "b" gives "a", the separator, then "b".
            foreach (var item in parameters)
            {
                if (!item.IsNullOrEmpty())
                {
                    builder.Append(separator);
                    builder.Append(item);
                    separator = DccConstants.s_ParameterCommentSeparator;
                }
            }

            return builder.ToString();
        }

        public static (UDriveObject SourceDriveObject, IDccParameterDescription SourceParameterDescription) GetSourceParameterDescriptionSync(UDriveObject uDriveObjectToQuery, DccParameterIdentifier sinkParameter)
        {

            DccBicoConnectionInfo connectionInfo = Utilities.GetDriveObjectService<IDccBicoServerAdapter>(uDriveObjectToQuery.CoreObject)
                .GetBicoConnectionOnSinkParam(uDriveObjectToQuery, sinkParameter);

            // A sink without a connection gives a tuple of two nulls.
            if (connectionInfo is null)
                return (null, null);

            var parameterToSearch = connectionInfo.SourceReference.DccParameterReference.DccParameterIdentifier; 
            ushort parameterDoid = connectionInfo.SourceReference.DccParameterReference.DriveObjectNumber;
            UDriveObject sourceDriveObject;
            // A drive object number of 63 resolves to the queried drive object itself. Any other
            // number is looked up on the device.
            if (parameterDoid == 63)
            {
                sourceDriveObject = uDriveObjectToQuery;
            }
            else
            {
                sourceDriveObject = uDriveObjectToQuery.UDevice.GetDriveObjectById(parameterDoid, null);
            }

            var parameterManager = new ParameterManager(Utilities.GetWorkingContextOfCoreObject(sourceDriveObject.CoreObject), sourceDriveObject.CoreObject);
            var resultManager = parameterManager.GetParameterDescription(parameterToSearch);

            return (sourceDriveObject, resultManager);
        }
        /// <summary>
        /// This method helps us to find out whether the parameter number could be from a DCC subsystem
        /// </summary>
        /// <param name="parameterNumber"></param>
        /// <returns></returns>
        ///
        internal static bool IsDccParameterNumber(ushort parameterNumber)
        {
            // The bounds are inclusive, so 21500 and 25999 count and 21499 does not.
            return parameterNumber >= 21500 && parameterNumber <= 25999;
        }

        /// <summary>
        /// This method checks if the bico connection can be done for the given pin and the reference
        /// </summary>
        /// <param name="pin"></param>
        /// <param name="bicoReference"></param>
        /// <returns></returns>
        /// 
        internal static bool AreBicoConnectable(IWorkingContext workingContext, UBlockPin pin, BicoParameterReference bicoReference)
        {
            IDccParameter parameter = BicoReferenceResolver.GetReferencedParameter(workingContext, bicoReference, pin.Block.DriveObject);
            if (parameter is null)
            {
                return false;
            }
            return BicoHandler.CheckBicoCompatibility(pin, parameter.DccParameterDescription);
        }

        internal static bool IsFixedOrDefault(IDccParameter parameter)
        {
            // Null gives false. Equals on the boxed value also compares the type, so only a uint 0
            // or uint 65536 matches those two cases.
            return parameter is not null
                && (parameter.Value.Equals((uint)0)
                || parameter.Value.Equals((uint)65536)
                || parameter.Value.Equals(parameter.DefaultValue));
        }

        internal ParameterManager GetParameterManager() => m_ParameterManager;

        internal static object GetSourceBicoAddressFromInputPinValue(IPin sinkPin, IComparer<IComparable> pinValueComparer)
        {
            if (!sinkPin.IsInput)
            {
                throw new ArgumentException("Sink pin expected as argument!", nameof(sinkPin));
            }

            // The first partner that is an external variable or a BICO pin decides the address.
            // Other partners are skipped.
            foreach (var connectedPartner in sinkPin.ConnectedPartners)
            {
                if (connectedPartner is UExternalVariable externalVar)
                {
                    return externalVar.BicoAddress.RawAddress;
                }
                if (connectedPartner is UBlockPin connectedPin && connectedPin.IsBico)
                {
                    return connectedPin.GetBicoAddress(DccObjectNavigation.GetDriveObject(sinkPin).DriveObjectId).RawAddress;
                }
            }

            IComparable pinValue = DataTypeHelper.GetComparableValue(sinkPin.DataType, sinkPin.Value);
            IComparable minValue = DataTypeHelper.GetComparableValue(sinkPin.DataType, sinkPin.PinType.MinValue);

            // Without such a partner, a pin value at or below the pin type's minimum gives 0u and
            // anything above it gives 65536u.
            return pinValueComparer.Compare(pinValue, minValue) <= 0 ? 0u : 65536u;
        }

        /// <summary>
        /// Adds all pins with valid parameter number to the dictionary.
        /// </summary>
        /// 
        internal void InitParameterPinMap()
        {
            m_DccParameterPinMap.Clear();

            var uDriveObject = new UDriveObject(m_DriveObject);
            foreach (var chart in uDriveObject.GetUCharts(m_WorkingContext))
            {
                chart.TraverseBlocksInSequenceOrder(uBlock =>
                {
                    foreach (var uPin in uBlock.UPins)
                    {
                        if (uPin.IsPublished == true)
                        {
                            // If two published pins share a number, the pin visited last wins.
                            // Charts come in GetUCharts order and blocks in sequence order.
                            m_DccParameterPinMap.AddOrUpdate(uPin.ParameterNumber.Value, uPin.VariableMember, (param, pin) => uPin.VariableMember);
                        }
                    }
                    return true;
                });
            }
        }

        private void ReassignBicoParameterNumber(IWorkingContext workingContext, UBlockPin pin, ParameterDefinition oldParameter, bool silentSyncToSdr)
        {
            // oldParameterId carries the pin's current number. newParameterId carries the number
            // from the previous definition, which is the one still present in the drive before
            // ExecuteModifyParameter runs.
            var oldParameterId = GetParameterIdentifier(pin).Value;
            var newParameterId = GetParameterIdentifierWithGivenNumber(oldParameter.ParameterNumber, pin, isPinAboutToBeBico: true);
            if (newParameterId.IsArrayHeader || newParameterId.HasBitNumber && newParameterId.HasIndex)
            {
                //We don't support linking anything to signals being array header or bit-array-elements. (hasError == true for those binary sources)
                ExecuteModifyParameter(workingContext, pin, oldParameter, silentSyncToSdr);
                return;
            }
            var device = DccDeviceNavigation.GetDevice(m_DriveObject);
            var driveObjectServiceResolver = Utilities.LoadService<IDriveObjectServiceResolver>(workingContext);

            var originalBicoService = driveObjectServiceResolver.GetDriveObjectAs<IDccBicoServerAdapter>(m_DriveObject);
            var notificationController = Utilities.LoadService<ISdrNotificationController>(workingContext);
            // All reconnection goes through the silent adapter, so the drive's change
            // notifications for these steps are not fed back into the editor.
            var silentBicoService = new SilentBicoServerAdapter(originalBicoService, notificationController, device);

            var oldSignal = driveObjectServiceResolver
                .GetDriveObjectAs<IDccParameterJobProvider>(m_DriveObject)
                .GetParametersSync(new DccParameterFilter(newParameterId))
                .Result.ToList()
                .FirstOrDefault();
            // No parameter exists at the previous number, so there are no interconnections to
            // carry over and the method returns here.
            if (oldSignal is null)
            {
                //New parameter doesn't exist yet, no need to reassign bico connections
                ExecuteModifyParameter(workingContext, pin, oldParameter, silentSyncToSdr);
                return;
            }

            // For a sink, the connection has to be read before ResetBicoSink, because the reset
            // clears it. The parameter is then renumbered and the same source is set again on the
            // sink at the pin's current number.
            if (oldSignal.DccParameterDescription.IsBicoSink == true)
            {
                var previousBicoConnection = silentBicoService.GetBicoConnectionOnSinkParam(new UDriveObject(m_DriveObject), newParameterId);
                var bicoHandler = BicoHandler.GetHandler(m_WorkingContext, device);

                bicoHandler.ResetBicoSink(m_DriveObject, newParameterId);
                ExecuteModifyParameter(workingContext, pin, oldParameter, silentSyncToSdr);

                if (previousBicoConnection is not null)
                {
                    //Set the sink again but with the old/new source reference
                    var sinkReference = silentBicoService.DccBicoReferenceFactory.CreateBicoSinkReference(m_DriveObject, oldParameterId);
                    silentBicoService.SetConnection(sinkReference, previousBicoConnection.SourceReference);

                    bicoHandler.DeleteExternalDccOutputBicoConnection(workingContext, pin, oldParameter);

                    var refresher = new BicoConnectionRefresher(workingContext, new UDevice(device));
                    refresher.RefreshConnectionForGivenSink(m_DriveObject, oldParameterId, silentBicoService);
                }
            }
            else //signal is a DCC output parameter
            {
                // For a source, every sink linked to the previous number is collected before the
                // renumbering. After it, each sink is queued against the source at the current
                // number, and ExecutePendingChanges applies them in one batch.
                var oldBicoSource = silentBicoService.DccBicoReferenceFactory.CreateBicoSourceReference(m_DriveObject, newParameterId);

                //We reasign ALL bico connections, there is no need to remember which ones used to be connected to the binary source, as we clean them like this:
                IEnumerable<DccParameterReference> oldSinksConnectedToOldSource = silentBicoService.GetAllSinksConntectedToSource(new UDriveObject(m_DriveObject), oldBicoSource);

                ExecuteModifyParameter(workingContext, pin, oldParameter, silentSyncToSdr);

                var newBicoSource = silentBicoService.DccBicoReferenceFactory.CreateBicoSourceReference(m_DriveObject, oldParameterId);

                //Reinsert all connections of the old parameter at the new parameter
                foreach (var oldSink in oldSinksConnectedToOldSource)
                {
                    silentBicoService.AddToPendingChanges(oldSink, newBicoSource);

                    //If previously an exvar occupied one of our pins, it doesn't exist anymore after the bico reconnection, thus we have to rename it here manually
                    RenumberExtvarIfAny(oldParameterId, newParameterId, oldSink);
                }

                silentBicoService.ExecutePendingChanges();
            }
        }

        private void RenumberExtvarIfAny(DccParameterIdentifier newParameterId, DccParameterIdentifier oldParameterId, DccParameterReference sinkParameter)
        {
            var driveObject = new UDriveObject(m_DriveObject);
            var device = driveObject.UDevice;

            var referencedPin = GetReferencedPinIfAny(sinkParameter.DriveObjectNumber, sinkParameter.DccParameterIdentifier, device);
            if (referencedPin == null)
                return;

            // Only an assignment whose source is an external variable is renumbered. Without a pin
            // or an assignment nothing happens.
            var connection = referencedPin.GetExternalAssignmentOn(oldParameterId, driveObject.DriveObjectId);
            if (connection?.Source is UExternalVariable externalVariable)
            {
                externalVariable.RenumberReferencedParameter(newParameterId.ParameterNumber);
            }
        }

        internal static UBlockPin GetReferencedPinIfAny(ushort doId, DccParameterIdentifier parameterIdentifier, UDevice device)
        {
            // The working context is taken from the device, not from the caller.
            var workingContext = Utilities.GetWorkingContextOfCoreObject(device.Device);
            var driveObjectCoreObject = device.GetDriveObjectById(doId, null);
            // This lookup may rebuild the target drive object's map when the number is not cached.
            var pin = GetInstance(workingContext, driveObjectCoreObject.CoreObject).GetPinByParameterNumber(parameterIdentifier.ParameterNumber);

            return pin is null ? null : new UBlockPin(pin);
        }

        private void CreateParameterOnPin(IWorkingContext workingContext, UBlockPin pin, ushort? parameterNumber, bool silentSyncToSdr, ParameterChangeNotifier parameterChangeNotifier = null)
        {
            var paramDef = GetParameterDefinition(pin, workingContext);
            var uChart = pin.URootChart;
            var res = CreateDccParameterExecutor.CreateParameter(workingContext, uChart.DriveObject.CoreObject,
                paramDef, uChart.Name, pin, silentSyncToSdr);

            if (res.CommandResult.ReturnCode != CommandReturnCodes.NoError)
            {
                throw new ArgumentException("Cannot perform the command");
            }

            // The notifier is only told when creation was silent, because otherwise the normal
            // notifications arrive.
            if (parameterChangeNotifier != null && silentSyncToSdr)
                parameterChangeNotifier.ParametersHaveBeenChangedSilently();

            ParameterHandler handler = GetInstance(workingContext, uChart.DriveObject.CoreObject, false);
            // The number is mapped on the handler of the chart's drive object. The update lambda
            // keeps an existing entry for that number.
            handler.m_DccParameterPinMap.AddOrUpdate(parameterNumber.Value, pin.VariableMember, (key, value) => value);
            uChart.UpdateParameterGuid();
        }

        private void ExecuteModifyParameter(IWorkingContext workingContext, UBlockPin pin, ParameterDefinition previousParameter, bool silentSyncToSdr = false)
        {
            var uChart = pin.URootChart;
            var paramMgr = new ParameterManager(workingContext, uChart.DriveObject.CoreObject);
            ParameterDefinition? newDefinition = GetParameterDefinition(pin, workingContext);
            
            // A null definition means the pin is unpublished. The method then returns without
            // marking the pin valid.
            if (newDefinition is null)
                return;

            object sinamicsValue = GetSinamicsValue(pin);

            // When the manager refuses the change, the drive is left as it is but the pin is still
            // marked valid.
            if (paramMgr.CanModifyDccParameter(previousParameter, newDefinition.Value))
            {
                // Silent mode suppresses the drive's change notifications for this modification.
                var notificationMode = NotificationMode.Default;
                if (silentSyncToSdr)
                    notificationMode = NotificationMode.Silent;

                paramMgr.ModifyDccParameter(uChart.Name, previousParameter, newDefinition.Value, sinamicsValue, notificationMode);
            }

            pin.IsValid = true;
        }

        /// <summary>
        /// Both comparisons use the original value. For example, 150 with min 0 and max 100 gives
        /// 100, -5 gives 0, and 50 stays 50. A value that is not IComparable, including null, is
        /// returned unchanged.
        /// </summary>
        internal static object EnsureValueIsBetweenMinMax(object value, object minValue, object maxValue)
        {
            IComparable comparableValue = value as IComparable;
            if (comparableValue is IComparable && comparableValue.CompareTo(minValue) < 0)
            {
                value = minValue;
            }
            if (comparableValue != null && comparableValue.CompareTo(maxValue) > 0)
            {
                value = maxValue;
            }

            return value;
        }

        private static ISpareValueHandler GetSpareValueHandler(UBlockPin pin)
        {
            var context = Utilities.GetWorkingContext(pin.DomainObject);
            var uDriveObject = pin.DriveObject;
            return GetResponsibleDlc(context, uDriveObject).CreateSpareValueHandler(context, uDriveObject.CoreObject);
        }

        private static IBoundaryComponentFactory GetResponsibleDlc(IWorkingContext workingContext, UDriveObject uDriveObject)
        {
            return ESAdapterUtility.LoadResponsibleBoundaryComponentFactoryDlc(
                workingContext, uDriveObject.CoreObject);
        }
    }
}
