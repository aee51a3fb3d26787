/*
 * Handler signature for notifications that items were added to a collection.
 */
using Siemens.Welrator.Testsuite.Common.PlatformEntity;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt
{
    public delegate void OnAdded(object sender, CollectionModifiedEventArgs eventArgs);
}
