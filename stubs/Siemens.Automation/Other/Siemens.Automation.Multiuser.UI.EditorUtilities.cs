// Stand-in for the engineering platform's Siemens.Automation.Multiuser.UI.EditorUtilities (outside host).
namespace Siemens.Automation.Multiuser.UI.EditorUtilities
{
    public static partial class EditorUtilitiesFactory { }
}
