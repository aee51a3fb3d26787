/*
 * Starts a Windows service found by its display name, reports whether it ended up running, and
 * logs each step through MessageSender. StartService looks up the controller and returns true at
 * once if the service is already running. Otherwise it waits up to one minute for a pending stop
 * to finish and then hands the controller to StartServiceController. That method calls Start
 * unless a start is already pending, then waits up to another minute for Running. Timeouts and
 * other exceptions there are logged and turned into a false result instead of being thrown.
 */
using Siemens.Automation.Setup.Core;
using System;
using System.ServiceProcess;

namespace Siemens.Automation.Setup.Sia.Gui.Controls.Install
{
    internal class ServiceManager
    {
        #region Public methods

        public bool StartService(string serviceName)
        {
            bool returnValue = false;
            // One-minute limit (0 h, 1 min, 0 s) for the wait on a stop that is in progress.
            TimeSpan waitTimeout = new TimeSpan(0, 1, 0);
            MessageSender msender = new MessageSender("StartService");

            //get matching controller
            ServiceController sc = GetServiceController(serviceName);
            // An unknown name is logged at Fine and yields false.
            if (sc == null)
            {
                msender.RaiseLogMessage(LogMessageSeverity.Fine, String.Format("{0} service not found!", serviceName));
                return returnValue;
            }

            msender.RaiseLogMessage(LogMessageSeverity.Fine, String.Format("Status of {0} service : {1}", serviceName, sc.Status.ToString()));

            // A service that is already Running gives true without Start being called.
            if (sc.Status == ServiceControllerStatus.Running)
            {
                returnValue = true;
            }
            else
            {
                msender.RaiseLogMessage(LogMessageSeverity.Fine, String.Format("Trying to start {0} service...", serviceName));

                // For a service in StopPending, waiting for Stopped means Start is called on a
                // stopped service. A timeout here is only logged, and the start attempt still
                // follows.
                if (sc.Status == ServiceControllerStatus.StopPending)
                {
                    //wait for the service to go into Stopped state!
                    try
                    {
                        sc.WaitForStatus(ServiceControllerStatus.Stopped, waitTimeout);
                    }
                    catch (System.ServiceProcess.TimeoutException ex)
                    {
                        msender.RaiseLogMessage(LogMessageSeverity.Error, ex.Message);
                    }
                }

                returnValue = StartServiceController(sc);
            }
            return returnValue;
        }
        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Get ServiceController for the specified service
        /// </summary>
        private ServiceController GetServiceController(string serviceName)
        {
            // Matches DisplayName, not ServiceName, ignoring case, and the first match wins. For
            // example, "print spooler" matches the display name "Print Spooler". Returns null when
            // nothing matches.
            ServiceController returnController = null;
            ServiceController[] arrController = ServiceController.GetServices();
            foreach (ServiceController sc in arrController)
            {
                if (string.Equals(sc.DisplayName, serviceName, StringComparison.OrdinalIgnoreCase))
                {
                    returnController = sc;
                    break;
                }
            }
            return returnController;
        }

        private bool StartServiceController(ServiceController sc)
        {
            bool returnValue = false;

            TimeSpan waitTimeout = new TimeSpan(0, 1, 0);
            MessageSender msender = new MessageSender("StartService");

            try
            {
                // When a start is already pending, Start is not called again and the code only
                // waits for that start to finish.
                if (sc.Status != ServiceControllerStatus.StartPending)
                {
                    sc.Start();
                }

                // Throws System.ServiceProcess.TimeoutException if Running is not reached within
                // the minute, so returnValue is set to true only after a successful wait.
                sc.WaitForStatus(ServiceControllerStatus.Running, waitTimeout);
                returnValue = true;

                msender.RaiseLogMessage(LogMessageSeverity.Fine, String.Format("{0} service is now Running!", sc.DisplayName));

            }
            catch (System.ServiceProcess.TimeoutException timeEx)
            {
                // A timeout and any other exception both leave the result false. Each logs a Fine
                // summary followed by the exception message at Error.
                msender.RaiseLogMessage(LogMessageSeverity.Fine, String.Format("Unable to launch {0} service within specified time interval", sc.DisplayName));
                msender.RaiseLogMessage(LogMessageSeverity.Error, timeEx.Message);
            }
            catch (Exception ex)
            {
                msender.RaiseLogMessage(LogMessageSeverity.Fine, String.Format("Unable to launch {0} service", sc.DisplayName));
                msender.RaiseLogMessage(LogMessageSeverity.Error, ex.Message);
            }
            return returnValue;
        }

        #endregion Private methods
    }
}
