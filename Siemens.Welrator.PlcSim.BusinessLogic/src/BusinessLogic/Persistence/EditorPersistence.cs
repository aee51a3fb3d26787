/*
 * Restores the editors that were open when the project was last saved. The factory sets the data
 * directory through SetPath. OpenEditors then reads the "open" and "focus" files that EditorSave
 * wrote, one GUID per line, resolves each GUID to project objects through the core context and
 * runs the "Application.EditObject" command on each object. Save and save-as requests are answered
 * through GetService, by the EditorSave passed in and by a SaveAs built around this instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ProjectManager.Persistence;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.BusinessLogic.Persistence
{
    internal class EditorPersistence : ISimPersistence
    {
        private readonly ApplicationWorkingContext AppContext;
        private readonly EditorPersistenceConstants Constants;
        private readonly PersistenceDlcs Dlc;
        private readonly EditorSave Save;
        private readonly SaveAs SaveAs;

        public EditorPersistence(EditorSave save, EditorPersistenceConstants constants, PersistenceDlcs dlc,
            ApplicationWorkingContext appContext)
        {
            this.RegisterSingleton();
            Save=save;
            Constants=constants;
            Dlc=dlc;
            AppContext=appContext;
            // SaveAs gets this instance so that a committed save-as can repoint
            // RelativeDirectoryPath before EditorSave writes the files.
            SaveAs=new SaveAs(this, constants, save);
        }

        private ICommandProcessor ApplicationCommandProcessor => AppContext.Context.GetDlc<ICommandProcessor>();
        private ICoreContext CoreContext => Dlc.CoreContext;

        public object GetService(Type serviceType)
        {
            if (serviceType==typeof(ITiaPersistenceSaveSupport))
            {
                return Save;
            }

            if (serviceType==typeof(ITiaPersistenceSaveAsSupport))
            {
                return SaveAs;
            }

            return null;
        }

        public void Close()
        {
        }

        /// <summary>
        /// SetPath fills this with the full directory from
        /// EditorPersistenceConstants.GetFullDirectoryPath. While it is still null, Path.Combine
        /// throws and ReadObjectsFromFile returns an empty list.
        /// </summary>
        public string RelativeDirectoryPath { get; private set; }

        public void SetPath(string path)
        {
            RelativeDirectoryPath=path;
        }

        public void OpenEditors()
        {
            var editors = ReadObjectsFromFile(Constants.OpenEditorsFileName);
            OpenEditors(editors);
            // The focused object is opened again after all the others, so its EditObject command
            // is the last one executed. An empty or missing focus file yields null and is skipped.
            var focused = ReadObjectsFromFile(Constants.FocusedEditorFileName).FirstOrDefault();
            if (focused!=null)
            {
                OpenEditors(new[] { focused });
            }
        }

        private void OpenEditors(IEnumerable<ICoreObject> objects)
        {
            ICommandProcessor commandProcessor = ApplicationCommandProcessor;
            foreach (var obj in objects)
            {
                var cmd = commandProcessor.CreateCommand("Application.EditObject", new[] { obj });
                commandProcessor.Execute(cmd);
            }
        }

        private List<ICoreObject> ReadObjectsFromFile(string fileName)
        {
            try
            {
                // The using below disposes the line reader from File.ReadLines once ToArray has
                // consumed the lines.
                var lines = File.ReadLines(Path.Combine(RelativeDirectoryPath, fileName));
                using (lines as IDisposable)
                {
                    // At most MaxEditorCount lines are parsed. A missing file, or a line that is
                    // not a GUID, throws before the lookup and leaves the whole result empty
                    // rather than partial. The per-GUID lookup results are flattened into one
                    // list.
                    return CoreContext
                          .LookupInstancesByGuid(lines
                                                     .Take(Constants.MaxEditorCount)
                                                     .Select(l => new Guid(l))
                                                     .ToArray())
                          .SelectMany(o => o)
                          .ToList();
                }
            }
            catch (Exception)
            {
                return new List<ICoreObject>();
            }
        }
    }
}
