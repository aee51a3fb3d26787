/*
 * Shows and edits the task of a statement or program as text chosen through the task converter.
 * Reading prefers the task actually associated. When there is none, it shows the converter's
 * display text for "default" (explicit none) or "---", and falls back to that raw setting. Writing
 * maps the chosen text back to a task id and calls the statement or program setter, and each kind
 * is handled differently. Every enclosing program ancestor is listened to, so a task change higher
 * up refreshes the shown value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  /// <summary>
  /// Property adapter for the name of the task of a program or statement.
  /// </summary>
  internal sealed class PropertyAdapterTask : PropertyAdapterTaskBase
  {
    public PropertyAdapterTask(string name, IDomainObject obj, Type type, bool addDefaultEntry)
      : base(name, obj, type, addDefaultEntry)
    {
    }

    public override object PropertyValue
    {
      get
      {
        // explicitNone selects between the "default" and "---" settings below when no task is
        // found.
        var taskActual = GetAssociatedTask(out var explicitNone);
        if (taskActual != null)
        {
          return GetDisplayName(taskActual);
        }

        var taskSetting = explicitNone ? "default" : "---";
        var taskItem = TaskConverter.FindTaskItem(taskSetting);
        // Property 801 of the converter's task item supplies the shown text. If the item is
        // missing or that value is null, the setting string itself is returned.
        return ((IObjectInfo)taskItem)?.GetPropertyValue(801)?.ToString() ?? taskSetting;
      }
    }

    public override void SetValueWithoutCommand(object value)
    {
      var str = value as string;
      // FindTaskId returns null for text the converter does not know. The extra comparisons with
      // str below still let the literal "default" and "---" through in that case.
      var taskID = TaskConverter.FindTaskId(str);

      if (DomainObject is IStatement stmt)
      {
        // Example: "default" sets Default mode with no task, "---" sets Unassigned, and a known
        // task name sets SpecificTask with its id. Unknown text changes nothing for a statement.
        if (taskID == "default" || taskID == null && str == "default")
        {
          stmt.SetMainTask(MainTaskMode.Default, null);
        }
        else if (taskID == "---" || taskID == null && str == "---")
        {
          stmt.SetMainTask(MainTaskMode.Unassigned, null);
        }
        else if (taskID != null)
        {
          stmt.SetMainTask(MainTaskMode.SpecificTask, taskID);
        }
      }
      else if (DomainObject is IProgram prog)
      {
        // For a program, "default" clears the association by passing null, and any other resolved
        // id is stored as is.
        if (taskID == "default" || taskID == null && str == "default")
        {
          prog.SetAssociatedTask(null);
        }
        else if (taskID != null)
        {
          prog.SetAssociatedTask(taskID);
        }
      }
      else
      {
        // Objects that are neither statements nor programs only get a TaskNameUnknown feedback
        // carrying the value, and nothing is written.
        EsResultHelper.ShowFeedbackMessage(new EsResult(ResultCode.TaskNameUnknown, value), WorkingContext, null, null);
      }
    }

    public override bool ReadOnly
    {
      get
      {
        // A statement is read-only whenever CanChangeTasks is not OK. A program additionally needs
        // the converter's user permission. Any other object is always read-only.
        if (DomainObject is IStatement stmt)
        {
          return !stmt.CanChangeTasks().IsOK;
        }
        if (DomainObject is IProgram prog)
        {
          return !prog.CanChangeTask().IsOK || !TaskConverter.UserCanChangeTask();
        }
        return true;
      }
    }

    public override TypeConverter TypeConverter => TaskConverter;

    protected override void EnableEvent()
    {
      base.EnableEvent();
      // This walks upward from the parent's representative while the current object is a program,
      // and stops at the first non-program or null. Each program found gets the listener and is
      // remembered for DisableEvent.
      m_EventObjects = new List<IDomainObjectInternal>();
      var current = DomainObject.GetParent()?.GetRepresentative();
      while (current is IProgram)
      {
        var eventObject = (IDomainObjectInternal)current;
        m_EventObjects.Add(eventObject);
        eventObject.AddDataEventListener(OnObjectChanged);
        current = current.GetParent()?.GetRepresentative();
      }
    }

    protected override void DisableEvent()
    {
      // The list is null before the first enable and after a disable, so a second DisableEvent
      // only reaches the base call.
      if (m_EventObjects != null)
      {
        foreach (var eventObject in m_EventObjects)
        {
          eventObject.RemoveDataEventListener(OnObjectChanged);
        }
        m_EventObjects = null;
      }
      base.DisableEvent();
    }

    /// <summary>
    /// These are the program ancestors subscribed in EnableEvent; the field is null while events
    /// are off.
    /// </summary>
    private List<IDomainObjectInternal> m_EventObjects;
  }
}
