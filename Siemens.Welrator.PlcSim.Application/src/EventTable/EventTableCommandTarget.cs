using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.PlcSim.Application.EventTable.BusinessLogic;
using Siemens.Welrator.PlcSim.Application.EventTable.DataAccess;
using Siemens.Welrator.PlcSim.Application.EventTable.Presentation;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Proto;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid;

namespace Siemens.Welrator.PlcSim.Application.EventTable
{
    /// <summary>
    /// Handles commands for the event table.
    /// </summary>
    internal class EventTableCommandTarget : ICommandTarget
    {
        /// <summary>The grid presentation model.</summary>
        private readonly Presentation.EventTable EventTable;

        /// <summary>Handles triggering of events.</summary>
        private readonly EventTrigger EventTrigger;

        /// <summary>Handles the commands.</summary>
        private readonly CommandTargetAggregator Handler;

        /// <summary>Handles copying and pasting.</summary>
        private readonly EventTableClipboard Clipboard;

        /// <summary>Factory to create new rows.</summary>
        private readonly RowFactory RowFactory = new RowFactory();

        /// <summary>Factory to create new event presentation objects.</summary>
        private readonly EventPresentationFactory EventFactory;

        /// <summary>Undo description for several commands.</summary>
        private readonly MultiLanguageString AddEventDescription =
            MultiLanguage.Load(() => Resources.AddEventDescription);

        /// <summary>Undo description for paste commands.</summary>
        private readonly MultiLanguageString PasteEventText = MultiLanguage.Load(() => Resources.PasteEventText);

        /// <summary>
        /// Initializes a new instance of the <see cref="EventTableCommandTarget"/> class.
        /// </summary>
        /// <param name="eventTable">The grid presentation model.</param>
        /// <param name="eventTrigger">Handles triggering of events.</param>
        /// <param name="clipboard">Handles copying and pasting.</param>
        public EventTableCommandTarget(Presentation.EventTable eventTable, EventTrigger eventTrigger,
            EventTableClipboard clipboard)
        {
            EventTable = eventTable;
            EventTrigger = eventTrigger;
            Clipboard = clipboard;
            // The factory is taken from the table, so channels created here come from the table's
            // own factory.
            EventFactory = EventTable.EventFactory;

            // Commands are matched by these ID strings, so renaming an ID changes which commands
            // reach this class. Commands registered without a UI callback or undo description rely
            // on the aggregator's defaults.
            var commandHandler = new CommandTargetAggregator();
            commandHandler.Add(new CommandTarget("EventTable.TriggerSingleEvent", TriggerSingleEvent));
            commandHandler.Add(new CommandTarget("EventTable.TriggerSelectedEvents", TriggerSelectedEvents));
            commandHandler.Add(new CommandTarget("EventTable.Add", Add, AddUi,
                undoDescription: CreateAddUndoDescription));
            commandHandler.Add(new CommandTarget("EventTable.Insert", Insert, InsertUi,
                undoDescription: CreateInsertUndoDescription));
            commandHandler.Add(new CommandTarget("EventTable.AddNewEvent", AddNewEvent,
                undoDescription: CreateAddEventUndoDescription));
            commandHandler.Add(new CommandTarget("EventTable.InsertNewEvent", InsertNewEvent, InsertNewEventUi,
                undoDescription: CreateAddEventUndoDescription));
            commandHandler.Add(new CommandTarget("EventTable.AddNewChannel", AddNewChannel,
                undoDescription: CreateAddChannelUndoDescription));
            commandHandler.Add(new CommandTarget("EventTable.InsertNewChannel", InsertNewChannel, InsertNewChannelUi,
                undoDescription: CreateAddChannelUndoDescription));
            commandHandler.Add(new CommandTarget("Common.Delete", Delete, DeleteUi,
                undoDescription: CreateDeleteUndoDescription));
            commandHandler.Add(new CommandTarget("Common.Copy", Copy, CopyUi));
            commandHandler.Add(new CommandTarget("Common.Paste", Paste, PasteUi,
                undoDescription: CreatePasteUndoDescription));
            // Application.NewLine shares AddNewEvent but registers no undo description.
            commandHandler.Add(new CommandTarget("Application.NewLine", AddNewEvent));
            Handler = commandHandler;
        }

