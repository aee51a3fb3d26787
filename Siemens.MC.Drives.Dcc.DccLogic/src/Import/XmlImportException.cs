/*
 * An import failure that carries a SinamicsResultCode and string arguments, which
 * ImportDccClassicChart passes on to a group feedback message.
 */
using System;
using System.Runtime.Serialization;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Common;

namespace Siemens.MC.Drives.Dcc.DccLogic.Import
{
    [Serializable]
    public class XmlImportException : Exception
    {
        private readonly SinamicsResultCode m_SinamicsResultCode;
        private readonly string[] m_Arguments;

        public SinamicsResultCode SinamicsResultCode => m_SinamicsResultCode;

        /// <summary>
        /// Passing null explicitly as args stores an empty array.
        /// </summary>
        public XmlImportException(SinamicsResultCode sinamicsResultCode, params string[] args)
        {
            m_SinamicsResultCode = sinamicsResultCode;
            m_Arguments = args ?? new string[0];
        }

        /// <summary>
        /// Takes the code and string parameters from an existing result; VerifyNotNull rejects a
        /// null result, and null parameters become an empty array.
        /// </summary>
        public XmlImportException(SinamicsResult basedOn)
        {
            ArgumentForSQ.VerifyNotNull(basedOn, nameof(basedOn));

            m_SinamicsResultCode = basedOn.SinamicsResultCode;
            m_Arguments = basedOn.GetParametersAsString() ?? new string[0];
        }
        
        public XmlImportException() : base()
        {
        }


        public XmlImportException(string message) : base(message)
        {
        }

        public XmlImportException(string message, Exception exception) : base(message, exception)
        {
        }

        protected XmlImportException(SerializationInfo serializationInfo, StreamingContext context) : base(serializationInfo, context)
        {
        }

        /// <summary>
        /// Returns a copy, so callers cannot change the stored arguments. The message-only
        /// constructors leave m_Arguments null, which yields an empty array here.
        /// </summary>
        public string[] GetArguments()
        {
            return (string[])m_Arguments?.Clone() ?? new string[0];
        }
    }
}
