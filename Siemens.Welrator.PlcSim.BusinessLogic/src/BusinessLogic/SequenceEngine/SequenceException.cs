using System;

namespace Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine
{
    #region SequenceException

    /// <summary> General exception for sequence engine settings. <br/>
    /// </summary>
    public class SequenceException : Exception
    {
        /// <summary>
        /// This type carries only a message and cannot wrap an inner exception.
        /// </summary>
        public SequenceException(string message)
            : base(message)
        {
        }
    }

    #endregion

}//namespace Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine
