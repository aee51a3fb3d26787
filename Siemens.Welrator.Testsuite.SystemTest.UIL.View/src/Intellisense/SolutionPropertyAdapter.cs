/*
 * Exposes a completion entry's named values as read-only property adapters.
 * SolutionPropertyAdapter returns the value given at construction, reports itself read-only and
 * throws InvalidOperationException on any write, and its change event ignores handlers.
 * LazySolutionPropertyAdapter stores a factory instead, calls it on the first read and caches the
 * result.
 */
using System;
using System.ComponentModel;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Intellisense
{
    internal class LazySolutionPropertyAdapter<TProperty> : SolutionPropertyAdapter<Func<TProperty>> where TProperty : class
    {
        /// <summary>
        /// Cached factory result. A null result is not cached, so the factory runs again on the
        /// next read.
        /// </summary>
        private TProperty m_Value;

        public LazySolutionPropertyAdapter(String name, Func<TProperty> valueFunc)
            : base(name, valueFunc)
        {
        }

        /// <summary>
        /// Reports the produced type, not the Func held in the base.
        /// </summary>
        public override Type PropertyType
        {
            get { return typeof(TProperty); }
        }

        public override Object PropertyValue
        {
            get
            {
                if (m_Value == null)
                {
                    m_Value = Value();
                }
                return m_Value;
            }
            // Writes reach the base setter, which throws.
            set { base.PropertyValue = value; }
        }
    }

    internal class SolutionPropertyAdapter<TProperty> : IPropertyAdapter, IServiceProvider
    {
        private readonly String m_Name;
        private readonly TProperty m_Value;
        /// <summary>
        /// The lazy subclass reads its factory through this property.
        /// </summary>
        protected virtual TProperty Value
        {
            get { return m_Value; }
        }

        public SolutionPropertyAdapter(String name, TProperty value)
        {
            m_Name = name;
            m_Value = value;
        }

        #region IServiceProvider Members

        public Object GetService(Type serviceType)
        {
            return null;
        }

        #endregion

        #region IPropertyAdapter Members

        public virtual Object PropertyValue
        {
            get { return m_Value; }
            set { throw new InvalidOperationException("property is read only"); }
        }

        public void SetValueWithoutCommand(Object value)
        {
            throw new InvalidOperationException("property is read only");
        }

        public TypeConverter TypeConverter
        {
            // A new StringConverter is created on each read.
            get { return new StringConverter(); }
        }

        public Object TypeEditor
        {
            get { return null; }
        }

        public Boolean ReadOnly
        {
            get { return true; }
        }

        public Boolean Browsable
        {
            get { return true; }
        }

        public Boolean Enable
        {
            get { return true; }
        }

        public String PropertyName
        {
            get { return m_Name; }
        }

        public Object PropertyOwner
        {
            get { return null; }
        }

        public virtual Type PropertyType
        {
            get { return typeof(TProperty); }
        }

        /// <summary>
        /// Handlers are neither stored nor raised, since writes through the adapter always throw.
        /// </summary>
        public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged
        {
            add { }
            remove { }
        }

        #endregion
    }
}
