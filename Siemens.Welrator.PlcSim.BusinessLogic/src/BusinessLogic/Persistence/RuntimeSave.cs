/*
 * Saves runtime simulator state into the directory of the RuntimePersistence that assigns itself
 * to Persistence. CommitSave clears the undo stack, writes the runtime state through Compact and
 * the CPU family into a text file, then clears the dirty flag, which its idle callback sets again
 * later. IsModified and ModifiedChanged only mirror RuntimeDirtyFlag.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.ServiceModel;
using Siemens.Automation.ProjectManager.Persistence;
using Siemens.Welrator.PlcSim.Application.Application;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.BusinessLogic.Persistence
{
    internal class RuntimeSave : ITiaPersistenceSaveSupport
    {
        private readonly RuntimeDirtyFlag DirtyFlag;
        private readonly FullViewLog Log;
        private readonly Compact Compact;
        private readonly RuntimePersistenceConstants Constants;
        private readonly UndoStack UndoStack;

        public RuntimeSave(UndoStack undoStack, RuntimeDirtyFlag dirtyFlag, FullViewLog log, Compact compact, RuntimePersistenceConstants constants)
        {
            UndoStack=undoStack;
            DirtyFlag=dirtyFlag;
            Log=log;
            Compact=compact;
            Constants=constants;
            DirtyFlag.PropertyChanged+=OnDirtyChanged;
            // The flag starts cleared when this object is built. The subscription above is already
            // in place, so the later switch back to true is forwarded as ModifiedChanged.
            DirtyFlag.TemporarilyClearFlag();
        }

        public RuntimePersistence Persistence { private get; set; }

        public string Save() => null;
        public void RollbackSave()
        {

        }

        public void CommitSave()
        {
            UndoStack.Clear();
            using (Log.Method())
            {
                try
                {
                    Directory.CreateDirectory(Persistence.RelativeDirectoryPath);
                    Compact.Current?.SavePersistence(Persistence.RuntimeDirectory);
                    SaveFamily();
                }
                catch (CommunicationObjectFaultedException ex)
                {
                    // A faulted communication channel is logged but not rethrown, so the save
                    // still completes and the flag below is cleared. Every other exception is
                    // logged and propagates to the caller.
                    Log.Exception(ex);
                    // ignored
                }
                catch (Exception ex)
                {
                    Log.Exception(ex);
                    throw;
                }
            }

            DirtyFlag.TemporarilyClearFlag();
        }

        private void SaveFamily()
        {
            if (Compact.Current == null)
                return;
            using (var writer = File.CreateText(Path.Combine(Persistence.RelativeDirectoryPath, Constants.FamilyFileName)))
            {
                // The G format writes the enum name, which Enum.TryParse in
                // RuntimePersistence.Open reads back.
                writer.Write(Compact.Current.GetCurrentFamily().ToString("G"));
            }
        }

        public bool IsModified => DirtyFlag.IsDirty;
        public event EventHandler ModifiedChanged = (sender, args) => { };

        private void OnDirtyChanged(object sender, PropertyChangedEventArgs e)
        {
            ModifiedChanged(this, e);
        }
    }
}
