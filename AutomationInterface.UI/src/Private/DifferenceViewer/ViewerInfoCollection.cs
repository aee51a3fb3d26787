/*
 * Builds the list of available difference viewers once, in the constructor. The first entry is
 * always "Default", whose control, tree and list parts all point to the built-in classes in this
 * assembly. After that, each subkey under ViewerRegKey in HKEY_LOCAL_MACHINE adds one entry if its
 * values pass the checks. For each part, an assembly-name value requires a matching class-name
 * value, and a missing assembly value falls back to the built-in class. ViewerInfos returns the
 * list itself, not a copy.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Siemens.AutomationInterface.UI.Interfaces.DifferenceViewer;
using Microsoft.Win32;

namespace Siemens.AutomationInterface.UI.Private.DifferenceViewer
{
	public class ViewerInfoCollection : IViewerInfoCollection
	{
		List<ViewerInfo> m_Viewers;
		public List<ViewerInfo> ViewerInfos
		{
			get { return m_Viewers; }
		}

		public ViewerInfoCollection()
		{
			FindViewerInfos();
		}

		/// <summary>
		/// Gives Unknown for an absent value, so GetValueKind is only asked about names that exist
		/// and callers can test the kind alone.
		/// </summary>
		private static RegistryValueKind GetValueKindOrUnknown(RegistryKey key, string name)
		{
			if (key.GetValue(name) == null)
				return RegistryValueKind.Unknown;
			return key.GetValueKind(name);
		}

		private void FindViewerInfos()
		{
			m_Viewers = new List<ViewerInfo>();
			RegistryValueKind valueKind;

			// The same variable is reused for each registry entry below; an entry is added to
			// m_Viewers only after all of its checks pass.
			ViewerInfo standardViewer = new ViewerInfo();
			standardViewer.Name = "Default";
			standardViewer.ControlClass = new LaunchInfo();
			standardViewer.TreeClass = new LaunchInfo();
			standardViewer.ListClass = new LaunchInfo();

			standardViewer.ControlClass.Assembly = Assembly.GetExecutingAssembly();
			standardViewer.ControlClass.ClassName = AIConstants.DefaultControlClass;
			standardViewer.TreeClass.Assembly = Assembly.GetExecutingAssembly();
			standardViewer.TreeClass.ClassName = AIConstants.DefaultTreeClass;
			standardViewer.ListClass.Assembly = Assembly.GetExecutingAssembly();
			standardViewer.ListClass.ClassName = AIConstants.DefaultListClass;
			m_Viewers.Add(standardViewer);

			// If the key does not exist, OpenSubKey gives null and the list holds only the default
			// viewer.
			RegistryKey viewerKey = Registry.LocalMachine.OpenSubKey(AIConstants.ViewerRegKey);
			if (viewerKey != null)
			{
				using (viewerKey)
				{
					foreach (string subkey in viewerKey.GetSubKeyNames())
					{
						standardViewer = new ViewerInfo();
						standardViewer.ControlClass = new LaunchInfo();
						standardViewer.TreeClass = new LaunchInfo();
						standardViewer.ListClass = new LaunchInfo();

						RegistryKey viewerSubKey = viewerKey.OpenSubKey(subkey);
						using (viewerSubKey)
						{
							// A Name that is missing or not a string type skips the whole subkey,
							// so unnamed viewers never appear.
							valueKind = GetValueKindOrUnknown(viewerSubKey, AIConstants.ViewerName);
							if (valueKind == RegistryValueKind.String || valueKind == RegistryValueKind.ExpandString)
								standardViewer.Name = viewerSubKey.GetValue(AIConstants.ViewerName) as string;
							else
								continue;

							// A registry part is recorded by AssemblyName, while a default part
							// sets the Assembly object directly.
							valueKind = GetValueKindOrUnknown(viewerSubKey, AIConstants.ViewerAssembly);
							if (valueKind == RegistryValueKind.String || valueKind == RegistryValueKind.ExpandString)
							{
								standardViewer.ControlClass.AssemblyName = viewerSubKey.GetValue(AIConstants.ViewerAssembly) as string;
								// Here only a plain String is accepted, unlike the assembly value.
								// Example: DllName "a.dll" with ClassName stored as ExpandString
								// hits continue, and the viewer is dropped.
								valueKind = GetValueKindOrUnknown(viewerSubKey, AIConstants.ViewerClassName);
								if (valueKind == RegistryValueKind.String)
									standardViewer.ControlClass.ClassName = viewerSubKey.GetValue(AIConstants.ViewerClassName) as string;
								else
									continue;
							}
							else
							{
								standardViewer.ControlClass.Assembly = Assembly.GetExecutingAssembly();
								standardViewer.ControlClass.ClassName = AIConstants.DefaultControlClass;
							}

							// The tree part follows the control part's rules: a tree assembly
							// without a String class name drops the entry, and no tree assembly
							// means the built-in tree class.
							valueKind = GetValueKindOrUnknown(viewerSubKey, AIConstants.ViewerTreeAssembly);
							if (valueKind == RegistryValueKind.String || valueKind == RegistryValueKind.ExpandString)
							{
								standardViewer.TreeClass.AssemblyName = viewerSubKey.GetValue(AIConstants.ViewerTreeAssembly) as string;
								valueKind = GetValueKindOrUnknown(viewerSubKey, AIConstants.ViewerTreeClassName);
								if (valueKind == RegistryValueKind.String)
									standardViewer.TreeClass.ClassName = viewerSubKey.GetValue(AIConstants.ViewerTreeClassName) as string;
								else
									continue;
							}
							else
							{
								standardViewer.TreeClass.Assembly = Assembly.GetExecutingAssembly();
								standardViewer.TreeClass.ClassName = AIConstants.DefaultTreeClass;
							}

							// The list part follows the same rules, using the list value names.
							valueKind = GetValueKindOrUnknown(viewerSubKey, AIConstants.ViewerListAssembly);
							if (valueKind == RegistryValueKind.String || valueKind == RegistryValueKind.ExpandString)
							{
								standardViewer.ListClass.AssemblyName = viewerSubKey.GetValue(AIConstants.ViewerListAssembly) as string;
								valueKind = GetValueKindOrUnknown(viewerSubKey, AIConstants.ViewerListClassName);
								if (valueKind == RegistryValueKind.String)
									standardViewer.ListClass.ClassName = viewerSubKey.GetValue(AIConstants.ViewerListClassName) as string;
								else
									continue;
							}
							else
							{
								standardViewer.ListClass.Assembly = Assembly.GetExecutingAssembly();
								standardViewer.ListClass.ClassName = AIConstants.DefaultListClass;
							}
							m_Viewers.Add(standardViewer);
						}
					}
				}
			}
		}
	}
}
