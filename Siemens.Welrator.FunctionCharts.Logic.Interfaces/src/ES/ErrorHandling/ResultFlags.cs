namespace Siemens.Welrator.ES.ErrorHandling
{
   using System;

   /// <summary>
   /// Defines additional information about a service result.
   /// </summary>
   /// <seealso cref="IEsResult"/>
   /// <seealso href="CoreModuWelratorElementService.htm">Element Service</seealso>
   [Flags]
   public enum ResultFlags
   {
      /// <summary>
      /// Represents no additional information.
      /// </summary>
      None = 0x0000,

      /// <summary>
      /// The corresponding error object is read-only.
      /// </summary>
      ReadOnly = 0x0001,

      /// <summary>
      /// The corresponding error object is invisible (internally generated object for example).
      /// </summary>
      Invisible = 0x0002,

      /// <summary>
      /// The result is important rather than informational.
      /// </summary>
      Important = 0x0004,

      /// <summary>
      /// The reported result cannot be treated automatically.
      /// </summary>
      NoDetail = 0x0008,

      /// <summary>
      /// This result is a cluster error.
      /// </summary>
      Cluster = 0x0010,
      // The names the callers use: other names of the values above, and the further values they need.
      NoFlag = None,
      Ok = None,
      FatalFlag = Important,
      StopProcessing = Important,
      ProcessingError = 32,
      JustFlag = 64,
      ShowInFeedbackOnly = 128,
      THFlag = 256,
      IsUserError = 512,
      Canceled = 1024,
      UserMessageAlreadyTracedE = 2048,
      Exception = 4096,
      IsInternal = 8192,
      ValidationStarted = 16384,
   }
}
