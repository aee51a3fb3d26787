using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense
{
    /// <summary>
    /// Container class that contains list of solution property
    /// Solution Property - Intellisense window property content
    /// </summary>
    internal class SolutionPropertyContainer : IPropertyContainer
    {
        /// <summary>
        /// Property Collection
        /// </summary>
        readonly Dictionary<string, IPropertyAdapter> m_Properties;

        /// <summary>
        /// Construct a <see cref="SolutionPropertyContainer"/>
        /// </summary>
        public SolutionPropertyContainer()
        {
            // Default string comparer, so property names are case-sensitive.
            this.m_Properties = new Dictionary<string, IPropertyAdapter>();
        }

        /// <summary>
        /// Add a property to the container
        /// </summary>
        /// <param name="adapter">Property that needs to be added</param>
        public void Add(IPropertyAdapter adapter)
        {
            // A second adapter with the same PropertyName throws ArgumentException, and a null
            // name throws ArgumentNullException.
            this.m_Properties.Add(adapter.PropertyName, adapter);
        }

        #region IPropertyContainer Members

        /// <summary>
        /// IPropertyAdapter for the given name
        /// </summary>
        /// <param name="name">name to search</param>
        /// <returns>Property for the given name</returns>
        public IPropertyAdapter this[string name]
        {
            get
            {
                // An unknown name yields null rather than an exception.
                if (this.m_Properties.TryGetValue(name, out IPropertyAdapter property))
                    return property;

                return null;
            }
        }

        /// <summary>
        /// Property names
        /// </summary>
        public IList<string> Properties
        {
            // Builds a new list on every get. Changing it does not alter the container.
            get { return this.m_Properties.Keys.ToList(); }
        }

        /// <summary>
        /// Object change event
        /// </summary>
        public event EventHandler ObjectChanged;

        #endregion
    }
}