        /// <summary>Command to trigger a single event.</summary>
        /// <param name="command">A command.</param>
        /// <returns>The result of the command execution.</returns>
        private CommandResult TriggerSingleEvent(ICommand command)
        {
            // CanTrigger is checked before the selection is read, so the notice appears even when
            // no row is given. Every path reports Handled, including when nothing was triggered.
            if (!EventTrigger.CanTrigger())
            {
                ShowUnableToTriggerMessageBox();
                return new CommandResult(CommandReturnCodes.Handled);
            }

            var selectedRow = command.GetCommandObject<IGridRow>(0);
            if (selectedRow == null)
            {
                return new CommandResult(CommandReturnCodes.Handled);
            }

            // The command object may be a child row of an event, such as a parameter or channel.
            // Walking up to the EventGridRow triggers the owning event.
            var selectedEvent = selectedRow.GetAncestorOfType<EventGridRow>();
            TriggerEvent(selectedEvent);
            return new CommandResult(CommandReturnCodes.Handled);
        }

        /// <summary>Command to trigger selected events.</summary>
        /// <param name="command">A command.</param>
        /// <returns>The result of the command execution.</returns>
        private CommandResult TriggerSelectedEvents(ICommand command)
        {
            // Without the ability to trigger, none of the checked events are triggered and only
            // the notice is shown.
            if (!EventTrigger.CanTrigger())
            {
                ShowUnableToTriggerMessageBox();
                return new CommandResult(CommandReturnCodes.Handled);
            }

            // Only checked events are triggered, not selected ones. If no event is checked,
            // nothing is triggered and no notice is shown.
            var events = EventTable.GetCheckedEvents();
            foreach (var selectedEvent in events)
            {
                TriggerEvent(selectedEvent);
            }

            return new CommandResult(CommandReturnCodes.Handled);
        }

        /// <summary>Triggers an event.</summary>
        /// <param name="eventRow">The event to trigger.</param>
        private void TriggerEvent(EventGridRow eventRow)
        {
            EventTrigger.Trigger(eventRow.DataAcess.CoreObject);
        }

        /// <summary>Shows the unable to trigger message.</summary>
        private void ShowUnableToTriggerMessageBox()
        {
            Siemens.Automation.UI.Controls.MessageBox.Show(new Siemens.Automation.UI.Controls.MessageBoxArguments()
            {
                MessageBoxCaption = MultiLanguage.Load(() => Resources.UnableToTriggerTitle).ToString(),
                CoreText = MultiLanguage.Load(() => Resources.UnableToTriggerText).ToString(),
                MessageBoxButtons = Siemens.Automation.UI.Controls.MessageBoxButtons.OK,
                MessageBoxIcon = Siemens.Automation.UI.Controls.MessageBoxIcon.Information
            });
        }

        /// <summary>Command to add a new event or channel.</summary>
        /// <param name="command">A command.</param>
        /// <returns>The result of the command execution.</returns>
        private CommandResult Add(ICommand command)
        {
            // With no channel row selected, Add appends an event. Otherwise it adds a channel to
            // the event of the first selected channel, using that event's next free channel
            // number.
            if (!EventTable.IsChannelRowSelected())
            {
                AddNewEvent();
                return new CommandResult(CommandReturnCodes.Handled);
            }

            var selectedChannel = EventTable.GetSelectedChannelRows().FirstOrDefault();
            if (selectedChannel == null)
            {
                return new CommandResult(CommandReturnCodes.Handled);
            }

            uint nextChannelNumber =
                EventExtensions.GetNextChannelNumber(selectedChannel.GetDataAccess().EventRow.DiagnosticErrorInterrupt
                    .Channels);
            AddNewChannel(selectedChannel.GetDataAccess(), nextChannelNumber);
            return new CommandResult(CommandReturnCodes.Handled);
        }

