/*
 * Bundles the inputs that SplObjectFactory reads when it builds test objects: the browsable scope,
 * an object selector, a property name and two flags about loading children. One of three
 * constructors copies the values in, and the factory reads them back as plain members.
 */
using Siemens.Automation.Basics.Browsing;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.BL
{
    internal struct SplObjectCreateParameters
    {
        public IBrowsable ScopeBrowsable;

        public string ObjectSelector;

        public string Property;

        public bool ChildrenRequired;

        public bool SkipNestedChildrens { get; set; }

        public SplObjectCreateParameters(IBrowsable scopeBrowsable, string objectSelector, string property, bool loadChildren, bool skipNestedChildrens)
        {
            ScopeBrowsable = scopeBrowsable;
            ObjectSelector = objectSelector;
            Property = property;
            ChildrenRequired = loadChildren;
            SkipNestedChildrens = skipNestedChildrens;
        }

        /// <summary>
        /// Scope-only form: selector and property are null and both flags are false, which are the
        /// values a default struct holds, apart from the scope.
        /// </summary>
        internal SplObjectCreateParameters(IBrowsable scopeBrowsable)
        {
            ScopeBrowsable = scopeBrowsable;
            ObjectSelector = null;
            Property = null;
            ChildrenRequired = false;
            SkipNestedChildrens = false;
        }

        public SplObjectCreateParameters(IBrowsable scopeBrowsable, string objectSelector, string property)
        {
            ScopeBrowsable = scopeBrowsable;
            ObjectSelector = objectSelector;
            Property = property;
            ChildrenRequired = false;
            SkipNestedChildrens = false;
        }
    }
}
