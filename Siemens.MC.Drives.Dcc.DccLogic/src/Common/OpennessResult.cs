/*
 * Result type for Openness operations, reported under the DCC Openness feedback service id. The
 * numeric code and the code name both come from the OpennessResultCode value, and the result
 * counts as OK only for the Ok code.
 */
using Siemens.Automation.CommonServices;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    internal class OpennessResult : DccEsResultBase
    {
        private readonly OpennessResultCode m_OpennessResultCode;


        public override int Code
        {
            get { return (int) m_OpennessResultCode; }
        }


        public override string CodeName
        {
            get { return $"{m_OpennessResultCode}"; }
        }


        public override bool IsOK
        {
            get { return m_OpennessResultCode == OpennessResultCode.Ok; }
        }


        public override string ServiceId
        {
            get { return FeedbackServiceIds.s_DccOpennessFeedbackServiceId; }
        }


        public OpennessResult(OpennessResultCode code, ResultFlags customFlags)
        {
            m_OpennessResultCode = code;
            // Parameters stay unset here unless the params overload below supplies them.
            Flags = customFlags;
        }


        /// <summary>
        /// Chains to the flags constructor with no flags and then stores the message parameters;
        /// when no extra arguments are given, Parameters is an empty array.
        /// </summary>
        public OpennessResult(OpennessResultCode code, params object[] parameters) : this(code, ResultFlags.None)
        {
            Parameters = parameters;
        }


        public OpennessResult(OpennessResultCode code, ILocationNavigator locationNavigator, params object[] parameters)
        {
            m_OpennessResultCode = code;

            // Feedback message will be a popup entry. Entries looked up in the Message Navigator will be spring loaded.
            Flags = ResultFlags.None;

            LocationNavigator = locationNavigator;
            Parameters = parameters;
        }
    }
}
