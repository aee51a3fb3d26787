/*
 * Registers project-level commands with a command aggregator when it is attached to a working
 * context, then answers every command-target call by handing it to that aggregator. The create
 * commands build a sequence, sim table or event table and open it in its editor. The Excel and
 * trace imports create a new sequence, load its rows, fill it and then open it. Opening and
 * closing a project are forwarded to the matching application command. Creating a project first
 * copies the language and mnemonic arguments into the settings, then runs the application command
 * and, when that returns a project, adds default tables. Attach must run before any command is
 * executed or any UI handler is used, since it sets the working context, command processor,
 * project manager and settings.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainModel;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ProjectManager;
using Siemens.Automation.UI.Controls;
using Siemens.Automation.UserProjectManagement.BL.PrimaryProject;
using Siemens.Welrator.PlcSim.BL.BusinessLogic.Settings;
using Siemens.Welrator.PlcSim.BL.Common.Helpers;
using Siemens.Welrator.PlcSim.BusinessLogic;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.Common.Annotations;
using Siemens.Welrator.PlcSim.Common.ImportExport;
using Siemens.Welrator.PlcSim.Common.Util;
using Siemens.Welrator.PlcSim.Sequence.BusinessLogic.ExcelImportExport;
using Siemens.Welrator.PlcSim.SimTable;
using Siemens.Welrator.PlcSim.SimTable.ImportExport;
using Unity;
using PlcSim.UI.SimTable;

namespace Siemens.Welrator.PlcSim.Application.CommandHandlers
{
    /// <summary>
    /// Acts as a DLC, a service provider and a command target at once; the command targets it
    /// answers for are only those registered in Attach.
    /// </summary>
    [UsedImplicitly]
    public class ProjectHandler : IDlc, IServiceProvider, ICommandTarget
    {

        public const string DlcId = "Siemens.Welrator.PlcSim.Application.CommandHandlers.ProjectHandler";

        /// <summary>
        /// Set in Attach and read by PrimaryProject, so CorePersistence throws if it is evaluated
        /// before Attach.
        /// </summary>
        private IPrimaryProjectManager              ProjectManager;
        /// <summary>
        /// Resolved in Attach; SetNewProjectArguments writes the GUI language and mnemonic into it.
        /// </summary>
        private ApplicationSettings                 Settings;
        private readonly CommandHelper              CommandHelper;
        /// <summary>
        /// Resolved in the constructor; used by the Excel and trace imports and for the default
        /// tables of a new project.
        /// </summary>
        private TableCreator                        TableCreator;
        /// <summary>
        /// Gives access to the project context's command processor, which runs the default-table
        /// creation in AddDefaultTablesToNewProject.
        /// </summary>
        private CurrentProject                      CurrentProject;
        /// <summary>
        /// Holds every CommandTarget added in Attach; each ICommandTarget member of this class
        /// delegates to it.
        /// </summary>
        protected readonly CommandTargetAggregator  Commands = new CommandTargetAggregator();

        /// <summary>
        /// Local copy of command processor
        /// </summary>
        private ICommandProcessor CmdProc;

        /// <summary>
        /// Resolved in Attach and used only by the three plain create commands; Edit,
        /// ReadTraceObjects and the trace import fetch their command processor from WorkingContext
        /// on each call, while OnNewProject and ForwardCommandToApplication use the CmdProc stored
        /// in Attach.
        /// </summary>
        private TableCreator Tables;
        public ProjectHandler()
        {
            // These three come from the container at construction, so they are available before
            // Attach.
            CommandHelper = Ioc.Resolve<CommandHelper>();
            TableCreator = Ioc.Resolve<TableCreator>();
            CurrentProject = Ioc.Resolve<CurrentProject>();
        }

        public PreDetachResults CanUnload { get; }

        public string ClassName => GetType().FullName;

        /// <summary>
        /// Set only by Attach; Edit, ReadTraceObjects and ImportTraceIntoNewSequence read it on
        /// every call.
        /// </summary>
        public IWorkingContext WorkingContext { get; private set; }

        /// <summary>
        /// Stores the context, looks up the command processor and project manager, and registers
        /// the command targets; it always returns true.
        /// </summary>
        public bool Attach(IWorkingContext workingContext)
        {

            WorkingContext = workingContext;
            CmdProc = WorkingContext.GetDlc<ICommandProcessor>();
            ProjectManager = WorkingContext.DlcResolver.Get<IPrimaryProjectManager>();
            Settings = Ioc.Resolve<ApplicationSettings>();
            Tables = Ioc.Resolve<TableCreator>();

            // Each CommandTarget pairs a command ID with its execute handler, a UI-update handler
            // (null where there is none), an undo behavior of Ok and, for the first six, a
            // description that is loaded only when asked for.
            Commands.Add(new CommandTarget("ProjectHandler.SimTable.ImportExcel", CreateNewSimTableFromExcelFile, null, c => TargetUndoBehavior.Ok, c => MultiLanguage.Load(() => Resources.ID_ProjectHandler_SequenceImportTrace_SimpleDescription)));
            Commands.Add(new CommandTarget("ProjectHandler.Sequence.ImportExcel", OnSequenceImportExcel, null, c => TargetUndoBehavior.Ok, c => MultiLanguage.Load(() => Resources.ID_ProjectHandler_SequenceImportTrace_SimpleDescription)));
            Commands.Add(new CommandTarget("ProjectHandler.ImportTrace", ImportTraceIntoNewSequence, OnImportTraceCommandUI, c => TargetUndoBehavior.Ok, c => MultiLanguage.Load(() => Resources.ID_ProjectHandler_SequenceImportTrace_SimpleDescription)));
            Commands.Add(new CommandTarget("ProjectHandler.CreateSequence", OnCreateSequence, OnCreateSequenceCommandUI, c => TargetUndoBehavior.Ok, c => MultiLanguage.Load(() => Resources.ID_ProjectHandler_CreateSequence_SimpleDescription)));
            Commands.Add(new CommandTarget("ProjectHandler.CreateSimTable", OnCreateSimTable, OnCreateSimTableCommandUI, c => TargetUndoBehavior.Ok, c => MultiLanguage.Load(() => Resources.ID_ProjectHandler_CreateSimTable_SimpleDescription)));
            Commands.Add(new CommandTarget("ProjectHandler.CreateEventTable", OnCreateEventTable, OnCreateEventTableCommandUI, c => TargetUndoBehavior.Ok, c => MultiLanguage.Load(() => Resources.ID_ProjectHandler_CreateEventTable_SimpleDescription)));
            Commands.Add(new CommandTarget("ProjectHandler.OpenProject", OnOpenProject, null, c => TargetUndoBehavior.Ok));
            Commands.Add(new CommandTarget("ProjectHandler.CloseProject", OnCloseProject, CloseIsEnabled, c => TargetUndoBehavior.Ok));
            Commands.Add(new CommandTarget("ProjectHandler.ShowScreenKeyboard", OnShowScreenKeyboard, null, c => TargetUndoBehavior.Ok));
            Commands.Add(new CommandTarget("ProjectHandler.NewProject", OnNewProject, null, c => TargetUndoBehavior.Ok));
            // These four IDs get the no-op handler and a UI handler that disables them; the last
            // two are also hidden.
            Commands.Add(new CommandTarget("Application.ShowProperties", DoNothing, Disable, c => TargetUndoBehavior.Ok));
            Commands.Add(new CommandTarget("Application.ShowPropertiesDialog", DoNothing, Disable, c => TargetUndoBehavior.Ok));
            Commands.Add(new CommandTarget("FolderService.CreateFolder", DoNothing, DisableAndHide, c => TargetUndoBehavior.Ok));
            Commands.Add(new CommandTarget("ProjectNavigator.ChangeFolderView", DoNothing, DisableAndHide, c => TargetUndoBehavior.Ok));
            return true;
        }

        /// <summary>
        /// Only turns Enabled off; visibility is left unchanged, unlike DisableAndHide.
        /// </summary>
        private bool Disable(ICommand command, ICommandUIUpdate updateui)
        {
            updateui.Enabled = false;
            return true;
        }

        /// <summary>
        /// Sets Enabled to true when a core persistence exists and otherwise leaves Enabled as it
        /// was passed in.
        /// </summary>
        private bool CloseIsEnabled(ICommand command, ICommandUIUpdate updateui)
        {
            if (CorePersistence != null)
            {
                updateui.Enabled = true;
            }

            return true;
        }


        /// <summary>
        /// Starts the on-screen keyboard from the system folder. In a 32-bit process on 64-bit
        /// Windows, file access to System32 is redirected, so the launch runs inside the scope
        /// returned by OsUtil, which ends right after Process.Start.
        /// </summary>
        private static CommandResult OnShowScreenKeyboard(ICommand command)
        {
            // Create the process.
            var system32       = Environment.GetFolderPath(Environment.SpecialFolder.System);
            var processPath    = $@"{system32}\osk.exe";

            using (OsUtil.Disable64BitFileSystemRedirection())
            {
                Process.Start(processPath);
            }

            return new CommandResult(CommandReturnCodes.CommandExecuted);
        }

    

        /// <summary>
        /// Enabled exactly while the primary project exposes a core persistence service; the sim
        /// table and event table handlers below follow the same rule.
        /// </summary>
        private bool OnCreateSequenceCommandUI(ICommand command, ICommandUIUpdate updateUI)
        {
            updateUI.Enabled = CorePersistence != null;
            return true;
        }


  
        private bool OnCreateSimTableCommandUI(ICommand command, ICommandUIUpdate updateUI)
        {
            updateUI.Enabled = CorePersistence != null;
            return true;
        }

        private bool OnCreateEventTableCommandUI(ICommand command, ICommandUIUpdate updateUI)
        {
            updateUI.Enabled = CorePersistence != null;
            return true;
        }


        /// <summary>
        /// Reports the command as executed without doing anything, for the IDs registered with it
        /// in Attach.
        /// </summary>
        private static CommandResult DoNothing(ICommand command)
        {
            return new CommandResult(CommandReturnCodes.CommandExecuted);
        }



        /// <summary>
        /// The result is the one Edit returns, whose ReturnValue carries the new sequence.
        /// </summary>
        private CommandResult OnCreateSequence(ICommand command)
        {
            return Edit(Tables.CreateSequence());
        }


        private CommandResult OnCreateSimTable(ICommand command)
        {
            return Edit(Tables.CreateSimTable());
        }

        private CommandResult OnCreateEventTable(ICommand command)
        {
            return Edit(Tables.CreateEventTable());
        }


        /// <summary>
        /// Runs Application.EditObject with the object as its only command object, then overwrites
        /// the result's ReturnValue with that object so that callers of the create commands receive
        /// what was created.
        /// </summary>
        private CommandResult Edit(ICoreObject obj)
        {
            var cmdProc = WorkingContext.GetDlc<ICommandProcessor>();
            var command = cmdProc.CreateCommand("Application.EditObject", new ICoreObject[] { obj });
            var result = cmdProc.Execute(command).CommandResult;
            result.ReturnValue = obj;
            return result;
        }

        /// <summary>
        /// Returns false for a null command, a null or empty object list, or a null first element;
        /// only element 0 is checked, so a list [null, x] gives false.
        /// </summary>
        private static bool HasCommandObject(ICommand command)
        {
            if ((command == null) || (command.CommandObjects == null))
            {
                return false;
            }

            if (command.CommandObjects.Count < 1)
            {
                return false;
            }

            if (command.CommandObjects[0] == null)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Creates the table before the import reads into it. Any import code other than
        /// ImportExcelSucceed gives ParameterLoadFailed; Edit's result is discarded and success is
        /// reported.
        /// </summary>
        private CommandResult CreateNewSimTableFromExcelFile(ICommand command)
        {
            var simTable = TableCreator.CreateSimTable();

            if (simTable == null)
            {
                return new CommandResult(CommandReturnCodes.ParameterLoadFailed);
            }

            var result = Ioc.Resolve<SimTableExcelImport>().Read(simTable);
            if (result.ResultCode != SimMessageCodes.ImportExcelSucceed)
            {
                return new CommandResult(CommandReturnCodes.ParameterLoadFailed);
            }

            Edit(simTable);
            return new CommandResult(CommandReturnCodes.CommandExecuted);
        }

        /// <summary>
        /// Checks run in this order: file dialog, command object, then sequence creation. A
        /// cancelled dialog returns ParameterLoadFailed, just like the other failures, and no
        /// sequence is created in that case.
        /// </summary>
        private CommandResult OnSequenceImportExcel(ICommand command)
        {
            var commandResult = new CommandResult(CommandReturnCodes.ParameterLoadFailed);

            if (!Ioc.Resolve<ExcelFileDialog>().ShowOpenFileDialog(out var fileName))
            {
                return commandResult;
            }

            if (!HasCommandObject(command))
            {
                return commandResult;
            }

            var sequence = TableCreator.CreateSequence();

            if (sequence == null)
            {
                return commandResult;
            }

            // The import works on the sequence's loaded rows (its start and end row), which only its editor's grid or
            // playback loads otherwise; the editor opens after the import.
            PlcSim.Application.SequenceTable.DomainGrid.SequenceRows.GetBl(sequence).ExecuteQuery();

            // A false return from ImportExcel ends the command with ParameterLoadFailed, and the
            // editor is not opened.
            if (!Ioc.Resolve<SequenceImportExcel>().ImportExcel(fileName, sequence))
            {
                return commandResult;
            }

            Edit(sequence);


            return new CommandResult(CommandReturnCodes.CommandExecuted);
        }

        /// <summary>
        /// Runs PlcSim.Sequence.ReadTraceObjects with the file name and extension and returns the
        /// ReturnValue stored on the sub-command; a null return tells the caller that there is
        /// nothing to import.
        /// </summary>
        private object ReadTraceObjects(string fileName, string fileExt)
        {
            var cmdProc = WorkingContext.GetDlc<ICommandProcessor>();
            var subCommand = cmdProc.CreateCommand("PlcSim.Sequence.ReadTraceObjects");
            subCommand.Arguments = new NameObjectCollection {
                {"FileName", fileName},
                {"FileExt",  fileExt}
            };
            var result = cmdProc.Execute(subCommand);
            return subCommand.CommandResult.ReturnValue;
        }

        /// <summary>
        /// Every path returns CommandExecuted, including a cancelled dialog, a null trace read or a
        /// failed sequence creation. The trace is read before the sequence is created, so an empty
        /// read leaves no new sequence behind.
        /// </summary>
        private CommandResult ImportTraceIntoNewSequence(ICommand command)
        {
            var commandResult = new CommandResult(CommandReturnCodes.CommandExecuted);

            if (!FileDialogHelper.ShowTraceImportFileDialog(Resources.ID_Import_From_Trace, out var fileName, out var fileExt))
            {
                return commandResult;
            }

            var traceObjects = ReadTraceObjects(fileName, fileExt);
            // No signal data within trace recording duration window
            if (traceObjects == null)
            {
                return commandResult;
            }

            if (!HasCommandObject(command))
            {
                return commandResult;
            }

            var sequence = TableCreator.CreateSequence();

            if (sequence == null)
            {
                return commandResult;
            }

            // The import sets its end row's time on the sequence's loaded rows (start and end row), as the workbook import
            // above does its rows; the editor opens after the import.
            PlcSim.Application.SequenceTable.DomainGrid.SequenceRows.GetBl(sequence).ExecuteQuery();

            // The ImportTrace sub-command receives the new sequence, the file name and extension,
            // and the trace objects already read; its result is not checked before the editor
            // opens.
            var cmdProc = WorkingContext.GetDlc<ICommandProcessor>();
            var subCommand = cmdProc.CreateCommand("PlcSim.Sequence.ImportTrace");
            subCommand.Arguments = new NameObjectCollection {
                {"Sequence", sequence},
                {"FileName", fileName},
                {"FileExt",  fileExt},
                {"TraceObjects",  traceObjects}
            };

            var result = cmdProc.Execute(subCommand);

            // Open new sequence in grid
            Edit(sequence);
            return commandResult;
        }

        
        /// <summary>
        /// Enabled only when there is exactly one command object whose runtime type name is
        /// SequenceImplementation or FolderDataImplementation, and a core persistence exists. For
        /// example, two selected sequences give Count 2, so the command is disabled. The match uses
        /// the type's Name only, not its namespace.
        /// </summary>
        private bool OnImportTraceCommandUI(ICommand command, ICommandUIUpdate updateUI)
        {
            if (!HasCommandObject(command))
            {
                updateUI.Enabled = false;
                return true;
            }

            var enableCommand = false;
            // Only enable command at sequence or folder level
            if ((command is {CommandObjects: {Count: 1}} &&
                 command.CommandObjects[0] is ICoreObject coreObject &&
                 coreObject.GetType() is {Name: "SequenceImplementation" or "FolderDataImplementation"}))
            {
                enableCommand = true;
            }
            updateUI.Enabled = CorePersistence != null && enableCommand;
            return true;
        }

        /// <summary>
        /// Clears DeletePersistenceAfterProjectUpgrade on the view service, then runs
        /// Application.OpenProject and returns its result.
        /// </summary>
        private CommandResult OnOpenProject(ICommand command)
        {
            var vfs = Ioc.Container.Resolve<FullViewService>();
            vfs.DeletePersistenceAfterProjectUpgrade = false;
            return ForwardCommandToApplication(command).CommandResult;
        }

        /// <summary>
        /// Runs Application.CloseProject with the same objects and arguments and returns its
        /// result.
        /// </summary>
        private CommandResult OnCloseProject(ICommand command)
        {
            return ForwardCommandToApplication(command).CommandResult;
        }

        /// <summary>
        /// Hosts the WPF TiaBrowser in an ElementHost inside an 800 by 600 DialogWindow and shows
        /// it modally over the main window; OK and reject each set DialogResult before closing.
        /// </summary>
        private DialogResult ShowDialog(TiaBrowserViewModel viewModel)
        {
            var tiaBrowser = new TiaBrowser(viewModel);

            // wrap WPF embedded control in WinForms
            var host = new ElementHost
            {
                Dock = DockStyle.Fill,
                Child = tiaBrowser
            };

            // wrap WinForms control in dialog
            var dialog = new DialogWindow
            {
                MultiLanguageText = "Test Dialog...",
                ShowAcknowledgeArea = true,
                ShowCloseButton = true,
                StartPosition = FormStartPosition.CenterParent,
                Width = 800,
                Height = 600
            };
            // Set after Width and Height, so the dialog cannot shrink below its starting 800 by
            // 600.
            dialog.MinimumSize = dialog.Size;
            dialog.Controls.Add(host);
            dialog.OkButton.Click += (sender, args) =>
            {
                dialog.DialogResult = DialogResult.OK;
                dialog.Close();
            };
            dialog.RejectButton.Click += (sender, args) =>
            {
                dialog.DialogResult = DialogResult.Cancel;
                dialog.Close();
            };
            dialog.ShowDialog(Gui.PEMainWindow());
            return dialog.DialogResult;
        }
        /// <summary>
        /// Always returns CommandExecuted, whether or not the project was created.
        /// </summary>
        private CommandResult OnNewProject(ICommand command)
        {
            var vfs = Ioc.Container.Resolve<FullViewService>();
            vfs.DeletePersistenceAfterProjectUpgrade = false;

            // Take over the GUI language and mnemonic passed with the command
            SetNewProjectArguments(command.Arguments);
            // First command : create the project

            var createProjectCommand = CmdProc.CreateCommand("Application.NewProject", command.CommandObjects, command.Arguments);
            CmdProc.Execute(createProjectCommand);
            // A non-null ReturnValue from Application.NewProject is taken to mean that a project
            // now exists.
            if (createProjectCommand.CommandResult.ReturnValue != null)
            {
                // Second command: create default tables. Make all commands part of the new project command in Undo
                AddDefaultTablesToNewProject();
            }
            return new CommandResult(CommandReturnCodes.CommandExecuted);
        }

        private void AddDefaultTablesToNewProject()
        {
            // Uses the new project's own command processor rather than CmdProc, so the default
            // tables are created within that project's transaction.
            CurrentProject.GetDlcFromProjectContext<ICommandProcessor>().InTransaction(TableCreator.CreateDefaultTables, TargetUndoBehavior.Ok);
        }

        /// <summary>
        /// Language is taken with an as-cast, so a value that is not a string sets GuiLanguage to
        /// null. Mnemonic is applied only when it is a string naming a defined Mnemonic member.
        /// Enum.IsDefined matches names case-sensitively, so a wrongly cased or unknown name leaves
        /// the setting unchanged.
        /// </summary>
        private void SetNewProjectArguments(NameObjectCollection arguments)
        {
            var args = arguments.AllKeys;
            if (args.Contains("language"))
            {
                Settings.GuiLanguage = arguments["language"] as string;
            }

            if (args.Contains("Mnemonic"))
            {
                var mnemonic = arguments["Mnemonic"] as string;
                if (mnemonic != null && Enum.IsDefined(typeof(Mnemonic), mnemonic))
                {
                    Settings.Mnemonic = (Mnemonic) Enum.Parse(typeof(Mnemonic), mnemonic);
                }
            }

            return;
        }
        /// <summary>
        /// Replaces "ProjectHandler." with "Application." in the ID, so ProjectHandler.OpenProject
        /// becomes Application.OpenProject. It runs that command and copies its result back onto
        /// the original command.
        /// </summary>
        private ICommand ForwardCommandToApplication(ICommand command)
        {
            var appCommand = command.CommandID.Replace("ProjectHandler.", "Application.");
            var theCommand = CmdProc.CreateCommand(appCommand, command.CommandObjects, command.Arguments);
            CmdProc.Execute(theCommand);
            command.CommandResult = theCommand.CommandResult;
            return command;
        }

        // ICommandTarget
        public string CreateMacro(ICommand command)
        {
            // All ICommandTarget members pass the command to the aggregator, which works with the
            // targets registered in Attach.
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

        /// <summary>
        /// Turns Enabled and Visible off together, so the command's UI element is hidden as well as
        /// disabled.
        /// </summary>
        protected bool DisableAndHide(ICommand command, ICommandUIUpdate updateUI)
        {
            updateUI.Enabled = false;
            updateUI.Visible = false;
            return true;
        }
        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUI)
        {
            return Commands.UpdateCommandUI(command, updateUI);
        }

        /// <summary>
        /// Virtual with an empty body, so a derived class can add work after attaching.
        /// </summary>
        public virtual void PostAttach()
        {
        }

        public void PreDetach()
        {
        }

        public void Detach()
        {
        }

        /// <summary>
        /// Returns null, so no copy of this handler is made for another working context.
        /// </summary>
        public IDlc Clone(IWorkingContext workingContext)
        {
            return null;
        }

        /// <summary>
        /// Returns this instance for any type it implements, such as ICommandTarget or IDlc, and
        /// null otherwise.
        /// </summary>
        public virtual object GetService(Type serviceType)
        {
            if (!serviceType.IsInstanceOfType(this))
            {
                return null;
            }
            return this;
        }
        /// <summary>
        /// Null when there is no primary project. Otherwise the project's working context is cast
        /// to IPlatformServiceContainer and the service is looked up by name. It is evaluated on
        /// every access, so the UI handlers follow a project being opened or closed.
        /// </summary>
        private ICorePersistence CorePersistence => (ICorePersistence) ((IPlatformServiceContainer) PrimaryProject?.WorkingContext)?.GetService("Siemens.Automation.ObjectFrame.CorePersistence");
    
        /// <summary>
        /// Read live from ProjectManager, which stays null until Attach has run.
        /// </summary>
        private ITiaProject PrimaryProject => ProjectManager.PrimaryProject;
    }
}
