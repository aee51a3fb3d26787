namespace Siemens.Welrator.Testsuite.SystemTest.CoreStorage.Data
{
    using Siemens.Welrator.Testsuite.Common.Resources.Enums;
    using Siemens.Welrator.Testsuite.SystemTest.CoreStorage.Data.Internal;
    using Siemens.Welrator.Testsuite.Base.CoreStorage.Data.Internal;

    using System;

    /// <summary>
    /// Provides a acess to Get the Scope-Storage-Data
    /// </summary>
    public class ScopeStorageData : IScopeStorageData
    {
        /// <summary>
        /// Gets the ParentId
        /// </summary>
        public string ParentId
        {
            // Set only by the constructor; the other three properties can be changed later.
            get;
        }

        /// <summary>
        /// Gets or sets the ServerInterfaceType
        /// </summary>
        public ServerInterface ServerInterfaceType
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the OpcuaAddress
        /// </summary>
        public string OpcuaAddress
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the TargetFolderPath
        /// </summary>
        public string TargetFolderPath
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScopeStorageData" /> class
        /// </summary>
        /// <param name="parentId">parentId as a String</param>
        /// <param name="opcuaAddress">OpcAddress as a String</param>
        /// <param name="targetFolderPath">targetPath as a String</param>
        /// <param name="severInterfaceType">OpcuaType as a number</param>
        public ScopeStorageData(string parentId, string opcuaAddress, string targetFolderPath, ServerInterface severInterfaceType)
        {
            // No argument is validated; nulls are stored as given. The interface type is the last
            // parameter, after the two strings, though it is assigned first.
            this.ParentId = parentId;
            this.ServerInterfaceType = severInterfaceType;
            this.OpcuaAddress = opcuaAddress;
            this.TargetFolderPath = targetFolderPath;
        }
    }
    
}
