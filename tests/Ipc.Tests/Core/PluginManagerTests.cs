/*
 * Loads plug-ins from a temporary folder tree through PluginManager and then unloads them.
 * FakePlugin is exported through MEF and records Unload in a static flag. BrokenPlugin, in the
 * same assembly, throws from its constructor. The test assembly itself is copied in as the Fake
 * plug-in, so both exports are found, but only the one that can be created ends up in Plugins.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using ControlCenterInterfaces;
using IPC_Control_Center;
using Xunit;

namespace Ipc.Tests.Core
{
    [Export(typeof(IControlCenterUserControl))]
    public class FakePlugin : IControlCenterUserControl
    {
        /// <summary>
        /// It is static so the test can read it without a handle to the instance that PluginManager
        /// created.
        /// </summary>
        public static bool Unloaded;
        public string DisplayName { get { return "Fake"; } }
        public bool IsNeeded { get { return true; } }
        public bool NoGui { get { return true; } }
        public event FehlertextHandler FehlertextHandlerFunktion;
        public event ErrorLogHandler ErrorLogHandlerFunktion;
        public void SetzeFehler(string fehlertext, MessageType type, Action action = null) { }
        public void SchreibeErrorLog(Exception exception) { }
        public void Unload() { Unloaded = true; }
        public void Dispose() { }
    }

    [Export(typeof(IControlCenterUserControl))]
    public class BrokenPlugin : FakePlugin
    {
        public BrokenPlugin() { throw new InvalidOperationException("broken plug-in"); }
    }

    [Collection("Konfiguration")]
    public class PluginManagerTests
    {
        [Fact]
        public void PluginsOfThePluginFolders_AreCreated_BrokenOnesLeftOut_AndUnloaded()
        {
            // A fresh GUID in the name keeps runs from meeting each other's folders; the tree is
            // deleted in finally.
            var plugins = Path.Combine(Path.GetTempPath(), "IccPlugins" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(plugins, "Fake"));
            Directory.CreateDirectory(Path.Combine(plugins, "Empty"));
            Directory.CreateDirectory(Path.Combine(plugins, "Native"));
            File.Copy(typeof(FakePlugin).Assembly.Location, Path.Combine(plugins, "Fake", "FakePlugins.dll"));
            // Three bytes make no assembly, yet the folder still appears in PluginKonfig: every
            // subfolder is listed, in name order, whether or not it yields a plug-in.
            File.WriteAllBytes(Path.Combine(plugins, "Native", "BrightnessControl.dll"), new byte[] { 1, 2, 3 });
            try
            {
                PluginManager.Instance.LoadPlugins(plugins, false);

                var plugin = Assert.Single(PluginManager.Instance.Plugins);
                Assert.Equal("Fake", plugin.Value.DisplayName);
                Assert.Equal(new[] { "Empty", "Fake", "Native" }, PluginKonfig.Get.Plugins.Select(p => p.Name));

                // It is reset first because the static may still be true from an earlier run in
                // the same process.
                FakePlugin.Unloaded = false;
                PluginManager.Instance.UnloadAllPlugins();
                Assert.True(FakePlugin.Unloaded);
                Assert.Empty(PluginManager.Instance.Plugins);
            }
            finally
            {
                Directory.Delete(plugins, true);
            }
        }
    }
}