        /// <summary>Updates the UI of the add command.</summary>
        /// <param name="command">A command.</param>
        /// <param name="updateUi">UI externally provided updata content.</param>
        /// <returns>True if command handled; otherwise, false.</returns>
        private bool AddUi(ICommand command, ICommandUIUpdate updateUi)
        {
            // Add stays enabled with no selection, because it then appends an event.
            updateUi.Enabled = true;
            updateUi.Text = EventTable.IsChannelRowSelected()
                ? MultiLanguage.Load(() => Resources.AddChannelDescription)
                : MultiLanguage.Load(() => Resources.AddEventDescription);
            return true;
        }

        /// <summary>Creates the undo description for add commands.</summary>
        /// <param name="command">A command.</param>
        /// <returns>The undo description.</returns>
        private MultiLanguageString CreateAddUndoDescription(ICommand command)
        {
            // This uses the same IsChannelRowSelected test as Add, so the undo text names whatever
            // Add actually created.
            return EventTable.IsChannelRowSelected()
                ? CreateAddChannelUndoDescription(command)
                : CreateAddEventUndoDescription(command);
        }

        /// <summary>Command to insert a new event or channel.</summary>
        /// <param name="command">A command.</param>
        /// <returns>The result of the command execution.</returns>
        private CommandResult Insert(ICommand command)
        {
            // Only the first selected row is used, and any other selected rows are ignored. A
            // channel row inserts a channel, and any other row inserts an event.
            var selectedRow = EventTable.GetSelectedRows().FirstOrDefault();
            if (selectedRow == null)
            {
                return new CommandResult(CommandReturnCodes.Handled);
            }

            if (selectedRow.IsChannelRow())
            {
                InsertNewChannel(selectedRow);
            }
            else
            {
                InsertNewEvent(selectedRow);
            }

            return new CommandResult(CommandReturnCodes.Handled);
        }

        /// <summary>Updates the UI of the insert command.</summary>
        /// <param name="command">A command.</param>
        /// <param name="updateUi">UI externally provided updata content.</param>
        /// <returns>True if command handled; otherwise, false.</returns>
        private bool InsertUi(ICommand command, ICommandUIUpdate updateUi)
        {
            // Insert needs a selected row, while its text follows IsChannelRowSelected.
            updateUi.Enabled = EventTable.GetSelectedRows().Any();
            updateUi.Text = EventTable.IsChannelRowSelected()
                ? MultiLanguage.Load(() => Resources.InsertChannelText)
                : MultiLanguage.Load(() => Resources.InsertEventText);
            return true;
        }

        /// <summary>Creates the undo description for insert commands.</summary>
        /// <param name="command">A command.</param>
        /// <returns>The undo description.</returns>
        private MultiLanguageString CreateInsertUndoDescription(ICommand command)
        {
            var selectedRow = EventTable.GetSelectedRows().FirstOrDefault();
            if (selectedRow == null)
            {
                // The null description matches Insert doing nothing when no row is selected.
                return null;
            }

            return selectedRow.IsChannelRow()
                ? CreateAddChannelUndoDescription(command)
                : CreateAddEventUndoDescription(command);
        }

        /// <summary>Adds a new event.</summary>
        /// <param name="command">A command.</param>
        /// <returns>The result of the command execution.</returns>
        private CommandResult AddNewEvent(ICommand command)
        {
            AddNewEvent();
            return new CommandResult(CommandReturnCodes.Handled);
        }

        /// <summary>Adds a new event.</summary>
        private void AddNewEvent()
        {
            // The row is created with no event case set.
            var newRow = RowFactory.Create(EventRow.EventOneofCase.None);
            EventTable.AddRow(newRow);
        }

        /// <summary>Creates the undo description for add event commands.</summary>
        /// <param name="command">A command.</param>
        /// <returns>The undo description.</returns>
        private MultiLanguageString CreateAddEventUndoDescription(ICommand command)
        {
            // The same cached text is returned for both add and insert of events.
            return AddEventDescription;
        }

