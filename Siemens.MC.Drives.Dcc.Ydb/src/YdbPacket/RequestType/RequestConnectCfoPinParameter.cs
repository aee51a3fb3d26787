/*
 * Holds a request binding a pin to a parameter, wrapped as a PinParameter. On the wire the pin's
 * GlobalPinId comes first, then the parameter type as a 32-bit value and the parameter number as a
 * 16-bit value, written little endian.
 */
using System.IO;
using Siemens.MC.Drives.Dcc.Ydb.PublicData;
using Siemens.MC.Drives.Dcc.Ydb.Stream;

namespace Siemens.MC.Drives.Dcc.Ydb.YdbPacket.RequestType
{
	internal class RequestConnectCfoPinParameter
	{
        private readonly PinParameter m_PinParameter;

        public PinParameter PinParameter
        {
            get { return m_PinParameter; }
        }

		public RequestConnectCfoPinParameter(PinParameter pinParameter)
		{
			m_PinParameter = pinParameter;
		}

		public RequestConnectCfoPinParameter(byte[] req)
		{
			var stream = new YdbStream(new MemoryStream(100));
			stream.Write(req);
			stream.Position = 0;
			var pin = new GlobalPinId(stream);

			uint parameterType;
			stream.GetBytes(out parameterType);
			// The 32-bit value is cast straight to ConnectPinParameterType, so a number with no
			// named member still becomes that enum without an error.
			var type = (PinParameter.ConnectPinParameterType)parameterType;
			ushort parameterNumber;
			stream.GetBytes(out parameterNumber);
			m_PinParameter = new PinParameter(pin, parameterNumber, type);
		}

		public byte[] GetBytes()
		{
			var stream = new YdbStream(new MemoryStream(100));
            stream.Write(m_PinParameter.Pin.GetBytes());
            stream.WriteLittleEndian((uint)m_PinParameter.ParameterType);
            stream.WriteLittleEndian(m_PinParameter.ParameterNumber);

			return (stream.GetBytes());
		}
	}
}
