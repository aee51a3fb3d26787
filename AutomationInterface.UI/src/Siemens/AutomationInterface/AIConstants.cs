/*
 * Holds the registry paths, value names and built-in class names that browser and viewer discovery
 * read.
 */
namespace Siemens.AutomationInterface
{
	static class AIConstants
	{
		public const string BrowserRegKey = @"SOFTWARE\Siemens\AutomationInterface\Browsers\Managed";
		
		public const string BrowserAssembly = "DllName";
		public const string BrowserClassName = "ClassName";
		public const string BrowserAddressType = "AddressType";

		/// <summary>
		/// ViewerInfoCollection reads this key under HKEY_LOCAL_MACHINE, and each subkey describes
		/// one viewer.
		/// </summary>
		public const string ViewerRegKey = @"SOFTWARE\Siemens\AutomationInterface\Viewers";
		
		public const string ViewerName = "Name";
		/// <summary>
		/// This is the same value name as BrowserAssembly, but it is read under a different key.
		/// </summary>
		public const string ViewerAssembly = "DllName";
		public const string ViewerClassName = "ClassName";
		public const string ViewerTreeAssembly = "TreeDllName";
		public const string ViewerTreeClassName = "TreeClassName";
		public const string ViewerListAssembly = "ListDllName";
		public const string ViewerListClassName = "ListClassName";
		
		/// <summary>
		/// These full type names are used for the default viewer and for any viewer part whose
		/// assembly value is missing.
		/// </summary>
		public const string DefaultControlClass = "Siemens.AutomationInterface.UI.Private.DifferenceViewer.DifferenceViewerControl";
		public const string DefaultTreeClass = "Siemens.AutomationInterface.UI.Private.DifferenceViewer.DifferenceTreeControl";
		public const string DefaultListClass = "Siemens.AutomationInterface.UI.Private.DifferenceViewer.DifferenceListControl";
	}
}
