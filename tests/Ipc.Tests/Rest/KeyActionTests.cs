/*
 * Tests three key action parts outside the service: the status pipe between KeyActionPipeClient
 * and KeyActionPipeServer, the labels of the predefined functions, and the keyboard hook's capture
 * mode. The pipe test routes service messages into TabletStates and into a banner control that
 * records the last message. The capture test calls the hook function directly with a built hook
 * struct and then reads the shared KeyDefinitionKonfig file. Both tests that change shared state
 * put it back in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using ControlCenterInterfaces;
using KeyActionLibrary;
using LauncherHelper;
using Xunit;

namespace Ipc.Tests.Rest
{
    public class KeyActionTests
    {
        /// <summary>
        /// Keeps the text and type of the last SetzeFehler call so the test can see what the server
        /// passes on for the user; the rest of the interface does nothing.
        /// </summary>
        private class Banner : IControlCenterUserControl
        {
            public string Text;
            public MessageType Type;
            public string DisplayName { get { return "Banner"; } }
            public bool IsNeeded { get { return true; } }
            public bool NoGui { get { return true; } }
            public event FehlertextHandler FehlertextHandlerFunktion;
            public event ErrorLogHandler ErrorLogHandlerFunktion;
            public void SetzeFehler(string fehlertext, MessageType type, Action action = null) { Text = fehlertext; Type = type; }
            public void SchreibeErrorLog(Exception exception) { }
            public void Unload() { }
            public void Dispose() { }
        }

        [Fact]
        public void StatusPipe_HandsTheServiceMessagesOnToTabletStatesAndTheBanner()
        {
            // A GUID in the pipe name keeps this server apart from any other on the machine.
            var pipe = "KeyActionStatusPipe_" + Guid.NewGuid().ToString("N");
            var banner = new Banner();
            // Created off any UI thread (the test framework's context would take the messages).
            var context = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(null);
            var server = new KeyActionPipeServer(pipe, banner);
            SynchronizationContext.SetSynchronizationContext(context);
            var client = new KeyActionPipeClient(pipe);
            try
            {
                // TorchState is cleared first so the true read below can only come from the
                // TorchEnabled message.
                TabletStates.Instance.TorchState = false;
                // A result of 1 means the server handled the status message, and TabletStates is
                // already updated when the call returns.
                Assert.Equal(1, client.SendKeyActionCommand(KeyActionCommands.TorchEnabled));
                Assert.True(TabletStates.Instance.TorchState);
                Assert.Equal(1, client.SendKeyActionCommand(KeyActionCommands.RfidWaitTime, "30 s"));
                Assert.Equal("30 s", TabletStates.Instance.RFIDWaitTime);
                Assert.Equal(1, client.SendKeyActionCommand(KeyActionCommands.Error, "RFID reader missing"));
                Assert.Equal("RFID reader missing", banner.Text);
                Assert.Equal(MessageType.Error, banner.Type);
                // A command meant for the service is not a status message.
                Assert.Equal(-1, client.SendKeyActionCommand(KeyActionCommands.ToggleTorch));
            }
            finally
            {
                // Closing in finally frees the pipe name even when an assert fails.
                server.CloseServer();
            }
            // Nobody listens any more: 0 makes the control center retry after a second.
            Assert.Equal(0, client.SendKeyActionCommand(KeyActionCommands.InitTabletStates));
        }

        [Fact]
        public void EveryPredefinedFunctionHasItsOwnLabel()
        {
            // Every PredefinedKeyAction value must map to a non-empty description, and no two may
            // share one, so each label points to exactly one function.
            var labels = Enum.GetValues(typeof(PredefinedKeyAction)).Cast<PredefinedKeyAction>().Select(a => a.GetDescription()).ToList();
            Assert.DoesNotContain(labels, string.IsNullOrEmpty);
            Assert.Equal(labels.Count, labels.Distinct().Count());
            Assert.Equal("Start Application", KeyActionType.StartApplication.GetDescription());
        }

        /// <summary>
        /// Fakes one low-level keyboard event. The struct carries only the key code, and nCode 0
        /// tells the hook to process the event. The unmanaged memory is freed in finally after the
        /// call.
        /// </summary>
        private static IntPtr Hook(KeyName key, WM message)
        {
            var data = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(KBDLLHOOKSTRUCT)));
            try
            {
                Marshal.StructureToPtr(new KBDLLHOOKSTRUCT { vkCode = (int)key }, data, false);
                return HookHelperClass.HookFunction(0, new IntPtr((int)message), data);
            }
            finally
            {
                Marshal.FreeHGlobal(data);
            }
        }

        /// <summary>
        /// The control center arms the capture, the keyboard hook reports the next tablet key in the
        /// shared file, which the control center reloads.
        /// </summary>
        [Fact]
        public void KeyCapture_TheHookReportsThePressedTabletKeyInTheSharedConfiguration()
        {
            var konfig = KeyDefinitionKonfig.Get;
            var f3 = konfig.KeyActions.Single(k => k.Name == KeyName.F3);
            var oldType = f3.ActionType;
            try
            {
                // The action and the armed capture are saved before any key is sent, so the file
                // already holds them when the hook runs.
                f3.ActionType = KeyActionType.StartApplication;
                f3.Parameter = "notepad.exe";
                konfig.CaptureKey = CaptureKey.Capture;
                konfig.CapturedKeyCode = 0;
                KeyDefinitionKonfig.Save();

                // A key with an action is kept from the other applications.
                Assert.Equal(new IntPtr(1), Hook(KeyName.F3, WM.WM_KEYDOWN));
                Assert.Equal(new IntPtr(1), Hook(KeyName.F3, WM.WM_KEYUP));

                // One press, down and then up, moves the capture from Capture to Captured and
                // stores F3's code, 193 as the file shows; the file on disk changed, so the hook
                // saved it itself.
                Assert.Equal(CaptureKey.Captured, konfig.CaptureKey);
                Assert.Equal((short)KeyName.F3, konfig.CapturedKeyCode);
                var file = File.ReadAllText(Path.Combine(Common.GetAppDataLocalDir(true).FullName, "KeyDefinitionKonfig.xml"));
                Assert.Contains("<CaptureKey>Captured</CaptureKey>", file);
                Assert.Contains("<CapturedKeyCode>193</CapturedKeyCode>", file);
                Assert.Contains("<Parameter>notepad.exe</Parameter>", file);
            }
            finally
            {
                f3.ActionType = oldType;
                f3.Parameter = string.Empty;
                konfig.CaptureKey = CaptureKey.Disabled;
                konfig.CapturedKeyCode = 0;
                KeyDefinitionKonfig.Save();
            }
        }
    }
}
