using Siemens.Automation.Basics.Browsing;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Common.Services.Utility;

namespace Siemens.Welrator.Testsuite.Common.Services.TargetProvider.UI
{
    /// <summary>
    /// An interface class for target provider
    /// </summary>
    public interface ITargetUiDataProvider
    {
        /// <summary>
        /// Fetches supported objects based on parent
        /// </summary>
        /// <param name="parent">Parent object</param>
        /// <param name="relationNames">Types of children</param>
        /// <param name="filter">Filter object</param>
        /// <param name="sorter">Sort instruction</param>
        /// <param name="collectionBehavior">Collection behaviour</param>
        /// <returns>Chidren belongs to parent based on relation names</returns>
        List<IBrowsable> GetSupportedBrowsables(IBrowsable parent, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, BrowsableCollectionBehavior collectionBehavior);

        /// <summary>
        /// Fetches supported targets based on parent
        /// </summary>
        /// <param name="parent">Parent object</param>
        /// <param name="relationNames">Types of children</param>
        /// <param name="filter">Filter object</param>
        /// <param name="sorter">Sort instruction</param>
        /// <param name="collectionBehavior">Collection behaviour</param>
        /// <returns>Chidren belongs to parent based on relation names</returns>
        List<IBrowsable> GetSupportedTarget(IBrowsable parent, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, BrowsableCollectionBehavior collectionBehavior);

        /// <summary>
        /// Fetches target from project root
        /// </summary>
        /// <param name="parent">Parent object</param>
        /// <param name="relationNames">Types of children</param>
        /// <param name="filter">Filter object</param>
        /// <param name="sorter">Sort instruction</param>
        /// <param name="collectionBehavior">Collection behaviour</param>
        /// <returns>Chidren belongs to parent based on relation names</returns>
        List<IBrowsable> GetTargetFromProjectRoot(IBrowsable parent, string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, BrowsableCollectionBehavior collectionBehavior);

        /// <summary>
        /// Fetches supported PLC's based on parent
        /// </summary>
        /// <param name="browsable">Parent object</param>
        /// <returns>Collection of browsable object if there are PLC</returns>
        IBrowsableCollection GetAllSupportedPlc(IBrowsable browsable);

        /// <summary>
        /// Provides information if any of the target is online
        /// </summary>
        /// <param name="selectedScopeBrowsables">List of selected target</param>
        /// <returns>True if online, false otherwisse</returns>
        bool IsAnyTargetOnline(IList<IBrowsable> selectedScopeBrowsables);

        /// <summary>
        /// Fetches childrens based on object selector for selected target
        /// </summary>
        /// <param name="selectedScopeBrowsable">Parent object</param>
        /// <param name="objectSelector">Selector to fetch particular kind child</param>
        /// <returns>Childres of parent which belongs to object selector</returns>
        IList<IBrowsable> GetChildrenObjects(IList<IBrowsable> selectedScopeBrowsable, string objectSelector);

        /// <summary>
        /// Fetches child based on object selector
        /// </summary>
        /// <param name="parentBrowsable">Parent object</param>
        /// <param name="childId">Child</param>
        /// <param name="objectSelector">Selector to fetch particular kind child</param>
        /// <returns>UI object</returns>
        ITiaUiObject GetTiaUiObject(IBrowsable parentBrowsable, string childId, string objectSelector);

        /// <summary>
        /// Fetches Node Id and control Id for the requested property
        /// </summary>
        /// <param name="selectedTarget">Parent object</param>
        /// <param name="propertyName">User input for properpy</param>
        /// <param name="nodeId">Node Id need to fetch</param>
        /// <param name="controlId"> control Id need to fetch</param>
        void GetPropertyNodeIdAndControlId(IBrowsable selectedTarget, string propertyName, out string nodeId, out string controlId);

        /// <summary>
        /// Fetches all PLC DB Memners
        /// </summary>
        /// <param name="plcBrowsable">PLC objec</param>
        /// <returns>List of objects</returns>
        List<IBrowsable> RetrieveDbCollection(IBrowsable plcBrowsable);

        /// <summary>
        /// Gets the names of the corresponding members in the  Db
        /// </summary>
        /// <param name="plcBrowsable">PLC browsable object</param>
        /// <param name="userEnteredDbName">user entered db name search</param>
        /// <returns>Name of db regiter indciated by indexes</returns>
        string GetDbMemberName(IBrowsable plcBrowsable, string userEnteredDbName);

        /// <summary>
        /// Gets the corresponding members Ip Address,Subnet Mask and Default gateway property
        /// </summary>
        /// <param name="plcBrowsable">PLC browsable object</param>
        /// <returns>IPv4 Address,Ipv4 Subnet Mask and Ipv4 DefaultGateway instance class details</returns>
        NetworkDetails GetPlcIpAddress(IBrowsable plcBrowsable);
    }
}
