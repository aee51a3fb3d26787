namespace Siemens.Welrator.FunctionCharts.Logic.Interfaces
{
   using System;
   using System.Collections.Generic;
   using Siemens.Automation.Basics;
   using Siemens.Automation.Basics.DataBinding;
   using Siemens.Automation.ObjectFrame;
   using Siemens.Welrator.ES.ErrorHandling;
   using Siemens.Welrator.ES.Interfaces;
   using Siemens.Welrator.FunctionCharts.Targets;

   /// <summary>
   /// Provides methods that allow the frame environment to create target-dependent functionality.
   /// </summary>
   /// <remarks>
   /// Only one instance of a target system will be created. The target system must deal with
   /// each object in <see cref="BaseModel"/> in the same way. To distinguish between objects
   /// the method argument <see cref="ObjectParams"/> can be used.
   /// </remarks>
   public abstract class TargetSystem : TargetModule
   {
      #region Constructors

      /// <summary>
      /// Constructs a new instance of the <see cref="TargetSystem"/> class.
      /// </summary>
      protected TargetSystem()
      {
      }
      #endregion

      #region Standard Model Access

      /// <summary>
      /// This method is part of <see cref="ICatalogProvider"/>
      /// </summary>
      public override IEsResult ResolveTasks(ResolutionMode mode, ITaskResolutionContext context)
      {
         // Catalog resolution defaults. The base resolves no tasks, block types or operands and
         // returns null for each. Target systems override the ones they support.
         return null;
      }

      /// <summary>
      /// This method is part of <see cref="ICatalogProvider"/>
      /// </summary>
      public override IEsResult ResolveBlockTypes(ResolutionMode mode, IBlockTypeResolutionContext context)
      {
         return null;
      }

      /// <summary>
      /// This method is part of <see cref="ICatalogProvider"/>
      /// </summary>
      public override IEsResult ResolveOperand(ResolutionMode mode, IOperandResolutionContext context)
      {
         return null;
      }
      #endregion

      #region Public Methods

      /// <summary>
      /// Retrieves info for a display item.
      /// </summary>
      /// <param name="obj">Domain object that belongs to display item.</param>
      /// <returns>The available object info or <code>null</code> if no info is available.</returns>
      public virtual IObjectInfo GetObjectInfo(IDomainObject obj)
      {
         // No object info by default. Null matches the documented case where no info is available.
         return null;
      }

      /// <summary>
      /// Gets the available tasks for the given domain object.
      /// </summary>
      /// <param name="obj">Domain object that is affected by applying a task.</param>
      /// <returns>The requested tasks or <code>null</code> if no tasks can be applied.</returns>
      public virtual IDisplayItemCollection GetTasks(IDomainObject obj)
      {
         // Null means no tasks can be applied to the given object.
         return null;
      }

      /// <summary>
      /// Gets the catalog for the given organization unit.
      /// </summary>
      /// <param name="organizationUnit">Organization unit that provides the catalog.</param>
      /// <returns>The requested catalog or <code>null</code> if no catalog is available.</returns>
      /// <remarks>
      /// The items will be instancesor non-instance data types. The target system may additionally support
      /// other kinds of items in the catalog. The ordering of the items will controlled by the runtime-system
      /// rather than by the target system.
      /// </remarks>
      public virtual IDisplayItemCollection GetCatalog(IDomainObject organizationUnit)
      {
         // Null means the organization unit offers no catalog.
         return null;
      }

      /// <summary>
      /// Returns a list containing the available standard data types that are provided for a specific data type.
      /// </summary>
      /// <param name="typeInfo">The data type for which the underlying standard data types shall be retrieved.</param>
      /// <remarks>
      /// This method should return the available standard data types that refer to the provided data type.
      /// This overload will be called every time when the validation of an existing standard data type is required.
      /// In this case <paramref name="typeInfo"/> will be the type info representation of the value to validate.
      /// Although this method can be used to provide all available standard data type items in a runtime-specific
      /// way using system-specific user data in <paramref name="typeInfo"/> this method is declared in the way that
      /// it returns only those items that are compatible to the provided <paramref name="typeInfo"/> so that conversions
      /// are a symmetrical equivalence relation (<see href="https://en.wikipedia.org/wiki/Binary_relation"/>).
      /// </remarks>
      /// <returns>The requested standard data types.</returns>
      public virtual IDisplayItemCollection GetStandardDisplayValues(IIecTypeInfo typeInfo)
      {
         // The base offers no standard display values. An override must return only items
         // compatible with typeInfo, so that conversions remain symmetric.
         return null;
      }

      /// <summary>
      /// Converts an IEC value into the culture-specific display value language.
      /// </summary>
      /// <param name="typeInfo">An <see cref="IEC"/> type information object that is used to describe the data type of the value.</param>
      /// <param name="iecValue">An string containing the sanitized value.</param>
      /// <param name="displayValue">An string containing the transformed value.</param>
      public virtual IEsResult ConvertIecToDisplayValue(IIecTypeInfo typeInfo, String iecValue, out String displayValue)
      {
         // Out parameters must be assigned on every return path, so the base sets null before
         // returning no result.
         displayValue = null;
         return null;
      }

      /// <summary>
      /// Converts an IEC value into the culture-specific display value language.
      /// </summary>
      /// <param name="typeInfo">An <see cref="IEC"/> type information object that is used to describe the data type of the value.</param>
      /// <param name="displayValue">An string containing the transformed value.</param>
      /// <param name="iecValue">An string containing the sanitized value.</param>
      public virtual IEsResult ConvertDisplayToIecValue(IIecTypeInfo typeInfo, String displayValue, out String iecValue)
      {
         // Mirrors the forward conversion: the out value is null and no result is returned.
         iecValue = null;
         return null;
      }

      /// <summary>
      /// Gets the available standard data types for the given organization unit and section type.
      /// </summary>
      /// <param name="obj">Organization unit that provides the standard data types.</param>
      /// <param name="section">Section in the organization unit that will contain those data types.</param>
      /// <returns>The requested standard data types or <code>null</code> if no data types are available.</returns>
      /// <remarks>
      /// The items will be instancesor non-instance data types. The target system may additionally support
      /// other kinds of items in the catalog. The ordering of the items will controlled by the runtime-system
      /// rather than by the target system.
      /// </remarks>
      public virtual IDisplayItemCollection GetStandardDataTypes(IDomainObject obj, SectionType section)
      {
         // Null means there are no standard data types for this organization unit and section.
         return null;
      }

      /// <summary>
      /// Resolves the given data type for the given organization unit and section type.
      /// </summary>
      /// <param name="obj">Organization unit in which the data type shall be resolved.</param>
      /// <param name="section">Section in the organization unit in that the data type may be used.</param>
      /// <param name="name">Data type identifier such as VAR_IN_OUT.</param>
      /// <param name="typeInfo">Object that contains complete type information.</param>
      public virtual IEsResult ResolveDataType(IDomainObject obj, SectionType section, String name, out IIecTypeInfo typeInfo)
      {
         // No type is resolved by default, and typeInfo is always null when the base runs.
         typeInfo = null;
         return null;
      }

      /// <summary>
      /// Gets a collection containing all standard unit identifiers.
      /// </summary>
      /// <param name="obj">Object context for which the standard unit identifiers shall be returned.</param>
      public virtual ICollection<String> GetStandardUnits(IDomainObject obj)
      {
         // No standard units by default. Callers receive null rather than an empty collection.
         return null;
      }

      /// <summary>
      /// Gets objects that may also affected by transferring a specific object.
      /// </summary>
      /// <param name="currentObject">Object that is affected by the creation or move of objects.</param>
      /// <param name="selectedObject">Object from that the clipboard content shall be derived.</param>
      /// <remarks>
      /// Can be used to provide additional object in the clipboard content. For example type settings must be
      /// included into the export file to import them on other machines. This method also allows to deal
      /// with internal and external target specific object relations that may otherwise prevent moving of these objects.
      /// </remarks>
      public virtual IEnumerable<Object> GetRelatedClipboardObjects(Object currentObject, Object selectedObject)
      {
         // Null means no additional objects go with the clipboard content.
         return null;
      }

      /// <summary>
      /// Creates a target-specific online access.
      /// </summary>
      /// <param name="target">The object containing the monitorable objects.</param>
      /// <param name="resource">The welrator element, representing the corresponding runtime context (controller for example) for the supplied online target.</param>
      /// <returns>The online target or <code>null</code> if no access is provided.</returns>
      /// <remarks>
      /// The network address must not be stored because data transfer may occur later on (due to caching or lazy evaluation).
      /// </remarks>
      public virtual OnlineTarget CreateOnlineTarget(ICoreObject target, IDomainObject resource)
      {
         // Without an override, no online access is offered. An override must not keep the network
         // address, because the transfer may happen later.
         return null;
      }

      /// <inheritdoc />
      public override IPropertyContainer GetPropertyContainer(IDomainObject obj)
      {
         // Null means the base provides no property container for the object.
         return null;
      }

      /// <summary>
      /// Provides member infos about structures.
      /// </summary>
      public virtual IMainMemberProvider GetMainMemberProvider(IDomainObject structVariable)
      {
         // No member provider by default, so no member infos for structures are available.
         return null;
      }

      /// <summary>
      /// Selects the best overload from multiple candidates.
      /// </summary>
      /// <param name="variableRoot">
      /// Root of the variable for which an overload shall be selected. (E. g. index variable, function block invocation, ret val of reg statement)
      /// </param>
      /// <param name="bestOverload">The overload that matches at most.</param>
      public virtual IEsResult SelectBestOverload(IDomainObject variableRoot, out Object bestOverload)
      {
         // No overload is chosen by default: bestOverload is null and no result is returned.
         bestOverload = null;
         return null;
      }

      /// <summary>
      /// Replaces command objects according to special target system semantics.
      /// </summary>
      /// <param name="originalCommandObject">The original command object to replace.</param>
      /// <param name="commandId">The command id for the command object to replace.</param>
      /// <param name="arguments">Additional parameters for creating the replacement object.</param>
      /// <returns>The replaced object or <code>null</code> if no replacement is required.</returns>
      public virtual Object ReplaceCommandObject(Object originalCommandObject, String commandId, NameObjectCollection arguments)
      {
         // Null means no replacement is required and the original command object stays in use.
         return null;
      }

      /// <summary>
      /// Retrieves positioning information according flow line priorities.
      /// </summary>
      /// <param name="statement">Statement to examine.</param>
      public virtual OptimizerInfo GetChartOptimizerInfo(IDomainObject statement)
      {
         // Every statement gets the default positioning with priority 0 unless an override says
         // otherwise.
         return new OptimizerInfo(FlowPositioning.Default);
      }

      /// <summary>
      /// Arranges objects automatically to avoid overlapping frames.
      /// </summary>
      /// <param name="arrangeObjects">Contains all frames including their position that shall be arranged.</param>
      public virtual IEsResult ArrangeObjects(IList<IArrangeObject> arrangeObjects, IArrangeInformation arrangeInfo)
      {
         // The base leaves the list and the frame positions untouched and returns null.
         return null;
      }

      /// <summary>
      /// Validates the version checksums of type definitions of a system container.
      /// </summary>
      /// <param name="obj">The domain object that contains the type definitions.</param>
      /// <param name="context">The meaning of the call.</param>
      /// <returns>
      /// <code>true</code> to continue with the validation, <code>false</code> otherwise. 
      /// </returns>
      public virtual Boolean ValidateSystem(IDomainObject obj, ValidationCallContext context)
      {
         // Returning false stops the validation. Targets that check type version checksums must
         // override this to continue.
         return false;
      }

      /// <summary>
      /// Determines if an object that was originaly exported by a different target system is compatible (i.e. importable) to the target of this system.
      /// </summary>
      /// <param name="targetMeta">The target meta of the target system that was exported.</param>
      /// <param name="context">The purpose of the call.</param>
      /// <returns>
      /// <code>true</code> if compatibility level of the exported file is sufficient, <code>false</code> otherwise. 
      /// </returns>
      public virtual Boolean IsCompatibleSystem(ITargetMeta targetMeta, CompatibilityCallContext context)
      {
         // Every exported object counts as incompatible unless an override accepts its target
         // meta.
         return false;
      }

      #endregion

      #region Notifications

      /// <summary>
      /// Provides notification about creating a new object.
      /// </summary>
      /// <param name="mode">Whether the hook is called before or after the actual operation.</param>
      /// <param name="context">Hook context.</param>
      public virtual IEsResult OnCreate(HookMode mode, ICreateHookContext context)
      {
         // Each hook is called before and after its operation, as given by mode. The base returns
         // null in both modes.
         return null;
      }

      /// <summary>
      /// Provides notification about deleting an existing object.
      /// </summary>
      /// <param name="mode">Whether the hook is called before or after the actual operation.</param>
      /// <param name="context">Hook context.</param>
      public virtual IEsResult OnDelete(HookMode mode, IDeleteHookContext context)
      {
         // Same as OnCreate: null in both modes unless overridden.
         return null;
      }

      /// <summary>
      /// Provides notification about copying an existing object.
      /// </summary>
      /// <param name="mode">Whether the hook is called before or after the actual operation.</param>
      /// <param name="context">Hook context.</param>
      public virtual IEsResult OnCopy(HookMode mode, ICopyHookContext context)
      {
         // Same as OnCreate: null in both modes unless overridden.
         return null;
      }

      /// <summary>
      /// Provides notification about changing an attribute of an existing object.
      /// </summary>
      /// <param name="mode">Whether the hook is called before or after the actual operation.</param>
      /// <param name="context">Hook context.</param>
      public virtual IEsResult OnChangeAttribute(HookMode mode, IAttributeHookContext context)
      {
         // Same as OnCreate: null in both modes unless overridden.
         return null;
      }

      /// <summary>
      /// Provides notification about changing the task of a program, task or sequence frame.
      /// </summary>
      /// <param name="mode">Whether the hook is called before or after the actual operation.</param>
      /// <param name="context">Hook context.</param>
      public virtual IEsResult OnChangeTask(HookMode mode, ITaskHookContext context)
      {
         // Same as OnCreate: null in both modes unless overridden.
         return null;
      }

      /// <summary>
      /// Provides notification about changing the sequence in a task.
      /// </summary>
      /// <param name="mode">Whether the hook is called before or after the actual operation.</param>
      /// <param name="context">Hook context.</param>
      public virtual IEsResult OnChangeSequence(HookMode mode, ISequenceHookContext context)
      {
         // Same as OnCreate: null in both modes unless overridden.
         return null;
      }

      /// <summary>
      /// Provides reentrant notification about a type change of an organization unit.
      /// </summary>
      /// <param name="mode">Whether the hook is called before or after the actual operation.</param>
      /// <param name="typeDifferences">Differences of the changed type.</param>
      public virtual IEsResult OnTypeUpdate(HookMode mode, TypeUpdate.IObjectDifference typeDifferences)
      {
         // Called reentrantly, so an override may be invoked again while an earlier type update is
         // still running.
         return null;
      }
      #endregion
   }
}
