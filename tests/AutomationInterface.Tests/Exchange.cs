using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Siemens.AutomationInterface.Logic.Interfaces;

namespace AutomationInterface.Tests
{
    /// <summary>The data-exchange core as its clients reach it: the logic's service provider, registered once.</summary>
    internal static class Exchange
    {
        // one folder a test process: two runs at once (other worktrees) read and rewrote each other's exchange files
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "AutomationInterface.Tests", Process.GetCurrentProcess().Id.ToString());
        /// <summary>The platform the core and its adapters run in (its registrations are the adapters' services).</summary>
        public static readonly PlatformHost.Host Platform = PlatformHost.Host.Start(Path.GetDirectoryName(typeof(Exchange).Assembly.Location), Path.Combine(Folder, "Project"));
        public static readonly ServiceProvider Services = new ServiceProvider();

        static Exchange()
        {
            Directory.CreateDirectory(Folder);
            // the viewer keeps its settings under the user's application data
            Environment.SetEnvironmentVariable("APPDATA", Path.Combine(Folder, "AppData"));
            ((IAIRegisterService)Services.GetService(typeof(IAIRegisterService))).AIRegister(null);
        }

        public static IDataExchangeService DataExchange
        {
            get { return (IDataExchangeService)Services.GetService(typeof(IDataExchangeService)); }
        }

        /// <summary>A reference to an exchange file, as the clients make them: the file name's bytes and a terminator.</summary>
        public static AutomationObjectReference FileReference(string file)
        {
            return new AutomationObjectReference() { AddressType = "XML_FILE_ADDR", Address = System.Text.Encoding.Default.GetBytes(file + "\0") };
        }

        /// <summary>Writes an exchange file with one program whose blocks are given as "name=value" (value of attribute Value).</summary>
        public static string WriteFile(string name, string comment, params string[] blocks)
        {
            string file = Path.Combine(Folder, name);
            new XElement("AutomationInterface", new XAttribute("Model", "FunctionCharts"), new XAttribute("Version", "1.0"),
                new XElement("Object", new XAttribute("Type", "Program"), new XAttribute("SpecializedType", "Cfc"), new XAttribute("Name", "Plant"),
                    new XElement("Attribute", new XAttribute("Name", "Comment"), new XAttribute("Value", comment)),
                    blocks.Select(b => new XElement("Object", new XAttribute("Type", "Block"), new XAttribute("SpecializedType", ""), new XAttribute("Name", b.Split('=')[0]),
                        new XElement("Attribute", new XAttribute("Name", "Value"), new XAttribute("Value", b.Split('=')[1])))))).Save(file);
            return file;
        }

        /// <summary>
        /// Runs the job on the platform's main thread (this one: the host started here, and 044 writes only here), the
        /// user answering each modal window it opens: answer gets it once, from the thread's idle event. Meanwhile the
        /// host's own answering there (its timer, which closes a window no script line answers) pauses.
        /// </summary>
        public static void Answering(System.Action job, System.Action<Form> answer)
        {
            Thread main = Thread.CurrentThread;
            var answered = new System.Collections.Generic.HashSet<Form>();
            System.EventHandler idle = (sender, e) =>
            {
                Form dialog = Thread.CurrentThread == main ? Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible) : null;
                if (dialog != null && answered.Add(dialog))
                    answer(dialog);
            };
            var hostDialogs = (System.Windows.Forms.Timer)typeof(PlatformHost.Host).GetField("s_Dialogs", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            hostDialogs.Stop();
            Application.Idle += idle;
            try
            {
                job();
            }
            finally
            {
                Application.Idle -= idle;
                hostDialogs.Start();
            }
        }

        /// <summary>The control of that name in a window.</summary>
        public static T Control<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>A file dialog answered as the user does: the file's name typed into its name box, then its accept button.</summary>
        public static void AnswerFileDialog(Form dialog, string file)
        {
            DifferenceViewerTests.All(dialog).OfType<ComboBox>().First(b => b.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
            ((Button)dialog.AcceptButton).PerformClick();
        }

        public static string[] Blocks(string file)
        {
            return XDocument.Load(file).Descendants("Object").Where(o => (string)o.Attribute("Type") == "Block").Select(o => (string)o.Attribute("Name")).ToArray();
        }
    }
}
