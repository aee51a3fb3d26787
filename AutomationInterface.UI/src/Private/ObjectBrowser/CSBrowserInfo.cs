/*
 * Discovers object-browser plug-ins and serves them by name. The constructor fills one
 * name-to-IObjectBrowser dictionary from XML registration files, from the unmanaged browser list
 * in CLIMediator.dll when managedOnly is false, and from registry keys in the Win32 case. Each
 * instance method looks a browser up in that dictionary and forwards the call; when the name is
 * unknown it returns empty strings, null icons or BrowserResult.Cancel. The static methods expose
 * the same API through integer handles kept in a static table, so a caller gets a handle from
 * CreateInstance, passes it with a browser name, and finally calls RemoveInstance.
 * ObjectBrowserCollection builds its list from a mediator with managedOnly false, so it also sees
 * the unmanaged browsers.
 */
using System;
using System.IO;
using Microsoft.Win32;
using System.Drawing;
using System.Xml;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Siemens.AutomationInterface.UI.Interfaces.ObjectBrowser;
using Siemens.AutomationInterface.Logic.Interfaces;

namespace Siemens.AutomationInterface.UI.Private.ObjectBrowser
{
    public class CSBrowserMediator
    {
        #region Static Declarations

        /// <summary>
        /// Counter behind the handles from CreateInstance. It is incremented before use, so the
        /// first handle is 1, and a number is not reused while the counter keeps growing.
        /// </summary>
        private static int s_NextNum = 0;
        /// <summary>
        /// Handle-to-instance table shared by all static methods; an entry stays until
        /// RemoveInstance drops it.
        /// </summary>
        private static Dictionary<int, CSBrowserMediator> s_Instances = new Dictionary<int, CSBrowserMediator>();

        /// <summary>
        /// Relative folder that FindOldRegisteredBrowser appends to the parent of the executing
        /// assembly's folder.
        /// </summary>
        private const string MetaPath = @"\AIMeta\Browsers";
        private const string XmlNodeBrowsers = "Browsers";
        private const string XmlNodeBrowser = "Browser";
        /// <summary>
        /// FindRegisteredBrowsersInRegistry also uses the DllName and ClassName constants as
        /// registry value names.
        /// </summary>
        private const string XmlAttributeClassName = "ClassName";
        private const string XmlAttributeDllName = "DllName";
        private const string XmlAttributeTypeName = "TypeName";
        /// <summary>
        /// Optional attribute read only by FindRegisteredBrowsers, to filter entries by platform.
        /// </summary>
        private const string XmlAttributeCpu = "Platform";

        #endregion

        #region Class Variables
        
        /// <summary>
        /// Keys are the XML TypeName, the unmanaged browser's Name, the registry AddressType or an
        /// AddBrowser name. XML and unmanaged registrations go through Dictionary.Add, so a key
        /// repeated among them throws ArgumentException and aborts construction.
        /// </summary>
        private Dictionary<string, Siemens.AutomationInterface.UI.Interfaces.ObjectBrowser.IObjectBrowser> m_BrowserInfos;
        /// <summary>
        /// Assembly loaded from CLIMediator.dll. It is set to null in the constructor, so
        /// FindRegisteredBrowsers loads it once when unmanaged browsers are wanted.
        /// </summary>
        private Assembly m_CppMediator;

        #endregion

        #region Constructor

        public CSBrowserMediator(bool managedOnly)
        {
            // Init
            string cpu = "x64";
            m_BrowserInfos = new Dictionary<string, Siemens.AutomationInterface.UI.Interfaces.ObjectBrowser.IObjectBrowser>();

            // Find browsers registered with xml files
            m_CppMediator = null;
            // The platform string decides which XML entries pass the Platform filter and whether
            // the registry is searched afterwards; with x64, only XML entries marked Platform x64
            // are kept.
            FindRegisteredBrowsers(managedOnly, cpu);

            // Find browsers registered in the registry
            if (cpu == "Win32")
            {
                // Registry entries are read last, so keys already registered through XML take
                // precedence over a registry entry with the same AddressType.
                FindRegisteredBrowsersInRegistry();
            }
        }

