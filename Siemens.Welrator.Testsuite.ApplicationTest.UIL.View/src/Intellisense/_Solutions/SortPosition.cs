/*
 * Five sort positions numbered in ascending order from -2 to 2.
 */
namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense._Solutions
{
	internal enum SortPosition
	{
		Earliest = -2,
		Earlier,
		/// <summary>
		/// Normal has the value 0, so default(SortPosition) is Normal.
		/// </summary>
		Normal,
		Later,
		Latest
	}
}
