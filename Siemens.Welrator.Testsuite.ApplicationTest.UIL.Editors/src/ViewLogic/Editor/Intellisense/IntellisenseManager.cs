/*
 * Wraps a ContextFactory that produces completion contexts, and defines DataAccess, the item type
 * shown in the completion list. GetIntellisenseRange creates a context for each request.
 * GetIntellisenseData uses the factory's current context when there is one, and otherwise builds a
 * default context for the given range. Reset hands the clearing of that state back to the factory.
 */
using System;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.BrowsableMgmt.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.BL;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor.Intellisense
{
    internal sealed class IntellisenseManager
    {
        private readonly ContextFactory m_ContextFactory;

        internal IntellisenseManager(ApplicationTestLogic editorLogic, ITargetDataProvider targetDataProvider)
        {
            m_ContextFactory = new ContextFactory(editorLogic, targetDataProvider);
        }

        internal IntellisenseRange GetIntellisenseRange(ChangeRange crTarget, bool startByShortcut)
        {
            // A new context is created on every call, and the startByShortcut flag is passed
            // through to the factory unchanged.
            return m_ContextFactory.CreateInstance(crTarget, startByShortcut).IntellisenseRange;
        }

        internal IntellisenseData GetIntellisenseData(ChangeRange crTarget)
        {
            return (this.m_ContextFactory.CurrentInstance ?? this.m_ContextFactory.CreateDefaultInstance(crTarget))
                .IntellisenseData;
        }

        internal void Reset()
        {
            this.m_ContextFactory.Reset();
        }
    }

    /// <summary>
    /// Stores the Data which is displayed in intellisense.
    /// </summary>
    internal class DataAccess : IDataAccess
    {
        /// <summary>
        /// Compared against the lowercased display name; the array is rebuilt on every access.
        /// </summary>
        private string[] ReservedKeyword => new[] { "var", "end_var", "step", "end_step", "run", "time", "cycles", "assert", "test_case", "end_test_case", "property", "end_property" };

        /// <summary>
        /// Gets the NameString.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the DataType.
        /// </summary>
        public string DataType { get; }

        /// <summary>
        /// Gets the absoulte address.
        /// </summary>
        public string AbsoluteAddress { get; }

        /// <summary>
        /// Gets the comment.
        /// </summary>
        public string Comment { get; }

        /// <summary>
        /// Gets the NameString.
        /// </summary>
        public string DisplayName { get; }

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="type">Type</param>
        /// <param name="comment">Comment</param>
        internal DataAccess(string name, string type, string comment)
        {
            Name = name;
            DataType = type;
            AbsoluteAddress = string.Empty;
            Comment = comment;
            // Without an explicit display name, the list shows the name itself.
            DisplayName = name;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="type">Type</param>
        /// <param name="comment">Comment</param>
        /// <param name="displayName">displayName</param>
        internal DataAccess(string name, string type, string comment, string displayName)
        {
            Name = name;
            DataType = type;
            AbsoluteAddress = string.Empty;
            Comment = comment;
            // Lets callers show a text other than the name, such as the quoted alias form kept by
            // the data provider.
            DisplayName = displayName;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="tiaObject">tiaObject</param>
        /// <param name="isArray">Flag to indicate uf the object is an array</param>
        internal DataAccess(ITiaObject tiaObject, bool isArray = false)
        {
            Name = tiaObject.Name;
            // All four attributes are read from the object as strings. Only this constructor fills
            // the absolute address; the other two leave it empty.
            DataType = (string)tiaObject.GetAttribute("DataType").Value;
            AbsoluteAddress = (string)tiaObject.GetAttribute("AbsoluteAddress").Value;
            Comment = (string)tiaObject.GetAttribute("Comment").Value;
            DisplayName = (string)tiaObject.GetAttribute("DisplayName").Value;

            // The check is case-insensitive because of invariant lowercasing, so a member named
            // Time matches "time" and is displayed as "Time" in quotes, which keeps it apart from
            // the keyword.
            if (System.Linq.Enumerable.Contains(ReservedKeyword, DisplayName.ToLower(System.Globalization.CultureInfo.InvariantCulture)))
            {
                DisplayName = "\"" + DisplayName + "\"";
            }

            if (isArray)
            {
                // Both names get the [] suffix after quoting, so an array named Run is displayed
                // as "Run"[] while its Name becomes Run[].
                Name = Name + "[]";
                DisplayName = DisplayName + "[]";
            }
        }
        #endregion
    }
}