        #endregion

        #region Initialization Functions

        // Find all registered browsers
        private void FindRegisteredBrowsers(bool managedOnly, string cpu)
        {
            // Find old browsers registered during install
            // Only find "Win32" browsers
            // For x64 we search for new browsers independent of old ones
            if ((cpu == "x64") || !FindOldRegisteredBrowser())
            {
                // The folder is located NOT at e.g. C:\Program Files or C:\Programme but maybe on E:\...
                string dir;
                // This folder is searched when cpu is x64, where the || short-circuits and the old
                // install location is not checked, or when FindOldRegisteredBrowser found nothing.
                dir = Environment.GetEnvironmentVariable("ALLUSERSPROFILE");
                dir += "\\Application Data\\Siemens\\AutomationInterface\\meta\\Browsers\\";
                Assembly asm;
                // Set when a Browser node lacks DllName, ClassName or TypeName. It ends parsing of
                // that file and, on the next iteration, stops the scan of all later files;
                // browsers added before that stay registered.
                bool wrongXml = false;
                if (Directory.Exists(dir))
                {
                    XmlDocument doc;
                    string dllName, className, typeName;
                    XmlNode att;

                    foreach (String pathName in Directory.GetFiles(dir, @"*.xml"))
                    {
                        if (wrongXml)
                        {
                            break;
                        }

                        doc = new XmlDocument();
                        // A null resolver stops the parser from fetching external DTDs or entities
                        // while loading.
                        doc.XmlResolver = null;
                        doc.Load(pathName);
                        // A file whose root is not Browsers ends the whole folder scan, not just
                        // this file; files are visited in the order Directory.GetFiles returns
                        // them.
                        if (doc.DocumentElement.Name != XmlNodeBrowsers)
                        {
                            break;
                        }
                        foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                        {
                            // Find allowed nodes only
                            if (node.Name == XmlNodeBrowser)
                            {
                                // get attributes
                                att = node.Attributes.GetNamedItem(XmlAttributeDllName);
                                if (att == null)
                                {
                                    wrongXml = true;
                                    break;
                                }
                                dllName = att.Value;

                                att = node.Attributes.GetNamedItem(XmlAttributeClassName);
                                if (att == null)
                                {
                                    wrongXml = true;
                                    break;
                                }
                                className = att.Value;

                                att = node.Attributes.GetNamedItem(XmlAttributeTypeName);
                                if (att == null)
                                {
                                    wrongXml = true;
                                    break;
                                }
                                typeName = att.Value;

                                // get optional parts
                                att = node.Attributes.GetNamedItem(XmlAttributeCpu);
                                // For Win32 an entry passes when Platform is absent or equals
                                // Win32. For x64 it passes only when Platform is exactly x64, so
                                // Platform="Win32" or a missing attribute is skipped. Each
                                // continue moves on to the next Browser node.
                                switch (cpu)
                                {
                                    case "Win32":
                                        // browser must be Win32 specific, if it is specified for a different platform, we skip it
                                        if ((att != null) && (att.Value != cpu))
                                        {
                                            continue;
                                        }
                                        break;
                                    case "x64":
                                        // browser must explicitly be given for another CPU
                                        if ((att == null) || (att.Value != cpu))
                                        {
                                            continue;
                                        }
                                        break;
                                }

                                // Only missing files, wrong-format images and security refusals
                                // are swallowed; any other exception from LoadFrom propagates out
                                // of the constructor.
                                try
                                {
                                    asm = Assembly.LoadFrom(dllName);
                                }
                                catch (FileNotFoundException)
                                {
                                    // ignore and continue with next entry
                                    asm = null;
                                }
                                catch (BadImageFormatException)
                                {
                                    // ignore and continue with next entry
                                    asm = null;
                                }
                                catch (System.Security.SecurityException)
                                {
                                    // ignore and continue with next entry
                                    asm = null;
                                }
                                if (asm != null)
                                {
                                    // CreateInstance yields null when className is not found in
                                    // the assembly, and the as cast yields null when the type does
                                    // not implement IObjectBrowser; in both cases the entry is
                                    // dropped without error.
                                    Siemens.AutomationInterface.UI.Interfaces.ObjectBrowser.IObjectBrowser mgd = (asm.CreateInstance(className) as Siemens.AutomationInterface.UI.Interfaces.ObjectBrowser.IObjectBrowser);
                                    if (mgd != null)
                                    {
                                        // Keyed by TypeName, so a TypeName repeated across the
                                        // scanned files makes Add throw.
                                        m_BrowserInfos.Add(typeName, mgd);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Unmanaged browsers are added after the XML ones into the same dictionary, so their
            // names must not clash with any TypeName.
            if (!managedOnly)
            {
                int MaxIdx;

                if (m_CppMediator == null)
                {
                    // Builds the path of CLIMediator.dll next to the executing assembly. For
                    // "dir\UI.dll" the last separator is at index 3, Substring keeps "dir\" and
                    // the file name is appended. If no separator is found past position 0, the
                    // name is appended to the unchanged location.
                    string location = System.Reflection.Assembly.GetExecutingAssembly().Location;
                    int idx = location.LastIndexOf(Path.DirectorySeparatorChar);
                    if (idx > 0)
                    {
                        location = location.Substring(0, idx + 1);
                    }
                    location += "CLIMediator.dll";
                    // LoadFile loads from this exact path; a missing file throws here instead of
                    // leaving m_CppMediator null.
                    m_CppMediator = Assembly.LoadFile(location);
                }

                if (m_CppMediator != null)
                {
                    // One ICsBrowserInfo instance is shared by every CppObjectBrowser created
                    // below; each wrapper stores only the name it derives from its index.
                    ICsBrowserInfo unmanaged = m_CppMediator.CreateInstance("CCsBrowserInfo") as ICsBrowserInfo;
                    MaxIdx = unmanaged.GetBrowserCount();

                    CppObjectBrowser mgd;

                    // Indexes run from 0 to GetBrowserCount()-1, and each wrapper is keyed by the
                    // name the unmanaged side returns for its index.
                    for (int idx = 0; idx < MaxIdx; idx++)
                    {
                        mgd = new CppObjectBrowser(unmanaged, idx);
                        m_BrowserInfos.Add(mgd.Name, mgd);
                    }
                }
            }
        }

        /// <summary>
        /// Find old registered Browsers with the xml registration method
        /// </summary>
        /// <returns>True if a browser is found</returns>
        private bool FindOldRegisteredBrowser()
        {
            // Old Registered Browsers are only in \AIMeta\Browsers
            // If they are not  x64 they are Win32

            string dir, path;
            XmlDocument doc;
            Assembly asm;
            int index;
            string dllName, className, typeName;
            XmlNode att;
            bool wrongXml = false;
            Siemens.AutomationInterface.UI.Interfaces.ObjectBrowser.IObjectBrowser mgd;
            // Becomes true as soon as any listed DLL loads, even if its class could not be
            // instantiated; for Win32 this stops FindRegisteredBrowsers from also scanning the
            // ALLUSERSPROFILE folder.
            bool IsBrowserFoundyet = false;

            asm = Assembly.GetExecutingAssembly();
            if (asm == null)
            {
                return IsBrowserFoundyet;
            }
            // Derives two paths from the assembly location. path is the assembly's folder with a
            // trailing backslash and is used to resolve DllName; dir is the parent of that folder
            // plus MetaPath. For "A\B\bin\UI.dll", dir becomes "A\B\bin", path "A\B\bin\", then
            // dir "A\B" and finally "A\B\AIMeta\Browsers".
            dir = asm.Location;
            index = dir.LastIndexOf('\\');
            dir = dir.Substring(0, index);

            path = dir + "\\";
            index = dir.LastIndexOf('\\');
            dir = dir.Substring(0, index);
            dir += MetaPath;
            if (Directory.Exists(dir))
            {
                // Same file and node rules as in FindRegisteredBrowsers: a wrong root element
                // stops the scan, and a missing attribute stops this file and all later ones. No
                // Platform filter is applied here.
                foreach (string pathName in Directory.GetFiles(dir, @"*.xml"))
                {
                    if (wrongXml)
                    {
                        break;
                    }
                    doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.Load(pathName);

                    if (doc.DocumentElement.Name != XmlNodeBrowsers)
                    {
                        break;
                    }
                    foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                    {
                        // Find allowed nodes only
                        if (node.Name == XmlNodeBrowser)
                        {
                            // get attributes
                            att = node.Attributes.GetNamedItem(XmlAttributeDllName);
                            if (att == null)
                            {
                                wrongXml = true;
                                break;
                            }
                            dllName = att.Value;

                            att = node.Attributes.GetNamedItem(XmlAttributeClassName);
                            if (att == null)
                            {
                                wrongXml = true;
                                break;
                            }
                            className = att.Value;

                            att = node.Attributes.GetNamedItem(XmlAttributeTypeName);
                            if (att == null)
                            {
                                wrongXml = true;
                                break;
                            }
                            typeName = att.Value;

                            // DllName is resolved relative to the executing assembly's folder.
                            // Unlike the ALLUSERSPROFILE scan, load failures here are not caught
                            // and propagate to the constructor.
                            asm = Assembly.LoadFrom(path + dllName);
                            if (asm != null)
                            {
                                mgd = (asm.CreateInstance(className) as Siemens.AutomationInterface.UI.Interfaces.ObjectBrowser.IObjectBrowser);
                                if (mgd != null)
                                {
                                    // Shares the TypeName key space with the other XML scan, so a
                                    // repeated TypeName throws from Add.
                                    m_BrowserInfos.Add(typeName, mgd);
                                }
                                IsBrowserFoundyet = true;
                            }
                        }
                    }
                }
            }
            return IsBrowserFoundyet;
        }

        // TEMPORARY SOLUTION - workaround
        /// <summary>
        /// This function is a temporary solution.
        /// DO not use the registry for register your browser, use instead a single xml file.
        /// Example : \AIMeta\Browsers\CSXXMyBrowser.xml
        /// </summary>
        private void FindRegisteredBrowsersInRegistry()
        {
            // Entries in HKLM/Software/Siemens/AutomationInterface/Browsers/Managed
            // - this may change in future

            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Siemens\AutomationInterface\Browsers\Managed");
            // Both keys are disposed in finally blocks, including when a subkey is skipped with
            // continue or an exception escapes.
            try
            {
                if (key != null)
                {
                    Siemens.AutomationInterface.UI.Interfaces.ObjectBrowser.IObjectBrowser mgd;
                    RegistryValueKind kind;
                    string dllName, ClassName, addrType;

                    // Each subkey under Managed describes one browser. Its DllName, ClassName and
                    // AddressType values must have the kinds checked below, otherwise the subkey
                    // is skipped silently.
                    foreach (string addrName in key.GetSubKeyNames())
                    {
                        RegistryKey subkey = key.OpenSubKey(addrName);
                        try
                        {
                            // get attributes
                            kind = subkey.GetValueKind(XmlAttributeDllName);
                            // ExpandString is accepted for DllName because GetValue expands
                            // environment variables by default; ClassName and AddressType must be
                            // plain strings.
                            if ((kind == RegistryValueKind.String) || (kind == RegistryValueKind.ExpandString))
                            {
                                dllName = subkey.GetValue(XmlAttributeDllName) as string;
                            }
                            else
                            {
                                continue;
                            }

                            kind = subkey.GetValueKind(XmlAttributeClassName);
                            if (kind == RegistryValueKind.String)
                            {
                                ClassName = subkey.GetValue(XmlAttributeClassName) as string;
                            }
                            else
                            {
                                continue;
                            }

                            kind = subkey.GetValueKind("AddressType");
                            if (kind == RegistryValueKind.String)
                            {
                                addrType = subkey.GetValue("AddressType") as string;
                            }
                            else
                            {
                                continue;
                            }

                            // AddressType is the dictionary key, and an existing key, e.g. one
                            // registered through XML, is not replaced. A message box is shown for
                            // every subkey that reaches this point, whether or not it was added.
                            mgd = (Assembly.LoadFrom(dllName).CreateInstance(ClassName) as Siemens.AutomationInterface.UI.Interfaces.ObjectBrowser.IObjectBrowser);
                            if ((mgd != null) && !m_BrowserInfos.ContainsKey(addrType))
                            {
                                m_BrowserInfos.Add(addrType, mgd);
                                MessageBox.Show("Browser " + addrName + " found in registry. Use XML to define browsers. Nevertheless the browser will be used.");
                            }
                            else
                            {
                                MessageBox.Show("Browser " + addrName + " found in registry. Browser is invalid or already defined via XML. Use XML to define browsers.");
                            }
                        }
                        finally
                        {
                            if (subkey != null)
                            {
                                subkey.Dispose();
                            }
                        }
                    }
                }
            }
            finally
            {
                if (key != null)
                {
                    key.Dispose();
                }
            }
        }

        #endregion

        #region Class Mediator

        /// <summary>
        /// Copies the keys into an array of exactly Count elements, in the dictionary's enumeration
        /// order; an empty dictionary gives an empty array, not null.
        /// </summary>
        public string[] GetBrowsers()
        {
            int i = 0;
            IEnumerator<string> names = m_BrowserInfos.Keys.GetEnumerator();
            names.Reset();
            string[] list = new String[m_BrowserInfos.Count];
            while (names.MoveNext())
            {
                list[i++] = names.Current;
            }
            return list;
        }

        /// <summary>
        /// Returns null for an unknown name; every forwarding method below relies on this to fall
        /// back to its defaults.
        /// </summary>
        public Siemens.AutomationInterface.UI.Interfaces.ObjectBrowser.IObjectBrowser GetBrowser(string name)
        {
            Siemens.AutomationInterface.UI.Interfaces.ObjectBrowser.IObjectBrowser inf;
            if (!m_BrowserInfos.TryGetValue(name, out inf))
            {
                inf = null;
            }
            return inf;
        }

        public bool Contains(string name)
        {
            return m_BrowserInfos.ContainsKey(name);
        }

        /// <summary>
        /// Registers a browser at run time. An existing name returns true without loading anything
        /// and keeps the earlier entry. Returns false when className is missing from the assembly
        /// or does not implement IObjectBrowser; failures inside LoadFrom propagate as exceptions.
        /// </summary>
        public bool AddBrowser(string name, string className, string dllName)
        {
            // that should not happen!
            if (this.Contains(name))
            {
                return true;
            }

            Siemens.AutomationInterface.UI.Interfaces.ObjectBrowser.IObjectBrowser mgd;
            Assembly asm = Assembly.LoadFrom(dllName);
            if (asm == null)
            {
                return false;
            }
            mgd = (asm.CreateInstance(className) as Siemens.AutomationInterface.UI.Interfaces.ObjectBrowser.IObjectBrowser);
            if (mgd == null)
            {
                return false;
            }
            m_BrowserInfos.Add(name, mgd);
            return true;
        }

        public BrowserResult Browse(string name, ref AutomationObjectReference addr, string title, out string displayName, out string logicalPath, out string projectPath)
        {
            // The outputs must be assigned before the unknown-name path returns Cancel; a found
            // browser overwrites them.
            displayName = "";
            projectPath = "";
            logicalPath = "";
            Siemens.AutomationInterface.UI.Interfaces.ObjectBrowser.IObjectBrowser mgd = GetBrowser(name);
            if (mgd == null)
            {
                return BrowserResult.Cancel;
            }
            return mgd.Browse(ref addr, title, out displayName, out logicalPath, out projectPath);
        }

        /// <summary>
        /// This getter and the ones below share one pattern: assign the default first (empty string
        /// or null icon), then let the browser overwrite it if the name is known.
        /// </summary>
        public void TextGet(string name, out string text)
        {
            text = "";
            Siemens.AutomationInterface.UI.Interfaces.ObjectBrowser.IObjectBrowser mgd = GetBrowser(name);
            if (mgd != null)
            {
                mgd.TextGet(out text);
            }
        }

        public void BrowserIcon1Get(string name, out Icon icon)
        {
            icon = null;
            Siemens.AutomationInterface.UI.Interfaces.ObjectBrowser.IObjectBrowser mgd = GetBrowser(name);
            if (mgd != null)
            {
                mgd.BrowserIcon1Get(out icon);
            }
        }

        public void BrowserIcon2Get(string name, out Icon icon)
        {
            icon = null;
            Siemens.AutomationInterface.UI.Interfaces.ObjectBrowser.IObjectBrowser mgd = GetBrowser(name);
            if (mgd != null)
            {
                mgd.BrowserIcon2Get(out icon);
            }
        }

        public void Tooltip1Get(string name, out string toolTip)
        {
            toolTip = "";
            Siemens.AutomationInterface.UI.Interfaces.ObjectBrowser.IObjectBrowser mgd = GetBrowser(name);
            if (mgd != null)
            {
                mgd.Tooltip1Get(out toolTip);
            }
        }

        public void Tooltip2Get(string name, out string toolTip)
        {
            toolTip = "";
            Siemens.AutomationInterface.UI.Interfaces.ObjectBrowser.IObjectBrowser mgd = GetBrowser(name);
            if (mgd != null)
            {
                mgd.Tooltip2Get(out toolTip);
            }
        }

        public void ObjectTypeIconGet(string name, AutomationObjectReference addr, out Icon icon)
        {
            icon = null;
            Siemens.AutomationInterface.UI.Interfaces.ObjectBrowser.IObjectBrowser mgd = GetBrowser(name);
            if (mgd != null)
            {
                mgd.ObjectTypeIconGet(addr, out icon);
            }
        }

        public void ObjectTypeNameGet(string name, AutomationObjectReference addr, out string typeName)
        {
            typeName = "";
            Siemens.AutomationInterface.UI.Interfaces.ObjectBrowser.IObjectBrowser mgd = GetBrowser(name);
            if (mgd != null)
            {
                mgd.ObjectTypeNameGet(addr, out typeName);
            }
        }

        //
        // Static mediator methods
        //
        public static int CreateInstance()
        {
            // Handles always wrap a mediator built with managedOnly true, so browsers from
            // CLIMediator.dll are never visible through the static API.
            CSBrowserMediator mgd = new CSBrowserMediator(true);
            s_NextNum++;
            s_Instances.Add(s_NextNum, mgd);
            return s_NextNum;
        }

        public static void RemoveInstance(int handle)
        {
            // An unknown or already removed handle is ignored; later calls with a removed handle
            // get the not-found defaults.
            s_Instances.Remove(handle);
        }

        private static CSBrowserMediator GetInstance(int handle)
        {
            CSBrowserMediator mgd;
            // Returns null for an unknown handle, because TryGetValue leaves the out value at its
            // default.
            s_Instances.TryGetValue(handle, out mgd);
            return mgd;
        }


        public static string[] GetBrowsers(int handle)
        {
            CSBrowserMediator mgd = GetInstance(handle);
            // Unlike the instance method, returns null rather than an array when the handle is
            // unknown.
            if (mgd == null)
            {
                return null;
            }
            return mgd.GetBrowsers();
        }

        // dummy to let C++ compiler recognize CCsAddress structure
        public static BrowserResult Browse(AutomationObjectReference addr)
        {
            return BrowserResult.Cancel;
        }

        public static BrowserResult Browse(int handle, string name, ref AutomationObjectReference addr, string title, out string displayName, out string logicalPath, out string projectPath)
        {
            // An unknown handle yields Cancel with empty outputs, the same as an unknown browser
            // name.
            CSBrowserMediator mgd = GetInstance(handle);
            if (mgd == null)
            {
                displayName = "";
                projectPath = "";
                logicalPath = "";
                return BrowserResult.Cancel;
            }
            return mgd.Browse(name, ref addr, title, out displayName, out logicalPath, out projectPath);
        }

        public static void TextGet(int handle, string name, out string text)
        {
            // Each remaining static method resolves the handle and forwards to the instance method
            // of the same name, assigning the default itself when the handle is unknown.
            CSBrowserMediator mgd = GetInstance(handle);
            if (mgd == null)
            {
                text = "";
                return;
            }
            mgd.TextGet(name, out text);
        }

        public static void BrowserIcon1Get(int handle, string name, out Icon icon)
        {
            CSBrowserMediator mgd = GetInstance(handle);
            if (mgd == null)
            {
                icon = null;
                return;
            }
            mgd.BrowserIcon1Get(name, out icon);
        }

        public static void BrowserIcon2Get(int handle, string name, out Icon icon)
        {
            CSBrowserMediator mgd = GetInstance(handle);
            if (mgd == null)
            {
                icon = null;
                return;
            }
            mgd.BrowserIcon2Get(name, out icon);
        }

        public static void Tooltip1Get(int handle, string name, out string toolTip)
        {
            CSBrowserMediator mgd = GetInstance(handle);
            if (mgd == null)
            {
                toolTip = "";
                return;
            }
            mgd.Tooltip1Get(name, out toolTip);
        }

        public static void Tooltip2Get(int handle, string name, out string toolTip)
        {
            CSBrowserMediator mgd = GetInstance(handle);
            if (mgd == null)
            {
                toolTip = "";
                return;
            }
            mgd.Tooltip2Get(name, out toolTip);
        }

        public static void ObjectTypeIconGet(int handle, string name, AutomationObjectReference addr, out Icon icon)
        {
            CSBrowserMediator mgd = GetInstance(handle);
            if (mgd == null)
            {
                icon = null;
                return;
            }
            mgd.ObjectTypeIconGet(name, addr, out icon);
        }

        public static void ObjectTypeNameGet(int handle, string name, AutomationObjectReference addr, out string typeName)
        {
            CSBrowserMediator mgd = GetInstance(handle);
            if (mgd == null)
            {
                typeName = "";
                return;
            }
            mgd.ObjectTypeNameGet(name, addr, out typeName);
        }

        #endregion
    }

    /// <summary>
    /// Holds the browsers found at construction; the list is not refreshed afterwards.
    /// </summary>
    public class ObjectBrowserCollection : Siemens.AutomationInterface.UI.Interfaces.ObjectBrowser.IObjectBrowserCollection
    {
        private List< Siemens.AutomationInterface.UI.Interfaces.ObjectBrowser.IObjectBrowser > m_Browsers;

        /// <summary>
        /// Returns the internal list itself, so a caller's changes alter this collection.
        /// </summary>
        public List< Siemens.AutomationInterface.UI.Interfaces.ObjectBrowser.IObjectBrowser > Browsers
        {
            get
            {
                return m_Browsers;
            }
        }

        public ObjectBrowserCollection()
        {
            FindBrowsers();
         }

        private void FindBrowsers()
        {
            m_Browsers = new List< Siemens.AutomationInterface.UI.Interfaces.ObjectBrowser.IObjectBrowser >();

            // With managedOnly false, the unmanaged browsers from CLIMediator.dll are added
            // alongside the XML-registered ones. The mediator is used only here, while the browser
            // objects it created stay in the list.
            CSBrowserMediator coll = new CSBrowserMediator( /* managedOnly = */false);
            string[] browserNames = coll.GetBrowsers();
            // List order follows the key order returned by GetBrowsers.
            foreach (string browserName in browserNames)
            {
                m_Browsers.Add(coll.GetBrowser(browserName));
            }
        }
    }
}
