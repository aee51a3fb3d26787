using System;
using System.IO.Pipes;
using System.Reflection;
using System.Threading;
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
            // The service's fixed name is one socket in the shared temp folder on Mono: a second test run at the same
            // time (another worktree) took it over or failed to bind it ("Address already in use"); a name of its own.
            var pipe = "IPCConfigPipe_" + Guid.NewGuid().ToString("N");
            using (var service = new NamedPipeServerStream(pipe, PipeDirection.In))
            {
                var connection = new IPCConfigConnection();
                typeof(IPCConfigConnection).GetField("_serverPipeName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(connection, pipe);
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

        [Fact]
        public void CloseConnection_RightAfterInitConnection_EndsTheWorker()
        {
            var connection = new IPCConfigConnection();
            Task close = null;
            // InitConnection queues the worker on this exclusive scheduler, so the close begins before the worker runs.
            Task.Factory.StartNew(() =>
            {
                connection.InitConnection();
                close = Task.Run(() => connection.CloseConnection());
                Thread.Sleep(500);
            }, CancellationToken.None, TaskCreationOptions.None, new ConcurrentExclusiveSchedulerPair().ExclusiveScheduler).Wait();

            Assert.True(close.Wait(10000), "CloseConnection did not return");
        }
    }
}
