/*
 * Declares a parameterless delegate type that returns nothing, for deletion notifications.
 */
namespace Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt
{
    public delegate void OnDeletion();
}
