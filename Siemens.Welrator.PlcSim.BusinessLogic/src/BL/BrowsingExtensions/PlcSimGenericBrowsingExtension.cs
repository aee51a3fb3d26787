/*
 * Acts as a working-context component and generic-browser extension for PlcSim that adds no
 * browsing content of its own. Extra children pass through unchanged, and child queries return a
 * new collection built from the caller's sorter, filter and behavior. Attach only stores the
 * context, and the other lifecycle hooks do nothing.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;

namespace Siemens.Welrator.PlcSim.BL.BrowsingExtensions
{
    internal class PlcSimGenericBrowsingExtension : IDlc, IGenericBrowserBrowsingExtension
    {
        public IBrowsableCollection GetAdditionalChildren(IBrowsable parent, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, IBrowsableCollection targetCollection)
        {
            // Hands back the caller's collection as is, so nothing is added to it.
            return targetCollection;
        }

        public IBrowsableCollection GetChildren(IBrowsable parent, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, BrowsableCollectionBehavior collectionBehavior)
        {
            if(parent == null) {
                throw new ArgumentNullException(nameof(parent));
            }
            if(relationNames == null) {
                throw new ArgumentNullException(nameof(relationNames));
            }
            // Exactly one relation name is accepted; an empty array or two or more names throw, in
            // line with SupportsMultiRelationQuery being false.
            if(relationNames.Rank != 1 || relationNames.Length != 1) {
                throw new NotSupportedException("PlcSim extension does not support multiple relations");
            }
            return new BrowsableCollection(null, sorter, filter, collectionBehavior);
        }
        public bool SupportsMultiRelationQuery => false;

        #region IDlc implementation

        public bool Attach(IWorkingContext workingContext)
        {
            WorkingContext = workingContext;
            return true;
        }

        public void PostAttach()
        {
        }

        public void PreDetach()
        {
        }

        public void Detach()
        {
        }

        /// <summary>
        /// Returns null instead of a copy bound to the new context.
        /// </summary>
        public IDlc Clone(IWorkingContext workingContext)
        {
            return null;
        }

        public PreDetachResults CanUnload { get; }
        public string ClassName => GetType().FullName;
        public IWorkingContext WorkingContext { get; private set; }

        #endregion
    }
}
