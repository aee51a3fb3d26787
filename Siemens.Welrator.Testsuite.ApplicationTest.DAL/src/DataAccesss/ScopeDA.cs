using System;
using System.Linq;
using Siemens.Welrator.Testsuite.ApplicationTest.CoreStorage;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Services.Utility;

namespace Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss
{
    using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Internal;

    /// <summary>
    /// Represents a single STScope object
    /// </summary>
    internal class ScopeDA : IScopeDA
    {
        /// <summary>
        /// Initializes a new instance of the ScopeDA class
        /// </summary>
        /// <param name="scopeObjId">Contains the unique identifier</param>
        /// <param name="scopeObjName">Contains the unique name value</param>
        /// <param name="scopeObj">Contains the STScope target link</param>
        /// <param name="testcaseId">Contains the unique identifier of parent object</param>
        internal ScopeDA(String scopeObjId, String scopeObjName, Object scopeObj, String testcaseId)
        {
            // Path is not set here and stays null until a caller assigns it.
            Id = scopeObjId;
            Name = scopeObjName;
            TargetLink = scopeObj;
            ParentId = testcaseId;
        }

        /// <summary>
        /// Gets the unique identifier
        /// </summary>
        public String Id { get; private set; }

        /// <summary>
        /// Gets the unique identifier of parent object
        /// </summary>
        public String ParentId { get; private set; }

        /// <summary>
        /// Gets the object name
        /// </summary>
        public String Name { get; private set; }

        /// <summary>
        /// Gets or sets the reference information to the object
        /// </summary>
        public String Path { get; set; }

        /// <summary>
        /// Gets or sets the target link to the scope object
        /// </summary>
        public Object TargetLink { get; set; }

        /// <summary>
        /// Trigger to the IDisposable implementation
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes class objects
        /// </summary>
        /// <param name="disposing">Contains the flag to indicates method was called from IDisposable interface or Destructor</param>
        protected virtual void Dispose(Boolean disposing)
        {
            // Repeated calls do nothing; only the first call clears the properties.
            if (m_Disposed)
            {
                return;
            }

            // After disposal every property reads null, so the object must not be used afterwards.
            // TargetLink is only dropped as a reference; Dispose is never called on it.
            Id = null;
            ParentId = null;
            Name = null;
            Path = null;
            TargetLink = null;

            m_Disposed = true;
        }

        private Boolean m_Disposed;
    }
}
