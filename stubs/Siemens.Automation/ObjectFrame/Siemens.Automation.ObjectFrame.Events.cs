// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame.Events (outside host).
namespace Siemens.Automation.ObjectFrame.Events
{
    public partial class CoreObjectCollectionChangedEventArgs : System.EventArgs { }
    public partial class CoreObjectEventArgs : System.EventArgs { }
    public partial interface ICoreObjectCollectionEvents { }
}
