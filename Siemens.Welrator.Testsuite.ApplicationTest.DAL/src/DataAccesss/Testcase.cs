using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.ApplicationTest.CoreStorage;
using Siemens.Welrator.Testsuite.Common.Services.Utility;
using System.Diagnostics.CodeAnalysis;

namespace Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss
{
    using Siemens.Welrator.Testsuite.ApplicationTest.DAL.DataAccesss.Internal;
    using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;

    /// <summary>
    /// Represents a single Testcase
    /// </summary>
    internal class Testcase : ITestcaseDA
    {
        /// <summary>
        /// Initializes a new instance of the Testcase class
        /// </summary>
        /// <param name="id">Contains the unique identifier of Testcase object</param>
        /// <param name="name">Contains the Name</param>
        /// <param name="parentId">Contains the unique identifier of parent folder</param>
        /// <param name="attributeSet">Contains the Testcase meta information</param>
        /// <param name="scopeList">Contains the list of STScope objects attached to this testcase</param>
        /// <param name="isReadOnly">Indicates whether the object is Read-Only or not</param>
        internal Testcase(String id, String parentId, String name, Dictionary<String, String> attributeSet, List<IScopeDA> scopeList, Boolean isReadOnly)
        {
            // All five arguments are checked for null before ValidateStorageData runs, because it
            // calls Trim on the strings and reads attributeSet without null checks of its own.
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

            // This also rejects a whitespace-only id, parentId or name, null attribute values, and
            // an attribute set that does not hold exactly four entries.
            String validationResult = ValidateStorageData(id, parentId, name, attributeSet);

            if (!String.IsNullOrEmpty(validationResult))
            {
                throw new ArgumentException(validationResult);
            }

            Id = id;
            ParentId = parentId;
            Name = name;
            IsReadOnly = isReadOnly;

            // Both dictionaries must exist before InitializeAttributes fills them.
            MetaInfoAttributes = new Dictionary<String, String>();
            TestcaseInternalInfo = new Dictionary<String, String>();

            InitializeAttributes(attributeSet);

            // The caller's list is kept by reference, so later changes to that list affect
            // ExecutionScope. The Clear in Dispose also empties the caller's list.
            ExecutionScope = scopeList;
        }

        /// <summary>
        /// Gets the ApplicationInternalInfo of Testcases
        /// </summary>
        internal String ApplicationInternalInfo { get; private set; }

        /// <summary>
        /// Gets the MetaInformation of Testcase
        /// </summary>
        internal String MetaInformation { get; private set; }

        /// <summary>
        /// Gets the meta information set
        /// </summary>
        public Dictionary<String, String> MetaInfoAttributes { get; }

        /// <summary>
        /// Gets the backup of ApplicationInternalData attribute
        /// </summary>
        public Dictionary<String, String> TestcaseInternalInfo { get; }

        /// <summary>
        /// Gets the TestcaseData attribute, contains the xml code for platform specific testcase implementation
        /// </summary>
        public String TestcaseData { get; private set; }

        /// <summary>
        /// Occurs when any of the Testcase attributes changes value
        /// </summary>
        [SuppressMessage("Usage", "CA2211:Non-constant fields should not be visible", Justification = "As part of Testsuite Enhancement with SAAL - Ref: CodeReview_Testsuite_Enhancement_With_SAAL_RunTimeEnvironment.docx")]
        public event TestsuitePropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Occurs when the Testcase STScope list is updated
        /// </summary>
        [SuppressMessage("Usage", "CA2211:Non-constant fields should not be visible", Justification = "As part of Testsuite Enhancement with SAAL - Ref: CodeReview_Testsuite_Enhancement_With_SAAL_RunTimeEnvironment.docx")]
        public event ScopeChangedEventHandler ScopeChanged;

        /// <summary>
        /// Gets the Testcase unique identifier
        /// </summary>
        public String Id { get; private set; }

        /// <summary>
        /// Gets the unique id of parent folder
        /// </summary>
        public String ParentId { get; private set; }

        /// <summary>
        /// Gets the Testcase name
        /// </summary>
        public String Name { get; private set; }

        /// <summary>
        /// Gets the attached list of STScope objects
        /// </summary>
        public IList<IScopeDA> ExecutionScope { get; private set; }

        /// <summary>
        /// Gets the Readonly flag indication
        /// </summary>
        public Boolean IsReadOnly { get; }

