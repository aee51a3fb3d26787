/*
 * Exception type for this API that carries only a message, with no inner exception.
 */
using System;

namespace Siemens.Welrator.PlcSim.VplcApi
{
    public class VplcApiException : Exception
    {
        public VplcApiException(string message) : base(message)
        {
        }
    }
}
