/*
 * Writes the object GUIDs of the open editors and of the focused editor into two files, which
 * EditorPersistence reads back on the next open. Any property change reported by ViewFrameTracker
 * marks the state modified. A committed save or the project closing clears it, and ModifiedChanged
 * fires only on an actual change. All writing happens in CommitSave; Save and RollbackSave do
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ProjectManager.Persistence;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.BusinessLogic.Persistence
{
    internal class EditorSave : ITiaPersistenceSaveSupport
    {
        private readonly EditorPersistenceConstants Constants;
        /// <summary>
        /// Lazy because EditorPersistence takes this EditorSave in its constructor. The directory
        /// path is read from it only when saving.
        /// </summary>
        private readonly Lazy<EditorPersistence> Persistence;
        private readonly CurrentProject Project;
        private readonly ViewFrameTracker ViewFrame;

        public EditorSave(ViewFrameTracker viewFrame, Lazy<EditorPersistence> persistence,
            EditorPersistenceConstants constants, CurrentProject project)
        {
            ViewFrame=viewFrame;
            Persistence=persistence;
            Constants=constants;
            Project=project;
            ViewFrame.PropertyChanged+=SetDirtyFlag;
            Project.Closed+=OnProjectClosed;
        }

        public string Save()
        {
            return null;
        }

        public void RollbackSave()
        {
        }

        public void CommitSave()
        {
            SaveObjects(Constants.OpenEditorsFileName, GetOpenObjects());
            SaveObjects(Constants.FocusedEditorFileName, GetFocusedObject());
            IsModified=false;
        }

        private bool isModified;

        public bool IsModified
        {
            get { return isModified; }
            private set
            {
                if (isModified!=value)
                {
                    isModified=value;
                    ModifiedChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler ModifiedChanged;

        private IEnumerable<ICoreObject> GetFocusedObject()
        {
            var obj = ViewFrame.FocusedFrame?.Obj;
            if (obj!=null)
            {
                yield return obj;
            }
        }

        /// <summary>
        /// Keeps the most recently opened frames in their original order. With 60 open frames and a
        /// cap of 50, reversing, taking 50 and reversing back yields frames 11 to 60.
        /// </summary>
        private IEnumerable<ICoreObject> GetOpenObjects()
        {
            return ViewFrame
                  .OpenedFrames
                  .Reverse()
                  .Take(Constants.MaxEditorCount)
                  .Reverse()
                  .Select(f => f.Obj);
        }

        private void SaveObjects(string fileName, IEnumerable<ICoreObject> obj)
        {
            // FileMode.Create replaces any earlier file, so a save with no focused frame leaves an
            // empty focus file. Each GUID goes on its own line, the form ReadObjectsFromFile
            // parses.
            using (var s = File.Open(Path.Combine(Persistence.Value.RelativeDirectoryPath, fileName), FileMode.Create))
            using (var writer = new StreamWriter(s))
            {
                foreach (var coreObject in obj)
                {
                    writer.WriteLine(coreObject.Guid);
                }
            }
        }

        private void SetDirtyFlag(object sender, PropertyChangedEventArgs e)
        {
            IsModified=true;
        }

        private void OnProjectClosed()
        {
            IsModified=false;
        }
    }
}