        /// <summary>Inserts a new event.</summary>
        /// <param name="command">A command.</param>
        /// <returns>The result of the command execution.</returns>
        private CommandResult InsertNewEvent(ICommand command)
        {
            var selectedRow = command.GetCommandObject<IGridRow>(0);
            if (selectedRow == null)
            {
                return new CommandResult(CommandReturnCodes.Handled);
            }

            InsertNewEvent(selectedRow);
            return new CommandResult(CommandReturnCodes.Handled);
        }

        /// <summary>Inserts a new event.</summary>
        /// <param name="selectedRow">The selected row.</param>
        private void InsertNewEvent(IGridRow selectedRow)
        {
            // Inserting at the trailing empty row is treated as appending.
            if (selectedRow is LastEmptyEventRow)
            {
                AddNewEvent();
                return;
            }

            var newRow = RowFactory.Create(EventRow.EventOneofCase.None);
            // The new row takes over the selected row's position before being passed to InsertRow.
            newRow.Position = selectedRow.GetDataAccess().EventRow.Position;
            EventTable.InsertRow(newRow);
        }

        /// <summary>Updates the UI of the insert new event command.</summary>
        /// <param name="command">A command.</param>
        /// <param name="updateUi">UI externally provided updata content.</param>
        /// <returns>True if command handled; otherwise, false.</returns>
        private bool InsertNewEventUi(ICommand command, ICommandUIUpdate updateUi)
        {
            updateUi.Enabled = EventTable.GetSelectedRows().Any();
            return true;
        }

        /// <summary>Adds a new channel.</summary>
        /// <param name="command">A command.</param>
        /// <returns>The result of the command execution.</returns>
        private CommandResult AddNewChannel(ICommand command)
        {
            var selectedRow = command.GetCommandObject<IGridRow>(0);
            if (selectedRow == null)
            {
                return new CommandResult(CommandReturnCodes.Handled);
            }

            var model = selectedRow.GetDataAccess().EventRow.DiagnosticErrorInterrupt;
            uint nextChannelNumber =
                EventExtensions.GetNextChannelNumber(model.Channels);

            // The second command object can supply the channel number. Without it, the event's
            // next free channel number is used.
            var channelNumber = command.GetCommandObject(1, nextChannelNumber);
            AddNewChannel(selectedRow.GetDataAccess(), channelNumber);
            return new CommandResult(CommandReturnCodes.Handled);
        }

        /// <summary>Adds a new channel.</summary>
        /// <param name="dataAccess">Data access for an event.</param>
        /// <param name="channelNumber">The channel number of the new channel.</param>
        private void AddNewChannel(IEventDataAccess dataAccess, uint channelNumber)
        {
            var model = dataAccess.EventRow.DiagnosticErrorInterrupt;
            // The position comes from GetNextPosition, so the channel is placed after the existing
            // ones.
            int position = EventExtensions.GetNextPosition(model.Channels);
            var newChannel = EventFactory.CreateChannel(position, channelNumber, model.Channels);
            // When CreateChannel returns null, nothing is added and no update is made.
            if (newChannel == null)
            {
                return;
            }

            // The model is changed only inside dataAccess.Update. The null second argument here
            // differs from InsertNewChannel, which passes an undo text.
            dataAccess.Update(() =>
            {
                model.AddChannel(newChannel);
            }, null);
        }

        /// <summary>Creates the undo description for add channel commands.</summary>
        /// <param name="command">A command.</param>
        /// <returns>The undo description.</returns>
        private MultiLanguageString CreateAddChannelUndoDescription(ICommand command)
        {
            return new MultiLanguageString(Resources.AddChannelDescription);
        }

        /// <summary>Inserts a new channel.</summary>
        /// <param name="command">A command.</param>
        /// <returns>The result of the command execution.</returns>
        private CommandResult InsertNewChannel(ICommand command)
        {
            var selectedRow = command.GetCommandObject<IGridRow>(0);
            if (selectedRow == null)
            {
                return new CommandResult(CommandReturnCodes.Handled);
            }

            InsertNewChannel(selectedRow);
            return new CommandResult(CommandReturnCodes.Handled);
        }

