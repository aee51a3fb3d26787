/*
 * Declares what a managed browser component offers: counting its browsers and naming them by
 * index, calling one by name with an object reference passed by ref, and giving display text,
 * tooltips, icons and type data for each name.
 */
using System.Drawing;

using Siemens.AutomationInterface.UI.Interfaces.ObjectBrowser;
using Siemens.AutomationInterface.Logic.Interfaces;

namespace Siemens.AutomationInterface.UI.Private.ObjectBrowser
{
	public interface ICsBrowserInfo
	{
		int GetBrowserCount();
		string GetBrowser(int index);
		OpenStruct CallBrowser(string name, ref AutomationObjectReference addr, string stTitle);

		string GetDisplayText(string name);
		string GetTooltip1(string name);
		string GetTooltip2(string name);
		System.Drawing.Icon GetIcon1(string name);
		System.Drawing.Icon GetIcon2(string name);
		System.Drawing.Icon GetObjectTypeIcon(string name, AutomationObjectReference addr);
		string GetObjectTypeName(string name, AutomationObjectReference addr);
	}
}
