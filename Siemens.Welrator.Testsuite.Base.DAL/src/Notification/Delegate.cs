using Siemens.Welrator.Testsuite.Common.Entity.Internal;

namespace Siemens.Welrator.Testsuite.Base.DAL.Notification
{
    /// <summary>
    /// Provides information about the a occurrence of the data access object creating.
    /// </summary>
    /// <param name="sender">The object who has sent the event.</param>
    /// <param name="e">An instance of <see cref="DataAccessObjectEventArgs"/> which contains information existing in data access object.</param>
    public delegate void DataAccessObjectCreated(object sender, DataAccessObjectEventArgs e);

    /// <summary>
    /// Provides information about the a occurrence of the data access object deleting.
    /// </summary>
    /// <param name="sender">The object who has sent the event.</param>
    /// <param name="e">An instance of <see cref="DataAccessObjectEventArgs"/> which contains information existing in data access object.</param>
    public delegate void DataAccessObjectDeleted(object sender, DataAccessObjectEventArgs e);
}
