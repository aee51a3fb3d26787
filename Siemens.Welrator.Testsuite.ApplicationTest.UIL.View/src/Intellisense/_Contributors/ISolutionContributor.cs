/*
 * Contract for a source of ISolution items. The items can be enumerated directly or read through
 * Solutions, are filtered by options and text, and their resources are released through
 * FreeResources.
 */
using System.Collections;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense._Solutions;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense._Contributors
{
	internal interface ISolutionContributor : IEnumerable<ISolution>, IEnumerable
	{
		ISolutionCollection Solutions { get; }

		bool Success { get; }

		void Filter(AutoCompletionOptions context, string text);

		void FreeResources();
	}
}
