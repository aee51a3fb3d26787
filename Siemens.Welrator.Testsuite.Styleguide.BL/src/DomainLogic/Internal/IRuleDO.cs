/*
 * Domain view of a rule: its string attributes and the additional property domain objects it
 * holds. It raises events for attribute changes and for additional properties being added or
 * removed.
 */
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal
{
    public interface IRuleDO : IDomainObject
    {
        Dictionary<string, string> Attributes { get; }
        List<IAdditionalPropertyDO> AdditionalProperties { get; }
        event TestsuitePropertyChangedEventHandler PropertyChanged;
        event ChildrenRemovedEventHandler AdditionalPropertyDeletedEventHandler;
        event ChildrenAddedEventHandler AdditionalPropertyAddedEventHandler;
    }
}