        /// <summary>
        /// Updates the modified Testcase name
        /// </summary>
        /// <param name="name">ContainsModified Name</param>
        /// <param name="eventContext">Contains the event context indication</param>
        internal void UpdateName(String name, EventContext eventContext)
        {
            // The name is trimmed before the checks, so "  A  " is stored as "A", and a
            // whitespace-only name throws.
            name = name?.Trim();

            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            // The comparison is case-sensitive, so a change of case alone still raises
            // PropertyChanged.
            if (Name == name) // no change in name
            {
                return;
            }

            Name = name;

            OnPropertyChanged(new List<String> { "Name" }, eventContext);
        }

        /// <summary>
        /// Updates the STScope collections attached to the link
        /// </summary>
        /// <param name="splObjects">Contains the collection of STScope</param>
        /// <param name="context">Contains the context</param>
        internal void UpdateScope(List<IScopeDA> splObjects, EventContext context)
        {
            // A null or empty list is ignored and raises no event, so this method can never clear
            // the scope.
            if (splObjects == null || splObjects.Count <= 0)
            {
                return;
            }

            // The list instance itself is stored and is also passed in the event args.
            ExecutionScope = splObjects;
            OnScopeChanged(splObjects, context);
        }

        /// <summary>
        /// Updates the modified list of meta information
        /// </summary>
        /// <param name="updateAttributes">Contains the list of metainformation</param>
        /// <param name="eventContext">Contains the event context indication</param>
        internal void UpdateAttribute(Dictionary<String, String> updateAttributes, EventContext eventContext)
        {
            if (updateAttributes == null)
            {
                throw new ArgumentNullException(nameof(updateAttributes));
            }

            // Any non-empty dictionary raises PropertyChanged, even when no attribute name ends up
            // in the list.
            if (updateAttributes.Count == 0) // no change in attributes
            {
                return;
            }

            // Null values are rejected before any attribute is set, so a bad entry leaves the
            // object unchanged.
            if (updateAttributes.Values.Contains(null))
            {
                throw new ArgumentException($"{nameof(updateAttributes)} contains Value as NULL entry");
            }

            List<String> actualAttribute = new List<String>();

            foreach (KeyValuePair<String, String> attribute in updateAttributes)
            {
                SetAttribute(actualAttribute, attribute.Key, attribute.Value);
            }

            OnPropertyChanged(actualAttribute, eventContext);
        }

        /// <summary>
        /// Sets the attribute and adds the names of the modified attributes to the list
        /// </summary>
        /// <param name="actualAttribute">Contains the list of modified attributes</param>
        /// <param name="attributeName">Contains the attribute name</param>
        /// <param name="attributeValue">Contains the attribute value</param>
        private void SetAttribute(List<String> actualAttribute, String attributeName, String attributeValue)
        {
            // Only these three keys are applied. Any other key, including Subtype, is ignored
            // without error. The reported names differ from the keys: ApplicationInternalInfo
            // reports "FoldingInformation", and MetaInfo reports the individual meta keys that
            // changed.
            switch (attributeName)
            {
                case "TestcaseData":
                    this.TestcaseData = attributeValue;
                    // TestcaseData is always reported, even when the value is the same as before.
                    actualAttribute.Add("TestcaseData");
                    break;

                case "ApplicationInternalInfo":
                    this.ApplicationInternalInfo = attributeValue;
                    // The indexer overwrites the existing entry, whereas InitializeAttributes uses
                    // Add on a fresh dictionary.
                    this.TestcaseInternalInfo["FoldingInformation"] = ProcessTestcaseAttribute.GetFoldingInfo(attributeValue);
                    actualAttribute.Add("FoldingInformation");
                    break;

                case "MetaInfo":
                    this.MetaInformation = attributeValue;
                    var metaInformation = ProcessTestcaseAttribute.GetMetaInformation(attributeValue);
                    actualAttribute.AddRange(GetModifiedAttributes(metaInformation));
                    break;
            }
        }

        /// <summary>
        /// Gets the list of attributes with modification
        /// </summary>
        /// <param name="newAttributes">Contains the new meta information</param>
        /// <returns>Collection of modified attributes</returns>
        private List<String> GetModifiedAttributes(Dictionary<String, String> newAttributes)
        {
            // Merges into MetaInfoAttributes. Keys absent from newAttributes are kept and never
            // removed. Example: current {A:1, B:2} and new {A:1, C:3} return [C] and leave {A:1,
            // B:2, C:3}.
            var modifiedAttributes = new List<String>();

            foreach (KeyValuePair<String, String> newAttribute in newAttributes)
            {
                // Values are compared ordinally and case-sensitively.
                if (MetaInfoAttributes.ContainsKey(newAttribute.Key) && (MetaInfoAttributes[newAttribute.Key] == newAttribute.Value))
                {
                    // no change in attribute value
                    continue;
                }

                MetaInfoAttributes[newAttribute.Key] = newAttribute.Value;
                modifiedAttributes.Add(newAttribute.Key);
            }

            return modifiedAttributes;
        }