        /// <summary>Inserts a new channel.</summary>
        /// <param name="selectedRow">The selected row.</param>
        private void InsertNewChannel(IGridRow selectedRow)
        {
            // Selecting the channel list row itself inserts at position 0, at the top of the list.
            // Any other row inserts at the position of the channel that contains it, or at 0 if it
            // has no channel ancestor.
            int position = 0;
            if (!(selectedRow is ChannelListParameterRow))
            {
                var channel = selectedRow.GetAncestorOfType<ChannelParameterRow>();
                position = channel?.Position ?? 0;
            }

            // The channel list and next channel number are read before Update, and the shifting
            // inside Update uses this same list.
            var channels = selectedRow.GetDataAccess().EventRow.DiagnosticErrorInterrupt.Channels;
            uint nextChannelNumber =
                EventExtensions.GetNextChannelNumber(channels);
            var newChannel = EventFactory.CreateChannel(position, nextChannelNumber, channels);
            if (newChannel == null)
            {
                return;
            }

            var dataAccess = selectedRow.GetDataAccess();
            dataAccess.Update(() =>
            {
                // Existing channels at or after the insert position move up by one so that the new
                // channel can take the freed slot and positions stay unique. For example, with
                // positions 0, 1 and 2 and an insert at 1, the old channels become 0, 2 and 3 and
                // the new one gets 1. This runs before AddChannel, so the loop only moves channels
                // that were already present.
                foreach (var c in channels.Where(c => c.Position >= position))
                {
                    ++c.Position;
                }
                dataAccess.EventRow.DiagnosticErrorInterrupt.AddChannel(newChannel);
            }, new MultiLanguageString(Resources.AddChannelDescription));
        }

        /// <summary>Updates the UI of the add new channel command.</summary>
        /// <param name="command">A command.</param>
        /// <param name="updateUi">UI externally provided updata content.</param>
        /// <returns>True if command handled; otherwise, false.</returns>
        private bool InsertNewChannelUi(ICommand command, ICommandUIUpdate updateUi)
        {
            // Insert-channel is enabled only when a selected row is a channel row whose channel
            // list reports CanAddRow. Without such a row it is disabled.
            var selectedRow = EventTable.GetSelectedRows().FirstOrDefault(r => r.IsChannelRow());
            updateUi.Enabled = selectedRow?.GetAncestorOfType<ChannelListParameterRow>()?.CanAddRow ?? false;
            return true;
        }

        /// <summary>Deletes selected channel and event rows.</summary>
        /// <param name="command">A command.</param>
        /// <returns>The result of the command execution.</returns>
        private CommandResult Delete(ICommand command)
        {
            // Both selections are copied with ToArray before anything is removed, because removing
            // rows changes the selection being read. Channels are removed through their parent
            // list row, and events are removed through the table.
            var selectedChannels = EventTable.GetSelectedChannelRows().ToArray();
            foreach (var channel in selectedChannels)
            {
                var parent = channel.GetAncestorOfType<ChannelListParameterRow>();
                parent.RemoveRow(channel);
            }

            var selectedEvents = EventTable.GetSelectedEventRows().ToArray();
            foreach (var ev in selectedEvents)
            {
                EventTable.RemoveRow(ev);
            }

            // The selection is cleared after removal so that no removed rows remain selected.
            EventTable.ClearSelection();
            return new CommandResult(CommandReturnCodes.Handled);
        }

        /// <summary>Updates the UI of the delete command.</summary>
        /// <param name="command">A command.</param>
        /// <param name="updateUi">UI externally provided updata content.</param>
        /// <returns>True if command handled; otherwise, false.</returns>
        private bool DeleteUi(ICommand command, ICommandUIUpdate updateUi)
        {
            updateUi.Enabled = EventTable.GetSelectedRows().Any();
            return true;
        }

