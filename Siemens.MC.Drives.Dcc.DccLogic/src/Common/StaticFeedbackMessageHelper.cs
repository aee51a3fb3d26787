/*
 * Turns import and connection events into feedback messages. The public Send methods choose a
 * result code, build placeholder texts in a fixed order and decide between group and single
 * display; all of them end in SendFeedbackMessage, which resolves a location navigator for the
 * related element and forwards to FeedbackMessageHandler. FeedbackMessageTextFormatter builds the
 * texts for block pins, chart interfaces and parameter descriptions. LocationNavigatorCreator
 * builds navigators for the edit-object command, and NestedCommandUndoBreaker runs an
 * undo-breaking command.
 */
using System.Collections.Generic;
using Siemens.MC.Drives.Dcc.Common.Utilities;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.Feedback;
using Siemens.Welrator.ES.Interfaces;
using System.Linq;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalTools;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Bico;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.DccLogic.Bico;
using Siemens.MC.Drives.Dcc.Ydb;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    /// <summary>
    /// Group variants nest under the handler's shared parent cell; Single variants log at top level
    /// and make their message the new parent.
    /// </summary>
    internal static class StaticFeedbackMessageHelper
    {
        public static void SendFeedbackGroupMessageConnectionNotCreatedLong(IWorkingContext workingContext, IConnectableObject connectableObject, string parameterName)
        {
            SendFeedbackMessageConnectionNotCreatedLong(workingContext, connectableObject, parameterName, true);
        }

        public static void SendFeedbackGroupMessageConnectionNotCreatedLong(IWorkingContext workingContext, string sinkParameterName, string sourceParameterName)
        {
            // The placeholders are sink then source; with no element, the message carries no
            // navigator.
            SendFeedbackMessageConnectionNotCreatedLong(workingContext, new string[] { sinkParameterName, sourceParameterName }, null, true);
        }

        public static void SendFeedbackSingleMessageConnectionNotCreatedLong(IWorkingContext workingContext, IConnectableObject connectableObject, string parameterName)
        {
            SendFeedbackMessageConnectionNotCreatedLong(workingContext, connectableObject, parameterName, false);
        }

        public static void SendFeedbackGroupMessageTimesliceSettingDoesNotExist(IWorkingContext workingContext, string timesliceId, string driveObjName, string chartName, string defaultTimeSliceId, ILocationNavigator locationNavigator = null)
        {
            // The four placeholders go in this order: timeslice id, drive object name, chart name,
            // default timeslice id.
            FeedbackMessageHandler.ShowGroupMessage(workingContext, SinamicsResultCode.Warning_TimesliceSettingDoesNotExist, new string[] { timesliceId, driveObjName, chartName, defaultTimeSliceId }, locationNavigator);
        }

        public static void SendFeedbackGroupMessageConnectionChangedLong(IWorkingContext workingContext, IConnectableObject uConnectablePartner,
            string sinkText, Dictionary<object, HashSet<string>> deletedPartners)
        {
            SendFeedbackMessageConnectionChangedLong(workingContext, uConnectablePartner, sinkText, deletedPartners, true);
        }
        /// <summary>
        /// The group flag picks the display and defaults to single; only the target text is
        /// prefixed with the drive object name.
        /// </summary>
        public static void SendFeedbackSingleMessageKhpChartConnectionNotCreatedLong(IWorkingContext workingContext, IDccParameterDescription fromParameterDescription, string toDriveObjectName, IDccParameterDescription toParameterDescription, bool group = false)
        {
            string fromText = FeedbackMessageTextFormatter.CreateParameterDescriptionText(fromParameterDescription);
            string toText = FeedbackMessageTextFormatter.CreateParameterDescriptionText(toParameterDescription, toDriveObjectName);
            string[] placeHolderTexts = { fromText, toText };
            SendFeedbackMessageConnectionNotCreatedLong(workingContext, placeHolderTexts, null, group);
        }

        public static void SendFeedbackSingleMessageConnectionChangedLong(IWorkingContext workingContext, IConnectableObject uConnectablePartner,
            string sinkText, Dictionary<object, HashSet<string>> deletedPartners)
        {
            SendFeedbackMessageConnectionChangedLong(workingContext, uConnectablePartner, sinkText, deletedPartners, false);
        }

        /// <summary>
        /// The placeholders are overwritten sink, old source and new source; each source text is
        /// resolved relative to its own drive object and sink, and no navigator is attached.
        /// </summary>
        public static void SendFeedbackSingleMessageConnectionChangedLong(IWorkingContext workingContext, IDccParameterDescription overwrittenSinkParameter, UDriveObject uDriveObjectToQueryForOldSource, IDccParameter sinkWithOldSourceParameter, UDriveObject uDriveObjectToQueryForNewSource, IDccParameter sinkWithNewSourceParameter)
        {
            string overwrittenSinkParameterName = FeedbackMessageTextFormatter.CreateParameterDescriptionText(overwrittenSinkParameter);
            string oldSourceParameterName = FeedbackMessageTextFormatter.CreateSourceParameterTextFromSinkRelative(uDriveObjectToQueryForOldSource, sinkWithOldSourceParameter);
            string newSourceParameterName = FeedbackMessageTextFormatter.CreateSourceParameterTextFromSinkRelative(uDriveObjectToQueryForNewSource, sinkWithNewSourceParameter);
            string[] placeHolderTexts = { overwrittenSinkParameterName, oldSourceParameterName, newSourceParameterName };
            SendFeedbackMessageConnectionChangedLong(workingContext, placeHolderTexts, null, false);
        }

        public static void SendFeedbackGroupMessageMissedConnectionPartnerLong(IWorkingContext workingContext)
        {
            SendFeedbackMessageMissedConnectionPartnerLong(workingContext, true);
        }

        public static void SendFeedbackSingleMessageMissedConnectionPartnerLong(IWorkingContext workingContext, bool group = false)
        {
            SendFeedbackMessageMissedConnectionPartnerLong(workingContext, group);
        }

        public static void SendFeedbackGroupMessageParameterCreateOrChange(IWorkingContext workingContext, Parameter parameter, ushort originalParameterNumber, Pin pin)
        {
            SendFeedbackMessageParameterCreateOrChange(workingContext, parameter, originalParameterNumber, pin, true);
        }
        public static void SendFeedbackSingleMessageParameterCreateOrChange(IWorkingContext workingContext, Parameter parameter, ushort originalParameterNumber, Pin pin)
        {
            SendFeedbackMessageParameterCreateOrChange(workingContext, parameter, originalParameterNumber, pin, false);
        }

        /// <summary>
        /// Sends one message per connection partner of the variable, each pointing its navigator at
        /// that partner's domain object.
        /// </summary>
        public static void SendSingleFeedbackMessageConnectionDroppedDueToDODeletion(IWorkingContext workingContext, UExternalVariable extvar, string driveObjectName)
        {
            string[] placeHolderTexts = new string[2];
            foreach (IConnectableObject connectionPartner in extvar.GetConnectionPartners())
            {
                placeHolderTexts[0] = extvar.NameWithoutTextualConnectionMarker;
                // Partner text is the drive object name, the drive object separator, then the
                // partner path joined with the CFC element separator.
                placeHolderTexts[1] = driveObjectName + DccConstants.s_DriveObjectConnectionStringSeparator + string.Join(InternalModelConstants.s_CfcElementSeparator.ToString(), connectionPartner.Path);
                if (extvar.IsInput)
                {
                    // For input variables the pair is swapped so the partner comes first; both
                    // slots are rewritten on every iteration, so the swap never carries over to
                    // the next partner.
                    placeHolderTexts = placeHolderTexts.Reverse().ToArray();
                }
                SendFeedbackMessage(workingContext, SinamicsResultCode.Info_ConnectionDroppedDueToDODeletion, placeHolderTexts, connectionPartner.DomainObject, false);
            }
        }

        public static void SendSingleFeedbackMessageParameterResetDueToDODeletion(IWorkingContext workingContext, string driveObjectName, string sinkParameterDescriptionName)
        {
            // One placeholder, drive object name and sink description joined by the drive object
            // separator.
            SendFeedbackMessage(workingContext, SinamicsResultCode.Info_ParameterResetDueToDODeletion,
                new string[] { driveObjectName + DccConstants.s_DriveObjectConnectionStringSeparator + sinkParameterDescriptionName }, null, false);
        }

        private static void SendFeedbackMessageParameterCreateOrChange(IWorkingContext workingContext, Parameter parameter, ushort originalParameterNumber, Pin pin, bool group = true)
        {
            // The pin's context must be an IDomainObject, since the cast is unchecked.
            UBlockPin uBlockPin = new UBlockPin((IDomainObject)pin.Context);
            // Virtual parameters report creation with "Block.Pin" and the new number; non-virtual
            // ones report only a changed number, for example original 2900 and current 2901 gives
            // {"Block.Pin", "2900", "2901"}, while equal numbers send nothing.
            if (parameter.IsVirtual)
            {
                SendFeedbackMessage(workingContext, SinamicsResultCode.Import_Info_BicoParameterCreated,
                    new string[] { uBlockPin.Block.Name + "." + uBlockPin.Name, parameter.ParameterNumber.ToString() },
                    uBlockPin.VariableMember, group);
            }
            else
            {
                if (originalParameterNumber != parameter.ParameterNumber)
                {
                    SendFeedbackMessage(workingContext, SinamicsResultCode.Info_ParameterNumberChanged,
                        new string[] { uBlockPin.Block.Name + "." + uBlockPin.Name, originalParameterNumber.ToString(), parameter.ParameterNumber.ToString() },
                        uBlockPin.VariableMember, group);
                }
            }
        }

        private static void SendFeedbackMessageMissedConnectionPartnerLong(IWorkingContext workingContext, bool group = true)
        {
            SendFeedbackMessage(workingContext, SinamicsResultCode.Import_Info_MissedConnectionPartnerLong, null, null, group);
        }

        private static void SendFeedbackMessageConnectionChangedLong(IWorkingContext workingContext, IConnectableObject uConnectablePartner,
            string sinkText, Dictionary<object, HashSet<string>> deletedPartners, bool group = true)
        {
            // A null dictionary sends nothing, and entries with a null set are skipped.
            if (deletedPartners == null)
            {
                return;
            }

            // The source text, prefixed with the drive object name, is computed once and shared by
            // every message.
            string sourceText = FeedbackMessageTextFormatter.CreateIConnectableObjectText(uConnectablePartner, true);
            // One message is sent per removed sink parameter across all entries, and the keys
            // themselves are not used; for example, two entries holding two names and one name
            // send three messages.
            foreach (var item in deletedPartners)
            {
                if (item.Value != null)
                {
                    foreach (string removedSinkParameter in item.Value)
                    {
                        string[] placeHolderTexts = { sinkText, removedSinkParameter, sourceText };
                        SendFeedbackMessageConnectionChangedLong(workingContext, placeHolderTexts, uConnectablePartner.DomainObject, group);
                    }
                }
            }
        }

        private static void SendFeedbackMessageConnectionNotCreatedLong(IWorkingContext workingContext, IConnectableObject connectableObject, string parameterName, bool group = true)
        {
            // The formatter returns an empty text for objects that are neither chart interfaces
            // nor block pins.
            string[] placeHolderTexts = { FeedbackMessageTextFormatter.CreateIConnectableObjectText(connectableObject), parameterName };
            SendFeedbackMessageConnectionNotCreatedLong(workingContext, placeHolderTexts, connectableObject.DomainObject, group);
        }

        private static void SendFeedbackMessageConnectionNotCreatedLong(IWorkingContext workingContext, string[] placeHolderTexts, IDomainObject element, bool group = true)
        {
            SendFeedbackMessage(workingContext, SinamicsResultCode.Import_Info_ConnectionNotCreatedLong, placeHolderTexts, element, group);
        }

        private static void SendFeedbackMessageConnectionChangedLong(IWorkingContext workingContext, string[] placeHolderTexts, IDomainObject element, bool group = true)
        {
            SendFeedbackMessage(workingContext, SinamicsResultCode.Import_Info_ConnectionChangedLong, placeHolderTexts, element, group);
        }

        private static void SendFeedbackMessage(IWorkingContext workingContext, SinamicsResultCode sinamicsResultCode, string[] placeHolderTexts = null, IDomainObject element = null, bool group = true)
        {
            // A navigator is resolved only when an element is given; otherwise the message has no
            // location.
            ILocationNavigator locationNavigator = element is null ? null : Siemens.MC.Drives.Dcc.Common.Tools.Utilities.GetLocationNavigator(workingContext, element);
            if (group)
            {
                FeedbackMessageHandler.ShowGroupMessage(workingContext, sinamicsResultCode, placeHolderTexts, locationNavigator);
            }
            else
            {
                FeedbackMessageHandler.ShowSingleMessage(workingContext, sinamicsResultCode, placeHolderTexts, locationNavigator);
            }
        }
    }

    static class FeedbackMessageTextFormatter
    {
        internal static string CreateIConnectableObjectText(IConnectableObject pinOrChartInterface, bool useDriveObjectPrefix = false)
        {
            // A chart interface is shown as its path joined with the CFC element separator.
            if (pinOrChartInterface is UChartInterface uChartInterface)
            {
                return string.Join(InternalModelConstants.s_CfcElementSeparator.ToString(), uChartInterface.Path);
            }

            if (pinOrChartInterface is UBlockPin uBlockPin)
            {
                string itemPath;
                // Bico pins are shown as 'p' for inputs or 'r' for outputs, then the parameter
                // number, the drive object separator and the parameter text; for example, input
                // number 2900 gives "p2900", the separator, then the text.
                if (uBlockPin.IsBico)
                {
                    itemPath = (uBlockPin.IsInput ? 'p' : 'r') + uBlockPin.ParameterNumber.Value.ToString() + DccConstants.s_DriveObjectConnectionStringSeparator + uBlockPin.ParameterText;
                }
                else
                {
                    itemPath = string.Join(InternalModelConstants.s_CfcElementSeparator.ToString(), uBlockPin.Path);
                }
                // The drive object prefix is applied to both Bico and path-based pin texts.
                if (useDriveObjectPrefix)
                {
                    itemPath = string.Join(DccConstants.s_DriveObjectConnectionStringSeparator, new string[] { uBlockPin.DriveObject.Name, itemPath });
                }
                return itemPath;
            }

            return string.Empty;
        }

        internal static string CreateParameterDescriptionText(IDccParameterDescription parameterDescription, string driveObjectName = null)
        {
            // Name and description are joined with the parameter comment separator; a non-empty
            // drive object name is put in front with the drive object separator.
            string text = string.Join(DccConstants.s_ParameterCommentSeparator, new string[] { parameterDescription.Name, parameterDescription.ParameterDescription });

            if (!string.IsNullOrEmpty(driveObjectName))
            {
                text = string.Join(DccConstants.s_DriveObjectConnectionStringSeparator, new string[] { driveObjectName, text });
            }
            return text;
        }

        internal static string CreateSourceParameterTextFromSinkRelative(UDriveObject sinkDriveObj, IDccParameter sinkParameter)
        {
            // The display text comes from the drive object's Bico server adapter; a null result is
            // replaced by a fixed fallback text so that the placeholder is never null.
            string result = sinkDriveObj.CoreObject.GetDriveObjectService<IDccBicoServerAdapter>().GetBicoSinkDisplayTextRelative(sinkDriveObj, sinkParameter.DccParameterIdentifier);
            if (result == null)
            {
                result = "???|>--";
            }
            return result;
        }
    }

    static class LocationNavigatorCreator
    {
        /// <summary>
        /// The navigator runs the edit-object command on the given objects and arguments; the
        /// location text defaults to empty.
        /// </summary>
        public static ILocationNavigator Create(System.Collections.ArrayList commandObjects, NameObjectCollection arguments, string locationText = "")
        {
            return Automation.Basics.Goto.StandardLocationNavigator.Create(new Automation.Basics.Goto.StandardLocationNavigatorData
            {
                CommandId = BasicCommandIds.s_ApplicationEditObject,
                CommandObjects = commandObjects,
                CommandArguments = arguments,
                LocationText = locationText
            });
        }
    }

    internal class NestedCommandUndoBreaker : IUndoBreaker
    {
        /// <summary>
        /// Creates the command by its id through the working context's command processor and
        /// executes it at once.
        /// </summary>
        public void BreakUndo(IWorkingContext workingContext)
        {
            ICommandProcessor commandProcessor = Siemens.MC.Drives.Dcc.Common.Tools.Utilities.LoadCommandProcessor(workingContext);
            ICommand command = commandProcessor.CreateCommand("Siemens.MC.Drives.Dcc.DccLogic.BreakUndo");
            commandProcessor.Execute(command);
        }
    }
}
