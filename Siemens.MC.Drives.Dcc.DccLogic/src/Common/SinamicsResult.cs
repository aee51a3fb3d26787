/*
 * Result type carrying a SinamicsResultCode, optional parameters and an optional location
 * navigator. Its flags are derived from the code unless given explicitly. Code, CodeName and IsOK
 * all come from the stored code, and ServiceId is the same constant for every instance. Frequently
 * used results are shared static instances.
 */
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Automation.CommonServices;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    public class SinamicsResult : DccEsResultBase
    {
        // singleton result, used for operations returing ok without error- and informationtext
        public static SinamicsResult Ok { get; } = new SinamicsResult(SinamicsResultCode.Ok);

        // singleton results, used for operations which are not supported
        public static SinamicsResult OperationNotSupported { get; } = new SinamicsResult(SinamicsResultCode.OperationNotSupported);

        public static SinamicsResult ErrorTargetSystemIncompatible { get; } = new SinamicsResult(SinamicsResultCode.Error_TargetSystemIncompatible);

        public static SinamicsResult ErrorOnlineEditingIsNotSupported { get; } = new SinamicsResult(SinamicsResultCode.Error_OnlineEditingIsNotSupported);

        /// <summary>
        /// Chains to the flags constructor with flags derived from the code, then stores the
        /// parameters. With no extra arguments, Parameters becomes an empty array.
        /// </summary>
        public SinamicsResult(SinamicsResultCode code, params object[] parameters)
            : this(code, GetFlagsFromCode(code))
        {
            Parameters = parameters;
        }

        public SinamicsResult(SinamicsResultCode code, ILocationNavigator locationNavigator,
            params object[] parameters)
        {
            m_Code = code;
            Flags = GetFlagsFromCode(code);
            LocationNavigator = locationNavigator;
            Parameters = parameters;
        }

        /// <summary>
        /// Custom flags bypass GetFlagsFromCode, and Parameters and LocationNavigator are left
        /// unassigned here.
        /// </summary>
        public SinamicsResult(SinamicsResultCode code, ResultFlags customFlags)
        {
            m_Code = code;
            Flags = customFlags;
        }

        public override string ToString()
        {
            // For the Ok singleton this yields "SinamicsResult(Ok)"; a derived type would show its
            // own name.
            return string.Format("{0}({1})", GetType().Name, m_Code);
        }

        #region Private

        private static ResultFlags GetFlagsFromCode(SinamicsResultCode code)
        {
            // Maps codes to flags. The listed permission, protection and online-editing errors
            // count as Canceled, Error_BlockTypeCreation as an already-traced message, and
            // SilentOperationCancelled as Exception.
            switch (code)
            {
                case SinamicsResultCode.Error_OnlineEditingIsNotSupported:
                case SinamicsResultCode.Error_UserHasInsufficientPermission:
                case SinamicsResultCode.OnlineEngineering_Error_Inconsistency:
                case SinamicsResultCode.OnlineEngineering_Error_MonitoringOff:
                case SinamicsResultCode.OnlineEngineering_Error_KhpOrWriteProtection:
                case SinamicsResultCode.ChartKhp_Error_EditingIsNotSupported:
                    return ResultFlags.Canceled;

                case SinamicsResultCode.Error_BlockTypeCreation:
                    // corresponds to FlagErMsg=4
                    return ResultFlags.UserMessageAlreadyTracedE;

                case SinamicsResultCode.SilentOperationCancelled:
                    return ResultFlags.Exception;
            }
            // Every other code, including error codes such as Error_TargetSystemIncompatible, gets
            // Ok flags. So Flags and IsOK are separate: that singleton has Ok flags but IsOK
            // false.
            return ResultFlags.Ok;
        }
        #endregion

        public override int Code
        {
            get { return (int)m_Code; }
        }

        public SinamicsResultCode SinamicsResultCode
        {
            get { return m_Code; }
        }

        public override string CodeName
        {
            get { return string.Format("{0}", m_Code); }
        }

        public override bool IsOK
        {
            get { return m_Code == SinamicsResultCode.Ok; }
        }

        public override string ServiceId
        {
            get { return "MC-Drives-Dcc-FeedbackMessages"; }
        }

        #region Fields

        private readonly SinamicsResultCode m_Code;
        #endregion
    }
}
