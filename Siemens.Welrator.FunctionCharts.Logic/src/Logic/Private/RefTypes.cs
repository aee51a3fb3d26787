using System;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Attributes to specify SF-targets in which we're interested in.
    /// </summary>
    [Flags]
    internal enum RefTypes : byte
    {
        /// <summary>
        /// neutral value which has no real meaning and which is simply the default initialization of this enum
        /// </summary>
        None = 0,

        /// <summary>
        /// all sources of assignment wires
        /// </summary>
        SourceAssignment = 1,

        /// <summary>
        /// all sinks of assignment wires
        /// </summary>
        SinkAssignment = 2,

        /// <summary>
        /// SF object symbolic references are not regarded - by default we search hard references only
        /// </summary>
        IgnoreSymbolicRef = 4,
        
        /// <summary>
        /// Only 16, 32, 64 and 128 are left free for new flags in this byte. Both wire directions
        /// together are SourceAssignment | SinkAssignment = 3.
        /// </summary>
        HardRef = 8
    }
}
