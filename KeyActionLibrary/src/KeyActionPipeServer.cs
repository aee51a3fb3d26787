using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using ControlCenterInterfaces;

namespace KeyActionLibrary
{
    /// <summary>
    /// Receives the key action service's status messages (sent by its KeyActionPipeClient) on the
    /// named pipe and hands them on: device states to TabletStates, ShowQuickActionBar to the
    /// session, Error to the owner's message banner. Runs on a background thread until
    /// CloseServer; when created on the UI thread, the messages are handled on that thread.
    /// </summary>
    public class KeyActionPipeServer
    {
        private readonly string _pipeName;
        private readonly IControlCenterUserControl _owner;
        private readonly SynchronizationContext _context;
        private readonly Thread _thread;
        private volatile bool _active = true;

        public KeyActionPipeServer(string pipeName, IControlCenterUserControl owner)
        {
            _pipeName = pipeName;
            _owner = owner;
            _context = SynchronizationContext.Current;
            // The first instance listens before the constructor returns, so a client that connects
            // at once is answered; if it can't be made here, the loop makes it.
            NamedPipeServerStream first = null;
            try
            {
                first = NewInstance();
            }
            catch (Exception)
            {
            }
            _thread = new Thread(() => ServerLoop(first)) { IsBackground = true, Name = pipeName };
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

        private void ServerLoop(NamedPipeServerStream next)
        {
            while (_active)
            {
                var pipeServer = next;
                next = null;
                try
                {
                    if (pipeServer == null)
                        pipeServer = NewInstance();
                    pipeServer.WaitForConnection();
                    if (!_active)
                        break;
                    // The next instance listens before this one closes, so a client that
                    // connects meanwhile is not turned away.
                    next = NewInstance();
                    var reader = new BinaryReader(pipeServer);
                    var command = (KeyActionCommands)reader.ReadInt32();
                    var parameter = reader.ReadString();
                    var writer = new BinaryWriter(pipeServer);
                    writer.Write(Handle(command, parameter));
                    writer.Flush();
                    // Waits until the client has read the answer and closed its end.
                    pipeServer.ReadByte();
                }
                catch (Exception)
                {
                    Thread.Sleep(100);
                }
                finally
                {
                    if (pipeServer != null)
                        pipeServer.Dispose();
                }
            }
            if (next != null)
                next.Dispose();
        }

        private NamedPipeServerStream NewInstance()
        {
            return new NamedPipeServerStream(_pipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances);
        }

        /// <summary>
        /// 1 when the command was handled, -1 for a command that is not a status message.
        /// </summary>
        private int Handle(KeyActionCommands command, string parameter)
        {
            if (_context == null)
                return HandleNow(command, parameter);
            var result = 0;
            _context.Send(o => result = HandleNow(command, parameter), null);
            return result;
        }

        private int HandleNow(KeyActionCommands command, string parameter)
        {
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
