using System;
using System.IO;
using ControlCenterInterfaces;
using Xunit;

namespace Ipc.Tests.Core
{
    // the configuration tests write the same machine-wide error log (a broken file is logged): one at a time, as a
    // write that finds the file open elsewhere is dropped
    [Collection("Konfiguration")]
    public class ErrorlogTests
    {
        [Fact]
        public void ErrorLogHandlerForm_WritesTheTextAndTheExceptionChain()
        {
            ErrorLogHandler handler = Errorlog.WriteException;
            var marke = Guid.NewGuid().ToString("N");

            handler(new InvalidOperationException("outer " + marke, new ArgumentException("inner " + marke)), "WorkingDir:" + marke);

            var log = File.ReadAllText(Common.GetAppDataLocalDir(true).FullName + @"\errorlog.txt");
            var text = log.IndexOf("WorkingDir:" + marke, StringComparison.Ordinal);
            var outer = log.IndexOf("outer " + marke, StringComparison.Ordinal);
            var inner = log.IndexOf(" |->inner " + marke, StringComparison.Ordinal);
            Assert.True(0 <= text && text < outer && outer < inner);
            Assert.True(Errorlog.ExceptionLogged);
        }
    }
}
