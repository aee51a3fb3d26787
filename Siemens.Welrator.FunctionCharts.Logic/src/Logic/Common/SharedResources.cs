using System;
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.Basics;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
	/// <summary>
	/// Retrieves shared resources of this assembly.
	/// </summary>
	public static class SharedResources
	{
		/// <summary>
		/// Retrieves a resource, represented by a MultiLanguageString.
		/// </summary>
		/// <param name="id">id of the requested resource</param>
		/// <returns>multi language string for the requested resource</returns>
		/// <exception cref="NotSupportedException">if the resource is not available</exception>
		public static MultiLanguageString GetString(string id)
		{
			// The id is resolved against resources associated with the SharedResources type, so
			// moving or renaming the class changes the lookup.
			return new MultiLanguageString(id, typeof(SharedResources));
		}

		/// <summary>
		/// Retrieves a resource, represented by a MultiLanguageString.
		/// </summary>
		/// <param name="id">id of the requested resource</param>
		/// <param name="parameters">parameters</param>
		/// <returns>multi language string for the requested resource</returns>
		/// <exception cref="NotSupportedException">if the resource is not available</exception>
		public static MultiLanguageString GetString(string id, params object[] parameters)
		{
			return new MultiLanguageString(id, typeof(SharedResources), parameters);
		}

		/// <summary>
		/// Retrieves a resource, represented by an ImageResource.
		/// </summary>
		/// <param name="id">id of the requested resource</param>
		/// <returns>image resource for the requested resource</returns>
		/// <exception cref="NotSupportedException">if the resource is not available</exception>
		public static ImageResource GetImage(string id)
		{
#pragma warning disable CA1806 // Do not ignore method results.
#pragma warning disable IDE0058 // Expression value is never used
#pragma warning disable IDE0067 // Dispose objects before losing scope
			// The executing assembly is the one that defines this class, so images always come
			// from this assembly.
			System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
#pragma warning restore IDE0067 // Dispose objects before losing scope
#pragma warning restore IDE0058 // Expression value is never used
#pragma warning restore CA1806 // Do not ignore method results.
			// The full type name is the resource base name, so renaming the namespace or class
			// breaks every image id.
			return new ImageResource(assembly, typeof(SharedResources).FullName, id);
		}
	}
}
