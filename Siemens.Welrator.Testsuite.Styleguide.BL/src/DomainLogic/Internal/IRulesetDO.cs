/*
 * Domain view of a ruleset, implemented by RulesetDO: read-only flag, execution scope, meta
 * attributes and rule domain objects. It raises events for rule additions and removals, scope
 * changes and property changes. RulesetDO releases its data-access subscriptions in Dispose.
 */
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using System;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal
{
    public interface IRulesetDO : IDomainObject, IDisposable
    {
        bool IsReadOnly { get; }
        List<IScopeDO> ExecutionScope { get; }
        Dictionary<string, string> MetaInfoAttributes { get; }
        List<IRuleDO> Rules { get; }
        event ChildrenAddedEventHandler RuleAddedInRulesetPropertyChanged;
        event ScopeChangedEventHandler ScopeChanged;
        event TestsuitePropertyChangedEventHandler RulesetPropertiesChanged;
        event ChildrenRemovedEventHandler RuleDeletedInRulesetPropertyChanged;
    }
}
