using System;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;

namespace Siemens.Welrator.Testsuite.Openness.RelationHandler
{
	/// <summary>
	/// To get testsuites under selected browsable
	/// </summary>
	class TestsuiteService : IRelationMapper
	{
		/// <summary>
		/// To retrieve the children browsables for the selected browsable
		/// </summary>
		/// <param name="genericBrowser"></param>
		/// <param name="selectedBrowsable"></param>
		/// <param name="collectionBehavior"></param>
		/// <returns></returns>
		public IBrowsableCollection GetCollection(IGenericBrowser genericBrowser, IBrowsable selectedBrowsable, BrowsableCollectionBehavior collectionBehavior)
		{
			if (genericBrowser == null)
			{
				throw new ArgumentNullException(nameof(genericBrowser));
			}
			if (selectedBrowsable == null)
			{
				throw new ArgumentNullException(nameof(selectedBrowsable));
			}

			// Swaps an Openness wrapper for its core object, so the generic browser sees the
			// project object itself.
			selectedBrowsable = (new TiaBrowsableUtility()).ResolveOpennessProjectBrowsable(selectedBrowsable);

			if (selectedBrowsable == null)
			{
				return new BrowsableCollection(collectionBehavior);
			}

			// Only children of the test suite virtual folder type are returned, and no sorter is
			// applied.
			return genericBrowser.GetChildren(selectedBrowsable, new TargetTypeFilter("Siemens.Welrator.Testsuite.TestsuiteVirtualFolder"), null, collectionBehavior);
		}
	}
}
