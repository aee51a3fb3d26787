/*
 * Holds the id, name and owning ruleset id of a scope object together with a reference to the
 * object itself; only TargetLink can be reassigned after construction.
 */
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;

namespace Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic
{
    internal class ScopeDO : IScopeDO
    {
        public ScopeDO(string scopeObjId, string scopeObjName, object scopeObj, string rulesetId)
        {
            Id = scopeObjId;
            Name = scopeObjName;
            TargetLink = scopeObj;
            ParentId = rulesetId;
        }

        public string Id
        {
            get; private set;
        }

        public string ParentId
        {
            get; private set;
        }

        public string Name
        {
            get; private set;
        }
        public object TargetLink { get; set; }
    }
}
