// Stand-in for CLIMediator.dll's view of the core's own (native) object browsers. The core here has none: the browsers
// that run are the managed ones registered in the browser files (see CSBrowserMediator).
using System.Drawing;
using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.AutomationInterface.UI.Interfaces.ObjectBrowser;
using Siemens.AutomationInterface.UI.Private.ObjectBrowser;

public class CCsBrowserInfo : ICsBrowserInfo
{
    public int GetBrowserCount()
    {
        return 0;
    }

    public string GetBrowser(int index)
    {
        return null;
    }

    public OpenStruct CallBrowser(string name, ref AutomationObjectReference addr, string stTitle)
    {
        return new OpenStruct() { Result = BrowserResult.Error };
    }

    public string GetDisplayText(string name)
    {
        return null;
    }

    public string GetTooltip1(string name)
    {
        return null;
    }

    public string GetTooltip2(string name)
    {
        return null;
    }

    public Icon GetIcon1(string name)
    {
        return null;
    }

    public Icon GetIcon2(string name)
    {
        return null;
    }

    public Icon GetObjectTypeIcon(string name, AutomationObjectReference addr)
    {
        return null;
    }

    public string GetObjectTypeName(string name, AutomationObjectReference addr)
    {
        return null;
    }
}
