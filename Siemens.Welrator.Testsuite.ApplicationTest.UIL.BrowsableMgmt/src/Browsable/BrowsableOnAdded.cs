/*
 * Declares two callback shapes: one taking a sender and collection-modified arguments, and one
 * parameterless deletion notification.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Testsuite.Common.PlatformEntity;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable
{
    public delegate void OnAdded(object sender, CollectionModifiedEventArgs eventArgs);
    public delegate void OnDeletion();
}
