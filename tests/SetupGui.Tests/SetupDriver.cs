/*
 * Drives the setup program's pages from a script: Main queues the steps from SIA_DRIVER_SCRIPT,
 * starts a 150 ms Forms timer and runs the setup program's entry point on this thread, so the
 * ticks run the steps inside that program's message loop. Each tick, Step takes the shown main
 * form, prints page changes and runs the head step only on its own page; Do returning false leaves
 * the step queued for the next tick. Thirty seconds without a completed step end the process with
 * code 98.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Siemens.Automation.Setup.Sia.Gui;
using Siemens.Automation.Setup.Sia.Gui.Controls;

namespace SetupGui.Tests
{
    /// <summary>
    /// Runs the setup program (its Main, with this process's command line) and works its pages as
    /// the steps in SIA_DRIVER_SCRIPT say: "Page:action[:argument]" separated by ";", done in order.
    /// Actions: next, prev, cancel, quit, save (navigation buttons, once enabled); check:NAME,
    /// radio:NAME, text:NAME:VALUE, click:NAME, select:NAME:INDEX (controls of the page); wait:MS;
    /// state (prints whether Next is enabled); visible:NAME (prints whether a control of the page is shown).
    /// Prints "PAGE name" for each page shown and "EXIT=code" at the end.
    /// </summary>
    public static class SetupDriver
    {
        /// <summary>
        /// Steps still to do, each split into page, action and the rest; set only when a script is
        /// given, and the timer only runs then.
        /// </summary>
        private static Queue<string[]> s_Steps;
        private static string s_Page;
        private static DateTime s_LastProgress = DateTime.Now;
        /// <summary>
        /// MinValue while no wait is running; a wait step sets it on its first tick.
        /// </summary>
        private static DateTime s_WaitUntil = DateTime.MinValue;

        [STAThread]
        public static int Main(string[] args)
        {
            string script = Environment.GetEnvironmentVariable("SIA_DRIVER_SCRIPT");
            if (!string.IsNullOrEmpty(script))
            {
                // At most three parts, so an argument may hold ":": "Welcome:text:Name:a:b" gives
                // Welcome, text and "Name:a:b".
                s_Steps = new Queue<string[]>(script.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Split(new[] { ':' }, 3)));
                Timer timer = new Timer { Interval = 150 };
                timer.Tick += (sender, e) => Step();
                timer.Start();
            }
            typeof(BusinessLogic).Assembly.EntryPoint.Invoke(null, null);
            // Prints Environment.ExitCode as the setup program left it; the entry point's return
            // value is not used.
            Console.WriteLine("EXIT=" + Environment.ExitCode);
            return Environment.ExitCode;
        }

        private static void Step()
        {
            // Time spent waiting for a page or a button counts too; the message names the page and
            // the pending step.
            if ((DateTime.Now - s_LastProgress).TotalSeconds > 30)
            {
                Console.WriteLine("STUCK at " + s_Page + (s_Steps.Count > 0 ? " waiting for " + string.Join(":", s_Steps.Peek()) : ""));
                Environment.Exit(98);
            }
            // Until a main form is shown with an install control, the tick does nothing.
            frmMain main = Application.OpenForms.OfType<frmMain>().FirstOrDefault(f => f.Visible);
            if (main == null || main.m_InstallCtrl == null)
            {
                return;
            }
            string page = main.m_InstallCtrl.GetType().Name;
            if (page != s_Page)
            {
                s_Page = page;
                Console.WriteLine("PAGE " + page);
            }
            // Only the head step is tried, and only when its page, the install control's class
            // name, is shown.
            if (s_Steps.Count == 0 || s_Steps.Peek()[0] != page)
            {
                return;
            }
            string[] step = s_Steps.Peek();
            // Peeked, and dequeued only on success, so a step that returns false is tried again
            // next tick.
            if (Do(main, step))
            {
                s_Steps.Dequeue();
                s_LastProgress = DateTime.Now;
            }
        }

        private static bool Do(frmMain main, string[] step)
        {
            string action = step[1];
            switch (action)
            {
                case "next": return Click(main.m_Navigation, "m_btnNext");
                case "prev": return Click(main.m_Navigation, "m_btnPrevious");
                case "cancel": return Click(main.m_Navigation, "m_btnCancel");
                case "quit": return Click(main.m_Navigation, "m_btnQuit");
                case "save": return Click(main.m_Navigation, "m_btnSave");
                case "state":
                    Console.WriteLine("STATE " + step[0] + " Next=" + main.m_Navigation.ButtonNextEnabled);
                    return true;
                case "visible":
                    Console.WriteLine("VISIBLE " + step[0] + " " + step[2] + "=" + Find(main.m_InstallCtrl, step[2]).Visible);
                    return true;
                case "wait":
                    // E.g. wait:500 sets its end on the first tick; ticks at +150, +300 and +450
                    // return false, and the one at +600 ends the step.
                    if (s_WaitUntil == DateTime.MinValue)
                    {
                        s_WaitUntil = DateTime.Now.AddMilliseconds(int.Parse(step[2]));
                    }
                    if (DateTime.Now < s_WaitUntil)
                    {
                        return false;
                    }
                    s_WaitUntil = DateTime.MinValue;
                    return true;
                case "click":
                    ((Button)Find(main.m_InstallCtrl, step[2])).PerformClick();
                    return true;
                case "check":
                    ((CheckBox)Find(main.m_InstallCtrl, step[2])).Checked = true;
                    return true;
                case "radio":
                    ((RadioButton)Find(main.m_InstallCtrl, step[2])).Checked = true;
                    return true;
                case "select":
                    string[] nameIndex = step[2].Split(new[] { ':' }, 2);
                    ((ListView)Find(main.m_InstallCtrl, nameIndex[0])).Items[int.Parse(nameIndex[1])].Selected = true;
                    return true;
                case "text":
                    // Split once, so the value keeps any further ":".
                    string[] nameValue = step[2].Split(new[] { ':' }, 2);
                    Find(main.m_InstallCtrl, nameValue[0]).Text = nameValue[1];
                    return true;
                default:
                    throw new ArgumentException("Unknown driver action " + action);
            }
        }

        private static bool Click(Navigation navigation, string buttonField)
        {
            // Navigation's buttons are private fields, read by name; a disabled or hidden button
            // leaves the step queued.
            Button button = (Button)typeof(Navigation).GetField(buttonField, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(navigation);
            if (!button.Enabled || !button.Visible)
            {
                return false;
            }
            button.PerformClick();
            return true;
        }

        private static Control Find(Control parent, string name)
        {
            // Searches all descendants and takes the first match; finding none throws, naming the
            // page's class.
            Control[] found = parent.Controls.Find(name, true);
            if (found.Length == 0)
            {
                throw new ArgumentException("No control " + name + " on " + parent.GetType().Name);
            }
            return found[0];
        }
    }
}
