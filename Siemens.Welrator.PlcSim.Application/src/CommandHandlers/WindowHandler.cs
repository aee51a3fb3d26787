/*
 * Keeps the main window's visibility in step with FullViewService and lets the user switch to the
 * compact view. The constructor runs a signature check, registers one command, resolves its
 * collaborators and subscribes to FullViewService changes. It then calls Initialize, which sets
 * the explicit AppUserModelID, reads the service URI, ends the process if it is null, and connects
 * Compact to FullView. Property changes may arrive on any thread and are marshalled through
 * ISynchronizeInvoke before Hide or Show touch the form. Detach disconnects Compact.
 */
namespace Siemens.Welrator.PlcSim.Application.CommandHandlers
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using Siemens.Automation.Basics;
    using Siemens.Automation.CommonServices;
    using Siemens.Automation.FrameApplication;
    using Siemens.Automation.UI.Controls;
    using Siemens.Welrator.PlcSim.Application.Application;
    using Siemens.Welrator.PlcSim.BusinessLogic;
    using Siemens.Welrator.PlcSim.Common;
    using Siemens.Welrator.PlcSim.Common.Annotations;
    using Unity;
    using Form = System.Windows.Forms.Form;

    [UsedImplicitly]
    public class WindowHandler : IDlc, ICommandTarget
    {
        public PreDetachResults CanUnload { get; }
        public const string DlcId = "Siemens.Welrator.PlcSim.Application.CommandHandlers.WindowHandler";
        public string ClassName => this.GetType().FullName;
        public IWorkingContext WorkingContext { get; protected set; }

        protected readonly CommandTargetAggregator Commands
            = new CommandTargetAggregator(Array.Empty<ICommandTarget>());

        private readonly FullViewService FullView;
        /// <summary>
        /// Set by Hide and cleared by Show, so it is non-null only while this handler keeps the
        /// form hidden. Show prefers it because MainWindowHandle may not return a hidden window.
        /// </summary>
        private Form HiddenForm;
        private readonly FullViewLog Log;
        private readonly ISynchronizeInvoke Sync;
        private readonly IWindowManager WindowManager;
        private readonly Compact Compact;

        public WindowHandler()
        {
            // Runs before any command registration or service resolution.
            PlcSimSignatureCheck.Check();

            Commands.Add(new CommandTarget("PlcSim.SwitchToCompactView", SwitchToCompact, undoBehavior: c => TargetUndoBehavior.ContextDependent));
            this.FullView = Ioc.Container.Resolve<FullViewService>();
            // The subscription is made before Initialize, so a visibility change raised while
            // connecting is already observed.
            this.FullView.PropertyChanged += this.OnFullViewPropertyChanged;
            this.Compact = Ioc.Container.Resolve<Compact>();
            this.Log = Ioc.Container.Resolve<FullViewLog>();
            this.Sync = Ioc.Container.Resolve<ISynchronizeInvoke>();
            this.WindowManager = Ioc.Container
                .Resolve<IDlcManager>()
                .Get<IWindowManager>();
            // Called from the constructor, so an exception logged and rethrown in Initialize
            // propagates out of construction.
            Initialize();
        }

        private void OnFullViewPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // When called off the sync object's thread, re-queues itself asynchronously with the
            // same arguments and returns. On that second call the check passes and the handler
            // continues.
            if (this.Sync.InvokeRequired)
            {
                this.Sync.BeginInvoke((Action)(() => this.OnFullViewPropertyChanged(sender, e)), null);
                return;
            }

            // Changes to any other property name are ignored.
            if (e.PropertyName == "FullViewIsVisible")
            {
                this.UpdateVisibility();
            }
        }

        /// <summary>
        /// A visible full view shows the form and then asks the window manager to show the project.
        /// A hidden one only hides the form.
        /// </summary>
        private void UpdateVisibility()
        {
            if (!this.FullView.FullViewIsVisible)
            {
                this.Hide();
                return;
            }
            this.Show();
            this.WindowManager.ShowProject();
        }

        private void Initialize()
        {
            using (this.Log.Method())
                try
                {
                    // Sets the explicit AppUserModelID before any window or connection work.
                    // Windows uses this ID to group the process's taskbar entries.
                    SetCurrentProcessExplicitAppUserModelID(global::PlcSim.Interproc.Constants.AppModelUserId);
                    string uri = BusinessLogic.CompactServiceUri.Get();
                    // A null URI ends the process inside CheckUri, so Connect below never receives
                    // null.
                    CheckUri(uri);
                    PreventTaskbarPinningOfProjectApp();
                    this.Compact.Connect(this.FullView, uri);
                }
                catch (Exception ex)
                {
                    // Logged here, then rethrown unchanged.
                    this.Log.Exception(ex);
                    throw;
                }
        }

        public void Detach()
        {
            this.Compact.Disconnect();
        }

        private static void CheckUri(string uri)
        {
            // Any non-null value passes without further checks.
            if (uri != null)
            {
                return;
            }

            Siemens.Automation.UI.Controls.MessageBox.Show(Resources.ID_PlcSim_Cannot_Start_From_PortalExe);
            // Force application exit. Not great, but at this stage the application isn't operational anyway.
            Process.GetCurrentProcess().Kill();
        }

        private static void PreventTaskbarPinningOfProjectApp()
        {
        }

        private CommandResult SwitchToCompact(ICommand command)
        {
            // Shows the compact app first, then hides the project view. If the first call throws,
            // the project view stays as it was.
            using (this.Log.Method())
                try
                {
                    this.Compact.Current.ShowCompactApp();
                    this.FullView.ShowProjectView(false);
                }
                catch (System.ServiceModel.CommunicationObjectFaultedException ex)
                {
                    // A faulted communication channel is logged and swallowed, so the command
                    // still reports HANDLED. Any other exception is logged and rethrown.
                    this.Log.Exception(ex);
                }
                catch (Exception ex)
                {
                    this.Log.Exception(ex);
                    throw;
                }
            return new CommandResult(CommandReturnCodes.HANDLED);
        }

        public void Hide()
        {
            Form form = GetForm();
            // Null when the main window handle does not map to a WinForms Form in this process.
            if (form == null)
            {
                return;
            }
            
            form.Hide();
            // Remembered so a later Show can restore this exact form.
            this.HiddenForm = form;
        }

        public void Show()
        {
            Form form = this.HiddenForm ?? GetForm();
            if (form == null)
            {
                return;
            }
            
            form.Show();
            form.BringToFront();
            // Setting TopMost and then clearing it raises the form above other windows without
            // leaving it pinned on top.
            form.TopMost = true;
            form.TopMost = false;
            this.HiddenForm = null;
        }

        private static Form GetForm()
        {
            // Control.FromHandle gives null for a handle that is not a control of this process,
            // and the as-cast gives null for a control that is not a Form.
            return Control.FromHandle(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle) as Form;
        }

        /// <summary>
        /// Declares the native shell32 call that sets the process-wide taskbar ID used in
        /// Initialize.
        /// </summary>
        [DllImport("shell32.dll", SetLastError = true)]
        private static extern void SetCurrentProcessExplicitAppUserModelID(
            [MarshalAs(UnmanagedType.LPWStr)] string AppID);
        
