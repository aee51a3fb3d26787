/*
 * Contract for switching a pin, or a connected BICO input, to a fixed BICO parameter, optionally
 * synchronized to SDR.
 */
using System;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.Bico
{
    public interface IBicoConnectionCreator
    {
        bool ChangeToFixedBicoParameter(IPin pin, bool syncToSdr = true, bool syncToSdrSilently = false, ValueType value = null);
        bool ChangeConnectedBicoToFixed(IPin bicoInputPin, bool syncToSdr = true, ValueType value = null);
    }
}
