using System;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
    /// <summary>
    /// The call forms the logic uses on core and micro objects: mapping to their domain objects through the
    /// domain factory, descendants of given types, the resource of an object's target, a domain object of one of several types.
    /// </summary>
    public static partial class Tools
    {
        public static T Map<T>(this ICoreObject coreObject, bool throwOnError = true) where T : class
        {
            return Private.DomainFactory.Map<T>(coreObject, throwOnError);
        }

        public static T Map<T>(this IMicroObject microObject, bool throwOnError = true) where T : class
        {
            return Private.DomainFactory.Map<T>(microObject, throwOnError);
        }

        public static T MapTo<T>(this IMicroObject microObject, bool throwOnError = true) where T : class
        {
            return Private.DomainFactory.Map<T>(microObject, throwOnError);
        }

        public static T MapToDomainObject<T>(this ICoreObject coreObject) where T : class
        {
            return Private.DomainFactory.Map<T>(coreObject, false);
        }

        public static T MapToDomainObject<T>(this IMicroObject microObject) where T : class
        {
            return Private.DomainFactory.Map<T>(microObject, false);
        }

        public static ICoreObjectCollection GetDescendants(this ICoreObject coreObject, TypeId[] descendantTypes)
        {
            return GetDescendants(coreObject, descendantTypes, null, null, null, CollectionFlag.None);
        }

        public static ICoreObject GetResource(this object modelObject)
        {
            return GetResource(modelObject, true);
        }

        public static bool IsTypeOf(this IDomainObject domainObject, int[] typeIds)
        {
            return Array.Exists(typeIds, domainObject.IsTypeOf);
        }
    }
}
