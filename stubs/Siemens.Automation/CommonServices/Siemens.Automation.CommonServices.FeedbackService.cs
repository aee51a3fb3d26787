// Stand-in for the engineering platform's Siemens.Automation.CommonServices.FeedbackService (outside host).
namespace Siemens.Automation.CommonServices.FeedbackService
{
    public enum ConfirmationResult { None, OK, Ok = OK, Yes, Cancel, All }
    public enum NotificationType { None, Debug, Info, Information, Warning, Error, OutcomeSuccessful, FileReset }
}
