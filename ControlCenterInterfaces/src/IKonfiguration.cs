namespace ControlCenterInterfaces
{
    /// <summary>
    /// A configuration kept by Konfigurationsverwaltung: Init sets the defaults of a new one,
    /// Loaded is called whenever an instance has been (re)loaded.
    /// </summary>
    public interface IKonfiguration
    {
        void Init();
        void Loaded();
    }
}
