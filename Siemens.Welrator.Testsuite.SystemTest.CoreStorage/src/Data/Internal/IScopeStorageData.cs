namespace Siemens.Welrator.Testsuite.SystemTest.CoreStorage.Data.Internal
{
    using Siemens.Welrator.Testsuite.Common.Resources.Enums;
    using System;
    using Siemens.Welrator.Testsuite.Base.CoreStorage.Data.Internal;

    /// <summary>
    /// Provides a acess to Get the Scope-Storage-Data
    /// </summary>
    [CLSCompliant(false)]
    public interface IScopeStorageData : IBaseScopeStorageData

    {
        /// <summary>
        /// Gets or sets the ServerInterfaceType
        /// </summary>
        ServerInterface ServerInterfaceType { get; set; }

        /// <summary>
        /// Gets or sets the OpcuaAddress
        /// </summary>
        string OpcuaAddress { get; set; }

        /// <summary>
        /// Gets or sets the TargetFolderPath
        /// </summary>
        string TargetFolderPath { get; set; }
    }
}
