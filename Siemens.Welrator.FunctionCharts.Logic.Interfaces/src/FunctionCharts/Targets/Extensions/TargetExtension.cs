namespace Siemens.Welrator.FunctionCharts.Targets.Extensions
{
   using Siemens.Welrator.ES.ErrorHandling;
   using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

   /// <summary>
   /// A module that extends a target system (created by an <see cref="ITargetExtensionFactory"/>); it
   /// resolves nothing unless it overrides the resolution methods.
   /// </summary>
   public abstract class TargetExtension : TargetModule
   {
      public override IEsResult ResolveTasks(ResolutionMode mode, ITaskResolutionContext context)
      {
         return null;
      }

      public override IEsResult ResolveBlockTypes(ResolutionMode mode, IBlockTypeResolutionContext context)
      {
         return null;
      }

      public override IEsResult ResolveOperand(ResolutionMode mode, IOperandResolutionContext context)
      {
         return null;
      }
   }
}
