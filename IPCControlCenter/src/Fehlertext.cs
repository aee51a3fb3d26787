using ControlCenterInterfaces;

namespace IPC_Control_Center
{
    /// <summary>
    /// One message of the banner queue.
    /// </summary>
    public class Fehlertext
    {
        public string text;
        public MessageType type;
    }
}
