using System;
namespace Siemens.Welrator.Testsuite.Openness
{
	using System.Linq;
	using Siemens.Automation.Basics;

	/// <summary>
	/// Contains util methods
	/// </summary>
	internal static class Utilities
	{

		/// <summary>
		/// Service Identifier for viewworkingContext
		/// </summary>
		private const string s_ViewWorkingContext = "Siemens.Automation.Openness.Services.ViewWorkingContext";

		/// <summary>
		/// IWorkingContext for view entities.
		/// </summary>
		/// 
		/// <returns>
		///  Returns the view workingContext.
		///</returns>
		internal static IWorkingContext ViewWorkingContext
		{
			get
			{
				// Resolved again on every access. Throws EnvironmentException if the view working
				// context provider cannot be loaded from the application context.
				return LoadDlc<IWorkingContextProvider>(s_ViewWorkingContext, WorkingContext.ApplicationWorkingContextInBusinessLogic).WorkingContext;
			}
		}

		/// <summary>
		/// Method that Loads a DLC from a working context
		/// </summary>
		/// <typeparam name="T">Generic type argument.</typeparam>
		/// <param name="serviceId">Identification of Dlc instance</param>
		/// <param name="workingContext">Working context of the Dlc instance</param>
		/// <returns>The Dlc instance</returns>
		internal static T LoadDlc<T>(string serviceId, IWorkingContext workingContext) where T : class
		{
			if (serviceId == null)
			{
				throw new ArgumentNullException("serviceId");
			}
			if (workingContext == null)
			{
				throw new ArgumentNullException("workingContext");
			}
			// A null result and a result of another type are treated alike and reported as a
			// failure, so callers never receive null.
			T result = workingContext.DlcManager.Load(serviceId, false) as T;
			if (result == null)
			{
				throw new EnvironmentException("Unable to load service [" + serviceId + "]");
			}
			return result;
		}
	}
}
