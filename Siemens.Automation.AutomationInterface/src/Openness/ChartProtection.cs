/*
 * Provides two adapters for charts. ChartProtection wraps one chart domain object and sends add,
 * change and remove of its password through that chart's IChartAccessControl service. Each request
 * first validates the current password and then writes the new protection key, with null meaning
 * no key. ChartProviderBrowsable acts as a browsable node tied to a controller target. It forwards
 * link, deletion, working-context and core-object queries to that target, reports no related
 * objects, and writes a fixed type marker into common object ids.
 */
using System;
using System.Collections;
using System.Security;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Automation.AutomationInterface.Openness
{
    public class ChartProtection
    {
        /// <summary>
        /// The chart whose access control is used; it must also implement IServiceProvider, because
        /// AccessControl casts it on every access and a failed cast throws InvalidCastException.
        /// </summary>
        private readonly IDomainObject m_Cfc;

        public ChartProtection(IDomainObject cfc)
        {
            if (cfc == null)
            {
                throw new ArgumentNullException("cfc");
            }
            m_Cfc = cfc;
        }

        /// <summary>
        /// Returns a delegate rather than a value, so each later call reads the protection key as
        /// it is at that moment, or null when the chart offers no access-control service.
        /// </summary>
        public Func<string> GetChartPassword
        {
            get { return GetAccessProtectionKey; }
        }

        /// <summary>
        /// Resolved again on every read, so a method that checks it for null and then uses it
        /// queries the service twice.
        /// </summary>
        private IChartAccessControl AccessControl
        {
            get { return Tools.GetService<IChartAccessControl>((IServiceProvider)m_Cfc); }
        }

        /// <summary>
        /// Adding passes null as the current password, so it succeeds only if ValidatePassword
        /// accepts null for this chart.
        /// </summary>
        public bool AddChartPassword(string passwordHash)
        {
            return SetAccessProtectionKey(null, passwordHash);
        }

        public bool ChangeChartPassword(SecureString currentPassword, string newPasswordHash)
        {
            return SetAccessProtectionKey(currentPassword, newPasswordHash);
        }

        public bool RemoveChartPassword(SecureString currentPassword)
        {
            // Removing writes a null key, which SetProtection receives as the new protection.
            return SetAccessProtectionKey(currentPassword, null);
        }

        private string GetAccessProtectionKey()
        {
            if (AccessControl == null)
            {
                return null;
            }
            return AccessControl.GetProtection();
        }

        /// <summary>
        /// Order matters: a missing service returns false, a rejected old password returns false
        /// before anything is written, and only then does SetProtection run and its IsOK decide the
        /// result; e.g. ChangeChartPassword with a wrong current password returns false without
        /// calling SetProtection.
        /// </summary>
        private bool SetAccessProtectionKey(SecureString oldPassword, string newKey)
        {
            if (AccessControl == null)
            {
                return false;
            }
            if (!AccessControl.ValidatePassword(oldPassword))
            {
                return false;
            }
            return AccessControl.SetProtection(newKey).IsOK;
        }
    }

    /// <summary>
    /// A node with no children whose link state, deletion state, working context and core object
    /// all come from the controller target passed in.
    /// </summary>
    public class ChartProviderBrowsable : IBrowsable, IServiceProvider, IWorkingContextProvider, IStrongCommonObjectIdSupport, ICoreTargetProvider
    {
        /// <summary>
        /// Type name reported by GetBrowsableType, built with no base type and no interface types.
        /// </summary>
        private const string browsableType = "Siemens.Welrator.FunctionCharts.ChartProviderType";

        private readonly IBrowsable m_ControllerTarget;

        public ChartProviderBrowsable(IBrowsable controllerTarget)
        {
            if (controllerTarget == null)
            {
                throw new ArgumentNullException("controllerTarget");
            }
            m_ControllerTarget = controllerTarget;
        }

        public bool IsLink
        {
            get { return m_ControllerTarget.IsLink; }
        }

        public bool IsDeleted
        {
            get { return m_ControllerTarget.IsDeleted; }
        }

        /// <summary>
        /// False matches GetRelatedObjects, which rejects more than one relation name.
        /// </summary>
        public bool SupportsMultiRelationQuery
        {
            get { return false; }
        }

        public IBrowsableTypeInfo GetBrowsableType()
        {
            return new CommonBrowsableTypeInfo((IBrowsableTypeInfo)null, (IBrowsableTypeInfo[])null, browsableType);
        }

        public IBrowsableCollection GetRelatedObjects(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter,
            string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
        {
            // A null or empty array throws ArgumentNullException, more than one name throws
            // ArgumentException, and a single name of any value yields a new empty collection
            // carrying the caller's behavior flag.
            if (relationNames == null || relationNames.Length == 0)
            {
                throw new ArgumentNullException("relationNames");
            }
            if (relationNames.Length > 1)
            {
                throw new ArgumentException("Multi relation query is not supported.", "relationNames");
            }
            return new BrowsableCollection((ICollection)new IBrowsable[0], collectionBehavior);
        }

        public object GetService(Type serviceType)
        {
            // Only these three interfaces are answered, each with this object; IServiceProvider
            // and ICoreTargetProvider, though implemented, return null, as does any other type.
            if (serviceType == typeof(IBrowsable) ||
                serviceType == typeof(IWorkingContextProvider) ||
                serviceType == typeof(IStrongCommonObjectIdSupport))
            {
                return this;
            }
            return null;
        }

        public IWorkingContext WorkingContext
        {
            // The cast is direct, so a controller target that does not implement
            // IWorkingContextProvider throws InvalidCastException here.
            get { return ((IWorkingContextProvider)m_ControllerTarget).WorkingContext; }
        }

        public string ResolverDlcId
        {
            get { return "Siemens.Automation.AutomationInterface.Pribevex.Loader"; }
        }

        public object WriteId(object commonObject, ICommonObjectIdWriter writer)
        {
            // A null writer throws before anything is written; otherwise only the fixed type
            // marker goes to the writer, and the controller target is returned to the caller.
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }
            writer.WriteString("Siemens.Automation.AutomationInterface.Openness.ChartProviderBrowsable");
            return m_ControllerTarget;
        }

        public object WriteRelativeId(object commonObject, ICommonObjectIdWriter writer, object baseObject)
        {
            // Relative ids are refused in every case.
            throw new NotSupportedException("ChartProviderBrowsable does not use relative CommonObjectIds.");
        }

        public Siemens.Automation.ObjectFrame.ICoreObject GetCoreTarget()
        {
            // Asks the controller target, if it is a service provider, for its ICoreObject; a
            // target that is not a service provider, or that returns no ICoreObject, gives null.
            IServiceProvider serviceProvider = m_ControllerTarget as IServiceProvider;
            return (serviceProvider != null ? serviceProvider.GetService(typeof(Siemens.Automation.ObjectFrame.ICoreObject)) : null)
                as Siemens.Automation.ObjectFrame.ICoreObject;
        }
    }
}
