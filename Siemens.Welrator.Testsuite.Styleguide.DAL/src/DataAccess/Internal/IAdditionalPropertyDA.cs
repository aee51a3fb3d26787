using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;

namespace Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Internal
{
    /// <summary>
    /// This is the Additional Property data interface. 
    /// The Additional Property data object will expose its methods and properties through this interface.
    /// </summary>
    public interface IAdditionalPropertyDA : IDataObject, IDisposable

    {
        #region Properties

        /// <summary>
        /// Gets the dictionary containing additional property attributes
        /// </summary>
        Dictionary<string, string> Attributes { get; }

        /// <summary>
        /// Gets the modified time value
        /// </summary>
        string ModifiedTime { get; }

        #endregion

        #region Events

        /// <summary>
        /// Attributes and ModifiedTime have no setters on this interface, so this event is the only
        /// change notification a consumer of the interface can subscribe to.
        /// </summary>
        event TestsuitePropertyChangedEventHandler PropertyChanged;

        #endregion

    }
}
