namespace Siemens.Welrator.FunctionCharts.Logic.Private {
  using Siemens.Automation.Basics;
  using Siemens.Automation.Basics.Browsing;
  using Siemens.Automation.Basics.DataBinding;
  using Siemens.Welrator.ES.Interfaces;
  using Siemens.Welrator.FunctionCharts.Logic.Common;
  using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using IProgram = Siemens.Welrator.FunctionCharts.Logic.Interfaces.IProgram;
  using IStatement = Siemens.Welrator.FunctionCharts.Logic.Interfaces.IStatement;
  using MainTaskMode = Siemens.Welrator.FunctionCharts.Logic.Interfaces.MainTaskMode;

  /// <summary>
  /// Base class for property adapters that represent task attribute 'MainTaskDetail'.
  /// </summary>
  internal abstract class PropertyAdapterTaskBase : PropertyAdapterBase {
    /// <summary>
    /// Reason that is reported when the associated task changed.
    /// </summary>
    private const PropertyChangedReason TaskChangedReason = (PropertyChangedReason)0xFFFB;

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyAdapterTaskBase"/> class.
    /// </summary>
    public PropertyAdapterTaskBase(string name, IDomainObject obj, Type type, bool addDefaultEntry) : base(name, type) {
      this.DomainObject = obj;
      // The converter is told whether this property's declared type is exactly typeof(string).
      this.TaskConverter = new TaskConverter(obj, addDefaultEntry, type == typeof(string));
    }
    /// <summary>
    /// Gets the associated string converter that is responsible for retrieving the
    /// list values.
    /// </summary>
    protected TaskConverter TaskConverter {
      get;
    }
    /// <inheritdoc />
    public override object PropertyOwner {
      get {
        return this.DomainObject;
      }
    }
    /// <inheritdoc />
    public override bool Browsable {
      get {
        // The property is only shown when the converter allows the user to change the task.
        return this.TaskConverter.UserCanChangeTask();
      }
    }
    /// <inheritdoc />
    protected override MultiLanguageString GetUndoText(object value) {
      return new MultiLanguageString(
        "UndoTask",
        typeof(PropertyResource),
        new object[] {
          BrowsableHelper.GetName(this.DomainObject), this.TaskConverter.ConvertToString(value)
        });
    }
    /// <inheritdoc />
    protected override void EnableEvent() {
      ((IDomainObjectInternal)this.DomainObject).AddDataEventListener(this.OnObjectChanged);
    }
    /// <inheritdoc />
    protected override void DisableEvent() {
      ((IDomainObjectInternal)this.DomainObject).RemoveDataEventListener(this.OnObjectChanged);
    }
    /// <summary>
    /// Gets the associated task of the object specified.
    /// </summary>
    protected IDomainObject GetAssociatedTask(out bool isDefault) {
      // For statements, Inherited yields no task but marks it as default, and Explicit yields the
      // linked explicit task. A missing mode or any other mode value falls through to the final
      // result.
      if(this.DomainObject is IStatement) {
        var mode = this.DomainObject.GetAttribute(DomainObjectIds.Statement.Attributes.MainTaskMode);

        if(mode != null) {
          switch((MainTaskMode)mode) {
            case MainTaskMode.Inherited:
              isDefault = true;
              return null;
            case MainTaskMode.Explicit:
              isDefault = false;
              return this.DomainObject.GetFirstLinkedObject(DomainObjectIds.Statement.Relations.AssociatedTasks);
          }
        }
      } else if(this.DomainObject is IProgram) {
        // Programs always report their implicit main task as the default.
        isDefault = true;
        return this.DomainObject.GetLinkedObject(DomainObjectIds.Program.Relations.AssociatedTask);
      }

      // Any other object, or a statement without a handled mode, yields no task with isDefault
      // false.
      isDefault = false;
      return null;
    }
    /// <summary>
    /// Occurs when any domain object changed.
    /// </summary>
    protected void OnObjectChanged(IDomainObject obj, DataEventSource.Reasons reasons, IEnumerable<DomainAttributeEventArgs> attributeChanges, IEnumerable<int> linkChanges) {
      // Only the attribute and links read by GetAssociatedTask raise a change. An event carrying
      // both a mode change and a link change raises two notifications.
      if(obj is IStatement) {
        if((reasons & DataEventSource.Reasons.AttributeChanged) != 0) {
          if(attributeChanges.Any(args => args.Id == DomainObjectIds.Statement.Attributes.MainTaskMode)) {
            this.OnPropertyChanged(true, TaskChangedReason);
          }
        }

        if((reasons & DataEventSource.Reasons.LinkChanged) != 0) {
          if(linkChanges.Contains(DomainObjectIds.Statement.Relations.AssociatedTasks)) {
            this.OnPropertyChanged(true, TaskChangedReason);
          }
        }
      } else if(obj is IProgram) {
        if((reasons & DataEventSource.Reasons.LinkChanged) != 0) {
          if(linkChanges.Contains(DomainObjectIds.Program.Relations.AssociatedTask)) {
            this.OnPropertyChanged(true, TaskChangedReason);
          }
        }
      }
    }
    /// <summary>
    /// Get the display name of a task without property facility.
    /// </summary>
    protected static string GetDisplayName(IDomainObject task) {
      // Requires a non-null task. Falls back to the object name when there is no container, no
      // "FunctionCharts.Name" adapter, or the value is not a string.
      var adapter = task.GetService<IPropertyContainer>()?["FunctionCharts.Name"];

      return (adapter?.PropertyValue as string) ?? task.Name;
    }
    /// <summary>
    /// Gets the domain object to which this adapter refers.
    /// </summary>
    protected IDomainObject DomainObject {
      get;
    }
  }
}
