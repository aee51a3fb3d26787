/*
 * Declares contracts for domain objects, each identified by Id, ParentId and Name, and for a
 * disposable manager whose Create builds such a domain object from a data-access object.
 */
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using System;

namespace Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal
{
    /// <summary>
    /// Exposes only ParentId, without the Id and Name that IDomainObject adds.
    /// </summary>
    public interface IScopeDomainObject
    {
        string ParentId { get; }
    }

    public interface IDomainObject
    {
        #region Properties

        string Id { get; }

        string ParentId { get; }

        string Name { get; }

        #endregion  
    }

    public interface IDomainObjectManager : IDisposable
    {
        IDomainObject Create(IDataObject daObject);
    }
}
