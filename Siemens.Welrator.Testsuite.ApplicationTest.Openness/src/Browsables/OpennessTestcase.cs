/*
 * Wraps another browsable so that it appears as an application-test testcase with the type name
 * ApplicationTest.Browsable.Testcase, which SetTestcaseProperties checks before renaming. The
 * object is its own type info and reports no relations, links or deletion. It answers service
 * requests itself: property-container requests go to the wrapped browsable, so property reads and
 * writes land there, and browsable requests return the wrapper.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Resources;
using System;

namespace Siemens.Welrator.Testsuite.ApplicationTest.Openness.Browsables
{
    internal class OpennessTestcase : IBrowsable, IBrowsableTypeInfo, IServiceProvider
    {
        /// <summary>
        /// The wrapped browsable is set once in the constructor and is never null after that. It
        /// backs every property-container request.
        /// </summary>
        private IBrowsable m_TestcaseCoBrowsable;

        public OpennessTestcase(IBrowsable testcaseCoBrowsable)
        {
            if (testcaseCoBrowsable == null)
            {
                throw new ArgumentNullException(nameof(testcaseCoBrowsable));
            }
            m_TestcaseCoBrowsable = testcaseCoBrowsable;
        }

        bool IBrowsable.IsLink => false;

        bool IBrowsable.IsDeleted => false;

        bool IBrowsable.SupportsMultiRelationQuery => false;

        IBrowsableTypeInfo IBrowsable.GetBrowsableType()
        {
            return this;
        }

        IBrowsableCollection IBrowsable.GetRelatedObjects(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
        {
            if (relationNames == null)
            {
                throw new ArgumentNullException(nameof(relationNames));
            }

            // Every relation query returns an empty collection, whatever names are passed, and the
            // caller's collectionBehavior is replaced by QueryOnGetRelated.
            return new BrowsableCollection(BrowsableCollectionBehavior.QueryOnGetRelated);
        }

        string IBrowsableTypeInfo.TypeName => "ApplicationTest.Browsable.Testcase";

        MultiLanguageString IBrowsableTypeInfo.GetLocalizedTypeName(bool plural)
        {
            return new MultiLanguageString(Pnv.Default_TestcaseName);
        }

        IBrowsableTypeInfo[] IBrowsableTypeInfo.GetBaseTypes()
        {
            return Array.Empty<IBrowsableTypeInfo>();
        }

        string IBrowsableTypeInfo.GetNameOfNameAttribute()
        {
            return "Name";
        }

        MultiLanguageString IBrowsableTypeInfo.GetLocalizedAttributeName(string attributeName)
        {
            return attributeName;
        }

        ImageResource IBrowsableTypeInfo.GetIcon()
        {
            return null;
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            if (typeof(Automation.Basics.DataBinding.IPropertyContainer) == serviceType)
            {
                // The request is forwarded to the wrapped object, so the caller sees that object's
                // properties. Any type other than these two gets null.
                return m_TestcaseCoBrowsable.GetService<Automation.Basics.DataBinding.IPropertyContainer>();
            }
            else if (typeof(IBrowsable) == serviceType)
            {
                return this;
            }

            return null;
        }
    }
}
