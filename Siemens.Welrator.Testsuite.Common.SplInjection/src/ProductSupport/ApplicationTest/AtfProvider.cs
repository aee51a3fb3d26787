/*
 * Resolves a dotted symbolic path against a target browsable and returns a navigator for the rest
 * of the path. It matches the first identifier as a data block first and only then as a tag. The
 * matching collection is handed to a navigator that walks the remaining parts. SetTarget must run
 * before any lookup, because every query, including the DataBlocks and Tags sources, is scoped to
 * the stored target. Both navigator methods dispose the matched collection after navigating and
 * return null when the resulting scope is NotFound.
 */
using System;
using System.IO;
using System.Linq;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Collection;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Data;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Enum;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Filters;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Intellisense;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Intellisense._InterfaceMember;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.Common.Intellisense._Parse;

using Siemens.Welrator.Testsuite.Common.SplInjection.UI;
using Enumerable = System.Linq.Enumerable;
using DataHelper = Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Intellisense.DataHelper;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.DomainModel;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest
{
    public class AtfProvider : ITestcaseProvider
    {
        /// <summary>
        /// Set only through SetTarget, which rejects null; until then every lookup searches with a
        /// null target.
        /// </summary>
        IBrowsable m_TargetBrowsable;
        /// <summary>
        /// Each read builds a new source over whatever target is current at that moment, so sources
        /// read before a later SetTarget keep the older target.
        /// </summary>
        public IDataSource<IBrowsable> DataBlocks { get { return new DataBlockSource(m_TargetBrowsable); } }
        public IDataSource<IBrowsable> Tags { get { return new TagSource(m_TargetBrowsable); } }

        internal AtfProvider()
        {
        }

        public void SetTarget(IBrowsable targetBrowsable)
        {
            if (targetBrowsable == null)
            {
                throw new ArgumentNullException("targetBrowsable");
            }
            m_TargetBrowsable = targetBrowsable;
        }

        public IBrowsable GetTagBrowsable(string name)
        {
            // Combines a one-element list of built filter behaviours with Or, so the type
            // condition is just that single built filter.
            var tagTypes = AutoCompletionFilter.Or(new[] { FilterBehaviour.ForFilter(true).Build() }.Select(b => b.Filter));
            var tagNameFilter = AttributeSetFilters.CoreAttributes.Name.Is(name, CaseSensitivity.Insensitive);

            var browsableCollection = DataContainer.From(Tags).Where(tagNameFilter).Where(tagTypes).Select();
            // Exactly one hit is required. No hit, or several hits such as two tags whose names
            // differ only in case under the case-insensitive match, gives null.
            return browsableCollection.Count == 1 ? browsableCollection[0] : null;
        }

        public IInterfaceNavigator GetInterfaceNavigator(PartList parts)
        {
            if (parts == null)
                throw new ArgumentNullException("parts");

            // A path whose first part is missing or has no identifier is rejected as malformed
            // data rather than treated as not found.
            var currentToken = parts.First;
            string s = currentToken?.Identifier;
            if (s == null)
                throw new InvalidDataException("First token identifier cannot be null");

            // Data blocks take precedence: if both a data block and a tag match the first
            // identifier, the data block is used and the tag lookup never runs.
            ObjectType objectType = ObjectType.DataBlock;
            var filter = GetDataBlockFilters(s);
            if (filter == null)
            {
                filter = GetTagFilters(s);
                objectType = ObjectType.Tag;
            }
            if (filter == null)
                return null;

            var navigator = new AutoCompletionInterfaceNavigator(filter, objectType);
            // The navigator's error code is discarded here; only the returned scope decides
            // whether a navigator is returned.
            ErrorCodes ecErrorCode;
            var scope = navigator.Navigate(parts, out ecErrorCode);
            filter.Dispose();
            return scope == NavigatorScope.NotFound ? null : navigator;
        }

        public IInterfaceNavigator GetInterfaceNavigatorForSemanticCheck(PartList parts, out ErrorCodes errorCode)
        {
            if (parts == null)
                throw new ArgumentNullException("parts");

            errorCode = ErrorCodes.NO_ERROR;

            var currentToken = parts.First;
            string s = currentToken?.Identifier;
            if (s == null)
                throw new InvalidDataException("First token identifier cannot be null");

            ObjectType objectType = ObjectType.DataBlock;
            var filter = GetDataBlockFilters(s);
            if (filter == null)
            {
                filter = GetTagFilters(s);
                objectType = ObjectType.Tag;
            }
            if (filter == null)
            {
                // Distinguishes an unknown first identifier from failures deeper in the path,
                // whose code comes from the navigator.
                errorCode = ErrorCodes.UNDECLARED_IDENTIFIER;
                return null;
            }

            var navigator = new SematicCheckInterfaceNavigator(filter, objectType);
            var scope = navigator.Navigate(parts, out errorCode);
            filter.Dispose();
            // On NotFound the caller gets null, but errorCode still carries whatever Navigate
            // reported.
            return scope == NavigatorScope.NotFound ? null : navigator;
        }


        /// <summary>
        /// Maps the typed name through the UI data provider before a case-insensitive match
        /// restricted to the data block type, searching objects that belong to the target. A null
        /// or empty result is disposed and reported as null, so callers only receive non-empty
        /// collections they must dispose.
        /// </summary>
        IBrowsableCollection GetDataBlockFilters(string name)
        {
            var uiDataProvider = new UiDataProvider();
            var dbMemberName = uiDataProvider.GetDbMemberName(m_TargetBrowsable, name);
            var filterName = AttributeSetFilters.CoreAttributes.Name.Is(dbMemberName, CaseSensitivity.Insensitive);
            
            var typeFilter = Filters.Filters.TargetType(DataHelper.GetDataBlockDataName());
            var filter = typeFilter && filterName;

            var browsableCollection = BrowsingFilters.SWObjectsBelongingToMe(m_TargetBrowsable, filter.ToBrowsingFilter());

            if (browsableCollection == null || browsableCollection.Count == 0)
            {
                browsableCollection?.Dispose();
                return null;
            }
            return browsableCollection;
        }

        /// <summary>
        /// Works like the data block lookup but matches the raw name without mapping, restricted to
        /// the tag data type.
        /// </summary>
        IBrowsableCollection GetTagFilters(string name)
        {
            var tagType = Filters.Filters.TargetType(EAMTZTagData.FullName);
            var filterName = AttributeSetFilters.CoreAttributes.Name.Is(name, CaseSensitivity.Insensitive);

            var filter = tagType && filterName;

            var browsableCollection = BrowsingFilters.SWObjectsBelongingToMe(m_TargetBrowsable, filter.ToBrowsingFilter());

            if (browsableCollection == null || browsableCollection.Count == 0)
            {
                browsableCollection?.Dispose();
                return null;
            }
            return browsableCollection;
        }
    }
}
