using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication;
using Unity;

namespace PlcSimAddin.Tests
{
    /// <summary>
    /// The platform's task card and the user at it, in PlatformHost's process (PlcSimTaskCard.addin.xml beside the tests
    /// registers it): "PlcSimAddin.Tests.TaskCard show=&lt;class&gt;" shows that task-card view of the add-in in a window, as the
    /// platform does (SetPayload, then its control), or a control of its view, from the add-in's container as the view's
    /// panel is given it (the operator panel's LEDs are WPF brushes, which don't run under Mono: its family list and buttons
    /// are shown alone); "PlcSimAddin.Tests.TaskCard &lt;control&gt;=&lt;value&gt; ... click=&lt;control&gt;"
    /// picks a list's item of that index (committed, as the user's pick), types a box's text or clicks a button, in that
    /// order; a control is named by its name or its class. Then it prints each control's text and the compact side's family, project name and culture.
    /// </summary>
    public class TaskCard : IDlc, ICommandTarget
    {
        private readonly Form Window = new Form { Width = 800, Height = 600 };
        public IWorkingContext WorkingContext { get; private set; }
        public string ClassName => GetType().FullName;
        public PreDetachResults CanUnload { get; }

        public bool Attach(IWorkingContext workingContext)
        {
            WorkingContext = workingContext;
            return true;
        }

        public void PostAttach() { }
        public void PreDetach() { }
        public void Detach() { }
        public IDlc Clone(IWorkingContext workingContext) => null;

        public CommandResult Execute(ICommand command)
        {
            foreach (string name in command.Arguments.Keys)
            {
                string value = (string)command.Arguments[name];
                if (name == "show")
                {
                    Type type = Type.GetType("Siemens.Welrator.PlcSim.Application.Application.TaskCard." + value + ", Siemens.Welrator.PlcSim.Application", true);
                    var view = typeof(IView).IsAssignableFrom(type) ? (IView)Activator.CreateInstance(type, true) : null;
                    view?.SetPayload(null);
                    Control shown = view?.Control ?? (Control)Siemens.Welrator.PlcSim.Common.Ioc.Container.Resolve(type);
                    shown.Dock = DockStyle.Left;
                    Window.Controls.Add(shown);
                    Window.Show();
                    continue;
                }
                Control control = Find(Window, name == "click" ? value : name) ?? throw new ArgumentException("No control " + value);
                if (name == "click")
                    (control as Button ?? control.Controls.OfType<Button>().First()).PerformClick();
                else if (control is ComboBox list)
                {
                    list.SelectedIndex = int.Parse(value);
                    typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { EventArgs.Empty });
                }
                else
                    control.Text = value;
                Application.DoEvents();
                Console.WriteLine("task card: " + (name == "click" ? value : name) + " = " + control.Text);
            }
            var compact = Siemens.Welrator.PlcSim.Common.Ioc.Resolve<Siemens.Welrator.PlcSim.Common.Compact>();
            Console.WriteLine("compact side: family = " + compact.Current.GetCurrentFamily() + ", project = " + global::PlcSim.Compact.Ioc.Resolve<global::PlcSim.Compact.ViewModel.ProjectName>().Name
                + ", culture = " + global::PlcSim.Compact.Ioc.Resolve<global::PlcSim.Compact.ViewModel.UserInterfaceCulture>().Culture);
            return new CommandResult(CommandReturnCodes.Success);
        }

        private static Control Find(Control parent, string name) => parent.Controls.Cast<Control>()
            .Select(c => c.Name == name || c.GetType().Name == name ? c : Find(c, name)).FirstOrDefault(c => c != null);

        public bool IsResponsible(ICommand command) => command.CommandID == "PlcSimAddin.Tests.TaskCard";
        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi) => true;
        public TargetUndoBehavior GetUndoBehavior(ICommand command) => TargetUndoBehavior.NonUndoable;
        public string CreateMacro(ICommand command) => null;

        public void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            simpleDescription = detailedDescription = tooltipText = null;
        }
    }
}
