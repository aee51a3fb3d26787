using System;
using System.IO;
using System.IO.Pipes;
using System.Threading.Tasks;

namespace KeyActionLibrary
{
    /// <summary>
    /// Sends one key action command per connection to the named pipe of the other side (the key
    /// action service's command pipe, or the control center's status pipe). A message is the
    /// command as Int32 and its parameter as string; the server answers with an Int32.
    /// </summary>
    public class KeyActionPipeClient
    {
        private const int ConnectTimeout = 1000;
        private readonly string _pipeName;

        public KeyActionPipeClient(string pipeName)
        {
            _pipeName = pipeName;
        }

        /// <summary>
        /// Returns the server's answer (1: handled), 0 when no server answered the connect, -1 when
        /// the exchange failed. With runAsync the command is sent on a worker thread and 0 is
        /// returned at once.
        /// </summary>
        public int SendKeyActionCommand(KeyActionCommands command, string parameter = null, bool runAsync = false)
        {
            if (runAsync)
            {
                Task.Factory.StartNew(() => SendKeyActionCommand(command, parameter));
                return 0;
            }

            try
            {
                using (var pipeClient = new NamedPipeClientStream(".", _pipeName, PipeDirection.InOut))
                {
                    try
                    {
                        pipeClient.Connect(ConnectTimeout);
                    }
                    catch (TimeoutException)
                    {
                        return 0;
                    }
                    var writer = new BinaryWriter(pipeClient);
                    writer.Write((int)command);
                    writer.Write(parameter ?? string.Empty);
                    writer.Flush();
                    return new BinaryReader(pipeClient).ReadInt32();
                }
            }
            catch (Exception)
            {
                return -1;
            }
        }
    }
}
