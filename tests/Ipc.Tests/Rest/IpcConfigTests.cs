using System;
using System.IO.Pipes;
using System.Threading.Tasks;
using IPCConfig;
using Xunit;

namespace Ipc.Tests.Rest
{
    public class IpcConfigTests
    {
        /// <summary>
        /// The test stands in for the configuration service and listens on its pipe.
        /// </summary>
        [Fact]
        public void RegisterForDeviceChange_SendsOneFrameWithTheClientIdentifier()
        {
            using (var service = new NamedPipeServerStream("IPCConfigPipe", PipeDirection.In))
            {
                var connection = new IPCConfigConnection();
                connection.InitConnection();
                var send = Task.Run(() => connection.RegisterForDeviceChange());
                Assert.True(service.WaitForConnectionAsync().Wait(10000));

                var frame = new byte[64];
                var length = service.Read(frame, 0, frame.Length);
                send.Wait();
                connection.CloseConnection();

                Assert.Equal(28, length);
                Assert.Equal((uint)IPCConfigCommand.RegisterDeviceChange, BitConverter.ToUInt32(frame, 0));
                var client = new byte[16];
                Array.Copy(frame, 12, client, 0, 16);
                Assert.NotEqual(Guid.Empty, new Guid(client));
            }
        }
    }
}
