// The compact view's side of the PlcSim add-in, in this process: the platform is started by the compact program, which
// tells it its service's address (compactUri=). Mono's named pipes carry no calls, so the example hands the project
// view that program's own service object (058 CompactService from its container) under that address, and the
// compact side its runtime's service in process.
using System;
using System.IO;
using System.Linq;
using PlcSim.Compact.Cpu;
using PlcSim.Interproc;
using PlcSim.Interproc.Util;
using Siemens.Automation.Basics;
using Siemens.Welrator.PlcSim.BusinessLogic;
using Siemens.Welrator.PlcSim.NativeWrapper;
using Siemens.Welrator.PlcSim.VplcApi;
using Unity;

namespace PlatformHost.PlcSim
{
    public class CompactSide : IDlc, Siemens.Automation.CommonServices.ICommandTarget
    {
        public IWorkingContext WorkingContext { get; private set; }
        public string ClassName => GetType().FullName;
        public PreDetachResults CanUnload { get; }
        protected static string Uri => Siemens.Welrator.PlcSim.BusinessLogic.CompactServiceUri.Get();
        private static int s_Modifications;

        public bool Attach(IWorkingContext workingContext)
        {
            WorkingContext = workingContext;
            // Started without the compact program (no compactUri=), there is no compact side.
            if (Uri != null)
            {
                ServiceConnector<ICompact>.InProcess[Uri] = global::PlcSim.Compact.Ioc.Resolve<global::PlcSim.Compact.Service.CompactService>();
                // Its runtime likewise: the runtime host's own service over the vPLC stand-in, as 078 makes it.
                SimulationController.InProcessRuntime = () => new SimulationRuntimeService(new NativeVplcFactory());
            }
            return true;
        }

        /// <summary>
        /// Then the add-in's window handler starts, which connects to it. The state the compact side sends back to the
        /// full view is printed as it changes (what the platform's toolbar and task card show).
        /// </summary>
        public virtual void PostAttach()
        {
            if (Uri != null)
            {
                var fullView = Siemens.Welrator.PlcSim.Common.Ioc.Container.Resolve<FullViewService>();
                fullView.PropertyChanged += (sender, e) => Console.WriteLine("full view: " + e.PropertyName + " = " + typeof(FullViewService).GetProperty(e.PropertyName)?.GetValue(fullView));
                var online = Siemens.Welrator.PlcSim.Common.Ioc.Container.Resolve<Siemens.Welrator.PlcSim.Common.Oms.OmsSession>();
                online.Connected += () => Console.WriteLine("full view: online at " + online.Address);
                online.Disconnected += () => Console.WriteLine("full view: offline");
                // A SIM table's modify is written on a pool thread after its command: the values it sent are counted.
                Siemens.Welrator.PlcSim.Common.ObservableExtension.Subscribe(Siemens.Welrator.PlcSim.Common.Ioc.Resolve<Siemens.Welrator.PlcSim.BL.VariableService.ModificationEventSource>(),
                    e => System.Threading.Interlocked.Add(ref s_Modifications, e.Changes.Count));
                WorkingContext.DlcManager.Load(Siemens.Welrator.PlcSim.Application.CommandHandlers.WindowHandler.DlcId);
            }
        }

        public void PreDetach() { }
        public void Detach() { }
        public IDlc Clone(IWorkingContext workingContext) => null;

