namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Intellisense
{
    using System.Collections.Generic;
    using System.Linq;
    using Siemens.Automation.Basics.DataBinding;

    /// <summary>
    /// Container for solution properties.
    /// </summary>
    internal class SolutionPropertyContainer : IPropertyContainer
    {
        /// <summary>
        /// Keyed by each adapter's PropertyName, so a name can appear only once per container.
        /// </summary>
        private readonly Dictionary<string, IPropertyAdapter> m_Properties;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="SolutionPropertyContainer"/> class.
        /// </summary>
        public SolutionPropertyContainer()
        {
            m_Properties = new Dictionary<string, IPropertyAdapter>();
        }

        #region IPropertyContainer Members

        /// <summary>
        /// Occurs when a property was changed.
        /// </summary>
        public event System.EventHandler ObjectChanged;

        /// <summary>
        /// Gets the specified property adapter.
        /// </summary>
        /// <param name="name">The name of the adapter</param>
        /// <returns>The property adapter or null</returns>
        public IPropertyAdapter this[string name]
        {
            get
            {
                IPropertyAdapter adapter;
                // An unknown name yields null instead of throwing KeyNotFoundException.
                if (m_Properties.TryGetValue(name, out adapter))
                {
                    return adapter;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets a list of all container properties.
        /// </summary>
        public IList<string> Properties
        {
            get
            {
                // Returns a new list each time, so changing it does not alter the container.
                return m_Properties.Keys.ToList();
            }
        }

        #endregion

        /// <summary>
        /// Adds the specified property adapter.
        /// </summary>
        /// <param name="adapter">The property adapter.</param>
        public void Add(IPropertyAdapter adapter)
        {
            // Dictionary.Add throws ArgumentException on a duplicate PropertyName, so each column
            // may be added once.
            m_Properties.Add(adapter.PropertyName, adapter);
        }
    }
}
