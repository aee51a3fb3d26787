using System;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;

namespace Siemens.Welrator.Testsuite.Openness.RelationHandler
{
	/// <summary>
	/// To get the parent of the selected browsable
	/// </summary>
	class TestsuiteParent : IRelationMapper
	{
		/// <summary>
		/// To retrieve the parent browsable for the selected browsable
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

			var collection = new BrowsableCollection(collectionBehavior);
			// The collection holds only the result of GetParent. Unlike TestsuiteService, the
			// selection is not first resolved to a core object.
			collection.Add(genericBrowser.GetParent(selectedBrowsable));

			return collection;
		}
	}
}
