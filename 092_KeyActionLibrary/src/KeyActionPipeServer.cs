using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Windows.Threading;
using ControlCenterInterfaces;

namespace KeyActionLibrary
{
    /// <summary>
    /// Receives the key action service's status messages (sent by its KeyActionPipeClient) on the
    /// named pipe and hands them on: device states to TabletStates, ShowQuickActionBar to the
    /// session, Error to the owner's message banner. Runs on a background thread until
    /// CloseServer; when the owner is a UI element the messages are handled on its thread.
    /// </summary>
    public class KeyActionPipeServer
    {
        private readonly string _pipeName;
        private readonly IControlCenterUserControl _owner;
        private readonly Dispatcher _dispatcher;
        private readonly Thread _thread;
        private volatile bool _active = true;

        public KeyActionPipeServer(string pipeName, IControlCenterUserControl owner)
        {
            _pipeName = pipeName;
            _owner = owner;
            var dispatcherObject = owner as DispatcherObject;
            _dispatcher = dispatcherObject != null ? dispatcherObject.Dispatcher : null;
            _thread = new Thread(ServerLoop) { IsBackground = true, Name = pipeName };
            _thread.Start();
        }

        public void CloseServer()
        {
            _active = false;
            // A connection of our own ends the wait for a client.
            using (var pipeClient = new NamedPipeClientStream(".", _pipeName, PipeDirection.InOut))
            {
                try
                {
                    pipeClient.Connect(100);
                }
                catch (Exception)
                {
                }
            }
            _thread.Join(1000);
        }

        private void ServerLoop()
        {
            while (_active)
            {
                try
                {
                    using (var pipeServer = new NamedPipeServerStream(_pipeName, PipeDirection.InOut, 1))
                    {
                        pipeServer.WaitForConnection();
                        if (!_active)
                            break;
                        var reader = new BinaryReader(pipeServer);
                        var command = (KeyActionCommands)reader.ReadInt32();
                        var parameter = reader.ReadString();
                        var writer = new BinaryWriter(pipeServer);
                        writer.Write(Handle(command, parameter));
                        writer.Flush();
                        // Waits until the client has read the answer and closed its end.
                        pipeServer.ReadByte();
                    }
                }
                catch (Exception)
                {
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// 1 when the command was handled, -1 for a command that is not a status message.
        /// </summary>
        private int Handle(KeyActionCommands command, string parameter)
        {
            if (_dispatcher != null && !_dispatcher.CheckAccess())
                return _dispatcher.Invoke(() => Handle(command, parameter));

            var states = TabletStates.Instance;
            switch (command)
            {
                case KeyActionCommands.TorchEnabled: states.TorchState = true; break;
                case KeyActionCommands.TorchDisabled: states.TorchState = false; break;
                case KeyActionCommands.TorchWaitTime: states.TorchWaitTime = parameter; break;
                case KeyActionCommands.RfidEnabled: states.RFIDState = true; break;
                case KeyActionCommands.RfidDisabled: states.RFIDState = false; break;
                case KeyActionCommands.RfidWaitTime: states.RFIDWaitTime = parameter; break;
                case KeyActionCommands.WifiEnabled: states.WifiState = true; break;
                case KeyActionCommands.WifiDisabled: states.WifiState = false; break;
                case KeyActionCommands.BTEnabled: states.BTState = true; break;
                case KeyActionCommands.BTDisabled: states.BTState = false; break;
                case KeyActionCommands.ShowQuickActionBar: Session.Instance.QuickActionBarLoaded = true; break;
                case KeyActionCommands.Error:
                    if (_owner != null)
                        _owner.SetzeFehler(parameter, MessageType.Error);
                    break;
                default:
                    return -1;
            }
            return 1;
        }
    }
}
