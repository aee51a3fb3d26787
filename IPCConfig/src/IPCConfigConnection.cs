using System;
using System.IO;
using System.IO.Pipes;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;

namespace IPCConfig
{
    public class IPCConfigConnectionEventArgs : EventArgs
    {
        public IPCConfigDevice DeviceData { get; set; }
    }

    public class IPCConfigConnection
    {
        #region Events
        public event EventHandler<IPCConfigConnectionEventArgs> ConfigRead;
        #endregion

        #region Fields
        private bool _pipeActive;
        private Task _pipeReadTask;
        private Guid _clientIdentifier = Guid.Empty;
        private string _pipeName = "IPCConfigClientPipe_";
        private string _serverPipeName = "IPCConfigPipe";
        #endregion

        #region Constructor
        public IPCConfigConnection() {
		}
        #endregion

        #region Public methods
        public void CloseConnection()
        {
            _pipeActive = false;

            // Unlock the Connect method
            NamedPipeClientStream pipeClient = new NamedPipeClientStream(_pipeName); ;
            try
            {
                pipeClient.Connect(100);
            }
            catch (Exception)
            {
                // This can happen if the server is not running so no need to worry!
            }
            finally
            {
                pipeClient.Close();
            }

            // Disposes the object and also cancels ongoing operations
            pipeClient.Dispose();

            // Wait for the read thread to exit
            _pipeReadTask.Wait();
        }
        #endregion

        #region Private methods
        private void ReadWorkerThread()
        {
            // Create a pipe security object so that the IPC server is running with elevated 
            // privileges, but the clients do not have to.
            PipeSecurity sec = new PipeSecurity();
            sec.SetAccessRule(
                new PipeAccessRule(
                    new SecurityIdentifier(
                        WellKnownSidType.AuthenticatedUserSid, null),
                        PipeAccessRights.ReadWrite,
                        System.Security.AccessControl.AccessControlType.Allow)
                );

            // The configData length is inflated by 1 so we can detect larger data structures
            // when reading buffers.
            int configDataLen = Marshal.SizeOf(typeof(IPCConfigData));
            // Each pass serves exactly one client: create, wait, read one frame, disconnect,
            // dispose.
            while (_pipeActive)
            {
                try
                {
                    // Using inside the thread loop since an exception can cause the object to be closed
                    using (
                        NamedPipeServerStream pipeServer = new NamedPipeServerStream(
                            _pipeName, 
                            PipeDirection.InOut, 
                            1, 
                            PipeTransmissionMode.Message,
                            PipeOptions.WriteThrough, 
                            65536, 
                            65536, 
                            sec))
                    {
                        // Wait for a connection
                        pipeServer.WaitForConnection();

                        // Asking for one byte more than the struct size lets an oversized message
                        // show up as a length mismatch, so it is dropped rather than cut short and
                        // parsed.
                        byte[] readBuffer = ReadDataFromStream(pipeServer, configDataLen + 1);
                        // Only a frame of exactly the struct size raises the event; shorter or
                        // longer frames are read and then ignored.
                        if (readBuffer.Length == configDataLen)
                        {
                            IPCConfigData configData = IPCConfigDataByteToStruct(readBuffer);
                            IPCConfigConnectionEventArgs args = new IPCConfigConnectionEventArgs()
                            {
                                DeviceData = configData.Device,
                            };
                            OnConfigRead(args);
                        }

                        // The client may not expect to read after writing, so the server should disconnect.
                        if (pipeServer.IsConnected)
                        {
                            pipeServer.Disconnect();
                        }

                        // Just so we don't busy loop
                        Thread.Sleep(50);
                    }
                }
                catch (Exception)
                {
                    // If anything goes wrong, we might want to close only the pipe server.
                    // Otherwise do nothing and let it run its course.
                    Thread.Sleep(500);
                }
            }
        }

        private byte[] ReadDataFromStream(Stream stream, int size)
        {
            // Note that this array is possibly 1 byte larger than the size of the expected 
            // frame so that we can detect reading of larger frames than what we're expecting.
            byte[] readBuffer = new byte[size];

            int bytesRead;
            using (MemoryStream memStream = new MemoryStream())
            {
                // Read while there is data, up to the requested size
                while (memStream.Length < size && (bytesRead = stream.Read(readBuffer, 0, readBuffer.Length)) > 0)
                {
                    memStream.Write(readBuffer, 0, bytesRead);
                }

                // May be shorter than size, or empty if the client disconnected without writing.
                return memStream.ToArray();
            }
        }

