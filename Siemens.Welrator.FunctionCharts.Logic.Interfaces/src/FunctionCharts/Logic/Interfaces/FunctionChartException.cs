namespace Siemens.Welrator.FunctionCharts.Logic.Interfaces
{
   using System;
   using System.Runtime.Serialization;
   using Siemens.Welrator.ES.ErrorHandling;

   /// <summary>
   /// An internal error of the chart logic (inconsistent meta data, configuration or state).
   /// </summary>
   [Serializable]
   public class FunctionChartException : Exception
   {
      public FunctionChartException(string message) : base(message)
      {
      }

      public FunctionChartException(string message, Exception innerException) : base(message, innerException)
      {
      }

      protected FunctionChartException(SerializationInfo info, StreamingContext context) : base(info, context)
      {
      }
   }

   /// <summary>
   /// Aborts the running operation; <see cref="Result"/> tells the caller why.
   /// </summary>
   [Serializable]
   public class OperationAbortedException : Exception
   {
      public OperationAbortedException()
      {
      }

      public OperationAbortedException(string message) : base(message)
      {
      }

      public OperationAbortedException(string message, IEsResult result) : base(message)
      {
         Result = result;
      }

      public OperationAbortedException(string message, Exception innerException) : base(message, innerException)
      {
      }

      protected OperationAbortedException(SerializationInfo info, StreamingContext context) : base(info, context)
      {
      }

      /// <summary>The result that aborted the operation, or null.</summary>
      public IEsResult Result { get; }
   }
}
