/*
 * Maps numeric address types to adapter objects that implement IAutomationObjectManager, and
 * routes transaction and object requests to the adapter registered for a type. The first instance
 * discovers adapters by reading XML descriptions near this assembly, loading each named DLL and
 * instantiating the named class. It stores them in a static dictionary that every later instance
 * shares. A request carries its address type as a number, on an object handle, or as a string
 * converted by a native library. With no registered adapter, transactions answer E_NOTIMPL and
 * object requests fall back to a CppAutomationObject wrapper or null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Siemens.AutomationInterface.Logic.Interfaces;

namespace Siemens.AutomationInterface.Logic.Private
{
    public class AutomationObjectFactory : IAutomationObjectFactory
    {
        /// <summary>
        /// Legacy adapter folder, appended by FindOldRegisteredAdapters to the parent of the
        /// assembly's directory.
        /// </summary>
        const string MetaPath =  "\\AIMeta\\Adapters";
        /// <summary>
        /// Element and attribute names expected in adapter XML files: an Adapters root holding
        /// Adapter elements with DllName, ClassName and TypeNumber attributes and an optional
        /// Platform attribute. DllName and ClassName also name registry values.
        /// </summary>
        const string XmlNodeAdapters = "Adapters";        
        const string XmlNodeAdapter = "Adapter";
        const string XmlAttributeClassName = "ClassName";
        const string XmlAttributeDllName = "DllName";
        const string XmlAttributeTypeNumber = "TypeNumber";
        const string XmlAttributeCpu = "Platform";

        /// <summary>
        /// Shared by all instances and keyed by address type, so each address type maps to at most
        /// one adapter.
        /// </summary>
        private static Dictionary<int, IAutomationObjectManager> s_TargetManagers;

        public AutomationObjectFactory()
        {
            // The platform label is fixed here and decides which discovery paths run below.
            string CPU = "x64";
            // Discovery runs only while the static dictionary is null. The dictionary is assigned
            // before scanning, so later instances reuse whatever the first scan stored, even if
            // that scan stopped part way or threw.
            if (s_TargetManagers == null)
            {
                s_TargetManagers = new Dictionary<int, IAutomationObjectManager>();
                // Passing "x64" makes FindRegisteredAdapters read only the new config folder and
                // accept only entries marked Platform="x64".
                FindRegisteredAdapters(CPU);

                // NOTE: on x64, exposure of .Net adapter dlls via COM is not possible. Hence,
                // discovery of registered (unmanaged) AI Adapters is not possible. As a workaround,
                // we have to find (managed) dlls by scanning a config file (see below)
                if (CPU == "Win32")
                {
                    FindRegisteredAdaptersInRegistry();
                }
            }
        }

        /// <summary>
        /// Scans the files '*.xml' in the folder Data\AutomationInterface\Adapters and tries to instantiate
        /// DLLs for automation object managers for each element of type 'Adapter'.
        /// </summary>
        private void FindRegisteredAdapters(string cpu)
        {
            XmlDocument doc;
            String pathData;
            Assembly assembly;
            String pathName, typeName;
            int addressType;
            XmlNode node;
            bool error = false;

            // The || short-circuits: for "x64" the legacy folder is never read. For other values,
            // the new folder is read only when the legacy scan loaded no assembly.
            if (cpu == "x64" || !FindOldRegisteredAdapters())
            {  
                // Load the adapter definition from config files            
                assembly = Assembly.GetExecutingAssembly();
                if (assembly == null) return;
                pathData = assembly.Location;
                // remove the file name of this dll
                int idx = pathData.LastIndexOf(Path.DirectorySeparatorChar);
                // Worked example: a Location of ...\App\bin\Logic.dll gives pathData ...\App\bin
                // here and subDir ...\App below, so the adapter folder is
                // ...\App\Data\AutomationInterface\Adapters. DllName values are later resolved
                // against ...\App\bin\.
                pathData = pathData.Substring(0, idx);
                // remove 'bin' of the wow6432node - in case we run on x64
                idx = pathData.LastIndexOf(Path.DirectorySeparatorChar);
                String subDir = pathData.Substring(0, idx);

                subDir += "\\Data\\AutomationInterface\\Adapters";
                // get a absolut path weter the dlls are located, because it isn't safe to have
                // a relative path if an dll is loaded (path can be changed after any call to an .net dll which
                // comes from an other directory)
                pathData += "\\";

                // A missing config folder is not an error; the dictionary simply stays empty.
                if (Directory.Exists(subDir) == false) return;

                // load the files ending with '.xml' in the adapter config directory
                foreach (String file in Directory.GetFiles(subDir, "*.xml"))
                {
                    // The flag is set when an Adapter element lacks an attribute or has a
                    // non-numeric TypeNumber. The inner break leaves that file, and this check
                    // then stops all remaining files while keeping adapters already registered.
                    if (error) break;
                    doc = new System.Xml.XmlDocument();
                    doc.XmlResolver = null; // disable DTD
                    doc.Load(file);
                    // expect a 'Adapters' as start node
                    if (doc.DocumentElement.Name != XmlNodeAdapters)
                    {
                        // A file whose root is not Adapters ends the whole scan, not just this
                        // file, so files enumerated after it are not read.
                        break;
                    }
                    foreach (XmlNode child in doc.DocumentElement.ChildNodes)
                    {
                        // Other child nodes, such as comments or differently named elements, are
                        // passed over.
                        if (child.Name == XmlNodeAdapter)
                        {
                            node = child.Attributes.GetNamedItem(AutomationObjectFactory.XmlAttributeDllName);
                            if (node == null)
                            {
                                error = true;
                                break;
                            }
                            pathName = node.Value;
                            node = child.Attributes.GetNamedItem(AutomationObjectFactory.XmlAttributeClassName);
                            if (node == null)
                            {
                                error = true;
                                break;
                            }
                            typeName = node.Value;
                            node = child.Attributes.GetNamedItem(AutomationObjectFactory.XmlAttributeTypeNumber);
                            if (node == null)
                            {
                                error = true;
                                break;
                            }
                            // TypeNumber becomes the dictionary key; for example, TypeNumber="12"
                            // registers under 12, while "abc" sets the error flag.
                            if (int.TryParse(node.Value, out addressType) == false)
                            {
                                error = true;
                                break;
                            }

                            node = child.Attributes.GetNamedItem(AutomationObjectFactory.XmlAttributeCpu);
                            // A continue inside the switch moves on to the next Adapter element.
                            // For "Win32", an entry is skipped only if it names another platform.
                            // For "x64", an entry must state Platform="x64" explicitly, so one
                            // without the attribute is skipped.
                            switch (cpu)
                            {
                                case "Win32":
                                    if (node != null && node.Value != cpu) continue;
                                    break;
                                case "x64":
                                    if (node == null || node.Value != cpu) continue;
                                    break;
                            }

                            // Only a missing file, a wrong image format or a security refusal
                            // skips the adapter quietly; any other load exception leaves the
                            // constructor.
                            try
                            {
                                assembly = Assembly.LoadFrom(pathData + pathName);
                            }
                            catch (System.IO.FileNotFoundException)
                            {
                                assembly = null;
                            }
                            catch (System.BadImageFormatException)
                            {
                                assembly = null;
                            }
                            catch (System.Security.SecurityException)
                            {
                                assembly = null;
                            }

                            if (assembly != null)
                            {
                                // CreateInstance needs the full type name. A class that is not
                                // found, or that does not implement IAutomationObjectManager,
                                // yields null and is skipped without setting the error flag.
                                IAutomationObjectManager automationObject = assembly.CreateInstance(typeName) as IAutomationObjectManager;
                                if (automationObject != null)
                                {
                                    // A TypeNumber already in the dictionary makes Add throw
                                    // ArgumentException.
                                    s_TargetManagers.Add(addressType, automationObject);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Scans the files '*.xml' in the legacy folder AIMeta\Adapters
        /// </summary>
        /// <returns>true if an adapter assembly was loaded</returns>
        private bool FindOldRegisteredAdapters()
        {
            XmlDocument doc;
            String subDir;
            String pathData;
            Assembly assembly;
            int addressType;
            String pathName, typeName;
            XmlNode node;
            bool error = false;
            bool found = false;

            assembly = Assembly.GetExecutingAssembly();
            if (assembly == null) return found;
            subDir = assembly.Location;
            // remove the file name of this dll
            int i = subDir.LastIndexOf('\\');
            // Splits on '\\' directly. With ...\App\bin\Logic.dll, pathData becomes ...\App\bin\
            // and the folder scanned is ...\App\AIMeta\Adapters.
            subDir = subDir.Substring(0, i);
            // get a absolut path weter the dlls are located, because it isn't safe to have
            // a relative path if an dll is loaded (path can be changed after any call to an .net dll which
            // comes from an other directory)
            pathData = subDir + "\\";
            // remove bin
            i = subDir.LastIndexOf('\\');
            subDir = subDir.Substring(0, i);
            subDir += AutomationObjectFactory.MetaPath;

            // Returns false when the legacy folder is absent, which lets FindRegisteredAdapters go
            // on to the new folder.
            if (Directory.Exists(subDir) == false) return found;

            // load the files ending with '.xml' in the adapter config directory
            foreach (String file in Directory.GetFiles(subDir, "*.xml"))
            {
                // Same stop rules as the new-format scan: a bad Adapter element stops later files,
                // and a wrong root element stops the scan.
                if (error) break;
                doc = new System.Xml.XmlDocument();
                doc.XmlResolver = null; // disable DTD
                doc.Load(file);
                // expect a 'Adapters' as start node
                if (doc.DocumentElement.Name != AutomationObjectFactory.XmlNodeAdapters)
                {
                    break;
                }
                foreach (XmlNode child in doc.DocumentElement.ChildNodes)
                {
                    if (child.Name == AutomationObjectFactory.XmlNodeAdapter)
                    {
                        node = child.Attributes.GetNamedItem(AutomationObjectFactory.XmlAttributeDllName);
                        if (node == null)
                        {
                            error = true;
                            break;
                        }
                        pathName = node.Value;

                        node = child.Attributes.GetNamedItem(AutomationObjectFactory.XmlAttributeClassName);
                        if (node == null)
                        {
                            error = true;
                            break;
                        }
                        typeName = node.Value;

                        node = child.Attributes.GetNamedItem(AutomationObjectFactory.XmlAttributeTypeNumber);
                        if (node == null)
                        {
                            error = true;
                            break;
                        }
                        if (int.TryParse(node.Value, out addressType) == false)
                        {
                            error = true;
                            break;
                        }
                        // Unlike the new-format scan, there is no Platform filter and no exception
                        // handling here, so a load failure propagates to the constructor.
                        assembly = Assembly.LoadFrom(pathData + pathName);
                        if (assembly != null)
                        {
                            IAutomationObjectManager automationObject = assembly.CreateInstance(typeName) as IAutomationObjectManager;
                            if (automationObject != null)
                            {
                                s_TargetManagers.Add(addressType, automationObject);
                            }
                            // found is set as soon as the assembly loads, even if the class could
                            // not be created, and that alone makes the caller skip the new-format
                            // folder.
                            found = true;
                        }
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Adapter registration still in registry. Use DLL and CLASS name to try to create instance of adapter
        /// </summary>
        private void FindRegisteredAdaptersInRegistry()
        {
            // Each subkey of this HKLM key describes one adapter through its DllName, ClassName
            // and AddrType values.
            string registryBaseKey     = "SOFTWARE\\Siemens\\AutomationInterface\\AddressTypes\\Managed";
            using (RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(registryBaseKey))
            {
                if (registryKey != null)
                {
                    string[] subKeys = registryKey.GetSubKeyNames();
                    foreach (string subKey in subKeys)
                    {
                        using (RegistryKey adapterInfoKey = registryKey.OpenSubKey(subKey))
                        {
                            RegistryValueKind valueKind = adapterInfoKey.GetValueKind(AutomationObjectFactory.XmlAttributeDllName);
                            string dllName;
                            // A subkey is skipped unless DllName is a string or expandable string,
                            // ClassName is a string and AddrType is a DWORD.
                            if (valueKind == RegistryValueKind.String || valueKind == RegistryValueKind.ExpandString)
                            {
                                dllName = adapterInfoKey.GetValue(AutomationObjectFactory.XmlAttributeDllName) as string;
                            }
                            else
                            {
                                continue;
                            }
                            valueKind = adapterInfoKey.GetValueKind(AutomationObjectFactory.XmlAttributeClassName);
                            string className;
                            if (valueKind == RegistryValueKind.String)
                            {
                                className = adapterInfoKey.GetValue(AutomationObjectFactory.XmlAttributeClassName) as string;
                            }
                            else { continue; }

                            valueKind = adapterInfoKey.GetValueKind("AddrType");
                            object valueObject;
                            if (valueKind == RegistryValueKind.DWord)
                            {
                                valueObject = adapterInfoKey.GetValue("AddrType");
                            }
                            else { continue; }
                            
                            if (!(valueObject is Int32)) { continue; }
                            Int32 addressType = (Int32)valueObject;
                            // create an automation object manager and add it to our list
                            Assembly assembly = Assembly.LoadFrom(dllName);
                            if (assembly == null) { continue; }
                            IAutomationObjectManager automationObject = assembly.CreateInstance(className) as IAutomationObjectManager;
                            // Existing keys are kept, so adapters from the XML scan take
                            // precedence over registry entries with the same address type. In both
                            // outcomes a message box reports the subkey name.
                            if (automationObject != null && !s_TargetManagers.ContainsKey(addressType))
                            {
                                s_TargetManagers.Add(addressType, automationObject);
                                System.Windows.Forms.MessageBox.Show("Adapter " + subKey + " found in registry. Use XML to define adapters. Nevertheless the adapter will be used");
                            }
                            else
                            {
                                System.Windows.Forms.MessageBox.Show("Adapter " + subKey + " found in registry. Adapter is invalid or already defined via XML. Use XML to define adapters.");
                            }
                        }
                    } // foreach
                }
            }
        }

        #region IDelegateHandler

        // -----------------------
        // ---  GetAddressType ---
        // -----------------------
        ///<summary>Returns the core AIS address type for a type given by name</summary> 
        internal int GetAddressTypeFromNameAndSpecialName( string typeName, string specializedTypeName )
        {
            // Zero means no match. Adapters that do not implement IDelegateHandler are passed
            // over, and the first nonzero answer in dictionary enumeration order wins.
            int addressType = 0;
            foreach (IAutomationObjectManager automationObject in s_TargetManagers.Values)
            {
                IDelegateHandler delegateHandler = automationObject as IDelegateHandler;
                if (delegateHandler != null)
                {
                    addressType = delegateHandler.GetAddressType(typeName, specializedTypeName);
                    if (addressType != 0)
                    {
                        break;
                    }
                }
            }
            return addressType;
        }

        ///<summary>Returns the core AIS address type for a type given by name</summary> 
        private int GetAddressTypeFromRegistry(string typeName, string specializedTypeName)
        {
            string deviceClassInfoPath;
            // The specialized key is tried first; for example, typeName "T" with
            // specializedTypeName "S" reads TypeInfo\T\S, and only if that key does not exist
            // reads TypeInfo\T. A null or empty specializedTypeName goes straight to the typeName
            // key.
            if (specializedTypeName != null && specializedTypeName.Length > 0)
            {
                deviceClassInfoPath = string.Format("{0}\\{1}\\{2}",
                                                    "SOFTWARE\\Siemens\\AutomationInterface\\AddressTypes\\TypeInfo",
                                                    typeName, specializedTypeName);
                using (RegistryKey deviceClassInfoKey = Registry.LocalMachine.OpenSubKey(deviceClassInfoPath))
                {
                    if (deviceClassInfoKey != null)
                    {
                        object valueObject = null;
                        RegistryValueKind valueKind = deviceClassInfoKey.GetValueKind("AddrType");
                        if (valueKind == RegistryValueKind.DWord)
                        {
                            valueObject = deviceClassInfoKey.GetValue("AddrType");
                        }                        
                        Int32 tmpAddrType = 0;
                        if (valueObject is Int32)
                        {
                            tmpAddrType = (Int32)valueObject;
                        } 
                        // An existing specialized key ends the search even when its AddrType is
                        // not a DWORD, returning 0 without consulting the typeName key.
                        return tmpAddrType;                        
                    }
                } // using
            }
            deviceClassInfoPath = string.Format("{0}\\{1}",
                                                    "SOFTWARE\\Siemens\\AutomationInterface\\AddressTypes\\TypeInfo",
                                                    typeName);

            using (RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(deviceClassInfoPath))
            {
                if (registryKey != null)
                {
                    object valueObject = null;
                    RegistryValueKind valueKind = registryKey.GetValueKind("AddrType");
                    if (valueKind == RegistryValueKind.DWord)
                    {
                        valueObject = registryKey.GetValue("AddrType");
                    }
                    Int32 tmpAdddrType = 0;
                    if (valueObject is Int32)
                    {
                        tmpAdddrType = (Int32)valueObject;
                    }
                    return tmpAdddrType;
                }
            }
            // Reached only when neither key exists; the trace records both names, and the 0 tells
            // callers the type is unknown.
            Trace.WriteLine(string.Format("[AutomationInterface.Logic] AutomationObjectFactory::GetAddressTypeFromRegistry: no registry info: {0} -- {1}\n", typeName, specializedTypeName));
            return 0;
        }
        private string CutString(string str)
        {
            // Keeps the text up to and including the first NUL; for example, "ab\0cd" gives pos 2
            // and returns "ab\0". Text without a NUL is returned unchanged.
            int pos = str.IndexOf('\0');
            if (pos >= 0)
            {
                return str.Substring(0, pos + 1);
            }
            return str;            
        }
        #endregion

        #region IAutomationObjectManager

        /// <summary>
        /// Each transaction method picks the adapter by address type and forwards the system
        /// transaction. With no adapter it answers E_NOTIMPL, and TransactionBegin still assigns a
        /// default Transaction so the out parameter is set.
        /// </summary>
        public ResultCode TransactionBegin(ITransaction sysTransaction, int addressType, TransactionMode accessMode,
            Transaction prevTransaction, out Transaction transaction)
        {
            IAutomationObjectManager manager = GetAutomationObjectManager(addressType);
            if (manager != null)
            {
                return manager.TransactionBegin(sysTransaction, accessMode, prevTransaction, out transaction);
            }
            else
            {
                transaction = new Transaction();
                return ResultCode.E_NOTIMPL;
            }
        }

        public ResultCode TransactionCommit(ITransaction sysTransaction, int addressType, Transaction transaction)
        {
            IAutomationObjectManager manager = GetAutomationObjectManager(addressType);
            if (manager != null)
            {
                return manager.TransactionCommit(sysTransaction, transaction);
            }
            else
            {
                return ResultCode.E_NOTIMPL;
            }
        }

        public ResultCode TransactionAbort(ITransaction sysTransaction, int addressType, Transaction transaction)
        {
            IAutomationObjectManager manager = GetAutomationObjectManager(addressType);
            if (manager != null)
            {
                return manager.TransactionAbort(sysTransaction, transaction);
            }
            else
            {
                return ResultCode.E_NOTIMPL;
            }
        }

        public ResultCode TransactionCheckpoint(ITransaction sysTransaction, int addressType, Transaction transaction)
        {
            IAutomationObjectManager manager = GetAutomationObjectManager(addressType);
            if (manager != null)
            {
                return manager.TransactionCheckpoint(sysTransaction, transaction);
            }
            else
            {
                return ResultCode.E_NOTIMPL;
            }
        }

        /// <summary>
        /// Copies the keys into a new array sized by Count, so callers get a snapshot in dictionary
        /// enumeration order; an empty dictionary gives an empty array.
        /// </summary>
        public int[] GetRegisteredAddressTypes()
        {
            int index = 0;
            int[] addressTypes = new int[s_TargetManagers.Count];
            foreach (int addressType in s_TargetManagers.Keys)
            {
                addressTypes[index++] = addressType;
            }
            return addressTypes;
        }

        public IAutomationObject GetAutomationObject(AutomationObjectReference objectReference)
        {
            IAutomationObjectManager manager = null;
            // The address type arrives as a string and is turned into a number by the native
            // DataExchangeFramework library. A number with no registered adapter gets a
            // CppAutomationObject wrapper around the reference.
            int addressType = DataExchangeDll.AddressTypeFromString(objectReference.AddressType);
            if (s_TargetManagers.ContainsKey(addressType))
            {
                manager = s_TargetManagers[addressType];
            }
            if (manager != null)
            {
                return manager.GetAutomationObject(objectReference);
            }
            else
            {
                return new CppAutomationObject(objectReference);
            }

        }

        public IAutomationObject GetAutomationObject(IAutomationWorkingContext workingContext,
            AutomationObjectSmartPointer objectHandle)
        {
            IAutomationObjectManager manager = null;
            // Uses the handle's numeric address type directly; unknown types are wrapped in a
            // CppAutomationObject built from the handle.
            if (s_TargetManagers.ContainsKey(objectHandle.AddressType))
            {
                manager = s_TargetManagers[objectHandle.AddressType];
            }
            if (manager != null)
            {
                return manager.GetAutomationObject(workingContext, objectHandle);
            }
            else
            {
                return new CppAutomationObject(objectHandle);
            }
        }

        public IAutomationObjectDelegate GetAutomationObjectDelegate(IAutomationWorkingContext workingContext,
                                                                     AutomationObjectSmartPointer objectHandle)
        {
            IAutomationObjectManager manager = null;
            // Unlike the object lookups, this overload has no fallback and returns null for an
            // unregistered address type.
            if (s_TargetManagers.ContainsKey(objectHandle.AddressType))
            {
                manager = s_TargetManagers[objectHandle.AddressType];
            }
            if (manager != null)
            {
                return manager.GetAutomationObjectDelegate(workingContext, objectHandle);
            }
            else
            {
                return null;
            }
        }
        public IAutomationObjectDelegate GetAutomationObjectDelegate(IAutomationWorkingContext workingContext, string typeName, string specializedTypeName,
                                                                     AutomationObjectSmartPointer objectHandle)
        {
            IAutomationObjectManager manager = null;
            // An address type of 0 means unresolved. The type is looked up by name from the
            // registry TypeInfo keys and written back into objectHandle.AddressType. If the
            // registry also gives 0, the method returns null.
            if (objectHandle.AddressType == 0)
            {
                objectHandle.AddressType = GetAddressTypeFromRegistry(typeName, specializedTypeName);
                if (objectHandle.AddressType == 0)
                {
                    return null;
                }
            }
            if (s_TargetManagers.ContainsKey(objectHandle.AddressType))
            {
                manager = s_TargetManagers[objectHandle.AddressType];
            }
            // A registered adapter builds the delegate from the names alone; the handle served
            // only to pick the adapter.
            if (manager != null)
            {
                return manager.GetAutomationObjectDelegate(workingContext, typeName, specializedTypeName);
            }
            // last chance: create proxy for Cpp object
            return new CppAutomationObject(workingContext, typeName, specializedTypeName);
        }

        public IAutomationObjectDelegate GetAutomationObjectDelegate(IAutomationWorkingContext workingContext,
            string typeName, string specializedTypeName)
        {
            AutomationObjectSmartPointer objectHandle = new AutomationObjectSmartPointer();
            objectHandle.AddressType = 0;
            // A fresh handle with AddressType 0 always sends the lookup through the registry in
            // the four-argument overload.
            return GetAutomationObjectDelegate(workingContext, typeName, specializedTypeName, objectHandle);
        }

        /// <summary>
        /// Used by the transaction methods; returns null rather than throwing for an unknown
        /// address type.
        /// </summary>
        public IAutomationObjectManager GetAutomationObjectManager(int addressType)
        {
            if (s_TargetManagers.ContainsKey(addressType))
            {
                return s_TargetManagers[addressType];
            }
            else
            {
                return null;
            }
        }
        #endregion

        #region DataExchangeDll
        /// <summary>
        /// Binds to the native AddressTypeFromString with the cdecl convention. The parameter-level
        /// MarshalAs passes the string as a UTF-16 pointer despite the Ansi CharSet on the
        /// attribute.
        /// </summary>
        class DataExchangeDll
        {
            [DllImport("DataExchangeFramework.dll", EntryPoint = "AddressTypeFromString", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern int AddressTypeFromString([MarshalAs(UnmanagedType.LPWStr)]string addrType);
        }
        #endregion
    }
}
