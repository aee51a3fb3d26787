/*
 * Maps a power-on result to a feedback resource id and shows a feedback id as a message box
 * through the given context under one fixed source name.
 */
using System;

using PlcSim.Interproc;

using Siemens.Automation.CommonServices;


namespace Siemens.Welrator.PlcSim.BusinessLogic
{
    public static class MainFeedback
    {
        public static void DisplayErrorBox(String feedbackId, IFeedbackContext context)
        {
            context.Log("Siemens.Welrator.PlcSim.Application.Feedback.Main", feedbackId, DisplayStrategy.MessageBox);
        }

        /// <summary> Compose a feedback id from a PowerOnResult </summary>
        public static String GetFeedbackId(PowerOnResult powerAllocationResult)
        {
            switch (powerAllocationResult)
            {
                // Success maps to an empty id, which separates it from the error ids below.
                case PowerOnResult.PowerOn_Ok                   : return String.Empty;
                case PowerOnResult.RuntimeLimitReachedInSystem        : return "IDS_TOO_MANY_INSTANCES";
                case PowerOnResult.PlcSimAdvancedIsActive: return "PlcSimAdvancedIsActive";
                case PowerOnResult.ProfessionalLicenseMissing: return "IDS_STEP7PROLICENSENOTFOUND";
                case PowerOnResult.BasicLicenseMissing   : return "IDS_STEP7LICENSENOTFOUND";
                case PowerOnResult.ExistingUnconfiguredCpu: return "IDS_ExistingUnconfiguredPlc";
            }

            // Any value not listed above, such as an integer cast to PowerOnResult, throws instead
            // of producing an id.
            throw new ArgumentOutOfRangeException(nameof(powerAllocationResult), powerAllocationResult, null);
        }
    }
}
