using System;

namespace ControlCenterInterfaces
{
    /// <summary>
    /// Kind of a banner message. The names differ between the plug-ins; Information and
    /// INFORMATION stand for Info.
    /// </summary>
    public enum MessageType
    {
        Info,
        Warning,
        Error,
        TOOLTIP,
        Information = Info,
        INFORMATION = Info
    }

    /// <summary>
    /// Hands a message to the host's banner; a given action runs in the background while the host
    /// shows its progress.
    /// </summary>
    public delegate void FehlertextHandler(string fehlertext, MessageType type, Action action = null);

    public delegate void ErrorLogHandler(Exception exception, string text);

    /// <summary>
    /// A plug-in of the control center, exported through MEF and shown as a tab unless NoGui.
    /// </summary>
    public interface IControlCenterUserControl : IDisposable
    {
        string DisplayName { get; }
        bool IsNeeded { get; }
        bool NoGui { get; }

        event FehlertextHandler FehlertextHandlerFunktion;
        event ErrorLogHandler ErrorLogHandlerFunktion;

        void SetzeFehler(string fehlertext, MessageType type, Action action = null);
        void SchreibeErrorLog(Exception exception);
        void Unload();
    }
}
