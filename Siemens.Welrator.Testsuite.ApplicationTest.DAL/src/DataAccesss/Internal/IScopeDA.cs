/*
 * Describes a disposable scope data-access object with a read-only Id and Name, a settable Path
 * and a TargetLink typed as plain object, so readers must cast it.
 */
using System;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Entity.Internal;

namespace Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Internal
{
    public interface IScopeDA : IScopeDataObject, IDisposable
    {
        string Id
        {
            get;
        }

        string Name
        {
            get;
        }

        string Path { get; set; }

        object TargetLink { get; set; }
    }
}
