namespace Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal
{
    using System;

    /// <summary>
    /// Define objects who have scope information
    /// </summary>
    public interface IScopeDataObject : IDisposable
    {
        /// <summary>
        /// Gets Parent ID from the scope object
        /// </summary>
        string ParentId { get; }
    }
}
