namespace Siemens.Welrator.Testsuite.SystemTest.BL.DomainLogic
{
    using System;
    using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
    using Siemens.Welrator.Testsuite.Common.OpcuaInjection.Interfaces;
    using Siemens.Welrator.Testsuite.Common.Resources.Enums;
    using Siemens.Welrator.Testsuite.Common.Validators;
    using Siemens.Welrator.Testsuite.SystemTest.BL.Interfaces;

    /// <summary>
    ///     Class to implement SystemTest ScopeDO.
    /// </summary>
    [CLSCompliant(false)]
    public class SystemTestScopeDO : ISystemTestScopeDO
    {
        private readonly IOpcuaDataManager m_OpcuaDataManager;

        /// <summary>
        /// Initializes a new instance of <see cref="SystemTestScopeDO"/> class.
        /// </summary>
        /// <param name="opcuaDataManager">opcua data manager.</param>
        /// <param name="testcaseId">testcaseId of the testcase.</param>
        /// <param name="address">address of the opcua file.</param>
        /// <param name="targetLocation">opcua files location.</param>
        /// <param name="serverType">Type of the server.</param>
        public SystemTestScopeDO(IOpcuaDataManager opcuaDataManager, string testcaseId, string address, string targetLocation, ServerInterface serverType)
        {
            this.m_OpcuaDataManager = opcuaDataManager;
            this.ParentId = testcaseId;
            this.OpcuaAddress = address;
            this.TargetFolderPath = targetLocation;
            this.ServerInterfaceType = serverType;

            // Runs last because it reads the data manager, folder path and server type assigned
            // above. The result is fixed here and is not recomputed if the folder contents change
            // later.
            ValidateTargetFolderPath();
        }

        /// <summary>
        ///     Gets ParentId of the Interface
        /// </summary>
        public string ParentId { get; }

        /// <summary>
        /// Gets the server type.
        /// </summary>
        public ServerInterface ServerInterfaceType { get; }

        /// <summary>
        ///     Gets OpcuaAddress of the Interface
        /// </summary>
        public string OpcuaAddress { get; }

        /// <summary>
        ///     Gets location of the Interface
        /// </summary>
        public string TargetFolderPath { get; }

        /// <summary>
        ///     Gets a value indicating whether IsTargetFolderPathValid of the Interface
        /// </summary>
        public bool IsTargetFolderPathValid { get; private set; }

        /// <inheritdoc/>
        public bool Compare(ISystemTestScopeDO value)
        {
            // All four fields must match, ignoring case with the invariant culture, so "C:\Data"
            // and "c:\data" count as the same folder. A null value throws a
            // NullReferenceException.
            if (string.Equals(value.OpcuaAddress, this.OpcuaAddress, StringComparison.InvariantCultureIgnoreCase) &&
                string.Equals(value.TargetFolderPath, this.TargetFolderPath, StringComparison.InvariantCultureIgnoreCase) &&
                string.Equals(value.ParentId, this.ParentId, StringComparison.InvariantCultureIgnoreCase) &&
                string.Equals(value.ServerInterfaceType.ToString(), this.ServerInterfaceType.ToString(), StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            return false;
        }

        /// <inheritdoc/>
        public bool CompareScope(ISystemTestScopeDO value)
        {
            // Same as Compare but without ParentId, so scopes of different testcases with equal
            // address, folder and server type count as equal.
            if (string.Equals(value.OpcuaAddress, this.OpcuaAddress, StringComparison.InvariantCultureIgnoreCase) &&
                string.Equals(value.TargetFolderPath, this.TargetFolderPath, StringComparison.InvariantCultureIgnoreCase) &&
                string.Equals(value.ServerInterfaceType.ToString(), this.ServerInterfaceType.ToString(), StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            return false;
        }

        private void ValidateTargetFolderPath()
        {
            FolderPathValidator m_TargetFolderPath = new FolderPathValidator();

            // The && short-circuits, so the data manager is only asked about OPC UA files once the
            // path itself passes format validation.
            this.IsTargetFolderPathValid = m_TargetFolderPath.Validate(this.TargetFolderPath) == FolderPathValidationResult.Valid && this.m_OpcuaDataManager.IsValidOpcuaFilesAvailable(this.TargetFolderPath, this.ServerInterfaceType);
        }
    }
}
