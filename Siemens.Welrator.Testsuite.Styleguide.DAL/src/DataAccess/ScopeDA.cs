using System;

using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Internal;

namespace Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess
{
    /// <summary>
    /// Links a ruleset, through ParentId, to one target object in its execution scope.
    /// </summary>
    internal class ScopeDA : IScopeDA
    {
        #region ScopeDa Properties

        /// <summary>Gets the id of this instance</summary>
        public string Id { get; private set; }

        /// <summary>Gets the id of this Parent id instance</summary>
        public string ParentId { get; private set; }

        /// <summary>Gets the Name of this instance</summary>
        public string Name { get; private set; }

        /// <summary>Gets or sets the Implementation Path</summary>
        public string Path { get; set; }

        /// <summary>Gets or sets the Target Link(ModelLibrary/CompilationUnit)</summary>
        public object TargetLink { get; set; }

        #endregion ScopeDa Properties
        #region Constructor

        /// <summary>
        /// Constructs a new instance of the <see cref="ScopeDA " />class.
        /// </summary>
        /// <param name="scopeObjId">The unique identifier for the scope object</param>
        /// <param name="scopeObjName">The name of scope object</param>
        /// <param name="scopeObj">The scope object</param>
        /// <param name="rulesetId">The ruleset ID.</param>
        public ScopeDA(string scopeObjId, string scopeObjName, object scopeObj ,string rulesetId)
        {
            // Values are stored without checks; Path is not set here and stays null until
            // assigned.
            Id = scopeObjId;
            Name = scopeObjName;
            TargetLink = scopeObj;
            ParentId = rulesetId;
        }
        #endregion

        #region IDisposable implementation

        /// <summary>
        /// Dispose the ScopeDA.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose the ScopeDA. including unmanage and manage resources.
        /// </summary>
        /// <param name="disposing">
        /// true, if managed resource should also be disposed.(called by user); otherwise false (called by destructor)
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Returns early on repeated calls.
            if (m_Disposed) // if true, so dispose() already called and return; Otherwise, execute remaining code.
            {
                return;
            }

            // Only references are dropped; TargetLink itself is not disposed, only released.
            Id = null;
            ParentId = null;
            Name = null;
            Path = null;
            TargetLink = null;

            m_Disposed = true;
        }
        #endregion

        private bool m_Disposed;
    }
}
