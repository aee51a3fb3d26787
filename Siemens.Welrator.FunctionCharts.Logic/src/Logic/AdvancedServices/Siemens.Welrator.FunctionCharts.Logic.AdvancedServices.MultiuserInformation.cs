/*
 * Classifies a working context's persistence mode by combining the project-state checks with the
 * session's "isPromoted" property. A promoted local session counts as a server project context,
 * not a local one.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Multiuser.Workflow.BL.Utilities;


namespace Siemens.Welrator.FunctionCharts.Logic.AdvancedServices
{
  public static class MultiuserInformation
  {
    public static bool IsLocalSessionPersistenceContext(IWorkingContext workingContext)
    {
      return ProjectStateInformation.IsLocalSessionPersistenceContext(workingContext) && !IsPromotedSessionPersistenceContext(workingContext);
    }

    public static bool IsServerProjectPersistenceContext(IWorkingContext workingContext)
    {
      return ProjectStateInformation.IsServerProjectPersistenceContext(workingContext) || IsPromotedSessionPersistenceContext(workingContext);
    }

    public static bool IsPromotedSessionPersistenceContext(IWorkingContext workingContext)
    {
      string value;
      // Only the exact, case-sensitive string "true" marks promotion; a missing property or any
      // other value leaves the session unpromoted.
      return LocalSessionInformation.TryGetSessionProperty(workingContext, "isPromoted", out value) &&
        value == "true";
    }

  }
}
