using System.Diagnostics.CodeAnalysis;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic.Internal;


namespace Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic
{
    /// <summary>
    /// The domain class for Scope
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class ScopeDO : IScopeDO
    {
        #region Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="ScopeDO"/> class.
        /// </summary>
        /// <param name="scopeObjId">Scope Id</param>
        /// <param name="scopeObjName">Scope Name</param>
		/// <param name="scopeObj">Scope</param>
		/// <param name="testcaseId">Parent Testcase ID</param>
        public ScopeDO(string scopeObjId, string scopeObjName, object scopeObj, string testcaseId)
        {
            // Id, name and parent id are fixed here and cannot change later. Path is not set by
            // the constructor and stays null until assigned, while TargetLink may be replaced.
            Id = scopeObjId;
            Name = scopeObjName;
            TargetLink = scopeObj;
            ParentId = testcaseId;
        }

        #endregion

        #region Properties
        #region IScopeDomainObject Members

        /// <summary>
        /// Gets the ID of Scope
        /// </summary>
        public string Id { get; }

        /// <summary>
        /// Gets the ID of Parent Testcase
        /// </summary>
        public string ParentId { get; }

        /// <summary>
        /// Gets the Name
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets or sets the Path
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Gets or sets the Target link
        /// </summary>
        public object TargetLink { get; set; }

        #endregion
        #endregion
    }
}
