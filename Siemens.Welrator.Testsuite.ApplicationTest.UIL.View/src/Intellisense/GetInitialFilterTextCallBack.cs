/*
 * Delegate type that takes a viaTimer flag, returns a bool and passes a filter string back through
 * an out parameter.
 */
using System.Runtime.CompilerServices;
using System.Security.Permissions;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense
{
	internal delegate bool GetInitialFilterTextCallBack(bool viaTimer, out string initialFilterText);
}
