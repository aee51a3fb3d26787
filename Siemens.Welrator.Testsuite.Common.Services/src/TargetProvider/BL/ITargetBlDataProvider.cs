using System;

namespace Siemens.Welrator.Testsuite.Common.Services.TargetProvider.BL
{
    ///<summary>
    /// This is a Target BL Data provider which would be responsible to perform below Actions.
    /// 1. Get TiaObject for Partner/Provider.
    /// 2. Get TiaObjectName and Id from Partner/Provider.
    /// </summary>
    public interface ITargetBlDataProvider
    {
        ///<summary>
        /// The below methods would perform the Actions to get ITiaObject for Partner/Provider.
        ///</summary>
        ITiaObject GetObject(object targetBrowsable, string attributeName, string objectSelector, bool skipNestedChildrens);

        ///<summary>
        /// The below methods would perform the Actions to get ITiaObject for Partner/Provider.
        ///</summary>
        ITiaObject GetObject(object targetBrowsable, Enum objectType);

        ///<summary>
        /// The below methods would perform the Actions to get TiaObjectName and Id from Partner/Provider.
        ///</summary>
        string GetTiaObjectName(object tiaObject);

        ///<summary>
        /// These methods will provide a capability to fetch the Plc by name from the passed Parent node.
        ///</summary>
        object FindPlcByName(string plcName, object parent);
    }
}
