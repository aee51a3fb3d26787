/*
 * Checks that QuickActionMgr.SortQuickActions fills the session's sorted list only with configured
 * actions that are both enabled and loaded, ordered by Order and then by name, and that
 * RunQuickAction finds only those. The test replaces the shared configuration list and fills the
 * shared session list, so its finally block puts the saved configuration back and empties both
 * session lists for later tests.
 */
using System.Collections.Generic;
using System.Linq;
using ControlCenterInterfaces;
using QuickActionCtrl;
using Xunit;
using Konfig = ControlCenterInterfaces.QuickAction;

namespace Ipc.Tests.Rest
{
    public class QuickActionTests
    {
        /// <summary>
        /// Minimal IQuickAction that carries only a display name; IsNeeded is always true, so only
        /// the configuration decides whether it is kept.
        /// </summary>
        private class Action : IQuickAction
        {
            public Action(string name) { DisplayName = name; }
            public string DisplayName { get; private set; }
            public bool IsNeeded { get { return true; } }
            public bool QuickActionState { get; set; }
            public RelayCommand CustomActionCommand { get; set; }
            void IQuickAction.Action(object o) { }
            public void Unload() { }
        }

        [Fact]
        public void SortQuickActions_KeepsTheLoadedEnabledOnes_ByOrderThenName()
        {
            // QuickActionKonfig.Get is shared, so its list is kept here and restored in finally.
            var saved = QuickActionKonfig.Get.QuickActions;
            try
            {
                QuickActionKonfig.Get.QuickActions = new List<Konfig>
                {
                    new Konfig { Name = "Volume", Order = 2, Enabled = true },
                    new Konfig { Name = "Screenshot", Order = 0, Enabled = true },
                    new Konfig { Name = "Keyboard", Order = 1, Enabled = false },
                    new Konfig { Name = "Energy", Order = 2, Enabled = true },
                    new Konfig { Name = "Torch", Order = 0, Enabled = true },
                };
                Session.Instance.LoadedQuickActions.Clear();
                Session.Instance.LoadedQuickActions.AddRange(new[] { "Volume", "Keyboard", "Screenshot", "Energy" }.Select(n => new Action(n)));

                QuickActionMgr.Instance.SortQuickActions();

                // Keyboard is loaded but disabled and Torch is enabled but not loaded, so both
                // drop out; Screenshot has Order 0, and Energy and Volume tie at 2 and are ordered
                // by name.
                Assert.Equal(new[] { "Screenshot", "Energy", "Volume" }, Session.Instance.SortedQuickActions.Select(qa => qa.DisplayName).ToArray());
                Assert.True(QuickActionMgr.Instance.RunQuickAction("Energy", null));
                // Torch is configured and enabled but has no loaded action, so running it reports
                // false.
                Assert.False(QuickActionMgr.Instance.RunQuickAction("Torch", null));
            }
            finally
            {
                QuickActionKonfig.Get.QuickActions = saved;
                Session.Instance.LoadedQuickActions.Clear();
                Session.Instance.SortedQuickActions.Clear();
            }
        }
    }
}
