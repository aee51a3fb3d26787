using System;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.SystemTest.DAL.Interfaces;
using Siemens.Welrator.Testsuite.Common.Resources.Enums;

namespace Siemens.Welrator.Testsuite.SystemTest.DAL.DataAccess
{
    /// <summary>
    /// Data Access Class for the test suite.
    /// </summary>
    internal class SystemTestScopeDA : ISystemTestScopeDA , IScopeDataObject, IDisposable
    {
        /// <summary>
        /// Flag: Has Disposed already been called?
        /// </summary>
        private bool m_Disposed;

        /// <summary>
        /// Parent Id for the Scope.
        /// </summary>
        public string ParentId { get; private set; }

        /// <summary>
        /// Gets or sets the Server Type.
        /// </summary>
        /// <value>
        /// Server Interface 
        /// </value>
        public ServerInterface ServerInterfaceType { get; set; }

        /// <summary>
        /// Gets or sets the Opcua address.
        /// </summary>
        /// <value>
        /// The Opc server address.
        /// </value>
        public string OpcuaAddress { get; set; }

        /// <summary>
        /// Gets or sets the Target plc address.
        /// </summary>
        /// <value>
        /// Specifies the target folder store object
        /// </value>
        public string TargetFolderPath { get; set; }

        /// <summary>
        /// Initializes a new instance of the Testsuite with Information
        /// </summary>
        /// <param name="testcaseId">Test suite id.</param>
        /// <param name="address">Opc Server IP Address.</param>
        /// <param name="targetLocation">target path for the test suite.</param>
        /// <param name="serverType">Server interface Type.</param>
        internal SystemTestScopeDA(
            string testcaseId, 
            string address, 
            string targetLocation, 
            ServerInterface serverType)
        {
            // ParentId links this scope to its owning test case. It can be set only here and
            // cleared only by Dispose.
            this.ParentId = testcaseId;
            this.OpcuaAddress = address;
            this.TargetFolderPath = targetLocation;
            this.ServerInterfaceType = serverType;
        }
               
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing, so a second Dispose leaves the cleared values as they
            // are.
            if (m_Disposed)
            {
                return;
            }

            // After disposal the id, path and address read as null. ServerInterfaceType keeps its
            // last value.
            this.ParentId = null;
            this.TargetFolderPath = null;
            this.OpcuaAddress = null;
            m_Disposed = true;
        }
    }
}
