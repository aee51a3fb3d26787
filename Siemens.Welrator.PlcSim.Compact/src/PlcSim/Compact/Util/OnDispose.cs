using System;
using Siemens.Welrator.PlcSim.Common;

namespace PlcSim.Compact.Util
{
    /// <summary>
    /// Runs the action when the using block is left: the add-ins' DisposeWrapper under the name
    /// CpuManager uses.
    /// </summary>
    public class OnDispose : DisposeWrapper
    {
        public OnDispose(Action onDispose) : base(onDispose)
        {
        }
    }
}