        protected virtual void OnConfigRead(IPCConfigConnectionEventArgs e)
        {
            // Make a temporary copy of the event to avoid possibility of
            // race condition if the last subscriber unsubscribes
            // immediately after the null check and before the event is raised.
            ConfigRead?.Invoke(this, e);
        }

        public void RegisterForDeviceChange()
        {
            WriteData(new IPCConfigData()
            {
                Command = IPCConfigCommand.RegisterDeviceChange,
            });
        }

        public void DeRegisterForDeviceChange()
        {
            WriteData(new IPCConfigData()
            {
                Command = IPCConfigCommand.DeregisterDeviceChange,
            });
        }

        public void InitConnection()
        {
            _clientIdentifier = Guid.NewGuid();
            // Appending the new Guid gives each connection its own listening pipe name, e.g.
            // "IPCConfigClientPipe_" plus a Guid string.
            _pipeName += _clientIdentifier;

            // The worker loop runs for the life of the connection and is only ended by
            // CloseConnection. The flag is set before the worker starts, so a CloseConnection
            // that comes before the worker runs still ends it.
            _pipeActive = true;
            _pipeReadTask = Task.Factory.StartNew(ReadWorkerThread);
        }

        private byte[] IPCConfigDataStructToByte(IPCConfigData dataStruct)
        {
            var managedSize = Marshal.SizeOf(dataStruct);

            // First alloc a buffer in unmanaged mem space
            var unmanagedMemory = Marshal.AllocHGlobal(managedSize);
            try
            {
                // Marshal and copy the structure to unmanaged mem space
                Marshal.StructureToPtr(dataStruct, unmanagedMemory, false);

                // Copy the unmanaged marshalled struct to a managed buffer that can be 
                // shared between the client and server.
                byte[] managedBuffer = new byte[managedSize];
                Marshal.Copy(unmanagedMemory, managedBuffer, 0, managedBuffer.Length);

                return managedBuffer;
            }
            finally
            {
                Marshal.FreeHGlobal(unmanagedMemory);
            }
        }

        private IPCConfigData IPCConfigDataByteToStruct(byte[] dataArray)
        {
            // Longer buffers are accepted, and only the leading struct-sized bytes are marshalled.
            if (dataArray == null || dataArray.Length < Marshal.SizeOf(typeof(IPCConfigData)))
                throw new ArgumentException("Buffer is smaller than the expected data structure.", nameof(dataArray));

            var unmanagedMemory = Marshal.AllocHGlobal(dataArray.Length);
            try
            {
                // Load the byte array into unmanaged memory so the data can be marshalled.
                Marshal.Copy(dataArray, 0, unmanagedMemory, dataArray.Length);

                // Marshal the unmanaged memory into a struct
                return (IPCConfigData)Marshal.PtrToStructure(unmanagedMemory, typeof(IPCConfigData));
            }
            finally
            {
                Marshal.FreeHGlobal(unmanagedMemory);
            }
        }
        #endregion

        public void WriteData(IPCConfigData configData)
        {
            // Writes are silently skipped until InitConnection has assigned an identifier.
            if (_clientIdentifier == Guid.Empty)
                return;

            int retryAttempts = 5;
            // The pre-decrement means at most four attempts, not five.
            while ((--retryAttempts) > 0)
            {
                try
                {
                    // Connect to the server pipe for writing only
                    NamedPipeClientStream pipeClient = new NamedPipeClientStream(
                        ".",
                        _serverPipeName,
                        PipeDirection.Out,
                        PipeOptions.WriteThrough);

                    // Will fail after 1000 msec if there is no response after connecting
                    // to the server.
                    pipeClient.Connect(1000);

                    // Stamped on each send so the server can tell which client pipe a request came
                    // from.
                    configData.ClientIdentifier = _clientIdentifier;
                    byte[] managedBuffer = IPCConfigDataStructToByte(configData);
                    
                    pipeClient.Write(managedBuffer, 0, managedBuffer.Length);
                    pipeClient.Flush();
                    // Blocks until the server has read the whole message, so Close does not race
                    // the read.
                    pipeClient.WaitForPipeDrain();

                    pipeClient.Close();
                    break;
                }
                catch (Exception)
                {
                    // If anything goes wrong, do not care!
                    Thread.Sleep(500);
                }
            }
        }
    }
}
