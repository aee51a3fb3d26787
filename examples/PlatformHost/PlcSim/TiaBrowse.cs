// The user at the add-in's tag-table browse dialog (024 TiaBrowseDialog, "SimTable.TiaBrowse.TiaBrowseDialog.Show"):
// its view (031 TiaBrowser and its view models) is WPF, which doesn't run under Mono. This does what the dialog's
// command does around it, with the add-in's own classes: 019 started as the dialog starts it (TagReaderProc), the
// user's picks in the tree and the table list, then OK: each picked table's content read from 019 becomes a new SIM
// table (SimTableFactory).
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.PlcSim.Application.SimTable.TiaBrowse;
using Model = PlcSim.Pribevex.Model;

namespace PlatformHost.PlcSim
{
    public class TiaBrowse : IDlc, ICommandTarget
    {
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

        /// <summary>
        /// "PlatformHost.PlcSim.TiaBrowse folder=&lt;path&gt; tables=&lt;name&gt;,...": the folder of the dialog's tree by its
        /// path of names (project/device/...), the tables of its list (the folder's and those below it; a project's list is
        /// empty) by name, in that order. Prints the tree the dialog shows; a pick not in it fails the command.
        /// </summary>
        public CommandResult Execute(ICommand command)
        {
            using (var reader = new TagReaderProc())
            {
                Model.TiaTagTableInfo info = reader.Begin();
                if (info == null)
                {
                    return new CommandResult(CommandReturnCodes.NoAction);
                }
                foreach (Model.Folder project in info.Projects)
                {
                    Print(project, "  ");
                }
                IEnumerable<Model.Folder> folders = info.Projects;
                Model.Folder folder = null;
                foreach (string name in ((string)command.Arguments["folder"]).Split('/'))
                {
                    folder = folders.FirstOrDefault(f => f.Name == name) ?? throw new ArgumentException("No folder " + name + " in the dialog's tree");
                    folders = folder.Folders;
                }
                List<Model.Table> list = folder.Kind == Model.FolderType.Project ? new List<Model.Table>() : Tables(folder).ToList();
                var importer = Siemens.Welrator.PlcSim.Common.Ioc.Resolve<SimTableFactory>();
                foreach (string name in ((string)command.Arguments["tables"]).Split(','))
                {
                    Model.Table table = list.FirstOrDefault(t => t.Name == name) ?? throw new ArgumentException("No table " + name + " in the folder's list");
                    importer.Create(table.Name, reader.GetContent(table));
                }
                return new CommandResult(CommandReturnCodes.Ok);
            }
        }

        private static IEnumerable<Model.Table> Tables(Model.Folder folder) => folder.Tables.Concat(folder.Folders.SelectMany(Tables));

        private static void Print(Model.Folder folder, string indent)
        {
            Console.WriteLine("browse: " + indent + folder.Name + " (" + folder.Kind + ")" + string.Concat(folder.Tables.Select(t => ", " + t.Name + " (" + t.Kind + ")")));
            foreach (Model.Folder child in folder.Folders)
            {
                Print(child, indent + "  ");
            }
        }

        public bool IsResponsible(ICommand command) => command.CommandID == "PlatformHost.PlcSim.TiaBrowse";
        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi) => true;
        public TargetUndoBehavior GetUndoBehavior(ICommand command) => TargetUndoBehavior.DoUndo;
        public string CreateMacro(ICommand command) => null;

        public void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            simpleDescription = detailedDescription = tooltipText = null;
        }
    }
}
