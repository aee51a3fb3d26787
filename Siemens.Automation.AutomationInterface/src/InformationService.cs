/*
 * Sends log messages about automation objects to a log message service found through a
 * ServiceProvider. The messages are only sent when the target device is AIDialog. A single static
 * working context, set by SetWorkingContext, is passed with every message, so it has to be set
 * before logging. Each overload converts the local message type to the service's enum before
 * making the call.
 */
#region Using directives

using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.AutomationInterface.Logic.Interfaces;

#endregion

namespace Siemens.Automation.AutomationInterface
{
    public class InformationService
    {
        public enum InformationMessageType
        {
            None,
            Info,
            Warning,
            Error,
            FatalError,
        };

        public enum InformationMessageDevice
        {
            None,
            AIDialog,
        }

        /// <summary>
        /// Shared by all callers. It stays null until SetWorkingContext is called.
        /// </summary>
        private static IAutomationWorkingContext m_WorkingContext;

        public static void SetWorkingContext(IAutomationWorkingContext context)
        {
            m_WorkingContext = context;
        }

        /// <summary>
        /// Reads the type name, name and path from domObj before checking the device. That means
        /// domObj must not be null even when the device is None and nothing gets logged.
        /// </summary>
        public static void LogMessage(AutomationObjectSmartPointer objectHandle, InformationMessageType messageType, InformationMessageDevice device, IDomainObject domObj, string message)
        {
            var objectType = domObj.GetObjectType().Name;
            var objectName = domObj.Name;
            var objectPath = Siemens.Welrator.FunctionCharts.Logic.Common.PathHelper.GetPath(domObj);

            // Any device other than AIDialog, including None, makes this method do nothing.
            if (device == InformationMessageDevice.AIDialog)
            {
                // If the lookup does not return an object of this interface, the as-cast gives
                // null and the next call throws a NullReferenceException.
                var logMessageService = new ServiceProvider().GetService(typeof(Siemens.AutomationInterface.Logic.Interfaces.IAutomationLogMessageService)) as Siemens.AutomationInterface.Logic.Interfaces.IAutomationLogMessageService;
                var logMsgentType = ConvertMessageType(messageType);
                logMessageService.LogMessage(m_WorkingContext, objectHandle, logMsgentType, objectType, objectName, objectPath, message, "");
            }

        } // LogMessage()

        /// <summary>
        /// Takes the object's type, name and path as strings already prepared by the caller,
        /// instead of reading them from a domain object.
        /// </summary>
        public static void LogMessage(AutomationObjectSmartPointer objectHandle, InformationMessageType messageType, InformationMessageDevice device, string objectType, string objectName, string objectPath, string message)
        {
            if (device == InformationMessageDevice.AIDialog)
            {
                var logMessageService = new ServiceProvider().GetService(typeof(Siemens.AutomationInterface.Logic.Interfaces.IAutomationLogMessageService)) as Siemens.AutomationInterface.Logic.Interfaces.IAutomationLogMessageService;
                var logMsgentType = ConvertMessageType(messageType);
                logMessageService.LogMessage(m_WorkingContext, objectHandle, logMsgentType, objectType, objectName, objectPath, message, "");
            }
        }

        /// <summary>
        /// Maps each local message type to the service type of the same name. Any value outside the
        /// enum falls through to the default branch and becomes FatalError.
        /// </summary>
        private static Siemens.AutomationInterface.Logic.Interfaces.LogMessageType ConvertMessageType(InformationMessageType messageType)
        {
            Siemens.AutomationInterface.Logic.Interfaces.LogMessageType result;
            switch (messageType)
            {
                case InformationMessageType.None:
                    result = Siemens.AutomationInterface.Logic.Interfaces.LogMessageType.None;
                    break;

                case InformationMessageType.Info:
                    result = Siemens.AutomationInterface.Logic.Interfaces.LogMessageType.Info;
                    break;

                case InformationMessageType.Warning:
                    result = Siemens.AutomationInterface.Logic.Interfaces.LogMessageType.Warning;
                    break;

                case InformationMessageType.Error:
                    result = Siemens.AutomationInterface.Logic.Interfaces.LogMessageType.Error;
                    break;

                case InformationMessageType.FatalError:
                default:
                    result = Siemens.AutomationInterface.Logic.Interfaces.LogMessageType.FatalError;
                    break;
            }  // switch ()

            return result;
        } // ConvertMessageType()
    }
}