#region ICommandTarget Implementation

        public string CreateMacro(ICommand command)
        {
            return Commands.CreateMacro(command);
        }

        public CommandResult Execute(ICommand command)
        {
            return Commands.Execute(command);
        }

        public void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            Commands.GetDescription(command, out simpleDescription, out detailedDescription, out tooltipText);
        }

        public TargetUndoBehavior GetUndoBehavior(ICommand command)
        {
            return Commands.GetUndoBehavior(command);
        }

        public bool IsResponsible(ICommand command)
        {
            return Commands.IsResponsible(command);
        }

        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUI)
        {
            return Commands.UpdateCommandUI(command, updateUI);
        }

#endregion

#region IDlc Implementation

        /// <summary>
        /// Only stores the context; all other setup has already run in the constructor.
        /// </summary>
        public virtual bool Attach(IWorkingContext workingContext)
        {
            WorkingContext = workingContext;
            return true;
        }

        public virtual void PostAttach()
        {
        }

        public void PreDetach()
        {
        }

        public IDlc Clone(IWorkingContext workingContext)
        {
            return null;
        }

#endregion

#region IServiceProvider Implementation

        /// <summary>
        /// Returns this handler when serviceType is a type it is or implements; for any other type
        /// it returns null.
        /// </summary>
        public virtual object GetService(Type serviceType)
        {
            if (!serviceType.IsInstanceOfType(this))
            {
                return null;
            }

            return this;
        }

#endregion
    }
}