        /// <summary>
        /// Raises PropertyChanged event to handle change in any attributes
        /// </summary>
        /// <param name="modifiedAttributes">Contains the collection of modified attributes</param>
        /// <param name="context">Contains the event context indication</param>
        protected virtual void OnPropertyChanged(List<String> modifiedAttributes, EventContext context)
        {
            // Handlers run synchronously on the calling thread before the update method returns.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(modifiedAttributes, context));
        }

        /// <summary>
        /// Raises ScopeChanged event to handle the STScope updates at the Testcase
        /// </summary>
        /// <param name="modifiedScope">Contains the collection of modified STScope objects</param>
        /// <param name="context">Contains the event context indication</param>
        protected virtual void OnScopeChanged(List<IScopeDA> modifiedScope, EventContext context)
        {
            this.ScopeChanged?.Invoke(this, new ScopeChangedEventArgs(modifiedScope, context));
        }

        /// <summary>
        /// Validate the attributes
        /// </summary>
        /// <param name="id">Contains the unique identifier of Testcase</param>
        /// <param name="parentId">Contains the Parent identifier of Testcase</param>
        /// <param name="name">Contains the name</param>
        /// <param name="attributeSet">Contains the meta informations</param>
        /// <returns>Validation message, empty if all main attributes are valid</returns>
        private static String ValidateStorageData(String id, String parentId, String name, Dictionary<String, String> attributeSet)
        {
            // The constructor has already ruled out null arguments, so Trim cannot throw here.
            if (String.IsNullOrEmpty(id.Trim()))
            {
                return "Storage ID has invalid data";
            }

            if (String.IsNullOrEmpty(parentId.Trim()))
            {
                return "Storage Parent ID has invalid data";
            }

            if (String.IsNullOrEmpty(name.Trim()))
            {
                return "Storage has invalid name";
            }

            // Null values are reported before the count checks, so a four-entry set with a null
            // value gets this message.
            if (attributeSet.Values.Any(x => x == null))
            {
                return "Storage AttributeSet has NULL values";
            }

            if (attributeSet.Count == 0)
            {
                return "Storage Attribute count is 0";
            }

            // Only the count is checked, not the key names. InitializeAttributes handles
            // TestcaseData, ApplicationInternalInfo, Subtype and MetaInfo, so a set of four with
            // an unknown key passes and that key is ignored.
            if (attributeSet.Count != 4)
            {
                return "Storage Attribute count varies than expected!";
            }

            return String.Empty;
        }

        /// <summary>
        /// Initializes the attribute set having testcase meta information
        /// </summary>
        /// <param name="attributeSet">Contains the testcase attribute collection</param>
        private void InitializeAttributes(Dictionary<String, String> attributeSet)
        {
            foreach (var attribute in attributeSet)
            {
                // Unknown keys are skipped, and the related property then stays null.
                switch (attribute.Key)
                {
                    case "TestcaseData":
                        this.TestcaseData = attribute.Value;
                        break;

                    case "ApplicationInternalInfo":
                        this.ApplicationInternalInfo = attribute.Value;
                        this.TestcaseInternalInfo.Add("FoldingInformation", ProcessTestcaseAttribute.GetFoldingInfo(attribute.Value));
                        break;

                    case "Subtype":
                        this.MetaInfoAttributes.Add(attribute.Key, attribute.Value);
                        break;

                    case "MetaInfo":
                        this.MetaInformation = attribute.Value;
                        this.MetaInfoAttributes.AddRange(ProcessTestcaseAttribute.GetMetaInformation(attribute.Value));
                        break;
                }
            }
        }

        #region IDisposable

        /// <summary>
        /// Trigger to the IDisposable implementation
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes class objects
        /// </summary>
        /// <param name="disposing">Contains the flag to indicates method was called from IDisposable interface or Destructor</param>
        protected virtual void Dispose(Boolean disposing)
        {
            if (m_Disposed)
            {
                return;
            }

            // Each scope object is disposed before the list is cleared. Clearing empties the same
            // list that was passed to the constructor or to UpdateScope.
            this.MetaInfoAttributes.Clear();
            this.TestcaseInternalInfo.Clear();

            Id = null;
            ParentId = null;
            Name = null;

            foreach (IScopeDA scope in ExecutionScope)
            {
                scope.Dispose();
            }

            this.ExecutionScope.Clear();

            m_Disposed = true;
        }

        private Boolean m_Disposed;

        #endregion
    }
}
