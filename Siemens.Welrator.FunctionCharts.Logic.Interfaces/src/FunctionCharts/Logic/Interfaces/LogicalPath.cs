namespace Siemens.Welrator.FunctionCharts.Logic.Interfaces
{
   using Siemens.Welrator.ES.Interfaces;

   /// <summary>
   /// An assignment partner given by its path, resolved relative to a context object when one is given.
   /// </summary>
   public sealed class LogicalPath
   {
      public LogicalPath(string path) : this(path, null)
      {
      }

      public LogicalPath(string path, IDomainObject resolutionContextObject)
      {
         Path = path;
         ResolutionContextObject = resolutionContextObject;
      }

      public string Path { get; }

      public IDomainObject ResolutionContextObject { get; }

      public override string ToString()
      {
         return Path;
      }
   }

   /// <summary>
   /// An assignment partner given as an operand of the target system (e.g. its text), with an optional
   /// operand type.
   /// </summary>
   public sealed class OperandDescriptor
   {
      public OperandDescriptor(object operand) : this(operand, null)
      {
      }

      public OperandDescriptor(object operand, string operandType)
      {
         Operand = operand;
         OperandType = operandType;
      }

      public object Operand { get; }

      public string OperandType { get; }
   }

   /// <summary>
   /// The outcome of resolving a symbolic reference for one of its referencing expressions.
   /// </summary>
   public sealed class SymbolicReferenceResolution
   {
      public SymbolicReferenceResolution(string path, IExpression sink, Siemens.Welrator.ES.ErrorHandling.IEsResult result)
      {
         Path = path;
         Sink = sink;
         Result = result;
      }

      public string Path { get; }

      public IExpression Sink { get; }

      public Siemens.Welrator.ES.ErrorHandling.IEsResult Result { get; }
   }
}
