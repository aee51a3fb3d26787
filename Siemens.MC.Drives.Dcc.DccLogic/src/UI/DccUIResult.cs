/*
 * Wraps one DccUIResultCode as a result object for the base result type, deriving the numeric
 * code, name and OK status from that single value. Constructors set flags, message parameters and
 * optionally a location navigator, and MapToErrorInfo turns the code into an error state and text
 * on an IErrorInfo.
 */
namespace Siemens.MC.Drives.Dcc.DccLogic.UI
{
    using global::System.CodeDom.Compiler;
    using global::System.ComponentModel;
    using global::System.Diagnostics;
    using global::System.Drawing;
    using global::System.Globalization;
    using global::System.Resources;
    using Siemens.Automation.Basics.DataBinding;
    using Siemens.Automation.CommonServices;
    using Siemens.MC.Drives.Dcc.DccLogic.Common;
    using _Common = Siemens.Welrator.ES.ErrorHandling;

    class DccUIResult : DccEsResultBase
    {
        /// <summary>
        /// Set once per constructor; every result property reads from it.
        /// </summary>
        readonly DccUIResultCode m_DccUIResultCode;

        public override int Code { get { return (int)m_DccUIResultCode; } }

        /// <summary>
        /// Interpolating an enum gives the member name, or the number if the value has no named
        /// member.
        /// </summary>
        public override string CodeName { get { return $"{m_DccUIResultCode}"; } }

        public override bool IsOK { get { return m_DccUIResultCode == DccUIResultCode.Ok; } }

        public override string ServiceId { get { return "MC-Drives-Dcc-UI-FeedbackMessages"; } }

        public DccUIResult( DccUIResultCode code, _Common.ResultFlags customFlags)
        {
            m_DccUIResultCode = code;
            this.Flags = customFlags;
        }

        /// <summary>
        /// Chains with ResultFlags.None, then keeps the arguments for message formatting.
        /// </summary>
        public DccUIResult( DccUIResultCode code, params object[] parameters ) : this(code, _Common.ResultFlags.None)
        {
            this.Parameters = parameters;
        }

        /// <summary>
        /// Assigns the fields directly instead of chaining, and also attaches the navigator.
        /// </summary>
        public DccUIResult( DccUIResultCode code, ILocationNavigator locationNavigator, params object[] parameters)
        {
            m_DccUIResultCode = code;
            this.Flags = _Common.ResultFlags.None;
            this.LocationNavigator = locationNavigator;
            this.Parameters = parameters;
        }

        internal void MapToErrorInfo( IErrorInfo errorInfo )
        {
            switch (this.m_DccUIResultCode)
            {
                case DccUIResultCode.ErrorInfo_ParameterNumberDuplicated:
                    errorInfo.ErrorState = ErrorState.Error;
                    // Only this case uses Parameters; the array supplies the placeholder values in
                    // the resource string.
                    errorInfo.ErrorDescription = string.Format( Resources.ErrorInfo_ParameterNumberDuplicated, this.Parameters );
                    break;

                case DccUIResultCode.ErrorInfo_ParameterNumberOutOfRange:
                    errorInfo.ErrorState = ErrorState.Warning;
                    errorInfo.ErrorDescription = Resources.ErrorInfo_ParameterNumberOutOfRange;
                    break;

                case DccUIResultCode.ErrorInfo_ParameterTextTooLong:
                    errorInfo.ErrorState = ErrorState.Warning;
                    errorInfo.ErrorDescription = Resources.ErrorInfo_ParameterTextTooLong;
                    break;

                // Any other code, Ok included, clears both the state and the description.
                default:
                    errorInfo.ErrorState = ErrorState.NoError;
                    errorInfo.ErrorDescription = string.Empty;
                    break;
            }
        }
    }
}
