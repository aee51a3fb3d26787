/*
 * Extends IAutoCompleteSolution with a sort name, a value, a SortPosition and a Matches test
 * against input text.
 */
namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense._Solutions
{
	internal interface ISolution : Automation.Basics.DataBinding.IAutoCompleteSolution
	{
		string SortName { get; }

		string Value { get; }

		SortPosition SortPosition { get; }

		bool Matches(string input);
	}
}
