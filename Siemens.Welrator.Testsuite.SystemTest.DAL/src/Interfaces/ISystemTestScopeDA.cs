namespace Siemens.Welrator.Testsuite.SystemTest.DAL.Interfaces
{
    using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
    using Siemens.Welrator.Testsuite.Common.Resources.Enums;

    /// <summary>
    /// Describes one execution target of a testcase, with the scope-specific settings that are also
    /// written as ExecutionInfo attributes at creation.
    /// </summary>
    [System.CLSCompliant(false)]
    public interface ISystemTestScopeDA : IScopeDataObject
    {
        /// <summary>
        /// Gets or sets the server interface type.
        /// </summary>
        /// <value>
        /// The server interface type.
        /// </value>
        ServerInterface ServerInterfaceType
        {
            // Starts as UserDefined for testcases created with default values.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the opcua address.
        /// </summary>
        /// <value>
        /// The opcua address.
        /// </value>
        string OpcuaAddress
        {
            // Starts as an empty string for testcases created with default values.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the target folderpath.
        /// </summary>
        /// <value>
        /// The target folderpath.
        /// </value>
        string TargetFolderPath
        {
            // Starts as an empty string for testcases created with default values.
            get;
            set;
        }
    }
}
