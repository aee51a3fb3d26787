namespace Siemens.Welrator.ES.ErrorHandling
{
   using Siemens.Automation.Basics;

   /// <summary>
   /// Allows a result to provide feedback information.
   /// </summary>
   public interface IResultFeedback
   {
      /// <summary>
      /// Gets the feedback information for the given working context.
      /// </summary>
      /// <param name="workingContext">The working context of the caller.</param>
      FeedbackInfo GetFeedbackInfo(IWorkingContext workingContext);
   }
}