        /// <summary>
        /// "PlatformHost.PlcSim.WaitFor Name=value": waits (at most 30 s) until the full view's state of that name reads
        /// that value; the runtime reports its changes from its own threads, after the command that asked for them. A wait
        /// that runs out fails.
        /// </summary>
        public Siemens.Automation.CommonServices.CommandResult Execute(Siemens.Automation.CommonServices.ICommand command)
        {
            if (command.CommandID == "PlatformHost.PlcSim.Force")
                return Force(command);
            var fullView = Siemens.Welrator.PlcSim.Common.Ioc.Container.Resolve<FullViewService>();
            // else the compact side's setting of that name (AppSettings), printed when read; or the SIM tables' modified
            // values sent (Modifications), or those the recording holds (Recorded: its recorder's actions)
            var settings = global::PlcSim.Compact.Ioc.Resolve<global::PlcSim.Compact.Service.AppSettings>();
            Func<object, string, object> field = (o, name) => o.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(o);
            Func<string, object> read = name => name == "Modifications" ? s_Modifications : name == "Recorded"
                ? ((System.Collections.ICollection)field(field(WorkingContext.DlcManager.Load("Siemens.Welrator.PlcSim.Application.CommandHandlers.RecHandler"), "Recorder"), "UserActions")).Count
                : typeof(FullViewService).GetProperty(name)?.GetValue(fullView) ?? typeof(global::PlcSim.Compact.Service.AppSettings).GetField(name)?.GetValue(settings);
            bool reached = true;
            foreach (string name in command.Arguments.Keys)
            {
                Host.Until(() => read(name)?.ToString() == command.Arguments[name] as string);
                reached &= read(name)?.ToString() == command.Arguments[name] as string;
                if (typeof(FullViewService).GetProperty(name) == null)
                    Console.WriteLine("compact side: " + name + " = " + read(name));
            }
            return new Siemens.Automation.CommonServices.CommandResult(reached ? Siemens.Automation.CommonServices.CommandReturnCodes.Success : Siemens.Automation.CommonServices.CommandReturnCodes.Failed);
        }

        /// <summary>
        /// "PlatformHost.PlcSim.Force &lt;address&gt;=&lt;value&gt; ...": the platform's force table forces those addresses (an input,
        /// output or marker as a SIM table's row takes it, its value a number) on the controller the full view is online with.
        /// </summary>
        private static Siemens.Automation.CommonServices.CommandResult Force(Siemens.Automation.CommonServices.ICommand command)
        {
            var table = new Siemens.Automation.OMSPlus.Managed.ForceTable();
            var parser = Siemens.Welrator.PlcSim.Common.Ioc.Resolve<Siemens.Welrator.PlcSim.BL.VariableService.AddressAndTagParser>();
            foreach (string name in command.Arguments.Keys)
            {
                var address = parser.GetAddressByStringAddress(name);
                byte[] value = BitConverter.GetBytes(long.Parse((string)command.Arguments[name])).Take(Math.Max(1, (int)address.BitWidth / 8)).Reverse().ToArray();
                table.Add((Siemens.Automation.OMSPlus.Managed.ProcessArea)Enum.Parse(typeof(Siemens.Automation.OMSPlus.Managed.ProcessArea), address.Area.ToString()),
                    address.IsPeripheral, address.BitOffset, (int)address.BitWidth, value);
            }
            table.Force(Siemens.Welrator.PlcSim.Common.Ioc.Resolve<Siemens.Welrator.PlcSim.Common.Oms.OmsSession>().Current);
            return new Siemens.Automation.CommonServices.CommandResult(Siemens.Automation.CommonServices.CommandReturnCodes.Success);
        }

        public bool IsResponsible(Siemens.Automation.CommonServices.ICommand command) => command.CommandID == "PlatformHost.PlcSim.WaitFor" || command.CommandID == "PlatformHost.PlcSim.Force";
        public bool UpdateCommandUI(Siemens.Automation.CommonServices.ICommand command, Siemens.Automation.CommonServices.ICommandUIUpdate updateUi) => true;
        public Siemens.Automation.CommonServices.TargetUndoBehavior GetUndoBehavior(Siemens.Automation.CommonServices.ICommand command) => Siemens.Automation.CommonServices.TargetUndoBehavior.NonUndoable;
        public string CreateMacro(Siemens.Automation.CommonServices.ICommand command) => null;

        public void GetDescription(Siemens.Automation.CommonServices.ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            simpleDescription = detailedDescription = tooltipText = null;
        }
    }

    /// <summary>
    /// A try that begins behind the compact side's licence check (whose stand-in refuses): the CPU powered on with the
    /// example's program (PlcSim/Program) through 058's Power, as the compact side does once the licence is granted.
    /// </summary>
    public class PoweredOn : CompactSide
    {
        public override void PostAttach()
        {
            base.PostAttach();
            if (Uri != null)
                global::PlcSim.Compact.Ioc.Resolve<Power>().PowerOn(global::PlcSim.Compact.Ioc.Resolve<SimulationController>(), true, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PlcSim", "Program"));
        }
    }
}
