/*
 * Maps the RulesetComposition relation. From the selected browsable it follows the Folders
 * relation and picks the first folder whose browsable type name is the StyleguideFolder type. It
 * returns the unsorted collection of that folder's children as given by the generic browser. When
 * no such folder exists or the children are not a RulesetCollection, it returns a new empty
 * collection with the requested behavior. The folder collection is disposed on leaving the using
 * block, while the returned collection comes from the separate GetChildren call.
 */
using System;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Openness;
using UILBrowsable = Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable;


namespace Siemens.Welrator.Testsuite.Styleguide.Openness.RelationHandler
{
    internal class RulesetComposition : IRelationMapper
    {
        #region Constants

        private const string FolderRelation = "Folders";

        #endregion

        public IBrowsableCollection GetCollection(IGenericBrowser genericBrowser, IBrowsable selectedBrowsable, BrowsableCollectionBehavior collectionBehavior)
        {
            if (genericBrowser == null)
            {
                throw new ArgumentNullException("genericBrowser");
            }

            if (selectedBrowsable == null)
            {
                throw new ArgumentNullException("selectedBrowsable");
            }

            using (var browsableCollection = selectedBrowsable.GetRelatedObjects(new[] { FolderRelation }, null, null, null, collectionBehavior))
            {
                var styleguideFolder =
                    browsableCollection.Cast<IBrowsable>().FirstOrDefault(
                        folder => folder.GetBrowsableType().TypeName == "Siemens.Automation.DomainModel.FolderData.StyleguideFolder");

                if (styleguideFolder == null)
                {
                    return new BrowsableCollection(collectionBehavior);
                }

                var children = genericBrowser.GetChildren(styleguideFolder, null, null, null, collectionBehavior) as UILBrowsable.RulesetCollection;

                if (children == null)
                {
                    return new BrowsableCollection(collectionBehavior);
                }

                return children.UnsortedCollection;
            }
        }
    }
}
