namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    /// <summary>
    /// This class contains the feedback service ids of DCC.
    /// </summary>
    public static class FeedbackServiceIds
    {
        /// <summary>
        /// This identifyer string of the DCC feedback service gives access to all resources that are DCC feedback related.
        /// </summary>
        public const string s_DccFeedbackServiceId = "MC-Drives-Dcc-FeedbackMessages";


        /// <summary>
        /// This identifyer string of the DCC UI feedback service gives access to all resources that are DCC UI feedback related.
        /// </summary>
        public const string s_DccUIFeedbackServiceId = "MC-Drives-Dcc-UI-FeedbackMessages";


        /// <summary>
        /// This identification string of the DCC KHP (Know How Protection) resources.
        /// </summary>
        public const string s_DccKhpFeedbackServiceId = "MC-Drives-Dcc-Khp-FeedbackMessages";

        /// <summary>
        /// This identification string of the DCC Openness feedback service.
        /// </summary>
        public const string s_DccOpennessFeedbackServiceId = "MC-Drives-Dcc-Openness-FeedbackMessages";

        /// <summary>
        /// This identifying string of the CFC (FunctionCharts) feedback service gives access to all resources that are CFC (FunctionCharts) feedback related.
        /// </summary>
        public const string s_CfcFeedbackServiceId = "FunctionCharts";

        /// <summary>
        /// Unlike the const ids above, this static readonly value is read at run time, so
        /// referencing assemblies see a changed value without a rebuild; const values are copied
        /// into callers when compiled.
        /// </summary>
        public static readonly string s_LicensingFeedbackServiceId = "Automation-Basics-Licensing-Feedbacks";
    }
}
