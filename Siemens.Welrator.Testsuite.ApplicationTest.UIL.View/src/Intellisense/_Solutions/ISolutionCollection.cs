/*
 * Read-only collection of ISolution items that can be indexed and enumerated, with a Count and a
 * FreeResources method.
 */
using System.Collections;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense._Solutions
{
	internal interface ISolutionCollection : IEnumerable<ISolution>, IEnumerable
	{
		int Count { get; }

		ISolution this[int index] { get; }

		void FreeResources();
	}
}
