/*
 * Exception raised when a model lacks what an online change refers to, such as a pin, block,
 * library type, sequence id or chart interface. The string constants are short codes used as the
 * exception message. Each throw site uses its own code, so the message alone identifies which
 * lookup failed: CMCP codes come from CFCModelContextProvider and IMCP codes from
 * InternalModelContextProvider. The class is marked serializable and keeps the protected
 * serialization constructor, so an instance can be serialized and restored with its base data.
 */
using System;
using System.Runtime.Serialization;

namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineChange
{
    [Serializable]
    public class UnexpectedModelStateException : Exception
    {
        /// <summary>
        /// Values are parenthesized tags; keep every constant's value unique, since it is the only
        /// thing that tells throw sites apart.
        /// </summary>
        public const string s_IMDCAError_001 = "(DCC_IMDCA_001)";
        public const string s_IMDCAError_002 = "(DCC_IMDCA_002)";
        public const string s_IMDCAError_003 = "(DCC_IMDCA_003)";
        public const string s_IMDCAError_004 = "(DCC_IMDCA_004)";
        public const string s_IMDCAError_005 = "(DCC_IMDCA_005)";
        public const string s_IMDCAError_006 = "(DCC_IMDCA_006)";
        public const string s_IMDCAError_007 = "(DCC_IMDCA_007)";
        public const string s_IMDCAError_008 = "(DCC_IMDCA_008)";
        public const string s_IMDCAError_009 = "(DCC_IMDCA_009)";
        public const string s_IMDCAError_010 = "(DCC_IMDCA_010)";
        public const string s_IMDCAError_011 = "(DCC_IMDCA_011)";
        public const string s_IMDCAError_012 = "(DCC_IMDCA_012)";
        public const string s_CMDCAError_001 = "(DCC_CMDCA_001)";
        public const string s_IMCPError_001 = "(DCC_IMCP_001)";
        public const string s_IMCPError_002 = "(DCC_IMCP_002)";
        public const string s_IMCPError_003 = "(DCC_IMCP_003)";
        public const string s_IMCPError_004 = "(DCC_IMCP_004)";
        public const string s_CMCPError_001 = "(DCC_CMCP_001)";
        public const string s_CMCPError_002 = "(DCC_CMCP_002)";
        public const string s_CMCPError_003 = "(DCC_CMCP_003)";
        public const string s_CMCPError_004 = "(DCC_CMCP_004)";
        public const string s_CMCPError_005 = "(DCC_CMCP_005)";
        public const string s_CMCPError_006 = "(DCC_CMCP_006)";

        public UnexpectedModelStateException()
        {
        }

        public UnexpectedModelStateException(string message) : base(message)
        {
        }

        public UnexpectedModelStateException(string message, Exception exception) : base(message, exception)
        {
        }

        /// <summary>
        /// Used when deserializing; it passes the stored data to Exception.
        /// </summary>
        protected UnexpectedModelStateException(SerializationInfo serializationInfo, StreamingContext context) : base(serializationInfo, context)
        {
        }
    }
}
