/*
 * Shorthand extensions on ICoreObject that read a typed attribute set, cast a business-logic
 * service, and attach business logic under a cookie.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;

namespace Siemens.Welrator.PlcSim.Common
{
    public static class CoreObjectExtension
    {
        /// <summary>
        /// A null object or an attribute set of another type yields null rather than an exception.
        /// </summary>
        public static T GetAttributes<T>(this ICoreObject o) where T : class => o?.GetAttributeSet( typeof(T)) as T;
        /// <summary>
        /// Hard cast, so a wrong T throws InvalidCastException, unlike GetAttributes.
        /// </summary>
        public static T GetBl<T>(this ICoreObject coreObject, string serviceId)=> (T) coreObject.GetBusinessLogic( serviceId);
        
        public static IBusinessLogicObject Connect(this ICoreObject coreObject, int cookie, IBusinessLogicObject bl)
        {
            // Returns the same bl so the attachment can be used inside an expression.
            coreObject.SetBusinessLogic(cookie, bl);
            return bl;
        }
    }
}
