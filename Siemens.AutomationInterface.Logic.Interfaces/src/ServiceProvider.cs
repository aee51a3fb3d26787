using System;
using System.IO;
using System.Reflection;

namespace Siemens.AutomationInterface.Logic.Interfaces
{
   /// <summary>
   /// Service provider of the logic: loads the implementation library that sits beside this
   /// assembly and creates a new service object of it for each request, as UIServiceProvider does
   /// for the user interface.
   /// </summary>
   public class ServiceProvider : IServiceProvider, IDisposable
   {
      private readonly Assembly m_Assembly;

      public ServiceProvider()
      {
         string folder = Path.GetDirectoryName(typeof(ServiceProvider).Assembly.Location);
         m_Assembly = Assembly.LoadFrom(Path.Combine(folder, "Siemens.AutomationInterface.Logic.dll"));
      }

      /// <summary>
      /// Releases nothing: each service object belongs to its caller.
      /// </summary>
      public void Dispose()
      {
      }

      /// <summary>
      /// Returns a new object of the implementation of the given service, or null for a type this
      /// provider does not serve.
      /// </summary>
      public object GetService(Type serviceType)
      {
         string className = null;
         if (serviceType == typeof(IDataExchangeService))
            className = "Siemens.AutomationInterface.Logic.Private.DataExchangeService";
         else if (serviceType == typeof(IAutomationObjectService))
            className = "Siemens.AutomationInterface.Logic.Private.AutomationObjectService";
         else if (serviceType == typeof(IAutomationObjectFactory))
            className = "Siemens.AutomationInterface.Logic.Private.AutomationObjectFactory";
         else if (serviceType == typeof(IAutomationLogMessageService))
            className = "Siemens.AutomationInterface.Logic.Private.AutomationLogMessageService";
         else if (serviceType == typeof(IAIRegisterService))
            className = "Siemens.AutomationInterface.Logic.Private.AIRegisterService";
         return className == null ? null : m_Assembly.CreateInstance(className);
      }
   }
}
