using System;
using System.Collections.Generic;
using System.Linq;

using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Services.Utility;

using Siemens.Welrator.Testsuite.SystemTest.DAL.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.DAL.Utility;

namespace Siemens.Welrator.Testsuite.SystemTest.DAL.DataAccess
{
    /// <summary>
    /// Defines the <see cref="SystemTestcaseDA" />
    /// </summary>
    internal class SystemTestcaseDA : ISystemTestcaseDA
    {
        #region Fields

        /// <summary>
        /// Defines the m_Disposed
        /// </summary>
        private bool m_Disposed;

        #endregion

        #region Public Events

        /// <summary>
        /// Defines the event <see cref="PropertyChanged" /> To be notified once the property is changed
        /// </summary>
        public event TestsuitePropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Defines the <see cref="ScopeChanged" />
        /// </summary>
        public event EventHandler<SystemTestScopeChangedEventArgs> ScopeChanged;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemTestcaseDA" /> class.
        /// </summary>
        /// <param name="id">The Testcase id<see cref="string" /></param>
        /// <param name="parentId">The parent id<see cref="string" /></param>
        /// <param name="name">The Testcase name<see cref="string" /></param>
        /// <param name="attributeSet">The Testcase attribute set<see cref="Dictionary{string, string}" /></param>
        /// <param name="scopeList">The Execution scope list<see cref="List{ISystemTestScopeDA}" /></param>
        /// <param name="isReadOnly">The is Read Only <see cref="bool" /></param>
        internal SystemTestcaseDA(string id, string parentId, string name, Dictionary<string, string> attributeSet, List<ISystemTestScopeDA> scopeList, bool isReadOnly)
        {
            #region Check input parameters

            // The null checks must stay ahead of ValidateStorageData, which calls Trim() on id,
            // parentId and name and reads attributeSet.Values without null guards.
            if (id == null)
            {
                throw new ArgumentNullException(nameof(id));
            }

            if (parentId == null)
            {
                throw new ArgumentNullException(nameof(parentId));
            }

            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            if (attributeSet == null)
            {
                throw new ArgumentNullException(nameof(attributeSet));
            }

            if (scopeList == null)
            {
                throw new ArgumentNullException(nameof(scopeList));
            }

            // A non-empty message means rejection. Blank or whitespace-only ids and names, null
            // attribute values, and any attribute count other than four all end here as
            // ArgumentException.
            var validationMessage = SystemTestcaseDA.ValidateStorageData(id, parentId, name, attributeSet);
            if (!string.IsNullOrEmpty(validationMessage))
            {
                throw new ArgumentException(validationMessage);
            }

            #endregion

            Id = id;
            ParentId = parentId;
            Name = name;
            IsReadOnly = isReadOnly;

            // Both dictionaries must exist before InitializeAttributes runs, because it adds
            // entries into them.
            MetaInfoAttributes = new Dictionary<string, string>();
            TestcaseInternalInfo = new Dictionary<string, string>();
            // Only the keys TestcaseData, ApplicationInternalInfo, Subtype and MetaInfo are used;
            // any other key is skipped. A missing key leaves its property null, since the count
            // check does not look at key names.
            InitializeAttributes(attributeSet);
            // The caller's list is kept by reference, not copied. Dispose later disposes and
            // clears its items, so the caller's list is emptied too.
            ExecutionScope = scopeList;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the Application internal information.
        /// </summary>
        /// <value>The Application internal information.</value>
        internal string ApplicationInternalInfo { get; private set; }

        /// <summary>
        /// Gets the testcase meta information <see cref="string" />
        /// </summary>
        internal string MetaInformation { get; private set; }

        /// <summary>
        /// Gets the MetaInfo attributes <see cref="Dictionary{string, string}" />
        /// </summary>
        public Dictionary<string, string> MetaInfoAttributes { get; }

        /// <summary>
        /// Gets the testcase internal information <see cref="Dictionary{string, string}" />
        /// </summary>
        public Dictionary<string, string> TestcaseInternalInfo { get; }

        /// <summary>
        /// Gets the testcase data <see cref="string" />
        /// </summary>
        public string TestcaseData { get; private set; }

        /// <summary>
        /// Gets the testcase id <see cref="string" />
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// Gets the parent id <see cref="string" />
        /// </summary>
        public string ParentId { get; private set; }

        /// <summary>
        /// Gets the testcase name <see cref="string" />
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the execution scope list <see cref="List{ISystemTestScopeDA}" />
        /// </summary>
        public IList<ISystemTestScopeDA> ExecutionScope { get; private set; }

        /// <summary>
        /// Gets a value indicating whether is read only <see cref="bool" />
        /// </summary>
        public bool IsReadOnly { get; }

        #endregion

        #region Public Methods

        /// <summary>
        /// The UpdateName
        /// </summary>
        /// <param name="name">The name to be updated <see cref="string" /></param>
        /// <param name="eventContext">The Event context<see cref="EventContext" /></param>
        internal void UpdateName(string name, EventContext eventContext)
        {
            // trim the name and if that name is null or empty
            name = name?.Trim();
            // The name is trimmed first, so a whitespace-only name is rejected here as well, and
            // the stored name never carries outer spaces.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            // if the old name and new one is same no need to proceed.
            if (Name == name)
            {
                // The comparison is ordinal and case-sensitive on the trimmed value, so a
                // case-only rename still raises the event.
                return;
            }

            // assign the new name to the existing one and update the property that updated
            Name = name;
            OnPropertyChanged(new List<string>() { nameof(Name) }, eventContext);
        }

        /// <summary>
        /// The UpdateScope
        /// </summary>
        /// <param name="splObjects">The collection to be updated<see cref="ISystemTestScopeDA" /></param>
        /// <param name="context">The Event context<see cref="EventContext" /></param>
        internal void UpdateScope(List<ISystemTestScopeDA> splObjects, EventContext context)
        {
            // if value is null or empty already no need to update
            if (splObjects == null || splObjects.Count <= 0)
            {
                // A null or empty list is ignored without an event, so this method can never clear
                // the execution scope.
                return;
            }

            // get list of SPL list and update the value to the execution scope
            ExecutionScope = splObjects;
            // Listeners receive the same list instance that is now stored in ExecutionScope.
            OnScopeChanged(splObjects, context);
        }

        /// <summary>
        /// The UpdateAttribute
        /// </summary>
        /// <param name="updateAttributes">The attribute to the updated<see cref="Dictionary{string, string}" /></param>
        /// <param name="eventContext">The event context<see cref="EventContext" /></param>
        internal void UpdateAttribute(Dictionary<string, string> updateAttributes, EventContext eventContext)
        {
            // The order here is null check, empty check, null-value check. All null values are
            // rejected before any attribute is applied.
            if (updateAttributes == null)
            {
                throw new ArgumentNullException(nameof(updateAttributes));
            }

            if (updateAttributes.Count == 0)
            {
                return;
            }

            // Any null value rejects the whole update, even if other entries are valid.
            if (updateAttributes.Values.Contains(null))
            {
                throw new ArgumentException("updateAttributes contains Value as NULL entry");
            }

            List<string> modifiedAttributes = new List<string>();

            // SetAttribute handles only TestcaseData, ApplicationInternalInfo and MetaInfo, so
            // Subtype and unknown keys are ignored. If XML parsing fails partway, the earlier keys
            // stay applied and no event is raised.
            foreach (var attribute in updateAttributes)
            {
                // The event below is raised even when nothing was recorded as modified, for
                // example when every key was ignored.
                SetAttribute(modifiedAttributes, attribute.Key, attribute.Value);
            }

            // raise an event for modified items
            OnPropertyChanged(modifiedAttributes, eventContext);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="modifiedAttributes">The modified attributes.</param>
        /// <param name="context">The context.</param>
        protected virtual void OnPropertyChanged(List<string> modifiedAttributes, EventContext context)
        {
            // With no subscribers this does nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(modifiedAttributes, context));
        }

        /// <summary>
        /// Called when [scope changed].
        /// </summary>
        /// <param name="modifiedScope">The modified scope.</param>
        /// <param name="context">The context.</param>
        protected virtual void OnScopeChanged(List<ISystemTestScopeDA> modifiedScope, EventContext context)
        {
            ScopeChanged?.Invoke(this, new SystemTestScopeChangedEventArgs(modifiedScope, context, null));
        }

        /// <summary>
        /// The ValidateStorageData
        /// </summary>
        /// <param name="id">The Testcase id<see cref="string" /></param>
        /// <param name="parentId">The Parent Id<see cref="string" /></param>
        /// <param name="name">The name<see cref="string" /></param>
        /// <param name="attributeSet">The attribute Set<see cref="Dictionary{string, string}" /></param>
        /// <returns>The error message <see cref="string" /></returns>
        private static string ValidateStorageData(string id, string parentId, string name, Dictionary<string, string> attributeSet)
        {
            // The caller has already ruled out nulls. Trim makes whitespace-only values invalid,
            // e.g. "  " fails while " a " passes.
            if (string.IsNullOrEmpty(id.Trim()))
            {
                return "Storage ID has invalid data";
            }

            if (string.IsNullOrEmpty(parentId.Trim()))
            {
                return "Storage Parent ID has invalid data";
            }

            if (string.IsNullOrEmpty(name.Trim()))
            {
                return "Storage has invalid name";
            }

            // Null values are checked before the count, so a four-entry set with a null value
            // reports the null message.
            if (attributeSet.Values.Any(x => x == null))
            {
                return "Storage AttributeSet has NULL values";
            }

            // check data counts
            if (attributeSet.Count == 0)
            {
                // An empty set gets its own message before the general count check.
                return "Storage Attribute count is 0";
            }

            // Exactly four entries are required, matching the four keys that InitializeAttributes
            // handles.
            if (attributeSet.Count != 4)
            {
                return "Storage Attribute count varies than expected!";
            }

            return string.Empty;
        }

        /// <summary>
        /// The Initialize
        /// </summary>
        /// <param name="attributeSet">The attribute Set<see cref="Dictionary{string, string}" /></param>
        private void InitializeAttributes(Dictionary<string, string> attributeSet)
        {
            ProcessTestcaseAttribute attributeProcessor = new ProcessTestcaseAttribute();
            foreach (var attribute in attributeSet)
            {
                // Each recognised key is handled once. Enumeration order matters only for Subtype
                // against keys that come from MetaInfo.
                switch (attribute.Key)
                {
                    case "TestcaseData":
                        TestcaseData = attribute.Value;
                        break;

                    case "ApplicationInternalInfo":
                        ApplicationInternalInfo = attribute.Value;
                        // GetFoldingInfo parses the value as XML and throws if it lacks a
                        // FoldingInformation attribute element, which makes construction fail.
                        TestcaseInternalInfo.Add("FoldingInformation", attributeProcessor.GetFoldingInfo(attribute.Value));
                        break;

                    case "Subtype":
                        // Dictionary.Add throws if a MetaInfo entry already added this key, e.g.
                        // when MetaInfo was enumerated first and contains "Subtype".
                        MetaInfoAttributes.Add(attribute.Key, attribute.Value);
                        break;

                    case "MetaInfo":
                        MetaInformation = attribute.Value;
                        // MetaInfoAttributes ends up holding Subtype plus every key/value pair
                        // parsed from the MetaInfo XML.
                        MetaInfoAttributes.AddRange(attributeProcessor.GetMetaInformation(attribute.Value));
                        break;
                }
            }
        }

        /// <summary>
        /// The SetAttribute
        /// </summary>
        /// <param name="actualAttribute">The actual attribute<see cref="List{string}" /></param>
        /// <param name="attributeName">The attribute name<see cref="string" /></param>
        /// <param name="attributeValue">The attribute value<see cref="string" /></param>
        private void SetAttribute(List<string> actualAttribute, string attributeName, string attributeValue)
        {
            ProcessTestcaseAttribute attributeProcessor = new ProcessTestcaseAttribute();

            switch (attributeName)
            {
                case "TestcaseData":
                    TestcaseData = attributeValue;
                    // TestcaseData is reported as modified even when the new value equals the old
                    // one.
                    actualAttribute.Add("TestcaseData");
                    break;

                case "ApplicationInternalInfo":
                    ApplicationInternalInfo = attributeValue;
                    // The indexer replaces the entry, so repeated updates do not throw as Add
                    // would. Listeners see the name "FoldingInformation", not
                    // "ApplicationInternalInfo", and it is always reported.
                    TestcaseInternalInfo["FoldingInformation"] = attributeProcessor.GetFoldingInfo(attributeValue);
                    actualAttribute.Add("FoldingInformation");
                    break;

                case "MetaInfo":
                    MetaInformation = attributeValue;
                    var metaInfo = attributeProcessor.GetMetaInformation(attributeValue);
                    // Only meta keys whose value actually changed are reported. Keys missing from
                    // the new MetaInfo stay in MetaInfoAttributes with their old values.
                    actualAttribute.AddRange(GetModifiedAttributes(metaInfo));
                    break;
            }
        }

        /// <summary>
        /// The GetModifiedAttributes
        /// </summary>
        /// <param name="newAttributes">The new attributes<see cref="Dictionary{string, string}" /></param>
        /// <returns>The Attribute name <see cref="List{string}" /></returns>
        private List<string> GetModifiedAttributes(Dictionary<string, string> newAttributes)
        {
            List<string> modifiedAttributes = new List<string>();
            foreach (var newAttribute in newAttributes)
            {
                // if the old attribute do not have the new attribute add
                // if the attribute is present in the old attribute check its same
                if (!MetaInfoAttributes.ContainsKey(newAttribute.Key) || MetaInfoAttributes[newAttribute.Key] != newAttribute.Value)
                {
                    MetaInfoAttributes[newAttribute.Key] = newAttribute.Value;
                    modifiedAttributes.Add(newAttribute.Key);
                }
            }

            return modifiedAttributes;
        }

        #region IDisposable Support

        /// <summary>
        /// The Dispose
        /// </summary>
        /// <param name="disposing">The disposing flag<see cref="bool" /></param>
        protected virtual void Dispose(bool disposing)
        {
            // if already disposed no need to proceed further
            if (m_Disposed)
            {
                // Repeated calls do nothing once disposal has completed.
                return;
            }

            MetaInfoAttributes.Clear();
            TestcaseInternalInfo.Clear();

            Id = null;
            ParentId = null;
            Name = null;

            // Each scope is disposed before the list is cleared. The list is the one passed to the
            // constructor or UpdateScope, so its owner sees it emptied.
            foreach (var spl in ExecutionScope)
            {
                spl.Dispose();
            }

            ExecutionScope.Clear();

            // The flag is set only after all cleanup succeeded. If a scope's Dispose throws, the
            // flag stays false and a later call repeats the cleanup.
            m_Disposed = true;
        }

        #endregion

        #endregion

        #region IDisposable Members

        /// <summary>
        /// The Dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
