using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using ControlCenterInterfaces;

namespace IPC_Control_Center
{
    /// <summary>
    /// Start of the control center, one instance at a time: the first one holds the server end of
    /// the pipe, which MainWindow waits on. A later start connects to it, which brings the running
    /// window to the front, and ends.
    /// </summary>
    public static class Program
    {
        public static NamedPipeServerStream ServerPipe { get; private set; }

        [STAThread]
        public static void Main()
        {
            try
            {
                ServerPipe = new NamedPipeServerStream(Common.PipeName, PipeDirection.InOut, 1);
            }
            catch (IOException)
            {
                Common.DebugOut("Another instance of ICC is running.", TraceLevel.Info);
                try
                {
                    using (var client = new NamedPipeClientStream(".", Common.PipeName, PipeDirection.InOut))
                        client.Connect(1000);
                }
                catch (Exception e)
                {
                    Errorlog.WriteException(e);
                }
                return;
            }

            var app = new App();
            app.InitializeComponent();
            app.Run();
        }
    }
}
