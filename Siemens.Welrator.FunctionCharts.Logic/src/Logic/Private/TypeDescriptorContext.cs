using System.ComponentModel;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	/// <summary>
	/// Implementation of <see cref="ITypeDescriptorContext"/> and <see cref="IServiceProvider"/> 
	/// to be used in value converters to reach the connected CAx instance.
	/// </summary>
	/// <remarks>
	/// Sample usage for a data object in Basics: set <c>Instance.DataContext = instance</c>.
	/// Sample usage for a domain object in ES: set <c>Instance.DataContext = (DataContext)domainObject.GetService&lt;IDataContext&gt;()</c>.
	/// </remarks>
	internal sealed class TypeDescriptorContext : ITypeDescriptorContext
	{
		// Common implementation for ES domain objects and Basics data objects.
		public TypeDescriptorContext(object instance)
		{
			Instance = instance;
		}

		/// <summary>
		/// Always null.
		/// </summary>
		public IContainer Container 
		{ 
			get { return null; }
		}

		/// <summary>
		/// Instance of a data or domain object.
		/// </summary>
		public object Instance { get; }

		/// <summary>
		/// Always null.
		/// </summary>
		public PropertyDescriptor PropertyDescriptor 
		{ 
			get { return null; }
		}

		/// <summary>
		/// Not implemented.
		/// </summary>
		/// <returns>null</returns>
		public object GetService(System.Type serviceType)
		{
			// Converters get no services from this context, so only Instance carries data.
			return null;
		}

		/// <summary>
		/// Not implemented; does nothing.
		/// </summary>
		public void OnComponentChanged()
		{
			// Do nothing
		}

		/// <summary>
		/// Not implemented; always returns false.
		/// </summary>
		public bool OnComponentChanging()
		{
			// Per ITypeDescriptorContext, false reports that the component may not be changed.
			return false;
		}
	}
}
