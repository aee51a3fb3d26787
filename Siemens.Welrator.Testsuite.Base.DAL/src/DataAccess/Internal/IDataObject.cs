namespace Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal
{
    using System;

    /// <summary>
    /// Contains the methods which are provided from data access objects.The data access objects are doing all the business of accessing the data. All other classes should use these objects to access the data
    /// </summary>
    public interface IDataObject : IDisposable
    {
        /// <summary>
        /// Gets the id of the data access object.
        /// </summary>
        /// <returns>The is of the data access object.</returns>
        /// <value>
        /// The id.
        /// </value>
        string Id { get; }

        /// <summary>
        /// Gets the id of the parent.
        /// </summary>
        /// <returns>The id of the parent.</returns>
        /// <value>
        /// The parent id.
        /// </value>
        string ParentId { get; }

        /// <summary>
        /// Gets the name of the data access object.
        /// </summary>
        /// <returns>The name of the data access object.</returns>
        /// <value>
        /// The name.
        /// </value>
        string Name { get; }
    }
}
