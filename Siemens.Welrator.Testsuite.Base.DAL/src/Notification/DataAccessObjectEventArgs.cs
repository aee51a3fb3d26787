using System;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;

namespace Siemens.Welrator.Testsuite.Base.DAL.Notification
{
    /// <summary>
    /// Contains the information which are relevant for the DataAccessObject
    /// </summary>
    public class DataAccessObjectEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the id of the object.
        /// </summary>
        public string Id
        {
            // Stays null when built from a data object, because only the id-based constructor sets
            // it. In that case read the id from DataAccessObject.
            get;
        }

        /// <summary>
        /// Gets the parent of the object.
        /// </summary>
        public IPlatformWrapper ParentObject
        {
            get;
        }

        /// <summary>
        /// Gets the data access object.
        /// </summary>
        public IDataObject DataAccessObject
        {
            // Null when built from an id, so handlers must check it before use.
            get;
        }

        /// <summary>
        /// Gets the event context.
        /// </summary>
        public EventContext Context
        {
            get;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataAccessObjectEventArgs"/> class.
        /// </summary>
        /// <param name="parentObject">The parent object.</param>
        /// <param name="dataObject">The data object.</param>
        /// <param name="context">The event context.</param>
        public DataAccessObjectEventArgs(IPlatformWrapper parentObject, IDataObject dataObject, EventContext context)
        {
            // Parent and data object are both required here. The id-based constructor checks only
            // the id.
            if (parentObject == null)
            {
                throw new ArgumentNullException(nameof(parentObject));
            }

            if (dataObject == null)
            {
                throw new ArgumentNullException(nameof(dataObject));
            }

            ParentObject = parentObject;

            DataAccessObject = dataObject;

            Context = context;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataAccessObjectEventArgs"/> class.
        /// </summary>
        /// <param name="parentObject">The parent object.</param>
        /// <param name="objectId">The id of the object.</param>
        /// <param name="context">The event context.</param>
        public DataAccessObjectEventArgs(IPlatformWrapper parentObject, string objectId, EventContext context)
        {
            // Empty is rejected as well as null, and both throw ArgumentNullException.
            if (string.IsNullOrEmpty(objectId))
            {
                throw new ArgumentNullException(nameof(objectId));
            }

            ParentObject = parentObject;

            // In this form the object itself is not carried, so Id is its only identification.
            DataAccessObject = null;

            Context = context;

            Id = objectId;
        }
    }
}
