using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;

namespace Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Internal
{
    /// <summary>
    /// This is the Rule data interface. The Rule object will expose its methods and properties through this interface.
    /// </summary>
    public interface IRuleDA : IDataObject, IDisposable
    {
        #region Properties

        /// <summary>
        /// Gets the dictionary containing rule attributes
        /// </summary>
        Dictionary<string, string> Attributes { get; }

        /// <summary>
        /// Gets the list of additional properties 
        /// </summary>
        List<IAdditionalPropertyDA> AdditionalProperties { get; }

        /// <summary>
        /// Gets the modified time
        /// </summary>
        string ModifiedTime { get; }

        #endregion

        #region Events

        /// <summary>
        /// This event is raised whenever the attribute changes
        /// </summary>
        event TestsuitePropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// This event is raised whenever the additional property gets deleted
        /// </summary>
        event ChildrenRemovedEventHandler AdditionalPropertyDeletedEventHandler;

        /// <summary>
        /// This event is raised whenever the additional property gets added
        /// </summary>
        event ChildrenAddedEventHandler AdditionalPropertyAddedEventHandler;

        #endregion
    }
}
