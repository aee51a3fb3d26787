namespace Siemens.Welrator.FunctionCharts.Logic.Interfaces
{
   using System;
   using Siemens.Automation.Basics.DataBinding;
   using Siemens.Welrator.ES.ErrorHandling;
   using Siemens.Welrator.ES.Interfaces;
   using Siemens.Welrator.FunctionCharts.Targets;

   /// <summary>
   /// A module of a target: the target system itself or one of its extensions. The logic calls the
   /// modules of a target in their configured call order; a module takes part in a hook by scheduling its
   /// handlers on the hook context (Execute) in the OnXxx(context) methods. Each method does nothing by
   /// default (null counts as OK).
   /// </summary>
   public abstract class TargetModule : IServiceProvider
   {
      public abstract IEsResult ResolveTasks(ResolutionMode mode, ITaskResolutionContext context);

      public abstract IEsResult ResolveBlockTypes(ResolutionMode mode, IBlockTypeResolutionContext context);

      public abstract IEsResult ResolveOperand(ResolutionMode mode, IOperandResolutionContext context);

      /// <summary>The module's properties of the object, or null.</summary>
      public virtual IPropertyContainer GetPropertyContainer(IDomainObject obj)
      {
         return null;
      }

      /// <summary>Checks an edit of the context object's access area; a failed result refuses it.</summary>
      public virtual IEsResult OnExecuteEdit(IEditHookContext context)
      {
         return null;
      }

      public virtual IEsResult OnExecuteMerge(IMergeHookContext context)
      {
         return null;
      }

      /// <summary>Adds the module's target attributes of an object to a snapshot.</summary>
      public virtual void ContributeToSnapshot(ISnapshotContext context)
      {
      }

      public virtual IEsResult OnCreate(ICreateHookContext context)
      {
         return null;
      }

      public virtual IEsResult OnDelete(IDeleteHookContext context)
      {
         return null;
      }

      public virtual IEsResult OnCopy(ICopyHookContext context)
      {
         return null;
      }

      public virtual IEsResult OnChangeAttribute(IAttributeHookContext context)
      {
         return null;
      }

      public virtual IEsResult OnChangeTask(ITaskHookContext context)
      {
         return null;
      }

      public virtual IEsResult OnChangeSequence(ISequenceHookContext context)
      {
         return null;
      }

      /// <summary>The module's service of the type, or null.</summary>
      public T GetService<T>() where T : class
      {
         return GetService(typeof(T)) as T;
      }

      /// <summary>The module itself for the types it is (e.g. its configuration interfaces), else null.</summary>
      public virtual object GetService(Type serviceType)
      {
         return serviceType.IsInstanceOfType(this) ? this : null;
      }
   }
}
