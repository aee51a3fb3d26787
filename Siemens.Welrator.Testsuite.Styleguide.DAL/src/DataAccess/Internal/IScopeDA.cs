using System;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;

namespace Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Internal
{
    /// <summary>
    /// This is the scope data interface. The scope data object will expose its
    /// methods and properties through this interface.
    /// </summary>
    public interface IScopeDA : IScopeDataObject, IDisposable
    {
        #region Properties

        /// <summary>
        /// Gets or sets the scope path
        /// </summary>
        string Path { get; set; }

        /// <summary>
        /// Gets the scope name
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets or sets object representing the scope
        /// </summary>
        object TargetLink { get; set; }

        /// <summary>
        /// Gets the id of the scope
        /// </summary>
        string Id { get; }

        #endregion
    }
}
