using System;
using System.ComponentModel;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense
{
    /// <summary>
    /// Represents the solution for property information of attribute
    /// </summary>
    /// <typeparam name="TProperty">Property type</typeparam>
    internal class SolutionPropertyAdapter<TProperty> : IPropertyAdapter
    {
        /// <summary>
        /// Solution for property name
        /// </summary>
        readonly string m_Name;
        
        /// <summary>
        /// Solution for property value
        /// </summary>
        readonly TProperty m_Value;

        /// <summary>
        /// Gets the property value
        /// </summary>
        protected virtual TProperty Value => m_Value;

        /// <summary>
        /// Constructor of <see cref="SolutionPropertyAdapter{TProperty}"/>
        /// </summary>
        /// <param name="name">Solution for property name</param>
        /// <param name="value">Solution for property value</param>
        public SolutionPropertyAdapter(string name, TProperty value)
        {
            this.m_Name = name;
            // PropertyValue reads this field directly, not Value. Overriding Value alone therefore
            // does not change PropertyValue.
            this.m_Value = value;
        }

        #region IPropertyAdapter Members

        /// <summary>
        /// Get service for the given type of service
        /// </summary>
        /// <param name="serviceType">Type of service needed</param>
        /// <returns>service object</returns>
        public object GetService(Type serviceType)
        {
            // This adapter offers no services to any requested type.
            return null;
        }

        /// <summary>
        /// Property Value
        /// </summary>
        public virtual object PropertyValue { get { return this.m_Value; } set { throw new InvalidOperationException("property is read only"); } }

        /// <summary>
        /// Sets the value without command.
        /// </summary>
        /// <param name="value">The value.</param>
        public void SetValueWithoutCommand(object value)
        {
            // Every write path throws, which matches ReadOnly always being true.
            throw new InvalidOperationException("property is read only");
        }

        /// <summary>
        /// Retrieves a converter for standard print values
        /// </summary>
        /// <value>The type converter.</value>
        public TypeConverter TypeConverter { get { return new StringConverter(); } }

        /// <summary>
        /// Type Editor when it needs to be displayed in a grid
        /// </summary>
        public object TypeEditor { get { return null; } }

        /// <summary>
        /// Gets whether the property is read only
        /// </summary>
        /// <value>true</value>
        public bool ReadOnly { get { return true; } }
        
        /// <summary>
        /// Gets whether the property can be browsed
        /// </summary>
        /// <value>True if the property is browsable</value>
        public bool Browsable { get { return true; } }

        /// <summary>
        /// Enable property
        /// </summary>
        public bool Enable { get { return true; } }

        /// <summary>
        /// Name of the property
        /// </summary>
        public string PropertyName { get { return this.m_Name; } }

        /// <summary>
        /// Owner of the property
        /// </summary>
        public object PropertyOwner { get { return null; } }

        /// <summary>
        /// Type of the property
        /// </summary>
        public virtual Type PropertyType { get { return typeof(TProperty); } }

        
        /// <summary>
        /// Property Changed 
        /// </summary>
        public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged
        {
            // Handlers are discarded and never called, since the value cannot change.
            add { }
            remove { }
        }

        #endregion
    }
}
