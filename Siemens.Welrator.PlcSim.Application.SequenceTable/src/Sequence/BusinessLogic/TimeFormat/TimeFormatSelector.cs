/*
 * Connects a toolbar combo box to a sequence's time format in both directions. Initialisation
 * fetches the control facade through the UI update object's member path, places and sizes the
 * control, and subscribes this instance to the control's ComboBoxMessage stream. It then attaches
 * a property container holding the sequence's TimeFormatAdapter. Each later selection reaches
 * OnNext, and ModifyTimeFormat turns the index into a "TimeFormatCommand.ChangeTimeFormat" command
 * run by the sequence's command processor. Subscription is shared state that keeps the
 * subscription to one control.
 */
using System;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Helpers;
using Siemens.Welrator.PlcSim.Sequence.Adapters;
using Siemens.Welrator.PlcSim.Sequence.Model;
using Application = System.Windows.Forms.Application;

namespace Siemens.Welrator.PlcSim.Sequence.BusinessLogic.TimeFormat
{
    public class TimeFormatSelector : IObserver<ComboBoxMessage>
    {
        /// <summary>
        /// The time-format business logic is looked up once here and used for every later
        /// index-to-format mapping; Subscription starts null so the first observable control found
        /// gets subscribed.
        /// </summary>
        public TimeFormatSelector(ICoreObject sequence)
        {
            Sequence = sequence;
            Subscription = null;
            TimeFormatService = SequenceTimeFormatBl.GetBl(sequence);
        }

        private void TryIntialize(ICommandUIUpdate updateUI)
        {
            if (null == updateUI)
            {
                return;
            }
            TryInitializeControl(updateUI);
        }

        private int SelectedIndex { get; set; }

        /// <summary>
        /// Maps the format to its list index within a transaction on the sequence and stores it in
        /// SelectedIndex.
        /// </summary>
        private void SetCurrentFormat(SequenceTimeFormats format)
        {
            Action action = delegate()
                {
                    SelectedIndex = TimeFormatService.GetIndex(format);
                };
            Sequence.InTransaction(action);
        }

        /// <summary>
        /// A negative index, such as one sent when nothing is selected, does not change the format.
        /// </summary>
        public void OnNext(ComboBoxMessage value)
        {
            if (value.SelectedIndex < 0)
            {
                return;
            }
            ModifyTimeFormat(value.SelectedIndex);
        }

        public void OnError(Exception error)
        {
        }

        public void OnCompleted()
        {
        }

        private IPropertyAdapter Adapter { get; set; }

        /// <summary>
        /// The direct cast throws if updateUI does not implement ICommandUIUpdateData. Because the
        /// method returns early when the update object already has a property container, the
        /// adapter is attached at most once per update object.
        /// </summary>
        private void TryAttachToAdapter(ICommandUIUpdate updateUI)
        {
            var wrap = (ICommandUIUpdateData) updateUI;
            if (null != wrap.PropertyContainer)
            {
                return;
            }
            var propertyContainer = new Automation.Basics.DataBinding.GenericPropertyContainer(null);
            wrap.PropertyContainer = propertyContainer;
            Adapter = TimeFormatAdapter.GetBl(Sequence);
            propertyContainer.AddAdapter(Adapter);
            TryToSetAdapter(updateUI, Adapter);
        }

        /// <summary>
        /// Fills the facade's adapter only when it has none, so an adapter already bound to the
        /// control is kept.
        /// </summary>
        private void TryToSetAdapter(ICommandUIUpdate updateUI, IPropertyAdapter adapter)
        {
            var wrap = (ICommandUIUpdateData) updateUI;
            string[] path = {"m_UpdateUICommandItem", "m_ControlFacade"};
            var facade = wrap.GetMember<Siemens.Automation.UI.Controls.IControlFacade>(path);
            if (null == facade.Adapter)
            {
                facade.Adapter = adapter;
            }
        }

        private Control TryToGetControl(ICommandUIUpdate updateUI)
        {
            var wrap = (ICommandUIUpdateData)updateUI;
            string[] path = { "m_UpdateUICommandItem", "m_ControlFacade" };
            var facade = wrap.GetMember<Siemens.Automation.UI.Controls.IControlFacade>(path);
            return facade.Control;
        }

        /// <summary>
        /// Order matters: without a control nothing is done. Otherwise the control keeps its X
        /// position, moves to Y = 3 and takes a 120 by 16 size, is subscribed to, and finally gets
        /// its adapter.
        /// </summary>
        private void TryInitializeControl(ICommandUIUpdate updateUI)
        {
            var control = TryToGetControl(updateUI);
            if (null == control)
            {
                return;
            }
            var pos = control.Location;
            control.Location = new System.Drawing.Point(pos.X, 3);
            control.Size = new System.Drawing.Size(120, 16);
            TryToSubscribeHandler(control);
            TryAttachToAdapter(updateUI);
        }

        /// <summary>
        /// One subscription per selector: after the first, further controls are ignored, as is any
        /// control that does not publish ComboBoxMessage values.
        /// </summary>
        private void TryToSubscribeHandler(Control control)
        {
            if (Subscription != null)
            {
                return;
            }
            var observable = control as IObservable<ComboBoxMessage>;
            if (null == observable)
            {
                return;
            }
            Subscription = observable.Subscribe(this);
        }

        /// <summary>
        /// The action runs at once, outside any transaction opened here; the change is made by
        /// executing the command through the command processor. For example, index 1 sends
        /// TimeFormatService.GetFormatByIndex(1) as the "TimeFormat" parameter, with an empty
        /// container list.
        /// </summary>
        private void ModifyTimeFormat(int index)
        {
            if (index < 0)
            {
                return;
            }
            Action action = delegate
                {
                    var dlcManager = Sequence.GetDlc<ICommandProcessor>("Siemens.Automation.CommonServices.CommandProcessor");
                    var parameters = new NameObjectCollection
                                         {
                                             {
                                                 "TimeFormat",
                                                 TimeFormatService.GetFormatByIndex(index)
                                             }
                                         };
                    var containers = new System.Collections.Generic.List<Automation.Basics.DataBinding.IPropertyContainer>();
                    var command = dlcManager.CreateCommand(
                        "TimeFormatCommand.ChangeTimeFormat",
                        containers,
                        parameters);
                    dlcManager.Execute(command);
                };
            action.Invoke();
        }

        private readonly ICoreObject Sequence;
        /// <summary>
        /// Held so the selector subscribes only once; it is never disposed in this class.
        /// </summary>
        private IDisposable Subscription;
        private readonly SequenceTimeFormatBl TimeFormatService;
    }
}
