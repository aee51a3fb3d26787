using System;
using System.Collections.Generic;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
namespace Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal
{
    /// <summary>
    /// Ruleset domain object that holds metadata, rules and execution scopes. It is IDisposable, so
    /// each instance must be disposed once no longer used.
    /// </summary>
    public interface IRulesetDO : IDomainObject, IDisposable
    {
        Dictionary<string, string> MetaInfoAttributes { get; }
        List<IRuleDO> Rules { get; }
        List<IScopeDO> ExecutionScope { get; }
        bool IsReadOnly { get; }
        event TestsuitePropertyChangedEventHandler RulesetPropertiesChanged;
        event ChildrenRemovedEventHandler RuleDeletedInRulesetPropertyChanged;
        event ChildrenAddedEventHandler RuleAddedInRulesetPropertyChanged;
        event ScopeChangedEventHandler ScopeChanged;
    }
}
