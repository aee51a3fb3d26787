/*
 * Owns the current PlcTemporaryStorage. A save copies it into a project folder. An erase replaces
 * it with a fresh instance from the container, and an erase also happens whenever CpuState reports
 * a Family change. Language and Mnemonic are plain defaults set in the constructor.
 */
using PlcSim.Compact.Annotations;
using PlcSim.Compact.Logic;
using PlcSim.Compact.ViewModel;

namespace PlcSim.Compact.Service
{
    public class CpuPersistence
    {
        readonly CpuState State;

        public CpuPersistence(Singleton s, CpuState state)
        {
            State = state;

            s.Register(this);

            Language = "en-US";
            Mnemonic = "International";

            State.PropertyChanged += OnStateChanged;

            TemporaryStorage = Ioc.Resolve<PlcTemporaryStorage>();
        }

        public PlcTemporaryStorage TemporaryStorage { get; set; }

        public string Language { get; set; }
        public string Mnemonic { get; set; }

        private void OnStateChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(CpuState.Family))
                EraseTemporaryStorage();
        }

        public void SavePersistenceToProjectFolder(string target)
        {
            TemporaryStorage?.CopyToProject(target);
        }

        public void EraseTemporaryStorage()
        {
            // The old storage is disposed before a new one is resolved. When TemporaryStorage is
            // null, a new one is simply resolved.
            TemporaryStorage?.Dispose();
            TemporaryStorage = Ioc.Resolve<PlcTemporaryStorage>();
        }
    }

    [UsedImplicitly]
    internal class DesignTimeCpuPersistence : CpuPersistence
    {
        public DesignTimeCpuPersistence(Singleton s, CpuState state) : base(s, state) { }
    }
}
