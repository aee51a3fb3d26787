namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    using Siemens.Automation.CommonServices;
    using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
    using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects;

    /// <summary>
    /// Helper to send feedback messages
    /// </summary>
    internal interface IFeedbackMessageHelper
    {
        /// <summary>
        /// Send feedback message that the TimeSlice ID "{0}" does not exist on drive object "{1}" within chart "{2}".
        /// Using default time slice "{3}" for missing IDs.
        /// </summary>
        /// <param name="timesliceId">TimesliceId of the missing Ts</param>
        /// <param name="driveObjName">Name of the Drive Object</param>
        /// <param name="chartName">Name of the Chart</param>
        /// <param name="defaultTimeSliceId">Default TimeSliceId</param>
        /// <param name="locationNavigator">Navigator to the Block with the missing TS</param>
        void SendFeedbackGroupMessageTimesliceSettingDoesNotExist(string timesliceId, string driveObjName, string chartName, string defaultTimeSliceId, ILocationNavigator locationNavigator = null);

        /// <summary>
        /// Sends the feedback group message missed connection partner long.
        /// </summary>
        void SendFeedbackGroupMessageMissedConnectionPartnerLong();

        /// <summary>
        /// Send message that connection could not be created because the parameter on the sink and source can not be connected together
        /// In English the Description of the message is 'The connection between %PARAM% and %PARAM% could not created because the
        /// data types of the two parameters are not exchangeable'
        /// </summary>
        /// <param name="sinkParameterName">Sink Parameter name</param>
        /// <param name="sourceParameterName">Source Parameter name</param>
        void SendFeedbackGroupMessageConnectionNotCreatedLong(string sinkParameterName, string sourceParameterName);

        /// <summary>
        /// Send  message that a connection partner could not be found with the Parameters
        /// In English the Description of the message is 'No partner drive object for %0 of variable %1.'
        /// <param name="group">If true, a group message will be sent, else a single message</param>
        /// </summary>
        void SendFeedbackSingleMessageMissedConnectionPartnerLong(bool group = false);

        /// <summary>
        /// Send message that connection could not be created because the parameter on the sink and source can not be connected together
        /// In English the Description of the message is 'The connection between parameter %s(%s) and "%s" connectableObject(%s) could not created because the data types are not exchangeable'
        /// </summary>
        /// <param name="connectableObject">connectableObject whose connections could not be created</param>
        /// <param name="parameterName">name of the parameter</param>
        void SendFeedbackGroupMessageConnectionNotCreatedLong(IConnectableObject connectableObject, string parameterName);

        /// <summary>
        /// Send message that a connection could not be written to the device because they are different in the operation model and in the chart
        /// In English the Description of the message is 'Wrong connection %0 was detected in the chart %1 within the drive object %2 and fixed.'
        /// e.g 'Wrong connection p10=par8 was detected in the chart SERVO within the drive object ACTIVE_INFEED and fixed.'
        /// </summary>
        /// <param name="uConnectablePartner">uConnectablePartner</param>
        /// <param name="sinkText">sink text</param>
        /// <param name="deletedPartners">the parameters</param>
        void SendFeedbackGroupMessageConnectionChangedLong(IConnectableObject uConnectablePartner, string sinkText, System.Collections.Generic.Dictionary<object, System.Collections.Generic.HashSet<string>> deletedPartners);

        /// <summary>
        /// Send message that a parameter could not be written to the device because the parameter is not from the own drive object
        /// In English the Description of the message is internal: 'The pin %0 of block %1 of chart %2 of drive object %3 is connected to an external variable. Creating the parameter %4 %02 in drive object %5.'
        /// or internal: 'The pin %0 of block %1 of chart %2 of drive object %3 is unpublished. Creating the parameter %4 %02 in drive object %5.'
        /// </summary>
        /// <param name="parameter">Parameter</param>
        /// <param name="originalParameterNumber">original Parameter number</param>
        /// <param name="pin">Pin</param>
        void SendFeedbackGroupMessageParameterCreateOrChange(Parameter parameter, ushort originalParameterNumber, Pin pin);

        /// <summary>
        /// Adds a message to the GroupAndMessageList and Shows it in the MessageBox
        /// </summary>
        /// <param name="messageCode">Code of the Message</param>
        /// <param name="attributes">Attributes of the message</param>
        /// <param name="locationNavigator">Navigator of the Message</param>
        /// <returns>message cell which was displayed</returns>
        IMessageCell ShowGroupMessage(SinamicsResultCode messageCode, string[] attributes, ILocationNavigator locationNavigator = null);
    }
}