        /// <summary>Creates the undo description for delete commands.</summary>
        /// <param name="command">A command.</param>
        /// <returns>The undo description.</returns>
        private MultiLanguageString CreateDeleteUndoDescription(ICommand command)
        {
            // There is no undo text when nothing is selected. Channels alone give the channel
            // number of a single channel or a count. Events alone give the event type of a single
            // event or a count. A mix gives the total, so 2 events and 3 channels give 5.
            var selectedEvents = EventTable.GetSelectedEventRows().ToArray();
            var selectedChannels = EventTable.GetSelectedChannelRows().ToArray();
            if (selectedEvents.Length + selectedChannels.Length == 0)
            {
                return null;
            }

            if (selectedEvents.Length == 0)
            {
                if (selectedChannels.Length == 1)
                {
                    return new MultiLanguageString(Resources.DeleteChannelDescription,
                        selectedChannels.First().ChannelNumberText);
                }

                return new MultiLanguageString(Resources.DeleteChannelDescriptionPlural, selectedChannels.Length);
            }

            if (selectedChannels.Length == 0)
            {
                if (selectedEvents.Length == 1)
                {
                    return new MultiLanguageString(Resources.DeleteEventDescription,
                        selectedEvents.First().EventTypeText);
                }

                return new MultiLanguageString(Resources.DeleteEventDescriptionPlural, selectedEvents.Length);
            }

            return new MultiLanguageString(Resources.DeleteEventsAndChannelsDescription,
                selectedEvents.Length + selectedChannels.Length);
        }

        /// <summary>Copies the selected rows to the clipboard.</summary>
        /// <param name="command">A command.</param>
        /// <returns>The result of the command execution.</returns>
        private CommandResult Copy(ICommand command)
        {
            return Clipboard.Copy(command);
        }

        /// <summary>Updates the UI of the copy command.</summary>
        /// <param name="command">A command.</param>
        /// <param name="updateUi">UI externally provided updata content.</param>
        /// <returns>True if command handled; otherwise, false.</returns>
        private bool CopyUi(ICommand command, ICommandUIUpdate updateUi)
        {
            updateUi.Enabled = Clipboard.CanCopy(command);
            return true;
        }

        /// <summary>Pastes the last clipped event or channel.</summary>
        /// <param name="command">A command.</param>
        /// <returns>The result of the command execution.</returns>
        private CommandResult Paste(ICommand command)
        {
            // A failed paste reports ErrorHandlingIgnored instead of Handled.
            return new CommandResult(Clipboard.Paste(command)
                ? CommandReturnCodes.Handled
                : CommandReturnCodes.ErrorHandlingIgnored);
        }

        /// <summary>Updates the UI of the paste command.</summary>
        /// <param name="command">A command.</param>
        /// <param name="updateUi">UI externally provided updata content.</param>
        /// <returns>True if command handled; otherwise, false.</returns>
        private bool PasteUi(ICommand command, ICommandUIUpdate updateUi)
        {
            updateUi.Enabled = Clipboard.CanPaste();
            return true;
        }

        /// <summary>Creates the undo description for paste commands.</summary>
        /// <param name="command">A command.</param>
        /// <returns>The undo description.</returns>
        private MultiLanguageString CreatePasteUndoDescription(ICommand command)
        {
            return PasteEventText;
        }

        #region ICommandTarget Members

        /// <inheritdoc/>
        public bool IsResponsible(ICommand command)
        {
            var _ = command.CommandID;
            return Handler.IsResponsible(command);
        }

        /// <inheritdoc/>
        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
        {
            var _ = command.CommandID;
            return Handler.UpdateCommandUI(command, updateUi);
        }

        /// <inheritdoc/>
        public CommandResult Execute(ICommand command)
        {
            return Handler.Execute(command);
        }

        /// <inheritdoc/>
        public TargetUndoBehavior GetUndoBehavior(ICommand command)
        {
            return Handler.GetUndoBehavior(command);
        }

        /// <inheritdoc/>
        public string CreateMacro(ICommand command)
        {
            return Handler.CreateMacro(command);
        }

        /// <inheritdoc/>
        public void GetDescription(ICommand command, out MultiLanguageString simpleDescription,
            out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            Handler.GetDescription(command, out simpleDescription, out detailedDescription, out tooltipText);
        }

        #endregion
    }
}
