/*
 * Derives a 32-bit session id by XORing the four 32-bit words of a new GUID.
 */
using System;

namespace Siemens.Welrator.PlcSim.BL.VariableService.Tis.Subscription
{
    public class SessionIdFactory
    {
        public uint Create()
        {
            byte[] bytes = Guid.NewGuid().ToByteArray();
            uint guidId = 0;
            for (int i = 0; i < 4; i++) guidId ^= BitConverter.ToUInt32(bytes, (i * 4));
            return guidId;
        }
    }
}
