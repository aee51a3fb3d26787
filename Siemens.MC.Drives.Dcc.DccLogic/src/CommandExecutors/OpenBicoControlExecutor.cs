/*
 * Opens a BICO connection dialog for chart block pins and applies the connections the user picks.
 * Execute forwards the command to the focused CFC editor for any view other than the wiring
 * editor. Otherwise it resolves pin domain objects from the single command object, wraps them as
 * UBlockPin and stops for online devices, charts of the wrong type and know-how-protected charts.
 * One pin, or a first pin that is an output, goes through CreateSingleBicoConnection, which gets
 * or allocates a parameter number, publishes the pin and may unpublish it again. Several input
 * pins go through RewireInputConnections; both paths use DccExecuteChanges, and on failure they
 * set m_UndoText, which TryGetDescription returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.CommonGen;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using DccCommon = Siemens.MC.Drives.Dcc.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Navigation;
using Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement;
using Navigation = Siemens.MC.Drives.Dcc.DccLogic.Common.Navigation;
using Siemens.MC.Drives.Dcc.DccLogic.OnlineChange;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Bico;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.UI.Dcc.Interfaces.BicoControl;
using DccUtilities = Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
using DccExceptions = Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Exceptions;
using Siemens.MC.Drives.Dcc.DccLogic.UI;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.ES.Interfaces;
using Siemens.MC.Drives.Dcc.Common.DataType;
using Siemens.MC.Drives.Dcc.DccLogic.Bico;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Bico.DccBicoConnectionAdapter;

namespace Siemens.MC.Drives.Dcc.DccLogic.CommandExecutors
{
    /// <summary>
    /// This command can be called from EditorMenu.
    /// </summary>
    internal class OpenBicoControlExecutor : NoTamperCommandExecutor
    {
        /// <summary>
        /// Values of the "DragPosition" argument that Execute compares to decide which linked
        /// object of a dragged item is taken as the pin.
        /// </summary>
        private const string s_LeftMargin = "LeftMargin";
        private const string s_RightMargin = "RightMargin";

        private readonly IDictionary<string, string> m_TextCrossTable = new Dictionary<string, string>();

        /// <summary>
        /// Undo description built by the PrepareUndoText overloads; Execute resets it to null
        /// first, so a run that does not set it reports no text.
        /// </summary>
        private MultiLanguageString m_UndoText;

        public OpenBicoControlExecutor()
        {
        }

        /// <summary>
        /// Returns false for any domain object that is not a pin; for a pin it reports the command
        /// as handled and enables it only when the pin is published or can be published.
        /// </summary>
        protected override bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUI, IDomainObject domainObject)
        {
            if (!UBlockPin.IsPin(domainObject))
            {
                return false;
            }
            var uPin = new UBlockPin(domainObject);
            updateUI.Enabled = IsCommandExecutable(uPin);
            return true;
        }

        public override CommandResult Execute(ICommand command)
        {
            DccUtilities.Argument.VerifyNotNull(command, "command");
            // Cleared before any early return so TryGetDescription cannot return the text of an
            // earlier run.
            m_UndoText = null;
            var workingContext = command.WorkingContext;
            // The result starts as Success, so every early return below reports success even when
            // nothing changed.
            var cmdResult = new CommandResult(command.CommandResult) { ReturnCode = CommandReturnCodes.Success };

            // Only exactly one command object is handled; null or several objects end here with
            // the untouched success result.
            if(command.CommandObjects == null || command.CommandObjects.Count != 1)
            {
                return cmdResult;
            }

            var viewId = command.Arguments["ViewId"].ToString();
            if( viewId != "Siemens.MC.Drives.Dcc.DccLogic.SinamicsTarget.CfcEditor.WiringEditor")
            {
                //IO Panel port command : redirect to standard CFC editor command

                var commandRouter = (ICommandRouter)workingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandRouter");
                var focusedComponent = commandRouter.FocusedComponent;
                var commandTarget = focusedComponent as ICommandTarget;

                //Hand command over to CFC editor
                var commandProcessor = Utilities.LoadCommandProcessor(workingContext);
                // The forwarded command reuses this command's objects, result, arguments and
                // context; its result comes from the focused component, which must be an
                // ICommandTarget for this call to succeed.
                var forwardedCommand = commandProcessor.CreateCommand("FunctionCharts.Editor.ConnectToOperand");
                forwardedCommand.CommandObjects = command.CommandObjects;
                forwardedCommand.CommandResult = command.CommandResult;
                forwardedCommand.Arguments = command.Arguments;
                forwardedCommand.ContextObject = command.ContextObject;

                return commandTarget.Execute(forwardedCommand);
            }

            IDomainObject sourceChart = null;
            var pinDomainObjects = new List<IDomainObject>();

            // Three shapes of command object are tried in order: a domain context, which also
            // supplies the chart through its model parent; a single domain object taken as the
            // pin; or an enumerable of dragged items.
            var domainContext = command.CommandObjects[0] as IDomainContext;

            if (domainContext != null)
            {
                sourceChart = domainContext.ModelParent as IDomainObject;
                pinDomainObjects.Add(domainContext.ModelRepresentation as IDomainObject);
            }
            else
            {
                var pinDomainObject = command.CommandObjects[0] as IDomainObject;
                if (pinDomainObject != null)
                {
                    pinDomainObjects.Add(pinDomainObject);
                }
                else
                {
                    var commandObjects = command.CommandObjects[0] as IEnumerable;
                    if (commandObjects != null)
                    {
                        foreach (var commandObject in commandObjects)
                        {
                            // Each dragged item is mapped to a domain object, and the
                            // "DragPosition" argument is read for each item, so it must be present
                            // whenever this branch runs.
                            var parameterDomObj = Utilities.LoadFunctionChartsFrame(workingContext).MapToDomainObject(commandObject);

                            string dragPosition = command.Arguments["DragPosition"].ToString();
                            // Items of type 31 yield linked object 30504 at the left margin and
                            // 30503 at the right margin; other types yield 30503 only at the right
                            // margin. Any other position adds nothing for that item.
                            if (parameterDomObj.GetObjectType().Id == 31) // Parameter
                            {
                                // Parameter
                                if (dragPosition.Equals(s_LeftMargin))
                                {
                                    var actL = parameterDomObj.GetLinkedObject(30504);
                                    pinDomainObjects.Add(actL);
                                }
                                else if (dragPosition.Equals(s_RightMargin))
                                {
                                    var actR = parameterDomObj.GetLinkedObject(30503);
                                    pinDomainObjects.Add(actR);
                                }
                            }
                            else
                            {
                                // Others
                                if (dragPosition.Equals(s_RightMargin))
                                {
                                    var actR = parameterDomObj.GetLinkedObject(30503);
                                    pinDomainObjects.Add(actR);
                                }
                            }
                        }
                    }
                }
            }

            // Processing continues only when at least one pin was found and the first has object
            // type 27; the types of later entries are not checked here.
            if(pinDomainObjects.Count == 0 || pinDomainObjects[0].GetObjectType().Id != 27)
            {
                return cmdResult;
            }

            // A device that is online gets an error message, and the command still ends with
            // Success.
            if (OnlineChangeGatekeeper.IsDeviceOnline(pinDomainObjects[0], command.WorkingContext))
            {
                FeedbackMessageHandler.ShowSingleMessage(command.WorkingContext, SinamicsResultCode.Error_OnlineEditingIsNotSupported);
                cmdResult.ReturnCode = CommandReturnCodes.Success;
                return cmdResult;
            }

            // WrapPins returns a deferred Select, so First() here and ToList() below each
            // enumerate it and create the wrappers anew.
            var wrappedPins = WrapPins(pinDomainObjects, workingContext);
            var firstPin = wrappedPins.First();
            // When the command object carried no chart, the chart of the first pin's block is
            // used.
            if (sourceChart == null)
            {
                sourceChart = firstPin.Block.Chart;
            }

            // Only charts of object type 6 continue; know-how-protected charts then end silently
            // with Success.
            if (sourceChart.GetObjectType().Id != 6)
            {
                return cmdResult;
            }

            var uChart = new UChart(sourceChart);
            if(uChart.IsChartKnowHowProtected)
            {
                cmdResult.ReturnCode = CommandReturnCodes.Success;
                return cmdResult;
            }

            var driveObject = uChart.DriveObject;

            // Rewiring needs an input first pin and more than one pin. A single pin, or several
            // pins led by an output pin, is handled through the first pin alone.
            if (firstPin.IsInput && pinDomainObjects.Count > 1)
            {
                RewireInputConnections(command, ref cmdResult, wrappedPins.ToList(), driveObject);
            }
            else
            {
                CreateSingleBicoConnection(command, ref cmdResult, firstPin, uChart, driveObject);
            }

            return cmdResult;
        }

        /// <summary>
        /// Always reports a description; the simple text is whatever the latest Execute left in
        /// m_UndoText and may be null.
        /// </summary>
        public override bool TryGetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            simpleDescription = m_UndoText;
            detailedDescription = null;
            tooltipText = null;
            return true;
        }

        /// <summary>
        /// Picks the text id from the state before the dialog. Example: pin "x1" connected to
        /// external variables A and B gives the arguments ("A, B", "x1"). The change text is used
        /// if the pin was BICO before, the publish text if it was only published, and
        /// publish-and-connect otherwise.
        /// </summary>
        private void PrepareUndoText(UBlockPin pin, IDictionary<KeyValuePair<ICoreObject, IDccBicoParameter>, bool> bicoChangeActions, bool wasPublishedBefore, bool wasBicoBefore, ITextProvider textProvider)
        {
            var builder = new StringBuilder();
            string textID = null;
            object[] arguments = { pin.Name };

            foreach (var variable in pin.ConnectedExternalVariables)
            {
                if (builder.Length > 0)
                {
                    builder.Append(", ");
                }
                builder.Append(variable.Name);
            }

            if (builder.Length > 0)
            {
                arguments = new object[] { builder.ToString(), pin.Name };

                if (wasBicoBefore)
                {
                    textID = textProvider["UndoText_ChangeBicoConnection"];
                }
                else if (wasPublishedBefore)
                {
                    textID = textProvider["UndoText_PublishParameterAsBico"];
                }
                else
                {
                    textID = textProvider["UndoText_PublishAsBicoAndConnect"];
                }
            }
            else
            {
                // With no external variables, an input pin looks at dialog entries marked true
                // with parameter number 0 or 1. Each match overwrites the arguments and text, so
                // the last match wins.
                if (pin.IsInput)
                {
                    foreach (var pair in bicoChangeActions)
                    {
                        //check only for fixed value 0 and 1 
                        if (!pair.Value || (pair.Key.Value.DccParameterIdentifier.ParameterNumber != 0 && pair.Key.Value.DccParameterIdentifier.ParameterNumber != 1) )
                        {
                            continue;
                        }
                        // The fixed value is rendered through a reference with index 1 and the
                        // pin's possible connection type, which must have a value here.
                        string fixedValue = UExternalVariable.GetDisplayableFixedValue(new BicoParameterReference(1, pair.Key.Value.DccParameterIdentifier, pin.PossibleBicoConnectionType.Value));
                        arguments = new object[] { fixedValue, pin.Name };
                        if (wasBicoBefore)
                        {
                            textID = textProvider["UndoText_ChangeBicoConnection"];
                        }
                        else if (wasPublishedBefore)
                        {
                            textID = textProvider["UndoText_PublishParameterAsFixedBico"];
                        }
                        else
                        {
                            textID = textProvider["UndoText_PublishAsFixedBico"];
                        }
                    }
                }

                // No external variable and no matching fixed entry (always the case for output
                // pins) falls back to the deleted-connections text.
                if (textID == null)
                {
                    textID = textProvider["UndoText_BicoConnectionsDeleted"];
                }
            }


            // One of the branches above always assigns textID before this point.
            m_UndoText = new MultiLanguageString(textID, arguments);
        }

        /// <summary>
        /// Variable names come only from the first pin, while the pin names come from all pins.
        /// Example: pins "a" and "b" with variable "S" give ("S", "a, b"). Without variables
        /// m_UndoText is left as it was.
        /// </summary>
        private void PrepareUndoText(IList<UBlockPin> pins, ITextProvider textProvider)
        {
            var builder = new StringBuilder();
            foreach (var variable in pins[0].ConnectedExternalVariables)
            {
                if (builder.Length > 0)
                {
                    builder.Append(", ");
                }
                builder.Append(variable.Name);
            }

            if (builder.Length > 0)
            {
                var pinNames = new StringBuilder();

                foreach (var pin in pins)
                {
                    if (pinNames.Length > 0)
                    {
                        pinNames.Append(", ");
                    }
                    pinNames.Append(pin.Name);
                }

                m_UndoText = new MultiLanguageString(textProvider["UndoText_ChangeBicoConnection"], builder.ToString(), pinNames.ToString());
            }
        }

        /// <summary>
        /// A published pin keeps its own number; otherwise the next free number of the chart's
        /// drive object is taken. The pin is not published here. A result of 0 means no number is
        /// available and yields false.
        /// </summary>
        private bool GetPinParameterNumber(UBlockPin pin, UChart chart, IWorkingContext workingContext, out ushort parameterNumber)
        {
            parameterNumber = 0;
            if (pin.IsPublished)
            {
                parameterNumber = pin.ParameterNumber.Value;
            }
            else
            {
                var parameterManager = new ParameterManager(workingContext, chart.DriveObject.CoreObject);
                parameterNumber = parameterManager.GetNextFreeParameterNumber();
            }

            if (parameterNumber == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The title is the BICO prefix followed by the comma-separated parameter identifiers.
        /// Example: numbers 1001 and 1002 give the prefix, then the identifier for 1001, ", ", then
        /// the identifier for 1002. The pin's parameter text, prefixed by ": ", is added only for a
        /// single number.
        /// </summary>
        private MultiLanguageString BuildDialogTitle(UBlockPin pin, List<ushort> parameterNumbers)
        {
            var parameterNumbersText = new StringBuilder(string.Empty);
            var separator = string.Empty;

            var parameterNameFormatter = GetParameterNameFormatter(pin);
            parameterNumbersText.Append(parameterNameFormatter.GetBicoPrefix(true, pin.VariableDataType, pin.IsInput));

            foreach (var parameterNumber in parameterNumbers)
            {
                parameterNumbersText.Append(separator + parameterNameFormatter.GetParameterIdentifier(true, pin.IsInput, parameterNumber));
                separator = ", ";
            }

            var propertyName = string.IsNullOrEmpty(pin.ParameterText) ? string.Empty : ": " + pin.ParameterText;

            var additionalArgument = GetDialogTitle(parameterNumbers, parameterNumbersText, propertyName);

            return new MultiLanguageString(Resources.BicoConnection_Title, additionalArgument);
        }

        /// <summary>
        /// Builds the two format arguments for the title resource; the second is empty whenever
        /// more than one parameter number is listed.
        /// </summary>
        private static object[] GetDialogTitle(List<ushort> parameterNumbers, StringBuilder parameterNumbersText, string propertyName)
        {
            object[] additionalArgument;

            if (parameterNumbers.Count > 1)
            {
                additionalArgument = new object[] { parameterNumbersText.ToString(), string.Empty };
            }
            else
            {
                additionalArgument = new object[] { parameterNumbersText.ToString(), propertyName };
            }

            return additionalArgument;
        }

        /// <summary>
        /// The handler comes from the boundary component factory responsible for the pin's drive
        /// object, in the pin's own working context.
        /// </summary>
        private Common.ESAdapter.Interfaces.ISpareValueHandler GetSpareValueHandler(UBlockPin pin)
        {
            // SpareValues are present in the parameter list, therefore we should take the component factory of that company
            var workingContext = pin.DomainObject.GetWorkingContext();
            var driveObject = pin.DriveObject.CoreObject;
            var businessLogicServiceProvider = GetResponsibleDlc(workingContext, driveObject);

            return businessLogicServiceProvider.CreateSpareValueHandler(workingContext, driveObject);
        }

        /// <summary>
        /// Uses the same responsible factory as GetSpareValueHandler, cast to the quarantine
        /// interface that creates the formatter.
        /// </summary>
        private Common.Interfaces.IParameterNameFormatter GetParameterNameFormatter(UBlockPin pin)
        {
            var workingContext = pin.DomainObject.GetWorkingContext();
            var driveObject = pin.DriveObject.CoreObject;
            var businessLogicServiceProvider = GetResponsibleDlc(workingContext, driveObject);

            return ((IBusinessLogicServiceProviderQuarantine)businessLogicServiceProvider).CreateParameterNameFormatter();
        }

        private IBoundaryComponentFactory GetResponsibleDlc(IWorkingContext workingContext, ICoreObject driveObject)
        {
            // "We are here in the context of a specific device. This device determined through the CFC_CHART given as argument
            //  was sufficient to determine the version, that is managed by the Drive Controlling Component, which is 
            //  responsible for the parameter handling, (since Bico connections are only inside the device possible).
            //  This version will then be used as long within the complete call chain."
            return ESAdapterUtility.LoadResponsibleBoundaryComponentFactoryDlc(workingContext, driveObject);
        }

        /// <summary>
        /// Collects the names of the pin's external variables that are textual references; the list
        /// is empty when the pin has no external connection. These names are shown in the dialog
        /// and removed in DccExecuteChanges.
        /// </summary>
        private List<string> GetConnectedTextualReferencesName(UBlockPin pin)
        {
            var results = new List<string>();
            if (pin.IsConntectedToExternal)
            {
                foreach (var extVar in pin.ConnectedExternalVariables)
                {
                    if (extVar.IsTextualReference)
                    {
                        results.Add(extVar.Name);
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Order matters: the number is obtained first, then executability is checked, then the
        /// dialog is shown. The before-state is captured before publishing, and publishing happens
        /// before the changes run against the identifier built from that number.
        /// </summary>
        private void CreateSingleBicoConnection(ICommand command, ref CommandResult cmdResult, UBlockPin uPin, UChart uChart, UDriveObject driveObject)
        {
            ushort parameterNumber;

            if (!GetPinParameterNumber(uPin, uChart, command.WorkingContext, out parameterNumber))
            {
                // No free number: the result carries NoMoreFreeParamId and a lazily displayed
                // feedback message, and no dialog is shown.
                cmdResult.ReturnCode = CommandReturnCodes.NoMoreFreeParamId;
                var msgCell = Utilities.LoadService<IFeedbackService>(command.WorkingContext, DlcServiceIds.s_FeedbackService, true).DefaultContext.Log(
                    "MC-Drives-Dcc-FeedbackMessages",
                    SinamicsResultCode.Error_NoMoreFreeParameterNumberInDriveObject.ToString(),
                    DisplayStrategy.Lazy,
                    null);
                cmdResult.ReturnFeedback = msgCell;
                return;
            }

            // A pin that is neither published nor publishable returns without a dialog, leaving
            // the result at Success.
            if (!IsCommandExecutable(uPin))
            {
                return;
            }

            var dialogTitle = BuildDialogTitle(uPin, new List<ushort> { parameterNumber });
            var textualReferences = GetConnectedTextualReferencesName(uPin);
            // Output pins are passed to the dialog as destinations.
            var isDestination = uPin.IsOutput;
            // The identifier is built from the chosen number even while the pin is still
            // unpublished.
            var parameterIdentifier = ParameterHandler.GetParameterIdentifierWithGivenNumber(parameterNumber, uPin, true);

            IDccBicoControl control = new DccBicoControl(command.WorkingContext);
            var pinAcxDatatype = DccCommon.DataType.DataTypeHelper.GetAcxDataType(uPin.VariableDataType, false);

            // The pin direction and whether its data type maps to boolean or text are passed
            // positionally, together with the names of textual references.
            var dccBicoDialogResult = control.ShowDialog(driveObject.CoreObject,
                                                            dialogTitle.ToString(),
                                                            parameterIdentifier,
                                                            DccAccessLevels.ReadWrite,
                                                            uPin.IsInput,
                                                            pinAcxDatatype == acxdatatype.boolean,
                                                            pinAcxDatatype == acxdatatype.text,
                                                            false,
                                                            isDestination,
                                                            false,
                                                            textualReferences);

            // Captured before AlwaysEnsureAndPublishPinWithGivenParameterNumber changes them, so
            // the undo text describes the state before the dialog.
            bool isBicoBeforeChanges = uPin.IsBico;
            bool isPublishedBeforeCahnges = uPin.IsPublished;

            var bicoHandler = BicoHandler.GetHandler(command.WorkingContext, uPin.VariableMember);

            // A null dialog result or null connection map leaves the pin unchanged and the result
            // at Success.
            if (dccBicoDialogResult?.Connections != null)
            {
                // True when any connection entry is marked true.
                bool containsConnectionCreation = dccBicoDialogResult.Connections.Values.Any(x => x == true);

                AlwaysEnsureAndPublishPinWithGivenParameterNumber(command, uPin, driveObject, parameterNumber, bicoHandler);

                bool executionSuccess = DccExecuteChanges(driveObject, control, dccBicoDialogResult, uPin, textualReferences, parameterIdentifier);

                // The unpublish runs whether or not the changes succeeded.
                RollBackIfNoConnectionChangeAndWasPublished(command, uPin, driveObject, containsConnectionCreation, isPublishedBeforeCahnges);

                // Only a false return from DccExecuteChanges sets Fail and prepares the undo text.
                if (!executionSuccess)
                {
                    var textProvider = BusinessLogicServiceProviderQuarantineHelper.GetTextProvider(uPin.DriveObject.Device);
                    PrepareUndoText(uPin, dccBicoDialogResult.Connections, isPublishedBeforeCahnges, isBicoBeforeChanges, textProvider);
                    cmdResult.ReturnCode = CommandReturnCodes.Fail;
                }
            }
        }

        private static void RollBackIfNoConnectionChangeAndWasPublished(ICommand command, UBlockPin uPin, UDriveObject driveObject, bool containsConnectionCreation, bool wasPublishedBefore)
        {
            // The pin is unpublished only when the dialog created no connection and the pin was
            // unpublished before this command, undoing the publication made just before.
            if (!containsConnectionCreation && !wasPublishedBefore)
            {
                ParameterHandler.GetInstance(command.WorkingContext, driveObject, false).Unpublish(command.WorkingContext, uPin, true);
            }
        }

        /// <summary>
        /// Publishes with the given number only if the pin is unpublished, and converts it to a
        /// fixed BICO parameter only if it is not BICO, so a pin that is already prepared is
        /// untouched.
        /// </summary>
        private static void AlwaysEnsureAndPublishPinWithGivenParameterNumber(ICommand command, UBlockPin uPin, UDriveObject driveObject, ushort parameterNumber, BicoHandler bicoHandler)
        {
            if (!uPin.IsPublished)
            {
                ParameterHandler.GetInstance(command.WorkingContext, driveObject, false).Publish(command.WorkingContext, uPin, parameterNumber);
            }

            if (!uPin.IsBico)
            {
                bicoHandler.ChangeToFixedBicoParameter(uPin, true);
            }
        }

        /// <summary>
        /// All pins must have a known data type and be BICO with the same sink input type as the
        /// first. One dialog based on the first pin's number is shown, and its result is applied to
        /// each pin under that pin's own identifier.
        /// </summary>
        private void RewireInputConnections(ICommand command, ref CommandResult cmdResult, IList<UBlockPin> pins, UDriveObject driveObject)
        {
            IDccBicoControl control = new DccBicoControl(command.WorkingContext);
            var referencePin = pins[0];
            var pinAcxDatatype = DccCommon.DataType.DataTypeHelper.GetAcxDataType(referencePin.VariableDataType, false);
            var parameterNumbers = new List<ushort>();
            var expectedInputType = BicoHandler.GetBicoSinkProperties(referencePin).InputType;


            foreach (var pin in pins)
            {
                // An unknown data type on any pin aborts before the dialog without changing the
                // result code.
                if (pin.VariableDataType == DccDataType.UNKNWON)
                {
                    return;
                }
                if (!pin.IsBico || expectedInputType != BicoHandler.GetBicoSinkProperties(pin).InputType)
                {
                    // An incompatible pin sets the NoMoreFreeParamId code with the incompatibility
                    // message, and nothing is changed.
                    cmdResult.ReturnCode = CommandReturnCodes.NoMoreFreeParamId;
                    var msgCell = Utilities.LoadService<IFeedbackService>(command.WorkingContext, DlcServiceIds.s_FeedbackService, true).DefaultContext.Log(
                        "MC-Drives-Dcc-FeedbackMessages",
                        SinamicsResultCode.Error_BicoConnectionChangeIncompatibility.ToString(),
                        DisplayStrategy.Lazy,
                        null);
                    cmdResult.ReturnFeedback = msgCell;
                    return;
                }

                // Every pin reaching this line is BICO, and its ParameterNumber must have a value.
                parameterNumbers.Add(pin.ParameterNumber.Value);
            }

            var parameterNumber = referencePin.ParameterNumber.Value;

            var dialogTitle = BuildDialogTitle(referencePin, parameterNumbers);
            var textualReferences = GetConnectedTextualReferencesName(referencePin);
            // Unlike the single-pin path, the identifier here is built directly with no header
            // type.
            var parameterIdentifier = new DccParameterIdentifier(parameterNumber, DccParameterIdentifier.HeaderType.None);

            var dccBicoDialogResult = control.ShowDialog(driveObject.CoreObject,
                                                            dialogTitle.ToString(),
                                                            parameterIdentifier,
                                                            DccAccessLevels.ReadWrite,
                                                            true,
                                                            pinAcxDatatype == acxdatatype.boolean,
                                                            pinAcxDatatype == acxdatatype.text,
                                                            false,
                                                            false,
                                                            false,
                                                            textualReferences);

            // The flag is overwritten for each pin, so the result reflects the last pin processed.
            // With a null connection map it stays false and the result becomes Fail.
            var executeSucceed = false;
            foreach (var pin in pins)
            {
                if (dccBicoDialogResult?.Connections != null)
                {
                    var dccParam = new DccParameterIdentifier(pin.ParameterNumber.Value, DccParameterIdentifier.HeaderType.None);

                    executeSucceed = DccExecuteChanges(driveObject, control, dccBicoDialogResult, pin, textualReferences, dccParam);
                }
            }

            if (!executeSucceed)
            {
                cmdResult.ReturnCode = CommandReturnCodes.Fail;
                var textProvider = BusinessLogicServiceProviderQuarantineHelper.GetTextProvider(referencePin.DriveObject.Device);
                PrepareUndoText(pins, textProvider);
            }
        }

        /// <summary>
        /// Textual references are removed first; dialog changes then run only if there are
        /// connection entries. The method returns true if either the removal or the executed
        /// changes succeeded.
        /// </summary>
        private bool DccExecuteChanges(UDriveObject driveObject, IDccBicoControl dccBicoControl, IDccBicoDialogResult dccBicoDialogResult, UBlockPin uPin, List<string> connectedExternalReferences, DccParameterIdentifier paramId)
        {
            var disconectChangesSucceded = BicoHandler.RemoveTextualReferences(connectedExternalReferences, uPin);


            if (dccBicoDialogResult.Connections.Count > 0)
            {
                var connectChangesExecuted = dccBicoControl.ExecuteChanges(driveObject.CoreObject, paramId, dccBicoDialogResult);
                disconectChangesSucceded |= connectChangesExecuted;

                if (connectChangesExecuted)
                {
                    // Spare values are handled only for input BICO pins after executed changes,
                    // and only when the dialog returned a substitute value.
                    if(uPin.IsInput && uPin.IsBico && dccBicoDialogResult.SubstituteValue != null)
                    {
                        var spareValueHandler = GetSpareValueHandler(uPin);

                        var currentConn = driveObject.CoreObject.GetDriveObjectService<IDccBicoServerAdapter>().GetBicoConnectionOnSinkParam(driveObject, paramId);
                        // The sink parameter must have a current connection after the changes were
                        // executed.
                        ArgumentForSQ.VerifyNotNull(currentConn, "currentConn");
                        if (currentConn.SourceReference.IsFixed)
                        {
                            var oldValue = UParameter.PinValueToParameterValue(uPin.Value);

                            // Values of different runtime types count as different without calling
                            // CompareTo. Example: old value 5 and substitute 7 of the same type
                            // writes 5 as the spare value, while a substitute of 5 writes nothing.
                            if(!oldValue.GetType().Equals(dccBicoDialogResult.SubstituteValue.GetType()) ||
                               ((IComparable)oldValue).CompareTo(dccBicoDialogResult.SubstituteValue) != 0)
                            {
                                //while bico is executed, destination is not forced to P5001 value, so handling resume operation, to instantiate parameter value on server side (SET fixed bico case)
                                spareValueHandler.SetSpareValue(paramId, (ValueType)oldValue);
                            }
                        }
                        else
                        {
                            // For a connection whose source is not fixed, the dialog's substitute
                            // value is written directly.
                            spareValueHandler.SetSpareValue(paramId, dccBicoDialogResult.SubstituteValue);
                        }

                        // The pin is notified with the substitute value in both the fixed and the
                        // non-fixed case.
                        uPin.TriggerDomainObjectChange(dccBicoDialogResult.SubstituteValue);
                    }
                }
            }

            if (disconectChangesSucceded)
            {
                return true;
            }

            return false;
        }

        private static bool IsCommandExecutable(UBlockPin pin)
        {
            return pin.IsPublished || pin.CanBePublished;
        }

        /// <summary>
        /// The service provider is resolved from the drive object of the first pin, and every pin
        /// is wrapped and decorated through that provider's factories. The result is lazy, and the
        /// "as" cast yields null for any decoration that is not a UBlockPin.
        /// </summary>
        private static IEnumerable<UBlockPin> WrapPins(IList<IDomainObject> pinDomainObjects, IWorkingContext workingContext)
        {
            var bLServiceProvider = TargetSystemResolver.HackInBLServiceProvider(workingContext, () => NavigationHelper.GetDriveObject(pinDomainObjects[0]));

            var blFactory = bLServiceProvider.GetService<IDccObjectBLFactory>();

            var esObjectWrapperFactory = bLServiceProvider.GetService<IESObjectWrapperFactory>();

            return pinDomainObjects.Select(variableMember => blFactory.DecoratePin(esObjectWrapperFactory.CreatePin(variableMember)) as UBlockPin);
        }
    }
}
