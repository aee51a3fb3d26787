/*
 * Keeps one DcbTypeCatalog per chart container. GetCatalog builds a catalog with the provider's
 * working context the first time a container is requested, then returns that same instance on
 * later calls. UnloadCatalog drops the cached entry, so the next GetCatalog call for that
 * container builds a fresh catalog. Both methods take the same lock, so two threads cannot both
 * find a container missing and each create a catalog for it.
 */
using System.Collections.Generic;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.Welrator.ES.Interfaces;


namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic
{
    /// <summary>
    /// Provides the DCB type catalogs per chart container.
    /// </summary>
    internal class DcbTypeCatalogProvider : AbstractDlcBase, IDcbTypeCatalogProvider
    {


        #region Public methods

        /// <summary>
        /// Gets the catalog.
        /// </summary>
        /// <param name="chartContainer">The chart container.</param>
        public DcbTypeCatalog GetCatalog(IDomainObject chartContainer)
        {
            lock (m_LockObject)
            {
                if (m_ChartContainer2DcbTypeCatalogs.ContainsKey(chartContainer))
                {
                    return m_ChartContainer2DcbTypeCatalogs[chartContainer];
                }
                else
                {
                    DcbTypeCatalog newCatalog = new DcbTypeCatalog(this.WorkingContext, chartContainer);
                    // Storing the new catalog before returning it is what lets later calls for the
                    // same container get this instance.
                    m_ChartContainer2DcbTypeCatalogs.Add(chartContainer, newCatalog);
                    return newCatalog;
                }
            }
        }

        /// <summary>
        /// Unloadcatalogs the specified chart container.
        /// </summary>
        /// <param name="chartContainer">The chart container.</param>
        public void UnloadCatalog(IDomainObject chartContainer)
        {
            lock (m_LockObject)
            {
                // Removing a container that is not cached does nothing, so unloading twice is
                // harmless.
                m_ChartContainer2DcbTypeCatalogs.Remove(chartContainer);
            }
        }

        #endregion Public methods

        /// <summary>
        /// Keys are matched with the default equality of IDomainObject.
        /// </summary>
        private readonly Dictionary<IDomainObject, DcbTypeCatalog> m_ChartContainer2DcbTypeCatalogs = new Dictionary<IDomainObject, DcbTypeCatalog>();

        private readonly object m_LockObject = new object();
    }
}
