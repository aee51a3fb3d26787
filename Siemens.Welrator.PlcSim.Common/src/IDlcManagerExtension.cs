/*
 * Lets services be loaded from a DLC manager by interface type alone. A static table maps each
 * known service interface to its string id. When no explicit id is given, Get looks the type up
 * there, then loads by id and casts to the requested type. The table is filled once in the static
 * constructor, so another service can be loaded without an id only after a Register line for it is
 * added there.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.Settings;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Automation.DomainServices;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ProjectManager.Persistence;
using Siemens.Automation.UserProjectManagement.BL.PrimaryProject;

namespace Siemens.Welrator.PlcSim.Common
{
    public static class IDlcManagerExtension
    {
        /// <summary>
        /// Filled only during type initialisation and only read afterwards.
        /// </summary>
        private static readonly Dictionary<Type, string> Known;

        static IDlcManagerExtension()
        {
            Known = new Dictionary<Type, string>();
            Register<ICommandProcessor>("Siemens.Automation.CommonServices.CommandProcessor");
            Register<IAddressService>("Siemens.Automation.DomainServices.AddressService");
            Register<ISynchronizeInvoke>("Siemens.Automation.Basics.Synchronizer.ThreadSynchronizer");
            Register<ISelectionProvider>("Siemens.Automation.CommonServices.SelectionProvider");
            Register<IViewManager>("Siemens.Automation.FrameApplication.ViewManager");
            Register<IActiveView>("Siemens.Automation.FrameApplication.ActiveViewService");
            Register<IPrimaryProjectManager>("Siemens.Automation.UserProjectManagement.BL.PrimaryProject.PrimaryProjectManager");
            Register<IFeedbackService>("Siemens.Automation.CommonServices.FeedbackService");
            Register<ISettingsService>("Siemens.Automation.CommonServices.SettingsService");
            Register<IConnectionService>("Siemens.Automation.DomainServices.ConnectionService");
            Register<IWindowManager>("Siemens.Automation.FrameApplication.WindowManager");
            Register<IIconService>("Siemens.Automation.CommonServices.IconService");
            Register<ILifelistService>("Siemens.Automation.DomainServices.LifelistService");
            Register<ICoreContext>("Siemens.Automation.ObjectFrame.CoreContext");
        }

        private static void Register<T>(string id)
        {
            // Indexer assignment, so registering the same type twice keeps the later id instead of
            // throwing.
            Known[typeof(T)] = id;
        }

        /// <summary>
        /// An explicit id always wins over the table: Get&lt;ICommandProcessor&gt;() loads the
        /// registered id, while passing an id loads that id instead.
        /// </summary>
        public static T Get<T>(this IDlcManager dlc, string id = null)
        {
            // For an unregistered type without id, TryGetValue fails and ArgumentNullException for
            // "id" is thrown; a successful lookup also fills id for the load below.
            if (id == null && !Known.TryGetValue(typeof(T), out id))
                throw new ArgumentNullException("id",
                    "Requested DLC type is unknown. DLC id is required.");
            // Direct cast, so a loaded service that does not implement T throws
            // InvalidCastException.
            return (T)dlc.Load(id, true);
        }
    }
}
