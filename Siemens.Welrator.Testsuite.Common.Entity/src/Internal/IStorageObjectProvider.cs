/*
 * Declares looking up one storage object by string id, and reading a list of objects from a
 * library object.
 */
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Common.Entity.Internal
{
    public interface IStorageObjectProvider
    {
        object GetStorageObject(string objId);

        List<object> ReadTestsuiteDataFromLibraryObject(object libraryBrowsable);
    }
}
