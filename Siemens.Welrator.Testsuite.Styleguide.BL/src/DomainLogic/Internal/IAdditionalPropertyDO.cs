/*
 * Domain view of an additional property: a replaceable string attribute map plus a property change
 * event.
 */
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Common.Entity;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal
{
    public interface IAdditionalPropertyDO : IDomainObject
    {
        Dictionary<string, string> Attributes { get; set; }
        event TestsuitePropertyChangedEventHandler PropertyChanged;
    }
}
