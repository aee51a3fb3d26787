using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Siemens.Welrator.Testsuite.Base.DAL.DataAccess.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;

namespace Siemens.Welrator.Testsuite.Styleguide.DAL.DataAccess.Internal
{
    /// <summary>
    /// This is the ruleset data interface. The ruleset data object will expose its
    /// methods and properties through this interface.
    /// </summary>
    public interface IRulesetDA : IDataObject, IDisposable
    {
        #region Properties

        /// <summary>
        /// Gets the dictionary containing meta information attributes
        /// </summary>
        Dictionary<string, string> MetaInfoAttributes { get; }

        /// <summary>
        /// Gets the dictionary containing internal information attributes
        /// </summary>
        Dictionary<string, string> RulesetInternalInfo { get; }

        /// <summary>
        /// Gets the list of execution scope
        /// </summary>
        IList<IScopeDA> ExecutionScope { get; }

        /// <summary>
        /// Gets the list of rules
        /// </summary>
        List<IRuleDA> Rules { get; }

        /// <summary>
        /// Gets the ruleset element
        /// </summary>
        XElement RulesetElement { get; }

        /// <summary>
        /// Gets whether the ruleset is read only or not
        /// </summary>
        bool IsReadOnly { get; }

        #endregion

        #region Events

        /// <summary>
        /// This event is raised whenever the ruleset properties is changed
        /// </summary>
        event TestsuitePropertyChangedEventHandler RulesetPropertiesChanged;

        /// <summary>
        /// This event is raised whenever the rules gets deleted in the ruleset's property
        /// </summary>
        event ChildrenRemovedEventHandler RuleDeletedInRulesetPropertyChanged;

        /// <summary>
        /// This event is raised whenever the rules gets added in the ruleset's property
        /// </summary>
        event ChildrenAddedEventHandler RuleAddedInRulesetPropertyChanged;

        /// <summary>
        /// This event is raised whenever the scope changes
        /// </summary>
        event ScopeChangedEventHandler ScopeChanged;

        #endregion
    }
}
