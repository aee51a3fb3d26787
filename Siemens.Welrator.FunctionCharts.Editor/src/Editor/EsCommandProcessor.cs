/*
 * Wraps a command processor service, loaded by name through the working context's DLC manager, so
 * that editor code can build, query and run commands. CreateCommand makes a command tied to the
 * working context, with object and argument collections sized in advance, and AddCommandObject and
 * AddArgument fill them. UpdateUI and CanSendCommand ask the service for a command's UI state
 * through a private holder object. SendCommand executes the command and shows a wait cursor on the
 * editor when one was given. StartMultiCommand and EndMultiCommand group several commands under
 * one display label.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic;
using System;
using System.Collections;
using System.Drawing;

using System.Windows.Forms;

namespace Siemens.Welrator.FunctionCharts.Editor
{
    internal class EsCommandProcessor : IEsCommandProcessor
    {
        /// <summary>
        /// Property bag that the service writes into during UpdateUI; each value keeps its default
        /// (false or null) unless the service sets it.
        /// </summary>
        private class CommandUIUpdate : ICommandUIUpdate
        {
            private bool m_Checked;
            private bool m_Enabled;
            private Icon m_Icon;
            private bool m_RadioChecked;
            private MultiLanguageString m_Text;
            private bool m_Visible;

            bool ICommandUIUpdate.Checked
            {
                get
                {
                    return m_Checked;
                }
                set
                {
                    m_Checked = value;
                }
            }

            bool ICommandUIUpdate.Enabled
            {
                get
                {
                    return m_Enabled;
                }
                set
                {
                    m_Enabled = value;
                }
            }

            Icon ICommandUIUpdate.Icon
            {
                get
                {
                    return m_Icon;
                }
                set
                {
                    m_Icon = value;
                }
            }

            bool ICommandUIUpdate.RadioChecked
            {
                get
                {
                    return m_RadioChecked;
                }
                set
                {
                    m_RadioChecked = value;
                }
            }

            MultiLanguageString ICommandUIUpdate.Text
            {
                get
                {
                    return m_Text;
                }
                set
                {
                    m_Text = value;
                }
            }

            bool ICommandUIUpdate.Visible
            {
                get
                {
                    return m_Visible;
                }
                set
                {
                    m_Visible = value;
                }
            }
        }

        /// <summary>
        /// Null when the single-argument constructor was used; SendCommand and the editor-based
        /// StartMultiCommand overload check for that.
        /// </summary>
        private EsEditor m_Editor;
        private ICommandProcessor m_CommandProcessor;
        private IWorkingContext m_WorkingContext;

        public EsEditor Editor
        {
            get { return m_Editor; }
        }


        public EsCommandProcessor(IWorkingContext workingContext,EsEditor editor):
            this(workingContext)
        {
            m_Editor = editor;
        }

        public EsCommandProcessor(IWorkingContext workingContext)
        {
            m_WorkingContext = workingContext;
            // The service is looked up by its name string and cast with as, so an object of
            // another type leaves this field null.
            m_CommandProcessor = m_WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor") as ICommandProcessor;
        }
        public ICommand CreateCommand(string commandId, int commandObjCount = 0, int argumentCount = 0)
        {
            ICommand command = m_CommandProcessor.CreateCommand(commandId);
            command.WorkingContext = m_WorkingContext;

            // The counts are passed as initial capacities, and ArrayList rejects a negative
            // capacity, so a value such as -3 is clamped to 0 and the collection starts empty.
            if (commandObjCount < 0)
                commandObjCount = 0;

            command.CommandObjects = new ArrayList(commandObjCount);

            if (argumentCount < 0)
                argumentCount = 0;

            command.Arguments = new NameObjectCollection(argumentCount);

            return command;
        }

        public void AddCommandObject(ICommand command, object obj)
        {
            // Creates the list on demand for commands whose collections were not set by
            // CreateCommand.
            if (command.CommandObjects == null)
            {
                command.CommandObjects = new ArrayList();
            }
            command.CommandObjects.Add(obj);
        }

        /// <summary>
        /// Arguments are stored by key in the NameObjectCollection; the collection is created on
        /// first use, as for command objects.
        /// </summary>
        public void AddArgument(ICommand command, string argKey, object argValue)
        {
            if (command.Arguments == null)
            {
                command.Arguments = new NameObjectCollection();
            }
            command.Arguments.Add(argKey, argValue);
        }

        public ICommandUIUpdate UpdateUI(ICommand command)
        {
            ICommandUIUpdate uiUpdate = new CommandUIUpdate();
            ICommand returnCommand = m_CommandProcessor.UpdateUI(uiUpdate, command);
            // Any return code other than Succeeded discards the filled holder and returns null, so
            // callers such as CanSendCommand must check for null.
            if (returnCommand.CommandResult.ReturnCode != CommandReturnCodes.Succeeded)
            {
                uiUpdate = null;
            }
            return uiUpdate;
        }

        /// <summary>
        /// Lets the caller supply its own holder and returns the service's result command
        /// unchanged, with no check of the return code.
        /// </summary>
        public ICommand UpdateUI(ICommandUIUpdate uiUpdate, ICommand command)
        {
            return m_CommandProcessor.UpdateUI(uiUpdate, command);
        }

        public ICommand SendCommand(ICommand command)
        {
            ICommand returnCommand;
            if (m_Editor != null)
            {

                // The current cursor is saved so that it can be put back after the wait cursor
                // shown during execution.
                Cursor cursor = m_Editor.Cursor;
                m_Editor.Cursor = Cursors.WaitCursor;
                returnCommand = m_CommandProcessor.Execute(command);
                m_Editor.Cursor = cursor;
            }
            else
            {
                returnCommand = m_CommandProcessor.Execute(command);
            }
            return returnCommand;
        }

        public bool CanSendCommand(ICommand command)
        {

            // A failed UI query counts as not sendable; otherwise the Enabled flag set by the
            // service decides.
            ICommandUIUpdate uiUpdate = UpdateUI(command);
            if (uiUpdate == null)
            {
                return false;
            }
            return uiUpdate.Enabled;
        }

        public ICommand StartMultiCommand(string commandId, params object[] parameters)
        {
            if (m_Editor == null)
            {
                return null;
            }

            // The editor's runtime type serves as the resource type for the display label, which
            // is why null is returned when there is no editor.
            Type resourceType = m_Editor.GetType();
            return StartMultiCommand(commandId, resourceType, parameters);
        }

        public ICommand StartMultiCommand(string commandId, Type resourceType, params object[] parameters)
        {

            // The label is the text after the first dot, used as a resource key:
            // "FunctionCharts.OptimizeChart" gives "OptimizeChart", "A.B.C" gives "B.C", and an id
            // with no dot is used whole.
            int nDelimiterIndex = commandId.IndexOf('.');
            String label;
            if (nDelimiterIndex >= 0)
            {
                label = commandId.Substring(nDelimiterIndex + 1);
            }
            else
            {
                label = commandId;
            }

            ICommand cmd = CreateCommand(commandId, 0, 0);
            MultiLanguageString displayText = new MultiLanguageString(label, resourceType, parameters);
            m_CommandProcessor.StartMultiCommand(cmd, displayText);
            return cmd;
        }

        public void EndMultiCommand(ICommand command, bool abort)
        {
            // An abort goes to AbortMultiCommand; otherwise EndMultiCommand closes the group
            // started by StartMultiCommand.
            if (abort)
            {
                m_CommandProcessor.AbortMultiCommand(command);
            }
            else
            {
                m_CommandProcessor.EndMultiCommand(command);
            }
        }

    }
}
