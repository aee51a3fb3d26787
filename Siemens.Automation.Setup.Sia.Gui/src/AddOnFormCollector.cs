/*
 * Finds add-on installer forms shipped as DLLs named "Sia.Form.*.dll" in the resources directory,
 * loads each one, and creates an instance of every type whose direct base type is BaseInstallCtrl,
 * keeping them in shared static collections. NotifyAddOns then passes installer step notifications
 * to each loaded form and gathers their answers under one compound result. Initialize has to run
 * first: until it does, s_LoadedAddOns stays null and NotifyAddOns returns a bare success result
 * with no children. After the first call the list is non-null, so later calls to Initialize load
 * nothing. Both methods log through a MessageSender whose context they set and then restore.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Siemens.Automation.Setup.Sia.Gui.Controls.Install;
using Siemens.Automation.Setup.Sia.Engine;
using System.IO;
using Siemens.Automation.Setup.Core;
using Siemens.Automation.Setup.Sia.Engine.Environ;
using static Siemens.Automation.Setup.Sia.Engine.Installer;

namespace Siemens.Automation.Setup.Sia.Gui
{
    class AddOnFormCollector
    {
        /// <summary>
        /// Stays null until Initialize runs, so LoadedAddOns returns null before that; afterwards
        /// it holds the instantiated forms sorted by form name.
        /// </summary>
        static List<BaseInstallCtrl> s_LoadedAddOns = null;
        /// <summary>
        /// Keyed by the DLL file name without its directory, which is the same for the temp copy
        /// and the original. If one DLL holds several form types, only the last one instantiated
        /// stays under that key, while all of them are in the list.
        /// </summary>
        static Dictionary<String, BaseInstallCtrl> s_LoadedAddOnDLLNames = new Dictionary<string, BaseInstallCtrl>();
        static object s_SyncRoot = new object();

        public static List<BaseInstallCtrl> LoadedAddOns
        {
            get
            {
                return s_LoadedAddOns;
            }
        }

        public static Dictionary<String, BaseInstallCtrl> LoadedAddOnDLLNames
        {
            get
            {
                return s_LoadedAddOnDLLNames;
            }
        }

        public static void Initialize()
        {
            Boolean bCertificate_OK = false;
            MessageSender sender = new MessageSender("AddOnFormCollector");
            sender.SetContext("Initialize()");
            sender.RaiseLogMessage(LogMessageSeverity.Entry, "START initializing Form AddOns");

            // Double-checked locking: the outer null test skips the lock once loading has
            // happened, and the inner test stops a second thread that waited on the lock from
            // loading everything again.
            if (null == s_LoadedAddOns)
            {

                lock (s_SyncRoot)
                {
                    if (null == s_LoadedAddOns)  // just to be sure
                    {
                        s_LoadedAddOns = new List<BaseInstallCtrl> { };

                        // Search for AddOnForms at correct locations
                        String resDir = SiaEnvironment.ResourcesDir;
                        sender.RaiseLogMessage("Form AddOns initialization directory: " + resDir);
                        // Starts as an empty array, so a missing directory or a failed search
                        // leaves the foreach below with nothing to do and Initialize ends normally
                        // with an empty list.
                        String[] addOnFiles = new String[0];
                        try
                        {
                            if (Directory.Exists(resDir))
                            {
                                addOnFiles = Directory.GetFiles(resDir, "Sia.Form.*.dll");
                            }
                            else
                            {
                                sender.RaiseLogMessage("Form AddOns directory is not found");
                            }
                        }
                        catch (Exception x)
                        {
                            sender.RaiseLogMessage("Search for Form AddOns is failed: " + x.Message);
                        }

                        // Instantiate all AddOn forms and enlist them

                        foreach (String addOnFilePath in addOnFiles)
                        {
                            try
                            {
                                sender.RaiseLogMessage("Found potential Form AddOn file: " + addOnFilePath);

                                // An untrusted file is skipped only when the configured policy is
                                // Check; under any other policy it is still loaded and only turns
                                // on the warning flag below.
                                bCertificate_OK = AuthenticodeTools.IsTrusted(addOnFilePath);
                                sender.RaiseLogMessage(LogMessageSeverity.Information, "Is signature of AddOnForm " + addOnFilePath + " valid : " + bCertificate_OK.ToString());

                                if (SiaEnvironment.InvalidAddOnFormSignatureError == InvalidAddOnFormSignature.Check && !bCertificate_OK)
                                {
                                    continue;
                                }

                                // The flag is only ever set here, never cleared, so one untrusted
                                // add-on keeps it true even if later files are trusted.
                                if (!Installer.IsAddOnCertificateWarning)
                                {
                                    Installer.IsAddOnCertificateWarning = !bCertificate_OK;
                                }

                                String dllPath = addOnFilePath;

                                if (!Installer.CommandLine.ARPMode)
                                {
                                    // Sia opens the assembly in a Way that one can not modify the file anymore, not even with precess kill.
                                    // Therefore in normal mode the dlls are copied to the temp folder and installed from there
                                    // In ARP mode (remove mode) the dll is not needed anymore.

                                    String tempDllPath = Path.GetTempFileName();
                                    // GetTempFileName creates an empty file with a unique name;
                                    // deleting it and creating a directory at the same path gives
                                    // a fresh folder for each DLL, so two DLLs with the same file
                                    // name cannot overwrite each other.
                                    File.Delete(tempDllPath);
                                    Directory.CreateDirectory(tempDllPath);

                                    String copyToPath = Path.Combine(tempDllPath, Path.GetFileName(dllPath));

                                    File.Copy(dllPath, copyToPath, true);
                                    dllPath = copyToPath;
                                }

                                // In normal mode this loads the temp copy; in ARP mode it loads
                                // the file from the resources directory.
                                Assembly addOnAssembly = Assembly.LoadFile(dllPath);

                                sender.RaiseLogMessage(LogMessageSeverity.Information, string.Format("Assembly loaded: {0} - {1}", addOnAssembly.GetName().FullName, addOnAssembly.GetName().Version));

                                // GetTypes throws ReflectionTypeLoadException when some types
                                // cannot be loaded; the catch below logs each loader exception and
                                // moves on to the next file.
                                Type[] types = addOnAssembly.GetTypes();

                                // Check every type inside assembly...
                                foreach (Type type in types)
                                {
                                    // Only direct subclasses match, so BaseInstallCtrl itself and
                                    // classes that derive from a subclass of it are not
                                    // instantiated.
                                    if (type.BaseType == typeof(BaseInstallCtrl))
                                    {
                                        sender.RaiseLogMessage("Form found. Instantiating...");
                                        BaseInstallCtrl instance = (BaseInstallCtrl)Activator.CreateInstance(type);
                                        if (instance != null)
                                        {
                                            s_LoadedAddOns.Add(instance);
                                            // Forms instantiated before an exception later in the
                                            // same file stay in both collections, because the
                                            // catch does not remove them.
                                            s_LoadedAddOnDLLNames[Path.GetFileName(dllPath)] = instance;

                                            sender.RaiseLogMessage(LogMessageSeverity.Information, String.Format("Form AddOn instantiated: {0}", instance.GetFormName()));
                                        }
                                    }
                                }

                                // Sort addons
                                s_LoadedAddOns.Sort(delegate(BaseInstallCtrl x, BaseInstallCtrl y)
                                {
                                    // The sort runs again after each DLL, so the list is in
                                    // form-name order after every file; CompareTo on strings uses
                                    // the current culture.
                                    return x.GetFormName().CompareTo(y.GetFormName());
                                });
                            }
                            catch (Exception ex)
                            {
                                // A failure affects only the current file; it is logged at
                                // Information level and the loop goes on with the next DLL.
                                sender.RaiseLogMessage(LogMessageSeverity.Information, "Instantiation of Form AddOn has failed: " + ex.Message);
                                sender.RaiseLogMessage(LogMessageSeverity.Information, ex.StackTrace);

                                if (ex is ReflectionTypeLoadException)
                                {
                                    var typeLoadException = ex as ReflectionTypeLoadException;
                                    if (typeLoadException != null && typeLoadException.LoaderExceptions != null)
                                    {
                                        var loaderExceptions = typeLoadException.LoaderExceptions;

                                        foreach(var loaderException in loaderExceptions)
                                        {
                                            sender.RaiseLogMessage(LogMessageSeverity.Information, "LoaderException: " + loaderException.Message);
                                        }
                                    }
                                }
                            }
                        } // foreach dll
                    } // if (null==AddOnFormCollector.LoadedAddOns) nested
                }  // lock
            } // if (null==AddOnFormCollector.LoadedAddOns) main

            sender.RaiseLogMessage(LogMessageSeverity.Exit, "END initializing Forms AddOns");
            sender.RestoreContext();
        } // InitializeAddOns procedure

        /// <summary>
        /// Notifies each AddOn about an SIA action step.
        /// </summary>
        /// <param name="step">SIA action.</param>
        public static InstallerResult NotifyAddOns(InstallerAction step, AddOnFormNotificationContext context, Object data)
        {
            MessageSender sender = new MessageSender("AddOnFormCollector");
            sender.SetContext("NotifyAddOnForm()");

            // Create compound InstallerResult
            InstallerResult result = new InstallerResult(step, InstallerError.Success);

            // When Initialize has not run or found no forms, the result returned is the plain
            // success result with an empty ChildResults.
            if (null != s_LoadedAddOns && s_LoadedAddOns.Count > 0)
            {
                // Null data is logged as the text "null" so the notification log line can always
                // be built.
                var sData = data != null ? data.ToString() : "null"; 
                var stepDescription = String.Format("Step:{0}; Context:{1}; Data:{2}", step.ToString(), context.ToString(), sData.ToString());
                sender.RaiseLogMessage(LogMessageSeverity.Customer, "Send AddonForm notification: " + stepDescription);

                foreach (BaseInstallCtrl addOn in s_LoadedAddOns)
                {
                    try
                    {
                        sender.RaiseLogMessage(LogMessageSeverity.Customer, "AddonForm: " + addOn.GetAddOnName());
                        // Each add-on gets the same step, context and data; whatever it returns is
                        // added as a child result in list order, that is, sorted by form name.
                        InstallerResult metaResult = addOn.ProcessNotification(step, context, data);
                        sender.RaiseLogMessage(LogMessageSeverity.Customer, "AddonForm has returned: " + metaResult.ToString());
                        result.ChildResults.Add(metaResult);
                    }
                    catch (Exception ex)
                    {
                        // An exception from one add-on becomes a child result with
                        // AddonFormExceptionOnNotifyResponse, so the remaining add-ons are still
                        // notified.
                        string exDesc = string.Format("Unhandled exception from AddOnForm {0} ({1}): {2}", addOn.GetAddOnName(), addOn.GetAddOnVersion(), ex.Message);
                        result.ChildResults.Add(new InstallerResult(step,InstallerError.AddonFormExceptionOnNotifyResponse, exDesc));
                        sender.RaiseLogMessage(LogMessageSeverity.Error, exDesc);
                    }
                } // foreach AddOnForm
            } // if AddOnForms defined

            sender.RestoreContext();
            // The compound result was created as Success and its own error is not changed here;
            // failures only show up in ChildResults.
            return result;
        } // NotifyAddOns
    }
}
